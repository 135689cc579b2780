namespace ZENBELIO.Controls.Common
{
    partial class CheckBoxControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._Control = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.SuspendLayout();
            //
            // _Control
            //
            this._Control.AutoSize = true;
            this._Control.BackgroundStyle.Class = "";
            this._Control.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Control.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Control.Location = new System.Drawing.Point(0, 0);
            this._Control.MinimumSize = new System.Drawing.Size(71, 14);
            this._Control.Name = "_Control";
            this._Control.Size = new System.Drawing.Size(84, 15);
            this._Control.TabIndex = 0;
            this._Control.Text = "checkBoxX1";
            //
            // CheckBoxControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._Control);
            this.MaximumSize = new System.Drawing.Size(2000, 20);
            this.MinimumSize = new System.Drawing.Size(73, 14);
            this.Name = "CheckBoxControl";
            this.Size = new System.Drawing.Size(84, 15);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevComponents.DotNetBar.Controls.CheckBoxX _Control;
    }
}
