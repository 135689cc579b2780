namespace ZENBELIO.Controls.Personnes
{
    partial class ComptableControl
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
            this._Control.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Control.ButtonCustom.Text = "+";
            this._Control.ButtonDropDown.Visible = true;
            this._Control.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this._Control.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Control.Location = new System.Drawing.Point(0, 0);
            this._Control.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this._Control.Name = "_Control";
            this._Control.ReadOnly = true;
            this._Control.Size = new System.Drawing.Size(107, 25);
            this._Control.TabIndex = 0;
            this._Control.Text = "";
            this._Control.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // 
            // ComptableControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Control);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximumSize = new System.Drawing.Size(2667, 25);
            this.MinimumSize = new System.Drawing.Size(107, 25);
            this.Name = "ComptableControl";
            this.Size = new System.Drawing.Size(107, 25);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.Controls.TextBoxDropDown _Control;
    }
}
