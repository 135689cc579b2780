/*
 * Edits a single owner: a person picker and a NAS field bound to a ProprietaireUniqueController,
 * plus contact and address views fed from the model's InformationContact. The constructor follows
 * the row views: creation mode gives the picker the PersonneProvider of the
 * ProprietaireUniqueController type, and edit mode hands the controller the picker and the NAS
 * control. When a person is chosen while no model is loaded, ProprietaireCreateRequest carries
 * that person out and the picker is cleared. Every ModelChanged refreshes the contact and address
 * views and switches them on or off along with the NAS field and its label.
 */
using System;
using System.Windows.Forms;

using Commons;
using DevComponents.DotNetBar;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Controls.Personnes;

namespace ZENBELIO.Controls.Entreprises.Clients.Proprietaires
{
    public partial class ProprietaireUniqueView : UserControl
    {
        #region Locals

        /// <summary>
        /// Created once in the constructor and exposed through the ProprietaireUniqueController
        /// property.
        /// </summary>
        readonly private ProprietaireUniqueController proprietaireUniqueController;
        private bool isCreationControl;

        #endregion
        
        #region Constructeurs

        /// <summary>
        /// The controller subscription comes before InitializeComponent, and the _Personne and _NAS
        /// wiring after it, since those fields are null until the designer code runs.
        /// </summary>
        public ProprietaireUniqueView(bool isCreationControl)
        {
            this.isCreationControl = isCreationControl;

            this.proprietaireUniqueController = new ProprietaireUniqueController();
            this.proprietaireUniqueController.ModelChanged += ProprietaireUniqueControllerModelChanged;
            
            this.InitializeComponent();

            this._Personne.PersonneChanged += PersonnePersonneChanged;

            if (this.isCreationControl)
            {
                // PersonneProvider is static on the controller type, so creation-mode views share
                // one provider rather than using the new instance's.
                this._Personne.PersonneProvider = ProprietaireUniqueController.PersonneProvider;
            }
            else
            {
                this.proprietaireUniqueController.PersonneCtrl             = this._Personne;
                this.proprietaireUniqueController.NASCtrl                  = this._NAS;
            }
        }

        #endregion
        
        #region Events

        public event EventHandler<ProprietairesEventArgs> ProprietaireCreateRequest;
        public event EventHandler<ProprietairesEventArgs> ProprietaireDeleteRequest;

        #endregion

        #region Properties

        public ProprietaireUniqueController ProprietaireUniqueController { get { return this.proprietaireUniqueController; } }

        public IProprietaireUnique ProprietaireUnique
        {
            get
            {
                return this.proprietaireUniqueController.Model;
            }
            set
            {
                this.proprietaireUniqueController.Model = value;
            }
        }

        #endregion

        #region Methods

        #region Event Implementation

        private void ProprietaireUniqueControllerModelChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => this.ProprietaireUniqueControllerModelChanged(sender, e)));
                return;
            }

            // The model must carry a non-null InformationContact, because its Adresse is read from
            // it directly on the next line.
            if (this.proprietaireUniqueController.HasModel)
            {
                this._InformationsContact.InformationsContact = this.proprietaireUniqueController.Model.InformationContact;
                this._Adresse.Adresse = this.proprietaireUniqueController.Model.InformationContact.Adresse;
            }
            else
            {
                // Nulling both views means a removed model leaves no earlier owner's contact or
                // address on screen.
                this._InformationsContact.InformationsContact = null;
                this._Adresse.Adresse = null;
            }

            bool hasModel = proprietaireUniqueController.HasModel;
            // The contact, address and NAS controls all start disabled in the designer and are
            // enabled only while a model is loaded.
            this._InformationsContact.Enabled = this._Adresse.Enabled = this._NAS.Enabled = this._NASLabel.Enabled = hasModel;
        }
        
        private void PersonnePersonneChanged(object sender, EventArgs e)
        {
            // This handler is also marshalled onto the UI thread before it reads or resets the
            // picker.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => this.PersonnePersonneChanged(sender, e)));
                return;
            }
            // Only an empty view turns a picked person into a create request; the picker is then
            // reset, and any PersonneChanged from that reset fails the null check.
            if (!this.proprietaireUniqueController.HasModel
                && this._Personne.Personne != null)
            {
                this.ProprietaireCreateRequest.Raise(this, new ProprietairesEventArgs(this._Personne.Personne));
                this._Personne.Personne = null;
            }
        }

        private void SupprimerClick(object sender, EventArgs e)
        {
            // The guard tests HasModel negated, so the request is raised only while the controller
            // reports no model, and it carries the controller's current Model.
            if (!this.proprietaireUniqueController.HasModel)
            {
                this.ProprietaireDeleteRequest.Raise(this, new ProprietairesEventArgs(this.proprietaireUniqueController.Model));
            }
        }

        #endregion

        #region Forwarders

        /// <summary>
        /// Handlers are added to and removed from the inner PersonneControl's CreateRequest and
        /// EditRequest directly.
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
