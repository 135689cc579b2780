namespace ZENBELIO.Controls.Chiffrier.Details
{
    partial class DetailsImmoOptions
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

        #region Component Designer generated code

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbDemiAnnuite = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.SuspendLayout();
            // 
            // cmbDemiAnnuite
            // 
            this.cmbDemiAnnuite.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbDemiAnnuite.FocusCuesEnabled = false;
            this.cmbDemiAnnuite.Location = new System.Drawing.Point(0, 0);
            this.cmbDemiAnnuite.Name = "cmbDemiAnnuite";
            this.cmbDemiAnnuite.Size = new System.Drawing.Size(200, 23);
            this.cmbDemiAnnuite.TabIndex = 0;
            this.cmbDemiAnnuite.Text = "Activer les demis annuités";
            this.cmbDemiAnnuite.TextColor = System.Drawing.Color.White;
            // 
            // DetailsImmoOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.cmbDemiAnnuite);
            this.Name = "DetailsImmoOptions";
            this.Size = new System.Drawing.Size(200, 40);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.Controls.CheckBoxX cmbDemiAnnuite;
    }
}
