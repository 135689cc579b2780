/*
 * Binds one IFournisseurTravail to a name box, an amount input and a delete button. ShowData
 * copies the work entry into the controls with allowChanges off, so amount edits reach the entry
 * only when the user changes them. With no entry, the amount and delete controls are disabled and
 * a double-click can create an entry through SelectDialog. The host learns of creation and
 * deletion through TravailCreated and TravailDelete and does the list changes itself.
 */
using System;
using System.Windows.Forms;
using Commons;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using ZENBELIO.Data.Fournisseurs;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Controls.Entreprises.Clients.Fournisseurs
{
    /// <summary>
    /// One labour supplier row: the supplier's name, the amount paid or payable and a delete
    /// button. On the blank row (no Travail), a double-click on the name picks a supplier and
    /// creates the work entry.
    /// </summary>
    public class FournisseurTravailView : UserControl
    {
        private IFournisseurTravail travail;
        private bool allowChanges;
        private TextBoxX _Fournisseur;
        private DoubleInput _Montant;
        private ButtonX _Delete;

        public FournisseurTravailView()
        {
            InitializeComponent();
            _Fournisseur.DoubleClick += FournisseurDoubleClick;
            _Montant.ValueChanged += (sender, e) =>
            {
                // The input's double value is cast to Montant; the guard keeps ShowData from
                // writing the displayed value back.
                if (travail != null && allowChanges) travail.Montant = (Montant)_Montant.Value;
            };
            _Delete.Click += (sender, e) =>
            {
                if (travail != null) TravailDelete.Raise(this, new FournisseurTravailEventArgs { Travail = travail });
            };
            // This first call shows the blank state: empty name, amount 0, and the amount and
            // delete controls disabled.
            ShowData();
        }

        public FournisseurSelectDialog SelectDialog { get; set; }

        public IFournisseurTravail Travail
        {
            get { return travail; }
            set
            {
                travail = value;
                ShowData();
            }
        }

        public event EventHandler<FournisseurTravailEventArgs> TravailCreated;
        public event EventHandler<FournisseurTravailEventArgs> TravailDelete;

        private void ShowData()
        {
            if (InvokeRequired)
            {
                // ShowData can be reached from another thread through the Travail setter, so it
                // re-runs itself on the UI thread.
                Invoke(new Action(ShowData));
                return;
            }
            allowChanges = false;
            _Fournisseur.Text = travail == null || travail.Fournisseur == null ? string.Empty : travail.Fournisseur.NomFournisseur;
            _Montant.Value = travail == null ? 0 : (double)travail.Montant.Value;
            // Only a row holding an entry can be edited or deleted.
            _Montant.Enabled = _Delete.Enabled = travail != null;
            allowChanges = true;
        }

        private void FournisseurDoubleClick(object sender, EventArgs e)
        {
            // A supplier can be picked only on the blank row, with a dialog set, after OK and when
            // a supplier was selected; a row that already has an entry ignores the double-click.
            if (travail == null && SelectDialog != null && SelectDialog.ShowDialog() == DialogResult.OK && SelectDialog.SelectedFournisseur != null)
            {
                // Setting the property refreshes the display before the host hears of the new
                // entry.
                Travail = new FournisseurTravail(SelectDialog.SelectedFournisseur);
                TravailCreated.Raise(this, new FournisseurTravailEventArgs { Travail = travail });
            }
        }

        /// <summary>
        /// _Delete is added last, so it docks first at the far right with _Montant to its left, and
        /// _Fournisseur fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            this._Fournisseur = new DevComponents.DotNetBar.Controls.TextBoxX();
            this._Montant = new DevComponents.Editors.DoubleInput();
            this._Delete = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // 
            // _Fournisseur
            // 
            this._Fournisseur.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Fournisseur.Name = "_Fournisseur";
            this._Fournisseur.ReadOnly = true;
            this._Fournisseur.WatermarkText = "Double-cliquer pour choisir un fournisseur";
            // 
            // _Montant
            // 
            this._Montant.Dock = System.Windows.Forms.DockStyle.Right;
            this._Montant.Name = "_Montant";
            this._Montant.Size = new System.Drawing.Size(119, 20);
            // 
            // _Delete
            // 
            this._Delete.Dock = System.Windows.Forms.DockStyle.Right;
            this._Delete.Name = "_Delete";
            this._Delete.Size = new System.Drawing.Size(75, 20);
            this._Delete.Text = "Supprimer";
            // 
            // FournisseurTravailView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Fournisseur);
            this.Controls.Add(this._Montant);
            this.Controls.Add(this._Delete);
            this.Name = "FournisseurTravailView";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Size = new System.Drawing.Size(707, 24);
            this.ResumeLayout(false);
        }
    }
}
