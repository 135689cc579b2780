/*
 * Shows the owners view above the signatories view in a scrolling panel and keeps both fed from
 * the client controller. Assigning EntrepriseClientController subscribes one handler to the
 * controller's model-changed and legal-form-changed events. Each time one of them fires, the
 * handler moves to the UI thread if needed and gives the model's Proprietaires to both views, or
 * null to both when there is no model. CreatePersonne and EditPersonne are passed straight through
 * to the owners view.
 */
using System;
using System.Windows.Forms;
using ZENBELIO.Controls.Entreprises.Clients.Proprietaires;
using ZENBELIO.Controls.Personnes;
using ZENBELIO.Data.Controllers.Entreprises.Clients;

namespace ZENBELIO.Controls.Entreprises.Clients
{
    /// <summary>
    /// Client section for the owners (shareholders, partners, directors...) and, under them, the
    /// signatories of each document. Both views get the client's Proprietaires again whenever the
    /// client or its legal form changes.
    /// </summary>
    public class UserControlSignataires : UserControl
    {
        private EntrepriseClientController entrepriseClientController;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;  // Turn on WS_EX_COMPOSITED
                return cp;
            }
        }

        public EntrepriseClientController EntrepriseClientController
        {
            get { return entrepriseClientController; }
            // A null controller makes Initialize throw. The views are filled only when one of the
            // two events next fires, not on assignment.
            set
            {
                entrepriseClientController = value;
                Initialize();
            }
        }

        public UserControlSignataires()
        {
            InitializeComponent();
        }

        private void Initialize()
        {
            entrepriseClientController.ModelChanged += EntrepriseClientControllerChanged;
            entrepriseClientController.EntiteJuridiqueChanged += EntrepriseClientControllerChanged;
        }

        private void EntrepriseClientControllerChanged(object sender, EventArgs e)
        {
            // When called off the UI thread, the handler re-runs itself synchronously through
            // Invoke and returns, so the views are only touched on the thread that owns them.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => EntrepriseClientControllerChanged(sender, e)));
                return;
            }
            if (entrepriseClientController.HasModel)
            {
                _ProprietairesView.Proprietaires = entrepriseClientController.Model.Proprietaires;
                // Both views receive the same Proprietaires collection.
                _SignatairesView.Signataires = entrepriseClientController.Model.Proprietaires;
            }
            else
            {
                _ProprietairesView.Proprietaires = null;
                _SignatairesView.Signataires = null;
            }
        }

        public event EventHandler<PersonneEventArgs> CreatePersonne
        {
            // Handlers attach directly to the owners view; this section raises neither event
            // itself.
            add { _ProprietairesView.CreatePersonne += value; }
            remove { _ProprietairesView.CreatePersonne -= value; }
        }

        public event EventHandler<PersonneEventArgs> EditPersonne
        {
            add { _ProprietairesView.EditPersonne += value; }
            remove { _ProprietairesView.EditPersonne -= value; }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private Panel panel1;
        private ProprietairesView _ProprietairesView;
        private SignatairesView _SignatairesView;

        /// <summary>
        /// The owners view is added to the panel last, and WinForms docks the last-added control
        /// first, so it sits at the top with the signatories view docked below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this._ProprietairesView = new ZENBELIO.Controls.Entreprises.Clients.Proprietaires.ProprietairesView();
            this._SignatairesView = new ZENBELIO.Controls.Entreprises.Clients.Proprietaires.SignatairesView();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this._SignatairesView);
            this.panel1.Controls.Add(this._ProprietairesView);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Name = "panel1";
            // 
            // _ProprietairesView
            // 
            this._ProprietairesView.Dock = System.Windows.Forms.DockStyle.Top;
            this._ProprietairesView.Name = "_ProprietairesView";
            this._ProprietairesView.Size = new System.Drawing.Size(689, 300);
            // 
            // _SignatairesView
            // 
            this._SignatairesView.Dock = System.Windows.Forms.DockStyle.Top;
            this._SignatairesView.Name = "_SignatairesView";
            // 
            // UserControlSignataires
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panel1);
            this.Name = "UserControlSignataires";
            this.Size = new System.Drawing.Size(689, 434);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
