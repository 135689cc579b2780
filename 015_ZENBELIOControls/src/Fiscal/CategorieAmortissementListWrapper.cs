using System;
using System.Windows.Forms;
using ZENBELIO.Data.Fiscal;

namespace ZENBELIO.Controls.Fiscal
{
    /// <summary>
    /// The depreciation classes of the current client, read from the fiscal manager injected at start-up
    /// and shown in a CategorieAmortissementListView each time the control becomes visible.
    /// </summary>
    public class CategorieAmortissementListWrapper : UserControl
    {
        private CategorieAmortissementListView _List;

        /// <summary>
        /// Injected at start-up by name: Program.cs registers the fiscal manager, which provides the
        /// categories, as "fiscalManager".
        /// </summary>
        public static ICategoriesAmortissementProvider FiscalManager { get; set; }

        public CategorieAmortissementListWrapper()
        {
            InitializeComponent();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible && FiscalManager != null)
            {
                _List.CategorieAmortissementList = FiscalManager.CategoriesAmortissement;
            }
        }

        private void InitializeComponent()
        {
            this._List = new ZENBELIO.Controls.Fiscal.CategorieAmortissementListView();
            this.SuspendLayout();
            // 
            // _List
            // 
            this._List.Dock = System.Windows.Forms.DockStyle.Fill;
            this._List.Name = "_List";
            // 
            // CategorieAmortissementListWrapper
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._List);
            this.Name = "CategorieAmortissementListWrapper";
            this.Size = new System.Drawing.Size(697, 564);
            this.ResumeLayout(false);
        }
    }
}
