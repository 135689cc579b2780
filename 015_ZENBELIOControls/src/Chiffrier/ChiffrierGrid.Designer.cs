namespace ZENBELIO.Controls.Chiffrier
{
    using System.ComponentModel;
    using Grid = SourceGrid3.Grid;

    partial class ChiffrierGrid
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

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            grid1 = new Grid();
            this.regularisationsTooltip = new DevComponents.DotNetBar.SuperTooltip();
            this.SuspendLayout();
            // 
            // grid1
            // 
            grid1.BackColor = System.Drawing.Color.White;
            grid1.Dock = System.Windows.Forms.DockStyle.Fill;
            grid1.GridToolTipActive = true;
            grid1.Location = new System.Drawing.Point(0, 0);
            grid1.Margin = new System.Windows.Forms.Padding(4);
            grid1.Name = "grid1";
            grid1.Size = new System.Drawing.Size(1252, 517);
            grid1.SpecialKeys = (SourceGrid3.GridSpecialKeys)2032;
            grid1.StyleGrid = null;
            grid1.TabIndex = 0;
            // 
            // regularisationsTooltip
            // 
            this.regularisationsTooltip.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            // 
            // ChiffrierGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(grid1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ChiffrierGrid";
            this.Size = new System.Drawing.Size(1252, 517);
            this.ResumeLayout(false);
        }

        #endregion

        private Grid grid1;
        private DevComponents.DotNetBar.SuperTooltip regularisationsTooltip;
    }
}
