namespace ZENBELIO.UI.Entreprises
{
    partial class CabinetWrapper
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
            this.cabinetView1 = new ZENBELIO.Controls.Entreprises.Cabinets.CabinetView();
            this.bar1 = new DevComponents.DotNetBar.Bar();
            this.btnSave = new DevComponents.DotNetBar.ButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).BeginInit();
            this.SuspendLayout();
            // 
            // cabinetView1
            // 
            this.cabinetView1.Cabinet = null;
            this.cabinetView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cabinetView1.Location = new System.Drawing.Point(0, 25);
            this.cabinetView1.Name = "cabinetView1";
            this.cabinetView1.Size = new System.Drawing.Size(493, 581);
            this.cabinetView1.TabIndex = 0;
            // 
            // bar1
            // 
            this.bar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.bar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnSave});
            this.bar1.Location = new System.Drawing.Point(0, 0);
            this.bar1.Name = "bar1";
            this.bar1.Size = new System.Drawing.Size(493, 25);
            this.bar1.Stretch = true;
            this.bar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.bar1.TabIndex = 1;
            this.bar1.TabStop = false;
            this.bar1.Text = "bar1";
            // 
            // btnSave
            // 
            this.btnSave.Name = "btnSave";
            this.btnSave.Text = "Enregistrer le cabinet";
            // 
            // CabinetWrapper
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cabinetView1);
            this.Controls.Add(this.bar1);
            this.Name = "CabinetWrapper";
            this.Size = new System.Drawing.Size(493, 606);
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).EndInit();
            this.ResumeLayout(false);
        }

        private ZENBELIO.Controls.Entreprises.Cabinets.CabinetView cabinetView1;
        private DevComponents.DotNetBar.Bar bar1;
        private DevComponents.DotNetBar.ButtonItem btnSave;
    }
}
