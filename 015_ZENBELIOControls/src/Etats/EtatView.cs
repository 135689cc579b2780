using System;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Documents;

namespace ZENBELIO.Controls.Etats
{
    /// <summary>
    /// Screen of a financial statement, or of a series of statements such as the notes, shown one
    /// after the other in an EtatGrid. The grid is built when the screen is shown.
    /// </summary>
    public class EtatView : UserControl
    {
        private DocumentEtat etat;

        public EtatView()
        {
            InitializeComponent();
            _AllRows.CheckedChanged += (sender, e) => etatGrid1.AllRowsVisible = _AllRows.Checked;
        }

        /// <summary>
        /// The grid needs the conversions to show and edit the values.
        /// </summary>
        public EtatView(IObjectConvertionManager objectConvertionManager)
            : this()
        {
            ObjectConvertionManager = objectConvertionManager;
        }

        public IObjectConvertionManager ObjectConvertionManager
        {
            get { return etatGrid1.ObjectConvertionManager; }
            set { etatGrid1.ObjectConvertionManager = value; }
        }

        /// <summary>
        /// A single statement: shown as a series holding only it.
        /// </summary>
        public DocumentEtat Etat
        {
            get { return etat; }
            set
            {
                etat = value;
                Etats = new OrderedDocuments(value.Document, new[] { value });
            }
        }

        public OrderedDocuments Etats
        {
            get { return etatGrid1.Etats; }
            set
            {
                etatGrid1.Etats = value;
                if (Visible && IsHandleCreated) etatGrid1.RefreshGrid();
            }
        }

        /// <summary>
        /// The client whose statements are shown.
        /// </summary>
        public IEntrepriseClient EntrepriseClient { get; set; }

        public void FocusDocument(Document document)
        {
            etatGrid1.FocusDocument(document);
        }

        /// <summary>
        /// Shown again (its tab), the screen reads the statement's current values: the grid keeps
        /// each cell's text until UpdateGrid.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible && etatGrid1.Etats != null) { etatGrid1.RefreshGrid(); etatGrid1.UpdateGrid(); }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private Panel _Top;
        private CheckBoxX _AllRows;
        private Panel _Content;
        private EtatGrid etatGrid1;

        private void InitializeComponent()
        {
            this._Top = new System.Windows.Forms.Panel();
            this._AllRows = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this._Content = new System.Windows.Forms.Panel();
            this.etatGrid1 = new ZENBELIO.Controls.Etats.EtatGrid();
            this._Top.SuspendLayout();
            this._Content.SuspendLayout();
            this.SuspendLayout();
            // 
            // _Top
            // 
            this._Top.Controls.Add(this._AllRows);
            this._Top.Dock = System.Windows.Forms.DockStyle.Top;
            this._Top.Name = "_Top";
            this._Top.Size = new System.Drawing.Size(700, 26);
            // 
            // _AllRows
            // 
            this._AllRows.Checked = true;
            this._AllRows.Location = new System.Drawing.Point(6, 3);
            this._AllRows.Name = "_AllRows";
            this._AllRows.Size = new System.Drawing.Size(220, 20);
            this._AllRows.Text = "Afficher toutes les lignes";
            // 
            // _Content
            // 
            this._Content.AutoScroll = true;
            this._Content.BackColor = System.Drawing.Color.White;
            this._Content.Controls.Add(this.etatGrid1);
            this._Content.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Content.Name = "_Content";
            // 
            // etatGrid1
            // 
            this.etatGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.etatGrid1.MaximumGridWidth = 800;
            this.etatGrid1.Name = "etatGrid1";
            // 
            // EtatView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Content);
            this.Controls.Add(this._Top);
            this.Name = "EtatView";
            this.Size = new System.Drawing.Size(700, 500);
            this._Top.ResumeLayout(false);
            this._Content.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
