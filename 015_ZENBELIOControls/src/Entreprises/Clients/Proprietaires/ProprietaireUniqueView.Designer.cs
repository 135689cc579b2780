namespace ZENBELIO.Controls.Entreprises.Clients.Proprietaires
{
    partial class ProprietaireUniqueView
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
            this.labelX10 = new DevComponents.DotNetBar.LabelX();
            this._NASLabel = new DevComponents.DotNetBar.LabelX();
            this._NAS = new ZENBELIO.Controls.Common.NASControl();
            this._Adresse = new ZENBELIO.Controls.Coordonnees.AdresseView();
            this._InformationsContact = new ZENBELIO.Controls.Coordonnees.InformationsContactView();
            this._Personne = new ZENBELIO.Controls.Personnes.PersonneControl();
            this.SuspendLayout();
            // 
            // labelX10
            // 
            this.labelX10.AutoSize = true;
            this.labelX10.BackgroundStyle.Class = "";
            this.labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX10.Location = new System.Drawing.Point(4, 8);
            this.labelX10.Name = "labelX10";
            this.labelX10.Size = new System.Drawing.Size(59, 15);
            this.labelX10.TabIndex = 82;
            this.labelX10.Text = "Propriétaire";
            // 
            // _NASLabel
            // 
            this._NASLabel.AutoSize = true;
            this._NASLabel.BackgroundStyle.Class = "";
            this._NASLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._NASLabel.Enabled = false;
            this._NASLabel.Location = new System.Drawing.Point(4, 33);
            this._NASLabel.Name = "_NASLabel";
            this._NASLabel.Size = new System.Drawing.Size(25, 15);
            this._NASLabel.TabIndex = 84;
            this._NASLabel.Text = "NAS";
            // 
            // _NAS
            // 
            this._NAS.Enabled = false;
            this._NAS.Location = new System.Drawing.Point(99, 31);
            this._NAS.MaximumSize = new System.Drawing.Size(2000, 20);
            this._NAS.MinimumSize = new System.Drawing.Size(30, 20);
            this._NAS.Name = "_NAS";
            this._NAS.Size = new System.Drawing.Size(183, 20);
            this._NAS.TabIndex = 1;
            // 
            // _Adresse
            // 
            this._Adresse.Adresse = null;
            this._Adresse.BackColor = System.Drawing.Color.Transparent;
            this._Adresse.Enabled = false;
            this._Adresse.Location = new System.Drawing.Point(293, 4);
            this._Adresse.MaximumSize = new System.Drawing.Size(800, 155);
            this._Adresse.MinimumSize = new System.Drawing.Size(280, 155);
            this._Adresse.Name = "_Adresse";
            this._Adresse.Size = new System.Drawing.Size(283, 155);
            this._Adresse.TabIndex = 3;
            // 
            // _InformationsContact
            // 
            this._InformationsContact.BackColor = System.Drawing.Color.Transparent;
            this._InformationsContact.Enabled = false;
            this._InformationsContact.InformationsContact = null;
            this._InformationsContact.Location = new System.Drawing.Point(-1, 55);
            this._InformationsContact.Name = "_InformationsContact";
            this._InformationsContact.Size = new System.Drawing.Size(283, 103);
            this._InformationsContact.TabIndex = 2;
            // 
            // _Personne
            // 
            this._Personne.Location = new System.Drawing.Point(99, 5);
            this._Personne.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Personne.MinimumSize = new System.Drawing.Size(80, 20);
            this._Personne.Name = "_Personne";
            this._Personne.Personne = null;
            this._Personne.PersonneProvider = null;
            this._Personne.Size = new System.Drawing.Size(183, 20);
            this._Personne.TabIndex = 0;
            // 
            // ProprietaireUniqueView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._NASLabel);
            this.Controls.Add(this._NAS);
            this.Controls.Add(this.labelX10);
            this.Controls.Add(this._Adresse);
            this.Controls.Add(this._InformationsContact);
            this.Controls.Add(this._Personne);
            this.Name = "ProprietaireUniqueView";
            this.Size = new System.Drawing.Size(581, 160);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private ZENBELIO.Controls.Personnes.PersonneControl _Personne;
        private ZENBELIO.Controls.Coordonnees.InformationsContactView _InformationsContact;
        private ZENBELIO.Controls.Coordonnees.AdresseView _Adresse;
        private DevComponents.DotNetBar.LabelX labelX10;
        private ZENBELIO.Controls.Common.NASControl _NAS;
        private DevComponents.DotNetBar.LabelX _NASLabel;
    }
}
