namespace ZENBELIO.Controls.Entreprises.Clients.Proprietaires
{
  partial class ProprietairesView
  {
    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.Panel _DisplayPanel;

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
      this._DisplayPanel = new System.Windows.Forms.Panel();
      this.SuspendLayout();
      // 
      // _DisplayPanel
      // 
      this._DisplayPanel.AutoSize = true;
      this._DisplayPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._DisplayPanel.Location = new System.Drawing.Point(0, 0);
      this._DisplayPanel.Name = "_DisplayPanel";
      this._DisplayPanel.Size = new System.Drawing.Size(535, 150);
      this._DisplayPanel.TabIndex = 0;
      // 
      // ProprietairesView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this._DisplayPanel);
      this.Name = "ProprietairesView";
      this.Size = new System.Drawing.Size(535, 150);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
