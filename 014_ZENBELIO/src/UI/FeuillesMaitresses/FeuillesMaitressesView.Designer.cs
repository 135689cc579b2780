namespace ZENBELIO.UI.FeuillesMaitresses
{
    partial class FeuillesMaitressesView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.bar1 = new DevComponents.DotNetBar.Bar();
            this.labelItem1 = new DevComponents.DotNetBar.LabelItem();
            this.cmbListeFeuilles = new ZENBELIO.Controls.Common.DpiScaledComboBoxItem();
            this.btnPrint = new DevComponents.DotNetBar.ButtonItem();
            this.btnPrintCourant = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItemPrintCourantWithDetails = new DevComponents.DotNetBar.ButtonItem();
            this.btnPrintAll = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItemPrintAllWithDetails = new DevComponents.DotNetBar.ButtonItem();
            this.btnPrintIndex = new DevComponents.DotNetBar.ButtonItem();
            this.feuilleMaitresseGrid1 = new ZENBELIO.Controls.FeuillesMaitresses.FeuilleMaitresseGrid();
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).BeginInit();
            this.SuspendLayout();
            // 
            // bar1
            // 
            this.bar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.bar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItem1,
            this.cmbListeFeuilles,
            this.btnPrint});
            this.bar1.Location = new System.Drawing.Point(0, 0);
            this.bar1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bar1.Name = "bar1";
            this.bar1.Size = new System.Drawing.Size(1234, 28);
            this.bar1.Stretch = true;
            this.bar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.bar1.TabIndex = 0;
            this.bar1.TabStop = false;
            this.bar1.Text = "bar1";
            // 
            // labelItem1
            // 
            this.labelItem1.Name = "labelItem1";
            this.labelItem1.Text = "Afficher:";
            // 
            // cmbListeFeuilles
            // 
            this.cmbListeFeuilles.ComboWidth = 250;
            this.cmbListeFeuilles.DropDownHeight = 257;
            this.cmbListeFeuilles.ItemHeight = 17;
            this.cmbListeFeuilles.Name = "cmbListeFeuilles";
            this.cmbListeFeuilles.SelectedIndexChanged += new System.EventHandler(this.CmbListeFeuillesSelectedIndexChanged);
            this.cmbListeFeuilles.ExpandChange += new System.EventHandler(this.CmbListeFeuillesExpandChange);
            this.cmbListeFeuilles.GotFocus += new System.EventHandler(this.CmbListeFeuillesGotFocus);
            // 
            // btnPrint
            // 
            this.btnPrint.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnPrintCourant,
            this.buttonItemPrintCourantWithDetails,
            this.btnPrintAll,
            this.buttonItemPrintAllWithDetails,
            this.btnPrintIndex});
            this.btnPrint.Text = "Imprimer";
            this.btnPrint.Click += new System.EventHandler(this.BtnPrintCourantClick);
            // 
            // btnPrintCourant
            // 
            this.btnPrintCourant.Name = "btnPrintCourant";
            this.btnPrintCourant.Text = "Feuille courante";
            this.btnPrintCourant.Click += new System.EventHandler(this.BtnPrintCourantClick);
            // 
            // buttonItemPrintCourantWithDetails
            // 
            this.buttonItemPrintCourantWithDetails.Name = "buttonItemPrintCourantWithDetails";
            this.buttonItemPrintCourantWithDetails.Text = "Feuille courante avec détails";
            this.buttonItemPrintCourantWithDetails.Click += new System.EventHandler(this.ButtonItemPrintCourantWithDetailsClick);
            // 
            // btnPrintAll
            // 
            this.btnPrintAll.Name = "btnPrintAll";
            this.btnPrintAll.Text = "Toutes les feuilles";
            this.btnPrintAll.Click += new System.EventHandler(this.BtnPrintAllClick);
            // 
            // buttonItemPrintAllWithDetails
            // 
            this.buttonItemPrintAllWithDetails.Name = "buttonItemPrintAllWithDetails";
            this.buttonItemPrintAllWithDetails.Text = "Toutes les feuilles avec détails";
            this.buttonItemPrintAllWithDetails.Click += new System.EventHandler(this.buttonItemPrintAllWithDetails_Click);
            // 
            // btnPrintIndex
            // 
            this.btnPrintIndex.Name = "btnPrintIndex";
            this.btnPrintIndex.Text = "Index des feuilles";
            this.btnPrintIndex.Click += new System.EventHandler(this.BtnPrintIndexClick);
            // 
            // feuilleMaitresseGrid1
            // 
            this.feuilleMaitresseGrid1.BackColor = System.Drawing.Color.AliceBlue;
            this.feuilleMaitresseGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.feuilleMaitresseGrid1.FeuilleMaitresse = null;
            this.feuilleMaitresseGrid1.Location = new System.Drawing.Point(0, 28);
            this.feuilleMaitresseGrid1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.feuilleMaitresseGrid1.Name = "feuilleMaitresseGrid1";
            this.feuilleMaitresseGrid1.Size = new System.Drawing.Size(1234, 806);
            this.feuilleMaitresseGrid1.TabIndex = 0;
            // 
            // FeuillesMaitressesView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.Controls.Add(this.feuilleMaitresseGrid1);
            this.Controls.Add(this.bar1);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "FeuillesMaitressesView";
            this.Size = new System.Drawing.Size(1234, 834);
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).EndInit();
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.Bar bar1;
        private DevComponents.DotNetBar.LabelItem labelItem1;
        private ZENBELIO.Controls.Common.DpiScaledComboBoxItem cmbListeFeuilles;
        private DevComponents.DotNetBar.ButtonItem btnPrint;
        private DevComponents.DotNetBar.ButtonItem btnPrintCourant;
        private DevComponents.DotNetBar.ButtonItem btnPrintAll;
        private DevComponents.DotNetBar.ButtonItem btnPrintIndex;
        private ZENBELIO.Controls.FeuillesMaitresses.FeuilleMaitresseGrid feuilleMaitresseGrid1;
        private DevComponents.DotNetBar.ButtonItem buttonItemPrintCourantWithDetails;
        private DevComponents.DotNetBar.ButtonItem buttonItemPrintAllWithDetails;
    }
}
