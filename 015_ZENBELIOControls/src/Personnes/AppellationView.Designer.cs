namespace ZENBELIO.Controls.Personnes
{
    partial class AppellationView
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._Complet = new ZENBELIO.Controls.Common.TextControl();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this._Abrege = new ZENBELIO.Controls.Common.TextControl();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this._Masculin = new ZENBELIO.Controls.Common.RadioButtonControl();
            this._Feminin = new ZENBELIO.Controls.Common.RadioButtonControl();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.SuspendLayout();
            // 
            // _Complet
            // 
            this._Complet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._Complet.Location = new System.Drawing.Point(63, 0);
            this._Complet.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Complet.MinimumSize = new System.Drawing.Size(30, 20);
            this._Complet.Multiline = false;
            this._Complet.Name = "_Complet";
            this._Complet.ReadOnly = false;
            this._Complet.Size = new System.Drawing.Size(160, 20);
            this._Complet.TabIndex = 0;
            this._Complet.WatermarkText = "";
            // 
            // labelX1
            // 
            this.labelX1.AutoSize = true;
            this.labelX1.Location = new System.Drawing.Point(0, 3);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(44, 15);
            this.labelX1.TabIndex = 6;
            this.labelX1.Text = "Complet";
            // 
            // _Abrege
            // 
            this._Abrege.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._Abrege.Location = new System.Drawing.Point(63, 26);
            this._Abrege.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Abrege.MinimumSize = new System.Drawing.Size(30, 20);
            this._Abrege.Multiline = false;
            this._Abrege.Name = "_Abrege";
            this._Abrege.ReadOnly = false;
            this._Abrege.Size = new System.Drawing.Size(160, 20);
            this._Abrege.TabIndex = 1;
            this._Abrege.WatermarkText = "";
            // 
            // labelX2
            // 
            this.labelX2.AutoSize = true;
            this.labelX2.Location = new System.Drawing.Point(0, 29);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(38, 15);
            this.labelX2.TabIndex = 8;
            this.labelX2.Text = "Abrégé";
            // 
            // _Masculin
            // 
            this._Masculin.AutoSize = true;
            this._Masculin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._Masculin.Checked = false;
            this._Masculin.Location = new System.Drawing.Point(63, 54);
            this._Masculin.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Masculin.MinimumSize = new System.Drawing.Size(80, 20);
            this._Masculin.Name = "_Masculin";
            this._Masculin.Size = new System.Drawing.Size(84, 20);
            this._Masculin.TabIndex = 2;
            // 
            // _Feminin
            // 
            this._Feminin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._Feminin.AutoSize = true;
            this._Feminin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._Feminin.Checked = false;
            this._Feminin.Location = new System.Drawing.Point(145, 54);
            this._Feminin.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Feminin.MinimumSize = new System.Drawing.Size(80, 20);
            this._Feminin.Name = "_Feminin";
            this._Feminin.Size = new System.Drawing.Size(84, 20);
            this._Feminin.TabIndex = 3;
            // 
            // labelX3
            // 
            this.labelX3.AutoSize = true;
            this.labelX3.Location = new System.Drawing.Point(0, 54);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(33, 15);
            this.labelX3.TabIndex = 11;
            this.labelX3.Text = "Genre";
            // 
            // AppellationView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.labelX3);
            this.Controls.Add(this._Feminin);
            this.Controls.Add(this._Masculin);
            this.Controls.Add(this._Abrege);
            this.Controls.Add(this.labelX2);
            this.Controls.Add(this._Complet);
            this.Controls.Add(this.labelX1);
            this.Name = "AppellationView";
            this.Size = new System.Drawing.Size(223, 77);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ZENBELIO.Controls.Common.TextControl _Complet;
        private DevComponents.DotNetBar.LabelX labelX1;
        private ZENBELIO.Controls.Common.TextControl _Abrege;
        private DevComponents.DotNetBar.LabelX labelX2;
        private ZENBELIO.Controls.Common.RadioButtonControl _Masculin;
        private ZENBELIO.Controls.Common.RadioButtonControl _Feminin;
        private DevComponents.DotNetBar.LabelX labelX3;
    }
}
