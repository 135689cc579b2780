namespace ZENBELIO.Controls.Common
{
    partial class EmailControl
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
            this._Control = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.SuspendLayout();
            //
            // _Control
            //
            this._Control.Border.Class = "TextBoxBorder";
            this._Control.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Control.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Control.Location = new System.Drawing.Point(0, 0);
            this._Control.MinimumSize = new System.Drawing.Size(10, 20);
            this._Control.Name = "_Control";
            this._Control.Size = new System.Drawing.Size(150, 20);
            this._Control.TabIndex = 0;
            //
            // EmailControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Control);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "EmailControl";
            this.Size = new System.Drawing.Size(150, 20);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.Controls.TextBoxX _Control;
    }
}
