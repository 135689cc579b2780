/*
 * Hosts a print options view that fills the whole section and passes the client manager on to it;
 * the control itself keeps no other state.
 */
using System.Windows.Forms;
using ZENBELIO.Controls.Entreprises.Clients.Print;
using ZENBELIO.Core.Managers;

namespace ZENBELIO.Controls.Entreprises.Clients
{
    /// <summary>
    /// Client section for the print options of the engagement, shown by PrintOptionsView.
    /// </summary>
    public class UserControlPrintOptions : UserControl
    {
        /// <summary>
        /// Composited painting double-buffers the section together with its child view while it
        /// draws.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;  // Turn on WS_EX_COMPOSITED
                return cp;
            }
        }

        public UserControlPrintOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// As for the mandate section, the manager goes straight to the print options view.
        /// </summary>
        public void SetEntrepriseClientManager(IEntrepriseClientManager entrepriseClientManager)
        {
            // The manager is handed on as is; the view exists from the constructor onward, so this
            // can be called at any time after construction.
            this.printOptionsView1.EntrepriseClientManager = entrepriseClientManager;
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private PrintOptionsView printOptionsView1;

        private void InitializeComponent()
        {
            this.printOptionsView1 = new ZENBELIO.Controls.Entreprises.Clients.Print.PrintOptionsView();
            this.SuspendLayout();
            // 
            // printOptionsView1
            // 
            this.printOptionsView1.BackColor = System.Drawing.Color.Transparent;
            this.printOptionsView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.printOptionsView1.Name = "printOptionsView1";
            this.printOptionsView1.Padding = new System.Windows.Forms.Padding(2, 2, 0, 0);
            // 
            // UserControlPrintOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.printOptionsView1);
            this.Name = "UserControlPrintOptions";
            this.Size = new System.Drawing.Size(635, 415);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
