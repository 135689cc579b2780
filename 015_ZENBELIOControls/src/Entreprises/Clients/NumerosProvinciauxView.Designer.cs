namespace ZENBELIO.Controls.Entreprises.Clients
{
    partial class NumerosProvinciauxView
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NumerosProvinciauxView));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelX7 = new DevComponents.DotNetBar.LabelX();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this._DateImmatriculation = new ZENBELIO.Controls.Common.DateControl();
            this._NoEntreprise = new ZENBELIO.Controls.Common.TextControl();
            this._NoNEQ = new ZENBELIO.Controls.Common.TextControl();
            this._NoCSST = new ZENBELIO.Controls.Common.TextControl();
            this._NoIdentSociete = new ZENBELIO.Controls.Common.TextControl();
            this._NoTVQ = new ZENBELIO.Controls.Common.TextControl();
            this._NoCompteEmployeur = new ZENBELIO.Controls.Common.TextControl();
            this.underlinedLabel1 = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 134F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 141F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.labelX7, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.labelX6, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.labelX5, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelX4, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelX3, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelX2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this._DateImmatriculation, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this._NoEntreprise, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this._NoNEQ, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this._NoCSST, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this._NoIdentSociete, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this._NoTVQ, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this._NoCompteEmployeur, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.underlinedLabel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelX1, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 9;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(275, 210);
            this.tableLayoutPanel1.TabIndex = 43;
            // 
            // labelX7
            // 
            this.labelX7.AutoSize = true;
            this.labelX7.BackgroundStyle.Class = "";
            this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX7.Location = new System.Drawing.Point(20, 174);
            this.labelX7.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(103, 15);
            this.labelX7.TabIndex = 49;
            this.labelX7.Text = "Date immatriculation";
            // 
            // labelX6
            // 
            this.labelX6.AutoSize = true;
            this.labelX6.BackgroundStyle.Class = "";
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX6.Location = new System.Drawing.Point(20, 150);
            this.labelX6.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(46, 15);
            this.labelX6.TabIndex = 48;
            this.labelX6.Text = "No. NEQ";
            // 
            // labelX5
            // 
            this.labelX5.AutoSize = true;
            this.labelX5.BackgroundStyle.Class = "";
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX5.Location = new System.Drawing.Point(20, 126);
            this.labelX5.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(45, 15);
            this.labelX5.TabIndex = 47;
            this.labelX5.Text = "No. Csst";
            // 
            // labelX4
            // 
            this.labelX4.AutoSize = true;
            this.labelX4.BackgroundStyle.Class = "";
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX4.Location = new System.Drawing.Point(20, 102);
            this.labelX4.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(45, 15);
            this.labelX4.TabIndex = 46;
            this.labelX4.Text = "No. TVQ";
            // 
            // labelX3
            // 
            this.labelX3.AutoSize = true;
            this.labelX3.BackgroundStyle.Class = "";
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX3.Location = new System.Drawing.Point(20, 78);
            this.labelX3.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(107, 15);
            this.labelX3.TabIndex = 45;
            this.labelX3.Text = "No. employeur (DAS)";
            // 
            // labelX2
            // 
            this.labelX2.AutoSize = true;
            this.labelX2.BackgroundStyle.Class = "";
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX2.Location = new System.Drawing.Point(20, 54);
            this.labelX2.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(81, 15);
            this.labelX2.TabIndex = 44;
            this.labelX2.Text = "No. ident. CO17";
            // 
            // _DateImmatriculation
            // 
            this._DateImmatriculation.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._DateImmatriculation.Date = new System.DateTime(((long)(0)));
            this._DateImmatriculation.Location = new System.Drawing.Point(136, 171);
            this._DateImmatriculation.Margin = new System.Windows.Forms.Padding(2);
            this._DateImmatriculation.MaximumSize = new System.Drawing.Size(2000, 20);
            this._DateImmatriculation.MinimumSize = new System.Drawing.Size(80, 20);
            this._DateImmatriculation.Name = "_DateImmatriculation";
            this._DateImmatriculation.Size = new System.Drawing.Size(83, 20);
            this._DateImmatriculation.TabIndex = 6;
            // 
            // _NoEntreprise
            // 
            this._NoEntreprise.AcceptsTab = false;
            this._NoEntreprise.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._NoEntreprise.Location = new System.Drawing.Point(136, 27);
            this._NoEntreprise.Margin = new System.Windows.Forms.Padding(2);
            this._NoEntreprise.MaximumSize = new System.Drawing.Size(2000, 20);
            this._NoEntreprise.MinimumSize = new System.Drawing.Size(30, 20);
            this._NoEntreprise.Multiline = false;
            this._NoEntreprise.Name = "_NoEntreprise";
            this._NoEntreprise.ReadOnly = false;
            this._NoEntreprise.Size = new System.Drawing.Size(137, 20);
            this._NoEntreprise.TabIndex = 0;
            this._NoEntreprise.WatermarkText = "";
            // 
            // _NoNEQ
            // 
            this._NoNEQ.AcceptsTab = false;
            this._NoNEQ.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._NoNEQ.Location = new System.Drawing.Point(136, 147);
            this._NoNEQ.Margin = new System.Windows.Forms.Padding(2);
            this._NoNEQ.MaximumSize = new System.Drawing.Size(2000, 20);
            this._NoNEQ.MinimumSize = new System.Drawing.Size(30, 20);
            this._NoNEQ.Multiline = false;
            this._NoNEQ.Name = "_NoNEQ";
            this._NoNEQ.ReadOnly = false;
            this._NoNEQ.Size = new System.Drawing.Size(137, 20);
            this._NoNEQ.TabIndex = 5;
            this._NoNEQ.WatermarkText = "";
            // 
            // _NoCSST
            // 
            this._NoCSST.AcceptsTab = false;
            this._NoCSST.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._NoCSST.Location = new System.Drawing.Point(136, 123);
            this._NoCSST.Margin = new System.Windows.Forms.Padding(2);
            this._NoCSST.MaximumSize = new System.Drawing.Size(2000, 20);
            this._NoCSST.MinimumSize = new System.Drawing.Size(30, 20);
            this._NoCSST.Multiline = false;
            this._NoCSST.Name = "_NoCSST";
            this._NoCSST.ReadOnly = false;
            this._NoCSST.Size = new System.Drawing.Size(137, 20);
            this._NoCSST.TabIndex = 4;
            this._NoCSST.WatermarkText = "";
            // 
            // _NoIdentSociete
            // 
            this._NoIdentSociete.AcceptsTab = false;
            this._NoIdentSociete.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._NoIdentSociete.Location = new System.Drawing.Point(136, 51);
            this._NoIdentSociete.Margin = new System.Windows.Forms.Padding(2);
            this._NoIdentSociete.MaximumSize = new System.Drawing.Size(2000, 20);
            this._NoIdentSociete.MinimumSize = new System.Drawing.Size(30, 20);
            this._NoIdentSociete.Multiline = false;
            this._NoIdentSociete.Name = "_NoIdentSociete";
            this._NoIdentSociete.ReadOnly = false;
            this._NoIdentSociete.Size = new System.Drawing.Size(137, 20);
            this._NoIdentSociete.TabIndex = 1;
            this._NoIdentSociete.WatermarkText = "";
            // 
            // _NoTVQ
            // 
            this._NoTVQ.AcceptsTab = false;
            this._NoTVQ.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._NoTVQ.Location = new System.Drawing.Point(136, 99);
            this._NoTVQ.Margin = new System.Windows.Forms.Padding(2);
            this._NoTVQ.MaximumSize = new System.Drawing.Size(2000, 20);
            this._NoTVQ.MinimumSize = new System.Drawing.Size(30, 20);
            this._NoTVQ.Multiline = false;
            this._NoTVQ.Name = "_NoTVQ";
            this._NoTVQ.ReadOnly = false;
            this._NoTVQ.Size = new System.Drawing.Size(137, 20);
            this._NoTVQ.TabIndex = 3;
            this._NoTVQ.WatermarkText = "";
            // 
            // _NoCompteEmployeur
            // 
            this._NoCompteEmployeur.AcceptsTab = false;
            this._NoCompteEmployeur.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._NoCompteEmployeur.Location = new System.Drawing.Point(136, 75);
            this._NoCompteEmployeur.Margin = new System.Windows.Forms.Padding(2);
            this._NoCompteEmployeur.MaximumSize = new System.Drawing.Size(2000, 20);
            this._NoCompteEmployeur.MinimumSize = new System.Drawing.Size(30, 20);
            this._NoCompteEmployeur.Multiline = false;
            this._NoCompteEmployeur.Name = "_NoCompteEmployeur";
            this._NoCompteEmployeur.ReadOnly = false;
            this._NoCompteEmployeur.Size = new System.Drawing.Size(137, 20);
            this._NoCompteEmployeur.TabIndex = 2;
            this._NoCompteEmployeur.WatermarkText = "";
            // 
            // underlinedLabel1
            // 
            this.underlinedLabel1.BackgroundStyle.Class = "";
            this.underlinedLabel1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tableLayoutPanel1.SetColumnSpan(this.underlinedLabel1, 3);
            this.underlinedLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.underlinedLabel1.Image = ((System.Drawing.Image)(resources.GetObject("underlinedLabel1.Image")));
            this.underlinedLabel1.Location = new System.Drawing.Point(3, 3);
            this.underlinedLabel1.Name = "underlinedLabel1";
            this.underlinedLabel1.Size = new System.Drawing.Size(269, 19);
            this.underlinedLabel1.TabIndex = 42;
            this.underlinedLabel1.Text = "Informations provinciales";
            // 
            // labelX1
            // 
            this.labelX1.AutoSize = true;
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX1.Location = new System.Drawing.Point(20, 30);
            this.labelX1.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(72, 15);
            this.labelX1.TabIndex = 43;
            this.labelX1.Text = "No. entreprise";
            // 
            // NumerosProvinciauxView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "NumerosProvinciauxView";
            this.Size = new System.Drawing.Size(275, 210);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Common.DateControl _DateImmatriculation;
        private Common.TextControl _NoEntreprise;
        private Common.TextControl _NoNEQ;
        private Common.TextControl _NoCSST;
        private Common.TextControl _NoIdentSociete;
        private Common.TextControl _NoTVQ;
        private Common.TextControl _NoCompteEmployeur;
        private Common.UnderlinedLabel underlinedLabel1;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX labelX7;
        private DevComponents.DotNetBar.LabelX labelX6;
        private DevComponents.DotNetBar.LabelX labelX5;
        private DevComponents.DotNetBar.LabelX labelX4;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX2;
    }
}
