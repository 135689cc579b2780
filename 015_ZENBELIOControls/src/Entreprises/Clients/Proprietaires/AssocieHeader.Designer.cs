namespace ZENBELIO.Controls.Entreprises.Clients.Proprietaires
{
    partial class AssocieHeader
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
            DevComponents.DotNetBar.LabelX labelX1 = new DevComponents.DotNetBar.LabelX();
            DevComponents.DotNetBar.LabelX labelX2 = new DevComponents.DotNetBar.LabelX();
            DevComponents.DotNetBar.LabelX labelX3 = new DevComponents.DotNetBar.LabelX();
            DevComponents.DotNetBar.LabelX labelX4 = new DevComponents.DotNetBar.LabelX();
            this.SuspendLayout();
            // 
            // labelX1
            // 
            labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            labelX1.Location = new System.Drawing.Point(3, 0);
            labelX1.MaximumSize = new System.Drawing.Size(2000, 20);
            labelX1.MinimumSize = new System.Drawing.Size(80, 20);
            labelX1.Name = "labelX1";
            labelX1.Size = new System.Drawing.Size(249, 20);
            labelX1.TabIndex = 0;
            labelX1.Text = "Nom";
            // 
            // labelX2
            // 
            labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            labelX2.Location = new System.Drawing.Point(382, 0);
            labelX2.MaximumSize = new System.Drawing.Size(2000, 20);
            labelX2.MinimumSize = new System.Drawing.Size(50, 20);
            labelX2.Name = "labelX2";
            labelX2.Size = new System.Drawing.Size(63, 20);
            labelX2.TabIndex = 1;
            labelX2.Text = "Retraits";
            labelX2.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX3
            // 
            labelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            labelX3.Location = new System.Drawing.Point(451, 0);
            labelX3.MaximumSize = new System.Drawing.Size(2000, 20);
            labelX3.MinimumSize = new System.Drawing.Size(50, 20);
            labelX3.Name = "labelX3";
            labelX3.Size = new System.Drawing.Size(63, 20);
            labelX3.TabIndex = 2;
            labelX3.Text = "Parts";
            labelX3.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX4
            // 
            labelX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            labelX4.Location = new System.Drawing.Point(258, 0);
            labelX4.MaximumSize = new System.Drawing.Size(2000, 20);
            labelX4.MinimumSize = new System.Drawing.Size(50, 20);
            labelX4.Name = "labelX4";
            labelX4.Size = new System.Drawing.Size(118, 20);
            labelX4.TabIndex = 3;
            labelX4.Text = "NAS";
            labelX4.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // AssocieHeader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(labelX4);
            this.Controls.Add(labelX3);
            this.Controls.Add(labelX2);
            this.Controls.Add(labelX1);
            this.Name = "AssocieHeader";
            this.Size = new System.Drawing.Size(600, 22);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
