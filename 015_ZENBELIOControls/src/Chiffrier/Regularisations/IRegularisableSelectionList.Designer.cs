namespace ZENBELIO.Controls.Chiffrier.Regularisations
{
    partial class IRegularisableSelectionList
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
            this.grid1 = new SourceGrid3.Grid();
            this.txtNoLigne = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.SuspendLayout();
            // 
            // grid1
            // 
            this.grid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid1.GridToolTipActive = true;
            this.grid1.Location = new System.Drawing.Point(0, 20);
            this.grid1.Name = "grid1";
            this.grid1.Size = new System.Drawing.Size(850, 438);
            this.grid1.SpecialKeys = SourceGrid3.GridSpecialKeys.Default ^ SourceGrid3.GridSpecialKeys.Tab;
            this.grid1.StyleGrid = null;
            this.grid1.TabIndex = 0;
            // 
            // txtNoLigne
            // 
            this.txtNoLigne.Border.Class = "TextBoxBorder";
            this.txtNoLigne.ButtonCustom.Image = global::ZENBELIO.Controls.Properties.Resources.Delete;
            this.txtNoLigne.ButtonCustom.Visible = true;
            this.txtNoLigne.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtNoLigne.Location = new System.Drawing.Point(0, 0);
            this.txtNoLigne.Name = "txtNoLigne";
            this.txtNoLigne.Size = new System.Drawing.Size(850, 20);
            this.txtNoLigne.TabIndex = 1;
            this.txtNoLigne.WatermarkText = "Numéro de ligne";
            // 
            // IRegularisableSelectionList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid1);
            this.Controls.Add(this.txtNoLigne);
            this.Name = "IRegularisableSelectionList";
            this.Size = new System.Drawing.Size(850, 458);
            this.ResumeLayout(false);

        }

        #endregion

        private SourceGrid3.Grid grid1;

        private DevComponents.DotNetBar.Controls.TextBoxX txtNoLigne;

    }
}
