namespace ZENBELIO.Controls.Entreprises.Clients.Fournisseurs
{
    partial class FournisseurTravauxView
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
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this._TravauxPanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.fournisseurTravailView1 = new ZENBELIO.Controls.Entreprises.Clients.Fournisseurs.FournisseurTravailView();
            this._TravauxPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelX3
            // 
            this.labelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX3.AutoSize = true;
            this.labelX3.Location = new System.Drawing.Point(509, 0);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(119, 15);
            this.labelX3.TabIndex = 2;
            this.labelX3.Text = "Somme payée / à payer";
            // 
            // _TravauxPanel
            // 
            this._TravauxPanel.Controls.Add(this.fournisseurTravailView1);
            this._TravauxPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TravauxPanel.Location = new System.Drawing.Point(5, 18);
            this._TravauxPanel.Name = "_TravauxPanel";
            this._TravauxPanel.Size = new System.Drawing.Size(707, 127);
            this._TravauxPanel.TabIndex = 11;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelX3);
            this.panel1.Controls.Add(this.labelX1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(5, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(707, 18);
            this.panel1.TabIndex = 10;
            // 
            // labelX1
            // 
            this.labelX1.AutoSize = true;
            this.labelX1.Location = new System.Drawing.Point(2, 0);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(191, 15);
            this.labelX1.TabIndex = 0;
            this.labelX1.Text = "Fournisseur / Main d'oeuvre (TP-1086)";
            // 
            // fournisseurTravailView1
            // 
            this.fournisseurTravailView1.Dock = System.Windows.Forms.DockStyle.Top;
            this.fournisseurTravailView1.Location = new System.Drawing.Point(0, 0);
            this.fournisseurTravailView1.Name = "fournisseurTravailView1";
            this.fournisseurTravailView1.Padding = new System.Windows.Forms.Padding(2);
            this.fournisseurTravailView1.SelectDialog = null;
            this.fournisseurTravailView1.Size = new System.Drawing.Size(707, 24);
            this.fournisseurTravailView1.TabIndex = 0;
            this.fournisseurTravailView1.Travail = null;
            // 
            // FournisseurTravauxView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._TravauxPanel);
            this.Controls.Add(this.panel1);
            this.Name = "FournisseurTravauxView";
            this.Padding = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.Size = new System.Drawing.Size(717, 150);
            this._TravauxPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.LabelX labelX3;
        private System.Windows.Forms.Panel _TravauxPanel;
        private System.Windows.Forms.Panel panel1;
        private DevComponents.DotNetBar.LabelX labelX1;
        private FournisseurTravailView fournisseurTravailView1;
    }
}
