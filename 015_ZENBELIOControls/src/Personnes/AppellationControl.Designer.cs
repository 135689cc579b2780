namespace ZENBELIO.Controls.Personnes
{
    partial class AppellationControl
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
            this._Control = new DevComponents.DotNetBar.Controls.TextBoxDropDown();
            this.SuspendLayout();
            // 
            // _Control
            // 
            this._Control.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this._Control.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this._Control.BackgroundStyle.Class = "TextBoxBorder";
            this._Control.ButtonCustom.Text = "+";
            this._Control.ButtonCustom.Visible = true;
            this._Control.ButtonCustom2.Visible = true;
            this._Control.ButtonDropDown.Visible = true;
            this._Control.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this._Control.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Control.Location = new System.Drawing.Point(0, 0);
            this._Control.Name = "_Control";
            this._Control.ReadOnly = true;
            this._Control.Size = new System.Drawing.Size(80, 20);
            this._Control.TabIndex = 0;
            this._Control.Text = "";
            this._Control.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // 
            // AppellationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Control);
            this.MaximumSize = new System.Drawing.Size(2000, 20);
            this.MinimumSize = new System.Drawing.Size(80, 20);
            this.Name = "AppellationControl";
            this.Size = new System.Drawing.Size(80, 20);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.Controls.TextBoxDropDown _Control;
    }
}
