using ZENBELIO.Controls.Coordonnees;

namespace ZENBELIO.Controls.Coordonnees
{
    partial class AdresseView
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Common.CodePostalControl _CodePostal;
        private ZENBELIO.Controls.Common.TextControl _Pays;
        private ZENBELIO.Controls.Common.TextControl _Ville;
        private ZENBELIO.Controls.Common.TextControl _AdresseLigne1;
        private RegionControl _Region;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ZENBELIO.Controls.Common.TextControl _AdresseLigne2;
        private DevComponents.DotNetBar.LabelX _CodePostalLabel;
        private DevComponents.DotNetBar.LabelX labelX5;
        private DevComponents.DotNetBar.LabelX _RegionLabel;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX1;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._CodePostalLabel = new DevComponents.DotNetBar.LabelX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this._RegionLabel = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this._Region = new ZENBELIO.Controls.Coordonnees.RegionControl();
            this._Pays = new ZENBELIO.Controls.Common.TextControl();
            this._AdresseLigne1 = new ZENBELIO.Controls.Common.TextControl();
            this._AdresseLigne2 = new ZENBELIO.Controls.Common.TextControl();
            this._Ville = new ZENBELIO.Controls.Common.TextControl();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this._CodePostal = new ZENBELIO.Controls.Common.CodePostalControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 85F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanel1.Controls.Add(this._CodePostalLabel, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelX5, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this._RegionLabel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelX3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this._Region, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this._Pays, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this._AdresseLigne1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this._AdresseLigne2, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this._Ville, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelX1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._CodePostal, 1, 5);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(280, 141);
            this.tableLayoutPanel1.TabIndex = 95;
            // 
            // _CodePostalLabel
            // 
            this._CodePostalLabel.AutoSize = true;
            this._CodePostalLabel.BackgroundStyle.Class = "";
            this._CodePostalLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this._CodePostalLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._CodePostalLabel.Location = new System.Drawing.Point(3, 125);
            this._CodePostalLabel.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this._CodePostalLabel.Name = "_CodePostalLabel";
            this._CodePostalLabel.Size = new System.Drawing.Size(61, 15);
            this._CodePostalLabel.TabIndex = 101;
            this._CodePostalLabel.Text = "Code postal";
            // 
            // labelX5
            // 
            this.labelX5.AutoSize = true;
            this.labelX5.BackgroundStyle.Class = "";
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.labelX5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX5.Location = new System.Drawing.Point(3, 101);
            this.labelX5.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(27, 15);
            this.labelX5.TabIndex = 100;
            this.labelX5.Text = "Pays";
            // 
            // _RegionLabel
            // 
            this._RegionLabel.AutoSize = true;
            this._RegionLabel.BackgroundStyle.Class = "";
            this._RegionLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this._RegionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RegionLabel.Location = new System.Drawing.Point(3, 77);
            this._RegionLabel.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this._RegionLabel.Name = "_RegionLabel";
            this._RegionLabel.Size = new System.Drawing.Size(37, 15);
            this._RegionLabel.TabIndex = 99;
            this._RegionLabel.Text = "Région";
            // 
            // labelX3
            // 
            this.labelX3.AutoSize = true;
            this.labelX3.BackgroundStyle.Class = "";
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.labelX3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX3.Location = new System.Drawing.Point(3, 53);
            this.labelX3.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(23, 15);
            this.labelX3.TabIndex = 97;
            this.labelX3.Text = "Ville";
            // 
            // _Region
            // 
            this._Region.AdresseType = ZENBELIO.Data.Coordonnees.Adresses.AdresseType.Autre;
            this._Region.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Region.EtatsEtatsUnisProvider = null;
            this._Region.Location = new System.Drawing.Point(87, 74);
            this._Region.Margin = new System.Windows.Forms.Padding(2);
            this._Region.MaximumSize = new System.Drawing.Size(250, 20);
            this._Region.MinimumSize = new System.Drawing.Size(80, 20);
            this._Region.Name = "_Region";
            this._Region.ProvincesCanadienneProvider = null;
            this._Region.RegionName = null;
            this._Region.Size = new System.Drawing.Size(196, 20);
            this._Region.TabIndex = 3;
            // 
            // _Pays
            // 
            this._Pays.AcceptsTab = false;
            this._Pays.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Pays.Location = new System.Drawing.Point(87, 98);
            this._Pays.Margin = new System.Windows.Forms.Padding(2);
            this._Pays.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Pays.MinimumSize = new System.Drawing.Size(30, 20);
            this._Pays.Multiline = false;
            this._Pays.Name = "_Pays";
            this._Pays.ReadOnly = false;
            this._Pays.Size = new System.Drawing.Size(196, 20);
            this._Pays.TabIndex = 4;
            this._Pays.WatermarkText = "";
            // 
            // _AdresseLigne1
            // 
            this._AdresseLigne1.AcceptsTab = false;
            this._AdresseLigne1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._AdresseLigne1.Location = new System.Drawing.Point(87, 2);
            this._AdresseLigne1.Margin = new System.Windows.Forms.Padding(2);
            this._AdresseLigne1.MaximumSize = new System.Drawing.Size(2000, 20);
            this._AdresseLigne1.MinimumSize = new System.Drawing.Size(30, 20);
            this._AdresseLigne1.Multiline = false;
            this._AdresseLigne1.Name = "_AdresseLigne1";
            this._AdresseLigne1.ReadOnly = false;
            this._AdresseLigne1.Size = new System.Drawing.Size(196, 20);
            this._AdresseLigne1.TabIndex = 0;
            this._AdresseLigne1.WatermarkText = "";
            // 
            // _AdresseLigne2
            // 
            this._AdresseLigne2.AcceptsTab = false;
            this._AdresseLigne2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._AdresseLigne2.Location = new System.Drawing.Point(87, 26);
            this._AdresseLigne2.Margin = new System.Windows.Forms.Padding(2);
            this._AdresseLigne2.MaximumSize = new System.Drawing.Size(2000, 20);
            this._AdresseLigne2.MinimumSize = new System.Drawing.Size(30, 20);
            this._AdresseLigne2.Multiline = false;
            this._AdresseLigne2.Name = "_AdresseLigne2";
            this._AdresseLigne2.ReadOnly = false;
            this._AdresseLigne2.Size = new System.Drawing.Size(196, 20);
            this._AdresseLigne2.TabIndex = 1;
            this._AdresseLigne2.WatermarkText = "";
            // 
            // _Ville
            // 
            this._Ville.AcceptsTab = false;
            this._Ville.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._Ville.Location = new System.Drawing.Point(87, 50);
            this._Ville.Margin = new System.Windows.Forms.Padding(2);
            this._Ville.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Ville.MinimumSize = new System.Drawing.Size(30, 20);
            this._Ville.Multiline = false;
            this._Ville.Name = "_Ville";
            this._Ville.ReadOnly = false;
            this._Ville.Size = new System.Drawing.Size(196, 20);
            this._Ville.TabIndex = 2;
            this._Ville.WatermarkText = "";
            // 
            // labelX1
            // 
            this.labelX1.AutoSize = true;
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.labelX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX1.Location = new System.Drawing.Point(3, 5);
            this.labelX1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(43, 15);
            this.labelX1.TabIndex = 95;
            this.labelX1.Text = "Adresse";
            // 
            // _CodePostal
            // 
            this._CodePostal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._CodePostal.Location = new System.Drawing.Point(87, 122);
            this._CodePostal.Margin = new System.Windows.Forms.Padding(2);
            this._CodePostal.MaximumSize = new System.Drawing.Size(250, 20);
            this._CodePostal.MinimumSize = new System.Drawing.Size(30, 20);
            this._CodePostal.Name = "_CodePostal";
            this._CodePostal.Size = new System.Drawing.Size(85, 20);
            this._CodePostal.TabIndex = 5;
            // 
            // AdresseView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "AdresseView";
            this.Size = new System.Drawing.Size(280, 141);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
