namespace ZENBELIO.Documents.MissionExamen.UI
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Commons.FormManagement;
    using Commons.Print;
    using ZENBELIO.Controls.Etats;
    using ZENBELIO.Data.Entreprises.Clients;

    /// <summary>
    /// Review-engagement worksheet (MSS, MCN): the form's Etat in an EtatGrid, with its section,
    /// preparer and reviewer, which the printed footer shows. FormViewDisplayer sets the form and
    /// the client.
    /// </summary>
    public class FormView : UserControl, IResettable
    {
        private readonly IPrintProvider printManager;
        private readonly MissionExamenManager missionExamenManager;
        private DocumentEtat formDocument;
        private MissionExamen.Form form;
        private IEntrepriseClient entrepriseClient;

        private IContainer components;
        private DevComponents.DotNetBar.Bar bar1;
        private DevComponents.DotNetBar.LabelItem labelClient;
        private DevComponents.DotNetBar.ButtonItem btnCopyValues;
        private DevComponents.DotNetBar.ButtonItem btnPrint;
        private Panel panelFeuille;
        private Label labelSection;
        private TextBox txtSection;
        private Label labelPreparedBy;
        private TextBox txtPreparedBy;
        private Label labelRevisedBy;
        private TextBox txtRevisedBy;
        private EtatGrid etatGrid1;

        public FormView()
        {
            InitializeComponent();
        }

        public FormView(IPrintProvider printManager, IObjectConvertionManager objectConvertionManager, MissionExamenManager missionExamenManager)
            : this()
        {
            if (printManager == null)
            {
                throw new ArgumentNullException("printManager");
            }
            if (objectConvertionManager == null)
            {
                throw new ArgumentNullException("objectConvertionManager");
            }
            if (missionExamenManager == null)
            {
                throw new ArgumentNullException("missionExamenManager");
            }
            this.printManager = printManager;
            this.missionExamenManager = missionExamenManager;
            etatGrid1.ObjectConvertionManager = objectConvertionManager;
        }

        /// <summary>
        /// The worksheet shown: its Etat fills the grid, and the section, preparer and reviewer
        /// boxes show the values kept on the manager's Form.
        /// </summary>
        public DocumentEtat Form
        {
            get { return formDocument; }
            set
            {
                formDocument = value;
                // The boxes are filled while no form is attached, so filling them writes nothing
                // back (the default section stays a default).
                form = null;
                var shown = value.Document == null ? null : missionExamenManager.GetForm(value.Document);

                etatGrid1.Etats = value.Etat == null ? null : new OrderedDocuments(value.Document, new[] { value });
                etatGrid1.FocusDocument(value.Document);

                txtSection.Text = shown == null ? string.Empty : shown.Section;
                txtPreparedBy.Text = shown == null ? string.Empty : shown.PreparedBy;
                txtRevisedBy.Text = shown == null ? string.Empty : shown.RevisedBy;
                btnCopyValues.Enabled = shown != null && shown.CanCopyValue;
                btnPrint.Enabled = shown != null;
                form = shown;
            }
        }

        /// <summary>
        /// The client whose worksheet is shown; its name heads the bar.
        /// </summary>
        public IEntrepriseClient EntrepriseClient
        {
            get { return entrepriseClient; }
            set
            {
                entrepriseClient = value;
                labelClient.Text = entrepriseClient == null ? string.Empty : entrepriseClient.RaisonSociale;
            }
        }

        public void Reset()
        {
            etatGrid1.Reset();
        }

        private void TxtSectionTextChanged(object sender, EventArgs e)
        {
            // An empty box brings back the form's default section.
            if (form != null)
            {
                form.Section = txtSection.Text;
            }
        }

        private void TxtPreparedByTextChanged(object sender, EventArgs e)
        {
            if (form != null)
            {
                form.PreparedBy = txtPreparedBy.Text;
            }
        }

        private void TxtRevisedByTextChanged(object sender, EventArgs e)
        {
            if (form != null)
            {
                form.RevisedBy = txtRevisedBy.Text;
            }
        }

        private void BtnCopyValuesClick(object sender, EventArgs e)
        {
            if (form != null && form.CanCopyValue)
            {
                form.CopyValues();
                etatGrid1.UpdateGrid();
            }
        }

        private void BtnPrintClick(object sender, EventArgs e)
        {
            if (form != null)
            {
                printManager.Print(missionExamenManager.Print(formDocument));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bar1 = new DevComponents.DotNetBar.Bar();
            this.labelClient = new DevComponents.DotNetBar.LabelItem();
            this.btnCopyValues = new DevComponents.DotNetBar.ButtonItem();
            this.btnPrint = new DevComponents.DotNetBar.ButtonItem();
            this.panelFeuille = new System.Windows.Forms.Panel();
            this.labelSection = new System.Windows.Forms.Label();
            this.txtSection = new System.Windows.Forms.TextBox();
            this.labelPreparedBy = new System.Windows.Forms.Label();
            this.txtPreparedBy = new System.Windows.Forms.TextBox();
            this.labelRevisedBy = new System.Windows.Forms.Label();
            this.txtRevisedBy = new System.Windows.Forms.TextBox();
            this.etatGrid1 = new ZENBELIO.Controls.Etats.EtatGrid();
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).BeginInit();
            this.panelFeuille.SuspendLayout();
            this.SuspendLayout();
            // 
            // bar1
            // 
            this.bar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.bar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelClient,
            this.btnCopyValues,
            this.btnPrint});
            this.bar1.Location = new System.Drawing.Point(0, 0);
            this.bar1.Name = "bar1";
            this.bar1.Size = new System.Drawing.Size(935, 25);
            this.bar1.Stretch = true;
            this.bar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.bar1.TabIndex = 0;
            this.bar1.TabStop = false;
            this.bar1.Text = "bar1";
            // 
            // labelClient
            // 
            this.labelClient.Name = "labelClient";
            this.labelClient.Text = "";
            // 
            // btnCopyValues
            // 
            this.btnCopyValues.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this.btnCopyValues.Name = "btnCopyValues";
            this.btnCopyValues.Text = "Copier les valeurs réelles";
            this.btnCopyValues.Click += new System.EventHandler(this.BtnCopyValuesClick);
            // 
            // btnPrint
            // 
            this.btnPrint.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Text = "Imprimer";
            this.btnPrint.Click += new System.EventHandler(this.BtnPrintClick);
            // 
            // panelFeuille
            // 
            this.panelFeuille.Controls.Add(this.labelSection);
            this.panelFeuille.Controls.Add(this.txtSection);
            this.panelFeuille.Controls.Add(this.labelPreparedBy);
            this.panelFeuille.Controls.Add(this.txtPreparedBy);
            this.panelFeuille.Controls.Add(this.labelRevisedBy);
            this.panelFeuille.Controls.Add(this.txtRevisedBy);
            this.panelFeuille.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFeuille.Location = new System.Drawing.Point(0, 25);
            this.panelFeuille.Name = "panelFeuille";
            this.panelFeuille.Size = new System.Drawing.Size(935, 30);
            this.panelFeuille.TabIndex = 1;
            // 
            // labelSection
            // 
            this.labelSection.AutoSize = true;
            this.labelSection.Location = new System.Drawing.Point(6, 8);
            this.labelSection.Name = "labelSection";
            this.labelSection.Size = new System.Drawing.Size(46, 13);
            this.labelSection.TabIndex = 0;
            this.labelSection.Text = "Section";
            // 
            // txtSection
            // 
            this.txtSection.Location = new System.Drawing.Point(58, 5);
            this.txtSection.Name = "txtSection";
            this.txtSection.Size = new System.Drawing.Size(60, 20);
            this.txtSection.TabIndex = 1;
            this.txtSection.TextChanged += new System.EventHandler(this.TxtSectionTextChanged);
            // 
            // labelPreparedBy
            // 
            this.labelPreparedBy.AutoSize = true;
            this.labelPreparedBy.Location = new System.Drawing.Point(134, 8);
            this.labelPreparedBy.Name = "labelPreparedBy";
            this.labelPreparedBy.Size = new System.Drawing.Size(65, 13);
            this.labelPreparedBy.TabIndex = 2;
            this.labelPreparedBy.Text = "Préparé par";
            // 
            // txtPreparedBy
            // 
            this.txtPreparedBy.Location = new System.Drawing.Point(205, 5);
            this.txtPreparedBy.Name = "txtPreparedBy";
            this.txtPreparedBy.Size = new System.Drawing.Size(150, 20);
            this.txtPreparedBy.TabIndex = 3;
            this.txtPreparedBy.TextChanged += new System.EventHandler(this.TxtPreparedByTextChanged);
            // 
            // labelRevisedBy
            // 
            this.labelRevisedBy.AutoSize = true;
            this.labelRevisedBy.Location = new System.Drawing.Point(371, 8);
            this.labelRevisedBy.Name = "labelRevisedBy";
            this.labelRevisedBy.Size = new System.Drawing.Size(59, 13);
            this.labelRevisedBy.TabIndex = 4;
            this.labelRevisedBy.Text = "Révisé par";
            // 
            // txtRevisedBy
            // 
            this.txtRevisedBy.Location = new System.Drawing.Point(436, 5);
            this.txtRevisedBy.Name = "txtRevisedBy";
            this.txtRevisedBy.Size = new System.Drawing.Size(150, 20);
            this.txtRevisedBy.TabIndex = 5;
            this.txtRevisedBy.TextChanged += new System.EventHandler(this.TxtRevisedByTextChanged);
            // 
            // etatGrid1
            // 
            this.etatGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.etatGrid1.Location = new System.Drawing.Point(0, 55);
            this.etatGrid1.MaximumGridWidth = 800;
            this.etatGrid1.Name = "etatGrid1";
            this.etatGrid1.Size = new System.Drawing.Size(935, 426);
            this.etatGrid1.TabIndex = 2;
            // 
            // FormView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.Controls.Add(this.etatGrid1);
            this.Controls.Add(this.panelFeuille);
            this.Controls.Add(this.bar1);
            this.Name = "FormView";
            this.Size = new System.Drawing.Size(935, 481);
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).EndInit();
            this.panelFeuille.ResumeLayout(false);
            this.panelFeuille.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
