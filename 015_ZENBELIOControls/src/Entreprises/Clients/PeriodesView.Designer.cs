using System.Windows.Forms;

namespace ZENBELIO.Controls.Entreprises.Clients
{
    partial class PeriodesView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PeriodesView));
            this._PrecedentNbMois = new ZENBELIO.Controls.Common.TextControl();
            this._PrecedentFin = new ZENBELIO.Controls.Common.DateControl();
            this._PrecedentDebut = new ZENBELIO.Controls.Common.DateControl();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this._AnneeFlottante = new ZENBELIO.Controls.Common.CheckBoxControl();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this._CourantNbMois = new ZENBELIO.Controls.Common.TextControl();
            this._CourantFin = new ZENBELIO.Controls.Common.DateControl();
            this._CourantDebut = new ZENBELIO.Controls.Common.DateControl();
            this._AnneeFiscaleUnique = new ZENBELIO.Controls.Common.CheckBoxControl();
            this.underlinedLabel1 = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this.underlinedLabel2 = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // _PrecedentNbMois
            // 
            this._PrecedentNbMois.AcceptsTab = false;
            this._PrecedentNbMois.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._PrecedentNbMois.Location = new System.Drawing.Point(225, 75);
            this._PrecedentNbMois.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this._PrecedentNbMois.MaximumSize = new System.Drawing.Size(2000, 20);
            this._PrecedentNbMois.MinimumSize = new System.Drawing.Size(30, 20);
            this._PrecedentNbMois.Multiline = false;
            this._PrecedentNbMois.Name = "_PrecedentNbMois";
            this._PrecedentNbMois.ReadOnly = true;
            this._PrecedentNbMois.Size = new System.Drawing.Size(81, 20);
            this._PrecedentNbMois.TabIndex = 11;
            this._PrecedentNbMois.WatermarkText = "";
            // 
            // _PrecedentFin
            // 
            this._PrecedentFin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._PrecedentFin.Date = new System.DateTime(((long)(0)));
            this._PrecedentFin.Location = new System.Drawing.Point(225, 51);
            this._PrecedentFin.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this._PrecedentFin.MaximumSize = new System.Drawing.Size(2000, 20);
            this._PrecedentFin.MinimumSize = new System.Drawing.Size(80, 20);
            this._PrecedentFin.Name = "_PrecedentFin";
            this._PrecedentFin.ReadOnly = false;
            this._PrecedentFin.Size = new System.Drawing.Size(81, 20);
            this._PrecedentFin.TabIndex = 9;
            // 
            // _PrecedentDebut
            // 
            this._PrecedentDebut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._PrecedentDebut.Date = new System.DateTime(((long)(0)));
            this._PrecedentDebut.Location = new System.Drawing.Point(225, 27);
            this._PrecedentDebut.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this._PrecedentDebut.MaximumSize = new System.Drawing.Size(2000, 20);
            this._PrecedentDebut.MinimumSize = new System.Drawing.Size(80, 20);
            this._PrecedentDebut.Name = "_PrecedentDebut";
            this._PrecedentDebut.ReadOnly = false;
            this._PrecedentDebut.Size = new System.Drawing.Size(81, 20);
            this._PrecedentDebut.TabIndex = 7;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 5;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 83F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 85F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this._AnneeFlottante, 1, 4);
            this.tableLayoutPanel2.Controls.Add(this.labelX6, 2, 3);
            this.tableLayoutPanel2.Controls.Add(this.labelX5, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.labelX4, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.labelX3, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.labelX2, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this._PrecedentNbMois, 3, 3);
            this.tableLayoutPanel2.Controls.Add(this._PrecedentFin, 3, 2);
            this.tableLayoutPanel2.Controls.Add(this._PrecedentDebut, 3, 1);
            this.tableLayoutPanel2.Controls.Add(this._CourantNbMois, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this._CourantFin, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this._CourantDebut, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this._AnneeFiscaleUnique, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.underlinedLabel1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.underlinedLabel2, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelX1, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 5;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(308, 133);
            this.tableLayoutPanel2.TabIndex = 29;
            // 
            // _AnneeFlottante
            // 
            this._AnneeFlottante.AutoSize = true;
            this._AnneeFlottante.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AnneeFlottante.Checked = false;
            this.tableLayoutPanel2.SetColumnSpan(this._AnneeFlottante, 2);
            this._AnneeFlottante.Dock = System.Windows.Forms.DockStyle.Fill;
            this._AnneeFlottante.Location = new System.Drawing.Point(170, 102);
            this._AnneeFlottante.Margin = new System.Windows.Forms.Padding(17, 5, 2, 2);
            this._AnneeFlottante.MaximumSize = new System.Drawing.Size(2000, 20);
            this._AnneeFlottante.MinimumSize = new System.Drawing.Size(80, 20);
            this._AnneeFlottante.Name = "_AnneeFlottante";
            this._AnneeFlottante.Size = new System.Drawing.Size(136, 20);
            this._AnneeFlottante.TabIndex = 35;
            this._AnneeFlottante.Text = "Année flottante";
            // 
            // labelX6
            // 
            this.labelX6.AutoSize = true;
            this.labelX6.BackgroundStyle.Class = "";
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.labelX6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX6.Location = new System.Drawing.Point(173, 78);
            this.labelX6.Margin = new System.Windows.Forms.Padding(20, 5, 2, 2);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(46, 15);
            this.labelX6.TabIndex = 34;
            this.labelX6.Text = "Nb. mois";
            // 
            // labelX5
            // 
            this.labelX5.AutoSize = true;
            this.labelX5.BackgroundStyle.Class = "";
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.labelX5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX5.Location = new System.Drawing.Point(173, 54);
            this.labelX5.Margin = new System.Windows.Forms.Padding(20, 5, 2, 2);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(18, 15);
            this.labelX5.TabIndex = 33;
            this.labelX5.Text = "Fin";
            // 
            // labelX4
            // 
            this.labelX4.AutoSize = true;
            this.labelX4.BackgroundStyle.Class = "";
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.labelX4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX4.Location = new System.Drawing.Point(173, 30);
            this.labelX4.Margin = new System.Windows.Forms.Padding(20, 5, 2, 2);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(32, 15);
            this.labelX4.TabIndex = 32;
            this.labelX4.Text = "Début";
            // 
            // labelX3
            // 
            this.labelX3.AutoSize = true;
            this.labelX3.BackgroundStyle.Class = "";
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.labelX3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX3.Location = new System.Drawing.Point(20, 78);
            this.labelX3.Margin = new System.Windows.Forms.Padding(20, 5, 2, 2);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(46, 15);
            this.labelX3.TabIndex = 31;
            this.labelX3.Text = "Nb. mois";
            // 
            // labelX2
            // 
            this.labelX2.AutoSize = true;
            this.labelX2.BackgroundStyle.Class = "";
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.labelX2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX2.Location = new System.Drawing.Point(20, 54);
            this.labelX2.Margin = new System.Windows.Forms.Padding(20, 5, 2, 2);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(18, 15);
            this.labelX2.TabIndex = 30;
            this.labelX2.Text = "Fin";
            // 
            // _CourantNbMois
            // 
            this._CourantNbMois.AcceptsTab = false;
            this._CourantNbMois.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._CourantNbMois.Location = new System.Drawing.Point(72, 75);
            this._CourantNbMois.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this._CourantNbMois.MaximumSize = new System.Drawing.Size(2000, 20);
            this._CourantNbMois.MinimumSize = new System.Drawing.Size(30, 20);
            this._CourantNbMois.Multiline = false;
            this._CourantNbMois.Name = "_CourantNbMois";
            this._CourantNbMois.ReadOnly = true;
            this._CourantNbMois.Size = new System.Drawing.Size(79, 20);
            this._CourantNbMois.TabIndex = 18;
            this._CourantNbMois.WatermarkText = "";
            // 
            // _CourantFin
            // 
            this._CourantFin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._CourantFin.Date = new System.DateTime(((long)(0)));
            this._CourantFin.Location = new System.Drawing.Point(72, 51);
            this._CourantFin.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this._CourantFin.MaximumSize = new System.Drawing.Size(2000, 20);
            this._CourantFin.MinimumSize = new System.Drawing.Size(80, 20);
            this._CourantFin.Name = "_CourantFin";
            this._CourantFin.ReadOnly = false;
            this._CourantFin.Size = new System.Drawing.Size(80, 20);
            this._CourantFin.TabIndex = 16;
            // 
            // _CourantDebut
            // 
            this._CourantDebut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._CourantDebut.Date = new System.DateTime(((long)(0)));
            this._CourantDebut.Location = new System.Drawing.Point(72, 27);
            this._CourantDebut.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this._CourantDebut.MaximumSize = new System.Drawing.Size(2000, 20);
            this._CourantDebut.MinimumSize = new System.Drawing.Size(80, 20);
            this._CourantDebut.Name = "_CourantDebut";
            this._CourantDebut.ReadOnly = false;
            this._CourantDebut.Size = new System.Drawing.Size(80, 20);
            this._CourantDebut.TabIndex = 14;
            // 
            // _AnneeFiscaleUnique
            // 
            this._AnneeFiscaleUnique.AutoSize = true;
            this._AnneeFiscaleUnique.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AnneeFiscaleUnique.Checked = false;
            this.tableLayoutPanel2.SetColumnSpan(this._AnneeFiscaleUnique, 2);
            this._AnneeFiscaleUnique.Dock = System.Windows.Forms.DockStyle.Fill;
            this._AnneeFiscaleUnique.Location = new System.Drawing.Point(17, 102);
            this._AnneeFiscaleUnique.Margin = new System.Windows.Forms.Padding(17, 5, 2, 2);
            this._AnneeFiscaleUnique.MaximumSize = new System.Drawing.Size(2000, 20);
            this._AnneeFiscaleUnique.MinimumSize = new System.Drawing.Size(80, 20);
            this._AnneeFiscaleUnique.Name = "_AnneeFiscaleUnique";
            this._AnneeFiscaleUnique.Size = new System.Drawing.Size(134, 20);
            this._AnneeFiscaleUnique.TabIndex = 19;
            this._AnneeFiscaleUnique.Text = "Année fiscale unique";
            // 
            // underlinedLabel1
            // 
            this.underlinedLabel1.BackgroundStyle.Class = "";
            this.underlinedLabel1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.tableLayoutPanel2.SetColumnSpan(this.underlinedLabel1, 2);
            this.underlinedLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.underlinedLabel1.Image = ((System.Drawing.Image)(resources.GetObject("underlinedLabel1.Image")));
            this.underlinedLabel1.Location = new System.Drawing.Point(3, 3);
            this.underlinedLabel1.Name = "underlinedLabel1";
            this.underlinedLabel1.Size = new System.Drawing.Size(147, 19);
            this.underlinedLabel1.TabIndex = 27;
            this.underlinedLabel1.Text = "Période courante";
            // 
            // underlinedLabel2
            // 
            this.underlinedLabel2.BackgroundStyle.Class = "";
            this.underlinedLabel2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.tableLayoutPanel2.SetColumnSpan(this.underlinedLabel2, 2);
            this.underlinedLabel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.underlinedLabel2.Image = ((System.Drawing.Image)(resources.GetObject("underlinedLabel2.Image")));
            this.underlinedLabel2.Location = new System.Drawing.Point(156, 3);
            this.underlinedLabel2.Name = "underlinedLabel2";
            this.underlinedLabel2.Size = new System.Drawing.Size(149, 19);
            this.underlinedLabel2.TabIndex = 28;
            this.underlinedLabel2.Text = "Période précédente";
            // 
            // labelX1
            // 
            this.labelX1.AutoSize = true;
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.labelX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX1.Location = new System.Drawing.Point(20, 30);
            this.labelX1.Margin = new System.Windows.Forms.Padding(20, 5, 2, 2);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(32, 15);
            this.labelX1.TabIndex = 29;
            this.labelX1.Text = "Début";
            // 
            // PeriodesView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "PeriodesView";
            this.Size = new System.Drawing.Size(308, 133);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ZENBELIO.Controls.Common.TextControl _PrecedentNbMois;
        private ZENBELIO.Controls.Common.DateControl _PrecedentDebut;
        private ZENBELIO.Controls.Common.DateControl _PrecedentFin;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private ZENBELIO.Controls.Common.TextControl _CourantNbMois;
        private ZENBELIO.Controls.Common.DateControl _CourantFin;
        private ZENBELIO.Controls.Common.DateControl _CourantDebut;
        private ZENBELIO.Controls.Common.UnderlinedLabel underlinedLabel1;
        private ZENBELIO.Controls.Common.UnderlinedLabel underlinedLabel2;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX labelX1;
        private ZENBELIO.Controls.Common.CheckBoxControl _AnneeFiscaleUnique;
        private DevComponents.DotNetBar.LabelX labelX6;
        private DevComponents.DotNetBar.LabelX labelX5;
        private DevComponents.DotNetBar.LabelX labelX4;
        private ZENBELIO.Controls.Common.CheckBoxControl _AnneeFlottante;
    }
}
