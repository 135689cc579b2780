/*
 * One editable administrator row: a person picker, a function picker and a delete button, all
 * driven by an AdministrateurController. In creation mode the person picker is fed by the shared
 * owner person provider. Choosing someone there raises ProprietaireCreateRequest and empties the
 * picker, leaving the parent to build the record. In edit mode the controller is handed both
 * pickers, and its ModelChanged event switches the function picker and delete button on or off.
 * Person create and edit requests from the inner picker are re-exposed as this row's own events.
 */
using System;
using System.Windows.Forms;
using Commons;
using DevComponents.DotNetBar;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Controls.Personnes;
using ZENBELIO.Data;

namespace ZENBELIO.Controls.Entreprises.Clients.Proprietaires
{
    public partial class AdministrateurItemView : UserControl
    {
        #region Locals

        private AdministrateurController _administrateurController;
        private bool _IsCreationControl;

        #endregion

        #region Constructeurs

        /// <summary>
        /// Builds only the designer layout and creates no controller, so Administrateur and the
        /// row's handlers rely on the bool constructor, which does the wiring.
        /// </summary>
        public AdministrateurItemView()
        {
            this.InitializeComponent();
        }

        public AdministrateurItemView(bool _IsCreationControl)
        {
            this._IsCreationControl = _IsCreationControl;

            // The controller and its ModelChanged subscription come before InitializeComponent,
            // but the designer fields are null until that call, so every line touching _Personne
            // or _Fonction must stay below it.
            _administrateurController = new AdministrateurController();
            _administrateurController.ModelChanged += new EventHandler(_administrateurController_ModelChanged);

            InitializeComponent();

            _Personne.PersonneChanged += new EventHandler(_Personne_PersonneChanged);

            if (_IsCreationControl)
            {
                _Personne.PersonneProvider = ProprietaireUniqueController.PersonneProvider;
            }
            else
            {
                // In edit mode the controller works with the pickers directly; this view only
                // reacts to it through ModelChanged.
                _administrateurController.PersonneCtrl = _Personne;
                _administrateurController.FonctionCtrl = _Fonction;
            }
        }

        #endregion
        
        #region Events

        public event EventHandler<ProprietairesEventArgs> ProprietaireCreateRequest;
        public event EventHandler<ProprietairesEventArgs> ProprietaireDeleteRequest;

        #endregion
        
        #region Properties

        public IAdministrateur Administrateur
        {
            get
            {
                return this._administrateurController.Model;
            }
            set
            {
                this._administrateurController.Model = value;
            }
        }
       
        #endregion
        
        #region Methods

        #region Events implementation

        /// <summary>
        /// Acts only on an empty row: with no model loaded and a person just chosen, the parent is
        /// asked to create an owner from that person, and the picker is reset to null so the row is
        /// blank again. If that reset raises PersonneChanged again, the null check stops it there.
        /// </summary>
        private void _Personne_PersonneChanged(object sender, EventArgs e)
        {
            if (!this._administrateurController.HasModel && this._Personne.Personne != null)
            {
                this.ProprietaireCreateRequest.Raise(this, new ProprietairesEventArgs(this._Personne.Personne));
                this._Personne.Personne = null;
            }
        }


        private void _administrateurController_ModelChanged(object sender, EventArgs e)
        {
            // ModelChanged may arrive off the UI thread; Invoke re-runs this handler synchronously
            // on the control's thread before any child control is touched.
            if (InvokeRequired)
            {
                Invoke(new Action(() => _administrateurController_ModelChanged(sender, e)));
                return;
            }
            
            bool hasModel = _administrateurController.HasModel;

            // Both start disabled in the designer, so they stay off until a model is set and turn
            // off again when it is cleared.
            _Fonction.Enabled = _Supprimer.Enabled = hasModel;
        }

        private void _Supprimer_Click(object sender, EventArgs e)
        {
            // The button is already disabled without a model, and this check still keeps a null
            // Model out of the request. The row does not clear its own model; removal is left to
            // the subscriber.
            if (this._administrateurController.HasModel)
            {
                this.ProprietaireDeleteRequest.Raise(this, new ProprietairesEventArgs(this._administrateurController.Model));
            }
        }

        #endregion

        #region Forwarders

        /// <summary>
        /// Subscriptions go straight onto the inner PersonneControl's CreateRequest, and this view
        /// keeps no handlers of its own.
        /// </summary>
        public event EventHandler<PersonneEventArgs> PersonneCreateRequest
        {
            add
            {
                this._Personne.CreateRequest += value;
            }
            remove
            {
                this._Personne.CreateRequest -= value;
            }
        }

        public event EventHandler<PersonneEventArgs> PersonneEditRequest
        {
            add
            {
                this._Personne.EditRequest += value;
            }
            remove
            {
                this._Personne.EditRequest -= value;
            }
        }

        #endregion

        #endregion
    }
}
