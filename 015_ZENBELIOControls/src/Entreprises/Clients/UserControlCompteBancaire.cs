/*
 * Wraps a bank-accounts view and keeps its account list in step with an
 * EntrepriseClientController. Assigning the controller subscribes to its ModelChanged event, and
 * each change pushes the model's ComptesBancaires into the inner view, or null when there is no
 * model. The financial institutions list is write-only and passes straight through to the inner
 * view.
 */
using ZENBELIO.Data.Controllers.Entreprises.Clients;

namespace ZENBELIO.Controls.Entreprises.Clients
{
    public partial class UserControlCompteBancaire : System.Windows.Forms.UserControl
    {
        #region Private Members

        private EntrepriseClientController entrepriseClientController;

        #endregion

        #region Properties

        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                System.Windows.Forms.CreateParams handleParam = base.CreateParams;
                handleParam.ExStyle |= 0x02000000;   // WS_EX_COMPOSITED       
                return handleParam;
            }
        }

        public Data.Entreprises.InstitutionFinanciereCollection InstitutionsFinancieres
        {
            set => comptesBancairesView1.InstitutionsFinancieres = value;
        }
        #endregion

        #region public
        public EntrepriseClientController EntrepriseClientController
        {
            get => entrepriseClientController;
            set
            {
                entrepriseClientController = value;
                // The value must not be null, since Initialize reads it. The inner view is filled
                // only when the controller next raises ModelChanged, not at assignment.
                Initialize();
            }
        }
        #endregion

        #region Private Methods

        private void Initialize()
        {
            entrepriseClientController.ModelChanged += new System.EventHandler(entrepriseClientController_ModelChanged);
        }

        private void entrepriseClientController_ModelChanged(object sender, System.EventArgs e)
        {
            // HasModel is checked first so that Model is read only when one is present; otherwise
            // the inner view's list is set to null.
            if (entrepriseClientController.HasModel)
            {
                this.comptesBancairesView1.ComptesBancaires = this.entrepriseClientController.Model.ComptesBancaires;
            }
            else
            {
                this.comptesBancairesView1.ComptesBancaires = null;
            }
        }

        #endregion

        #region Constructor

        public UserControlCompteBancaire()
        {
            InitializeComponent();
        }

        #endregion
    }
}
