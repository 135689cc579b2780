/*
 * Wraps a mandate view docked to fill the control. Setting the controller only stores it and calls
 * Initialize, which does nothing. The view gets its data only through SetEntrepriseClientManager.
 */
using System.Windows.Forms;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Controllers.Entreprises.Clients;

namespace ZENBELIO.Controls.Entreprises.Clients
{
    public partial class UserControlMandat : UserControl
    {
        private EntrepriseClientController entrepriseClientController;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Composited painting buffers the control and its children together, which cuts
                // flicker when the view redraws.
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
                Initialize();
            }
        }

        private void Initialize()
        {
            
        }

        public UserControlMandat()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The manager goes straight to the view and is not kept by this control.
        /// </summary>
        public void SetEntrepriseClientManager(IEntrepriseClientManager entrepriseClientManager)
        {
            this.mandatView21.EntrepriseClientManager = entrepriseClientManager;
            
        }
    }
}
