namespace ZENBELIO.Controls
{
    partial class AlphaNumericQuickJump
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlphaNumericQuickJump));
            this._QuickJump = new DevComponents.DotNetBar.PanelEx();
            this.SuspendLayout();
            // 
            // _QuickJump
            // 
            this._QuickJump.CanvasColor = System.Drawing.SystemColors.Control;
            this._QuickJump.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this._QuickJump.Dock = System.Windows.Forms.DockStyle.Fill;
            this._QuickJump.Location = new System.Drawing.Point(0, 0);
            this._QuickJump.Name = "_QuickJump";
            this._QuickJump.Size = new System.Drawing.Size(40, 525);
            this._QuickJump.Style.Alignment = System.Drawing.StringAlignment.Center;
            this._QuickJump.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this._QuickJump.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this._QuickJump.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this._QuickJump.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this._QuickJump.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this._QuickJump.Style.GradientAngle = 90;
            this._QuickJump.TabIndex = 0;
            this._QuickJump.Text = resources.GetString("_QuickJump.Text");
            // 
            // AlphaNumericQuickJump
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._QuickJump);
            this.MinimumSize = new System.Drawing.Size(40, 525);
            this.Name = "AlphaNumericQuickJump";
            this.Size = new System.Drawing.Size(40, 525);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.PanelEx _QuickJump;
    }
}
