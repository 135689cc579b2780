namespace ZENBELIO.Export.TEDF.Wizard
{
    partial class VenteHorsQuebecItem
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

        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this._Province = new System.Windows.Forms.ComboBox();
            this._Montant = new ZENBELIO.Controls.Common.MontantControl();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(0, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(23, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "X";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // _Province
            // 
            this._Province.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._Province.FormattingEnabled = true;
            this._Province.Items.AddRange(new object[] {
            "AL - Alberta",
            "CB - Colombie-Britannique",
            "IPE - Ile-du-Prince-Édouard",
            "MA - Manitoba",
            "NB - Nouveau-Brunswick",
            "NE - Nouvelle-Écosse",
            "ON - Ontario",
            "SA - Saskatchewan",
            "TN - Terre-Neuve"});
            this._Province.Location = new System.Drawing.Point(29, 1);
            this._Province.Name = "_Province";
            this._Province.Size = new System.Drawing.Size(264, 21);
            this._Province.TabIndex = 1;
            this._Province.SelectedIndexChanged += new System.EventHandler(this._Province_SelectedIndexChanged);
            // 
            // _Montant
            // 
            this._Montant.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._Montant.Enabled = false;
            this._Montant.Location = new System.Drawing.Point(299, 1);
            this._Montant.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Montant.MinimumSize = new System.Drawing.Size(50, 20);
            this._Montant.Name = "_Montant";
            this._Montant.Size = new System.Drawing.Size(119, 20);
            this._Montant.TabIndex = 2;
            // 
            // VenteHorsQuebecItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Montant);
            this.Controls.Add(this._Province);
            this.Controls.Add(this.button1);
            this.Name = "VenteHorsQuebecItem";
            this.Size = new System.Drawing.Size(418, 23);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ComboBox _Province;
        private ZENBELIO.Controls.Common.MontantControl _Montant;
    }
}
