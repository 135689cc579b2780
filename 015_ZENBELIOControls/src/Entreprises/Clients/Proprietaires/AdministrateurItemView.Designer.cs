namespace ZENBELIO.Controls.Entreprises.Clients.Proprietaires
{
    partial class AdministrateurItemView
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
            this._Supprimer = new DevComponents.DotNetBar.ButtonX();
            this._Fonction = new ZENBELIO.Controls.Personnes.AdministrateurFonctionsControl();
            this._Personne = new ZENBELIO.Controls.Personnes.PersonneControl();
            this.SuspendLayout();
            // 
            // _Supprimer
            // 
            this._Supprimer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._Supprimer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._Supprimer.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._Supprimer.Enabled = false;
            this._Supprimer.Location = new System.Drawing.Point(578, 0);
            this._Supprimer.Margin = new System.Windows.Forms.Padding(4);
            this._Supprimer.Name = "_Supprimer";
            this._Supprimer.Size = new System.Drawing.Size(100, 28);
            this._Supprimer.TabIndex = 6;
            this._Supprimer.Text = "Supprimer";
            this._Supprimer.Click += new System.EventHandler(this._Supprimer_Click);
            // 
            // _Fonction
            // 
            this._Fonction.Administrateur = null;
            this._Fonction.AdministrateurFonctionsProvider = null;
            this._Fonction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this._Fonction.Enabled = false;
            this._Fonction.Location = new System.Drawing.Point(339, 2);
            this._Fonction.Margin = new System.Windows.Forms.Padding(5);
            this._Fonction.Name = "_Fonction";
            this._Fonction.Size = new System.Drawing.Size(230, 25);
            this._Fonction.TabIndex = 5;
            // 
            // _Personne
            // 
            this._Personne.CanAdd = true;
            this._Personne.CanEdit = true;
            this._Personne.Location = new System.Drawing.Point(4, 2);
            this._Personne.Margin = new System.Windows.Forms.Padding(5);
            this._Personne.MaximumSize = new System.Drawing.Size(2667, 25);
            this._Personne.MinimumSize = new System.Drawing.Size(107, 25);
            this._Personne.Name = "_Personne";
            this._Personne.Personne = null;
            this._Personne.PersonneProvider = null;
            this._Personne.Size = new System.Drawing.Size(325, 25);
            this._Personne.TabIndex = 4;
            // 
            // AdministrateurItemView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Supprimer);
            this.Controls.Add(this._Fonction);
            this.Controls.Add(this._Personne);
            this.Name = "AdministrateurItemView";
            this.Size = new System.Drawing.Size(695, 31);
            this.ResumeLayout(false);
        }

        #endregion

        private DevComponents.DotNetBar.ButtonX _Supprimer;
        private ZENBELIO.Controls.Personnes.AdministrateurFonctionsControl _Fonction;
        private ZENBELIO.Controls.Personnes.PersonneControl _Personne;
    }
}
