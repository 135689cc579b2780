/*
 * Shows the client's tax section as one depreciation-class list that fills the whole control,
 * drawn with a composited window style to reduce flicker.
 */
using System.Windows.Forms;
using ZENBELIO.Controls.Fiscal;
using ZENBELIO.Data.Controllers.Entreprises.Clients;

namespace ZENBELIO.Controls.Entreprises.Clients
{
    /// <summary>
    /// Client section for the tax data: the depreciation classes and their rates.
    /// </summary>
    public class UserControlFiscal : UserControl
    {
        /// <summary>
        /// Adding WS_EX_COMPOSITED makes Windows paint this control and its children together in
        /// one double-buffered pass.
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

        /// <summary>
        /// Kept for the common wiring of the sections; the classes come from the fiscal manager
        /// injected into CategorieAmortissementListWrapper, not from the client model.
        /// </summary>
        public EntrepriseClientController EntrepriseClientController { get; set; }

        public UserControlFiscal()
        {
            InitializeComponent();
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// components is never assigned here, so the list wrapper is disposed through base.Dispose
        /// and the Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private CategorieAmortissementListWrapper categorieAmortissementListWrapper1;

        /// <summary>
        /// Dpi scaling against 96 resizes the layout to the screen's DPI, and the docked wrapper
        /// fills whatever size results.
        /// </summary>
        private void InitializeComponent()
        {
            this.categorieAmortissementListWrapper1 = new ZENBELIO.Controls.Fiscal.CategorieAmortissementListWrapper();
            this.SuspendLayout();
            // 
            // categorieAmortissementListWrapper1
            // 
            this.categorieAmortissementListWrapper1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.categorieAmortissementListWrapper1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.categorieAmortissementListWrapper1.Name = "categorieAmortissementListWrapper1";
            // 
            // UserControlFiscal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.categorieAmortissementListWrapper1);
            this.Name = "UserControlFiscal";
            this.Size = new System.Drawing.Size(689, 434);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
