namespace ZENBELIO.Controls.Entreprises.Clients.Proprietaires
{
    partial class AssocieItemView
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
            this._NAS = new ZENBELIO.Controls.Common.NASControl();
            this._Parts = new ZENBELIO.Controls.Common.PourcentageControl();
            this._Retraits = new ZENBELIO.Controls.Common.PourcentageControl();
            this._Personne = new ZENBELIO.Controls.Personnes.PersonneControl();
            this.SuspendLayout();
            // 
            // _Supprimer
            // 
            this._Supprimer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._Supprimer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._Supprimer.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._Supprimer.Enabled = false;
            this._Supprimer.Location = new System.Drawing.Point(520, 0);
            this._Supprimer.Name = "_Supprimer";
            this._Supprimer.Size = new System.Drawing.Size(75, 23);
            this._Supprimer.TabIndex = 3;
            this._Supprimer.Text = "Supprimer";
            this._Supprimer.Click += new System.EventHandler(this._Supprimer_Click);
            // 
            // _NAS
            // 
            this._NAS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._NAS.Enabled = false;
            this._NAS.Location = new System.Drawing.Point(258, 2);
            this._NAS.Name = "_NAS";
            this._NAS.Size = new System.Drawing.Size(118, 20);
            this._NAS.TabIndex = 4;
            // 
            // _Parts
            // 
            this._Parts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._Parts.Enabled = false;
            this._Parts.Location = new System.Drawing.Point(451, 2);
            this._Parts.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Parts.MinimumSize = new System.Drawing.Size(50, 20);
            this._Parts.Name = "_Parts";
            this._Parts.Size = new System.Drawing.Size(63, 20);
            this._Parts.TabIndex = 2;
            // 
            // _Retraits
            // 
            this._Retraits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._Retraits.Enabled = false;
            this._Retraits.Location = new System.Drawing.Point(382, 2);
            this._Retraits.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Retraits.MinimumSize = new System.Drawing.Size(50, 20);
            this._Retraits.Name = "_Retraits";
            this._Retraits.Size = new System.Drawing.Size(63, 20);
            this._Retraits.TabIndex = 1;
            // 
            // _Personne
            // 
            this._Personne.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this._Personne.Location = new System.Drawing.Point(3, 2);
            this._Personne.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Personne.MinimumSize = new System.Drawing.Size(80, 20);
            this._Personne.Name = "_Personne";
            this._Personne.Personne = null;
            this._Personne.PersonneProvider = null;
            this._Personne.Size = new System.Drawing.Size(249, 20);
            this._Personne.TabIndex = 0;
            // 
            // AssocieItemView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._NAS);
            this.Controls.Add(this._Parts);
            this.Controls.Add(this._Retraits);
            this.Controls.Add(this._Supprimer);
            this.Controls.Add(this._Personne);
            this.Name = "AssocieItemView";
            this.Size = new System.Drawing.Size(600, 25);
            this.ResumeLayout(false);
        }

        #endregion

        private ZENBELIO.Controls.Personnes.PersonneControl _Personne;
        private DevComponents.DotNetBar.ButtonX _Supprimer;
        private ZENBELIO.Controls.Common.PourcentageControl _Retraits;
        private ZENBELIO.Controls.Common.PourcentageControl _Parts;
        private ZENBELIO.Controls.Common.NASControl _NAS;
    }
}
