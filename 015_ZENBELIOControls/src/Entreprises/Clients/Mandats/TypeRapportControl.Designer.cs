namespace ZENBELIO.Controls.Entreprises.Clients.Mandats
{
	partial class TypeRapportControl
	{
		private System.ComponentModel.IContainer components = null;
		private DevComponents.DotNetBar.Controls.ComboBoxEx _Control;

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
			this._Control = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.SuspendLayout();
			// 
			// _Control
			// 
			this._Control.DisplayMember = "Text";
			this._Control.Dock = System.Windows.Forms.DockStyle.Fill;
			this._Control.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this._Control.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._Control.FormattingEnabled = true;
			this._Control.ItemHeight = 14;
			this._Control.Location = new System.Drawing.Point(0, 0);
			this._Control.Name = "_Control";
			this._Control.Size = new System.Drawing.Size(80, 20);
			this._Control.TabIndex = 1;
			// 
			// TypeRapportControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._Control);
			this.MaximumSize = new System.Drawing.Size(2000, 20);
			this.MinimumSize = new System.Drawing.Size(80, 20);
			this.Name = "TypeRapportControl";
			this.Size = new System.Drawing.Size(80, 20);
			this.ResumeLayout(false);
		}
	}
}
