namespace ZENBELIO.Controls.Personnes
{
    partial class AdministrateurFonctionsControl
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
            this._Control = new DevComponents.DotNetBar.Controls.TextBoxDropDown();
            this.SuspendLayout();
            // 
            // _Control
            // 
            this._Control.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this._Control.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            // 
            // 
            // 
            this._Control.BackgroundStyle.Class = "TextBoxBorder";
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
            // AdministrateurFonctionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Control);
            this.Name = "AdministrateurFonctionsControl";
            this.Size = new System.Drawing.Size(80, 20);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.Controls.TextBoxDropDown _Control;
    }
}
