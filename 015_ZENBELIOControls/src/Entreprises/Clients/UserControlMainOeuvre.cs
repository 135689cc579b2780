/*
 * Hosts a supplier-works view docked to fill the control and keeps its Travaux in step with an
 * EntrepriseClientController's model. Setting the controller subscribes to its ModelChanged event,
 * and each change copies the model's FournisseursTravaux into the view. Fournisseurs is write-only
 * and goes straight to the view.
 */
using System;
using System.Windows.Forms;
using ZENBELIO.Data.Controllers.Entreprises.Clients;
using ZENBELIO.Data.Fournisseurs;

namespace ZENBELIO.Controls.Entreprises.Clients
{
    public partial class UserControlMainOeuvre : UserControl
    {
        private EntrepriseClientController entrepriseClientController;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // With this style Windows paints the control and its children bottom to top
                // through an off-screen buffer, which limits flicker.
                cp.ExStyle |= 0x02000000;  // Turn on WS_EX_COMPOSITED
                return cp;
            }
        }

        public EntrepriseClientController EntrepriseClientController
        {
            get { return entrepriseClientController; }
            set
            {
                entrepriseClientController = value;
                // Each assignment adds one more ModelChanged handler, and a controller set earlier
                // keeps its subscription.
                Initialize();
            }
        }

        private void Initialize()
        {
            entrepriseClientController.ModelChanged += entrepriseClientController_ModelChanged;
        }

        /// <summary>
        /// The view shows nothing until the first ModelChanged after the controller is assigned,
        /// because the current model is not read when it is set.
        /// </summary>
        void entrepriseClientController_ModelChanged(object sender, EventArgs e)
        {
            if (entrepriseClientController.HasModel)
            {
                this.fournisseurTravauxView1.Travaux = this.entrepriseClientController.Model.FournisseursTravaux;
            }
            else
            {
                // Without a model the view's works list is cleared to null.
                this.fournisseurTravauxView1.Travaux = null;
            }
        }

        public FournisseurCollection Fournisseurs
        {
            set { this.fournisseurTravauxView1.Fournisseurs = value; }
        }

        public UserControlMainOeuvre()
        {
            InitializeComponent();
            
        }
    }
}
