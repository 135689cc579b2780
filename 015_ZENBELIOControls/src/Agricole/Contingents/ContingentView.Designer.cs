namespace ZENBELIO.Controls.Agricole.Contingents
{
    partial class ContingentView
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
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
            this._Type = new DevComponents.DotNetBar.LabelX();
            this._Description = new DevComponents.DotNetBar.Controls.TextBoxX();
            this._Quantite = new DevComponents.Editors.DoubleInput();
            ((System.ComponentModel.ISupportInitialize)(this._Quantite)).BeginInit();
            this.SuspendLayout();
            // 
            // _Type
            // 
            // 
            // 
            // 
            this._Type.BackgroundStyle.Class = "";
            this._Type.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Type.Location = new System.Drawing.Point(1, -1);
            this._Type.Name = "_Type";
            this._Type.Size = new System.Drawing.Size(62, 23);
            this._Type.TabIndex = 0;
            this._Type.Text = "Volaille";
            // 
            // _Description
            // 
            this._Description.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            // 
            // 
            // 
            this._Description.Border.Class = "TextBoxBorder";
            this._Description.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Description.Location = new System.Drawing.Point(154, 0);
            this._Description.Name = "_Description";
            this._Description.Size = new System.Drawing.Size(352, 20);
            this._Description.TabIndex = 1;
            // 
            // _Quantite
            // 
            // 
            // 
            // 
            this._Quantite.BackgroundStyle.Class = "DateTimeInputBackground";
            this._Quantite.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this._Quantite.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this._Quantite.Increment = 1D;
            this._Quantite.Location = new System.Drawing.Point(68, 0);
            this._Quantite.MinValue = 0D;
            this._Quantite.Name = "_Quantite";
            this._Quantite.ShowUpDown = true;
            this._Quantite.Size = new System.Drawing.Size(80, 20);
            this._Quantite.TabIndex = 2;
            // 
            // ContingentView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Controls.Add(this._Quantite);
            this.Controls.Add(this._Description);
            this.Controls.Add(this._Type);
            this.Name = "ContingentView";
            this.Size = new System.Drawing.Size(509, 21);
            ((System.ComponentModel.ISupportInitialize)(this._Quantite)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.LabelX _Type;
        private DevComponents.DotNetBar.Controls.TextBoxX _Description;
        private DevComponents.Editors.DoubleInput _Quantite;
    }
}
