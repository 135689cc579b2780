/*
 * Binds one depreciation category to its number and name labels, a rate editor and a reset button.
 * Setting CategorieAmortissement calls ShowData, which refills every control with allowChanges
 * cleared. A rate change raised while filling the editor is therefore not written back as a user
 * entry. A rate the user types is stored on the category, and reset deletes it and redraws the
 * category.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ZENBELIO.Controls.Common;
using ZENBELIO.Data.Fiscal;

namespace ZENBELIO.Controls.Fiscal
{
    /// <summary>
    /// One depreciation class: its number and name, and its rate, which the user may override
    /// (the manual rate is kept on the category until reset).
    /// </summary>
    public class CategorieAmortissementView : UserControl
    {
        private CategorieAmortissement categorieAmortissement;
        private bool allowChanges;
        private LabelX _Id;
        private LabelX _Nom;
        private TauxAmortissementControl _Taux;
        private ButtonX _Reset;

        public CategorieAmortissementView()
        {
            InitializeComponent();
            _Taux.TauxAmortissementChanged += (sender, e) =>
            {
                // Ignores changes with no category, and changes raised by ShowData's own refill.
                if (categorieAmortissement == null || !allowChanges) return;
                categorieAmortissement.Taux = _Taux.TauxAmortissement;
                // IsTauxManuel is read after the assignment, so the button follows the category's
                // own judgement of the new rate.
                _Reset.Enabled = categorieAmortissement.IsTauxManuel;
            };
            _Reset.Click += (sender, e) =>
            {
                if (categorieAmortissement == null) return;
                categorieAmortissement.DeleteTaux();
                // ShowData rereads Taux after the deletion, with allowChanges cleared, so
                // redisplaying that rate is not stored back as a manual one.
                ShowData();
            };
        }

        public CategorieAmortissement CategorieAmortissement
        {
            get { return categorieAmortissement; }
            set
            {
                categorieAmortissement = value;
                ShowData();
            }
        }

        private void ShowData()
        {
            allowChanges = false;
            _Id.Text = categorieAmortissement == null ? string.Empty : categorieAmortissement.Id;
            _Nom.Text = categorieAmortissement == null ? string.Empty : categorieAmortissement.Nom;
            // With no category the rate editor keeps its last value; only the labels are blanked.
            if (categorieAmortissement != null) _Taux.TauxAmortissement = categorieAmortissement.Taux;
            _Reset.Enabled = categorieAmortissement != null && categorieAmortissement.IsTauxManuel;
            allowChanges = true;
        }

        private void InitializeComponent()
        {
            this._Id = new DevComponents.DotNetBar.LabelX();
            this._Nom = new DevComponents.DotNetBar.LabelX();
            this._Taux = new ZENBELIO.Controls.Common.TauxAmortissementControl();
            this._Reset = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // 
            // _Id
            // 
            this._Id.Location = new System.Drawing.Point(2, 2);
            this._Id.Name = "_Id";
            this._Id.Size = new System.Drawing.Size(50, 20);
            // 
            // _Nom
            // 
            this._Nom.Location = new System.Drawing.Point(54, 2);
            this._Nom.Name = "_Nom";
            this._Nom.Size = new System.Drawing.Size(380, 20);
            // 
            // _Taux
            // 
            this._Taux.Location = new System.Drawing.Point(436, 2);
            this._Taux.Name = "_Taux";
            this._Taux.Size = new System.Drawing.Size(80, 20);
            // 
            // _Reset
            // 
            this._Reset.Location = new System.Drawing.Point(520, 2);
            this._Reset.Name = "_Reset";
            this._Reset.Size = new System.Drawing.Size(75, 20);
            this._Reset.Text = "Défaut";
            // 
            // CategorieAmortissementView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Id);
            this.Controls.Add(this._Nom);
            this.Controls.Add(this._Taux);
            this.Controls.Add(this._Reset);
            this.Name = "CategorieAmortissementView";
            this.Size = new System.Drawing.Size(600, 24);
            this.ResumeLayout(false);
        }
    }
}
