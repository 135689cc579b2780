/*
 * One editable associate row with person, NAS, Retraits and Parts fields plus a delete button,
 * driven by an AssocieController. In creation mode the person picker is fed by the shared owner
 * person provider, and picking someone asks the parent, through ProprietaireCreateRequest, to
 * create the associate. In edit mode the controller receives all four field controls. Each
 * ModelChanged then switches the fields and the delete button together.
 */
using System;
using System.Windows.Forms;
using Commons;
using DevComponents.DotNetBar;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Controls.Personnes;
using ZENBELIO.Controls.Common;

namespace ZENBELIO.Controls.Entreprises.Clients.Proprietaires
{
    public partial class AssocieItemView : UserControl
    {
        #region Locals

        private AssocieController _AssocieController;
        private bool _IsCreationControl;

        #endregion

        #region Constructors

        /// <summary>
        /// The controller is created before InitializeComponent, and all child-control wiring comes
        /// after it, because the designer fields are null until then.
        /// </summary>
        public AssocieItemView(bool _IsCreationControl)
        {
            this._IsCreationControl = _IsCreationControl;

            _AssocieController = new AssocieController();
            _AssocieController.ModelChanged += new EventHandler(_AssocieController_ModelChanged);

            InitializeComponent();

            _Personne.PersonneChanged += new EventHandler(_Personne_PersonneChanged);

            if (_IsCreationControl)
            {
                _Personne.PersonneProvider = ProprietaireUniqueController.PersonneProvider;
            }
            else
            {
                // Edit mode hands the controller every field control; creation mode hands it none.
                _AssocieController.PersonneCtrl = _Personne;
                _AssocieController.PartsCtrl    = _Parts;
                _AssocieController.RetraitsCtrl = _Retraits;
                _AssocieController.NASCtrl      = _NAS;
            }
        }

        #endregion

        #region Events

        public event EventHandler<ProprietairesEventArgs> ProprietaireCreateRequest;
        public event EventHandler<ProprietairesEventArgs> ProprietaireDeleteRequest;

        #endregion

        #region Properties

        /// <summary>
        /// Gives the owner direct access to the controller, beyond the Associe model property.
        /// </summary>
        public AssocieController AssocieController { get { return this._AssocieController; } }
        
        public IAssocie Associe
        {
            get
            {
                return this._AssocieController.Model;
            }
            set
            {
                this._AssocieController.Model = value;
            }
        }
        
        #endregion

        #region Methods

        #region Events Implementation
        
        /// <summary>
        /// Re-invokes itself on the UI thread when ModelChanged comes from another thread, so the
        /// Enabled flags are only set on the control's own thread.
        /// </summary>
        private void _AssocieController_ModelChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => _AssocieController_ModelChanged(sender, e)));
                return;
            }

            bool hasModel = _AssocieController.HasModel;
            // One flag drives four controls: a row without a model cannot edit Parts, Retraits or
            // NAS, and cannot be deleted.
            _Parts.Enabled = _NAS.Enabled = _Retraits.Enabled = _Supprimer.Enabled = hasModel;
        }

        /// <summary>
        /// Only an empty row turns a picked person into a create request. The picker is then
        /// cleared, and a repeated PersonneChanged from that clearing fails the null check.
        /// </summary>
        private void _Personne_PersonneChanged(object sender, EventArgs e)
        {
            if (!this._AssocieController.HasModel && this._Personne.Personne != null)
            {
                this.ProprietaireCreateRequest.Raise(this, new ProprietairesEventArgs(this._Personne.Personne));
                this._Personne.Personne = null;
            }
        }

        private void _Supprimer_Click(object sender, EventArgs e)
        {
            // Keeps a null Model out of the delete request, even though the button is disabled
            // without a model.
            if (this._AssocieController.HasModel)
            {
                this.ProprietaireDeleteRequest.Raise(this, new ProprietairesEventArgs(this._AssocieController.Model));
            }
        }

        #endregion

        #region Forwarders

        /// <summary>
        /// Handlers are added to and removed from the inner PersonneControl's events directly.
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
