namespace ZENBELIO.Controls.Entreprises.Clients.Proprietaires
{
  partial class ActionnaireItemView
  {
    private System.ComponentModel.IContainer components;

    private ZENBELIO.Controls.Personnes.PersonneControl _Personne;
    private ZENBELIO.Controls.Personnes.AdministrateurFonctionsControl _Fonction;
    private DevComponents.DotNetBar.ButtonX _Supprimer;
    private ZENBELIO.Controls.Common.PourcentageControl _Actions;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._Supprimer = new DevComponents.DotNetBar.ButtonX();
      this._Actions = new ZENBELIO.Controls.Common.PourcentageControl();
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
      this._Supprimer.Location = new System.Drawing.Point(486, 0);
      this._Supprimer.Name = "_Supprimer";
      this._Supprimer.Size = new System.Drawing.Size(75, 23);
      this._Supprimer.TabIndex = 3;
      this._Supprimer.Text = "Supprimer";
      this._Supprimer.Click += new System.EventHandler(this._Supprimer_Click);
      // 
      // _Actions
      // 
      this._Actions.Enabled = false;
      this._Actions.Location = new System.Drawing.Point(254, 2);
      this._Actions.MaximumSize = new System.Drawing.Size(2000, 20);
      this._Actions.MinimumSize = new System.Drawing.Size(50, 20);
      this._Actions.Name = "_Actions";
      this._Actions.Size = new System.Drawing.Size(63, 20);
      this._Actions.TabIndex = 1;
      // 
      // _Fonction
      // 
      this._Fonction.AdministrateurFonctionsProvider = null;
      this._Fonction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._Fonction.Enabled = false;
      this._Fonction.Administrateur = null;
      this._Fonction.Location = new System.Drawing.Point(323, 2);
      this._Fonction.Name = "_Fonction";
      this._Fonction.Size = new System.Drawing.Size(157, 20);
      this._Fonction.TabIndex = 2;
      // 
      // _Personne
      // 
      this._Personne.Location = new System.Drawing.Point(3, 2);
      this._Personne.MaximumSize = new System.Drawing.Size(2000, 20);
      this._Personne.MinimumSize = new System.Drawing.Size(80, 20);
      this._Personne.Name = "_Personne";
      this._Personne.Personne = null;
      this._Personne.PersonneProvider = null;
      this._Personne.Size = new System.Drawing.Size(245, 20);
      this._Personne.TabIndex = 0;
      // 
      // ActionnaireItemView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this._Actions);
      this.Controls.Add(this._Supprimer);
      this.Controls.Add(this._Fonction);
      this.Controls.Add(this._Personne);
      this.Name = "ActionnaireItemView";
      this.Size = new System.Drawing.Size(567, 25);
      this.ResumeLayout(false);
    }
  }
}
