/*
 * Edits one bank account as a single row with a number box, an institution list, an advisor list
 * filtered by the chosen institution, and a delete button. ShowData copies the bound account into
 * the controls while _AllowChanges is off, and the three change handlers write user edits back
 * into the account only while that flag is on. A row with no account is a blank entry row: typing
 * a number creates the account and raises CompteCreated. The delete button raises CompteDelete
 * only when an account is bound.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Commons;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Entreprises;

namespace ZENBELIO.Controls.Entreprises.Clients.ComptesBancaires
{
    public partial class CompteBancaireView : UserControl
    {
        /// <summary>
        /// Bound account; null means the row is blank and waiting for a number to be typed.
        /// </summary>
        private CompteBancaire _Compte;
        /// <summary>
        /// Set to false while ShowData fills the controls, so the change events it triggers neither
        /// write into the account nor create a new one.
        /// </summary>
        private bool _AllowChanges;

        private InstitutionFinanciereCollection _InstitutionsFinancieres;


        public CompteBancaire Compte
        {
            get { return _Compte; }
            // Setting the account refreshes every control, so set InstitutionsFinancieres first to
            // make sure the institution list already holds the item to select.
            set { _Compte = value; ShowData(); }
        }


        public InstitutionFinanciereCollection InstitutionsFinancieres
        {
            get { return _InstitutionsFinancieres; }
            set
            {
                _InstitutionsFinancieres = value;
                // Only rebuilds the institution list; the selection is restored by ShowData, not
                // here.
                FillInstitution();
            }
        }


        public CompteBancaireView()
        {
            InitializeComponent();

            _Institution.SelectedValueChanged += new EventHandler(_Institution_SelectedValueChanged);
            _Conseiller.SelectedValueChanged += new EventHandler(_Conseiller_SelectedValueChanged);
            _Numero.TextChanged += new EventHandler(_Numero_TextChanged);

            // With no account yet, this empties the fields and disables the institution list, so a
            // blank row accepts only a number at first.
            ShowData();
        }


        private void ShowData()
        {
            // Moves the call to the UI thread when it comes from another thread, because the
            // controls may only be touched there.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(ShowData));
                return;
            }

            _AllowChanges = false;
            _Institution.Text = string.Empty;
            _Conseiller.Text = string.Empty;
            _Numero.Text = string.Empty;

            if (_Compte != null)
            {
                _Numero.Text = _Compte.NoCompte;

                _Institution.SelectedValue = _Compte.Institution != null ? _Compte.Institution : null;
                _Institution.Text = _Compte.Institution != null ? _Compte.Institution.RaisonSociale : string.Empty;

                // The advisor list is rebuilt from the account's institution before the advisor is
                // selected, otherwise that advisor would not be among the items.
                FillConseillers(_Compte.Institution);
                _Conseiller.SelectedValue = _Compte.Conseiller != null ? _Compte.Conseiller : null;
                _Conseiller.Text = _Compte.Conseiller != null ? _Compte.Conseiller.NomPrenom : string.Empty;
            }

            _Institution.Enabled = _Compte != null;
            // Runs after FillConseillers and overrides the Enabled value it set: advisors can be
            // edited only when an institution name is shown.
            _Conseiller.Enabled = !string.IsNullOrEmpty(_Institution.Text);
            _AllowChanges = true;
        }


        private void FillInstitution()
        {
            _Institution.Items.Clear();

            if (_InstitutionsFinancieres == null)
                return;

            _Institution.Items.AddRange(_InstitutionsFinancieres.ToArray());
        }


        /// <summary>
        /// Lists the advisors of the given institution. The parameter hides the _Institution combo
        /// inside this method. On null the list is only emptied, and its Enabled state stays as it
        /// was.
        /// </summary>
        private void FillConseillers(IInstitutionFinanciere _Institution)
        {
            _Conseiller.Items.Clear();

            if (_Institution == null)
                return;

            _Conseiller.Items.AddRange(_Institution.Conseillers.ToArray());
            _Conseiller.Enabled = _Conseiller.Items.Count > 0;
        }


        public event EventHandler<CompteBancaireEventArgs> CompteCreated;

        public event EventHandler<CompteBancaireEventArgs> CompteDelete;

        private void _Numero_TextChanged(object sender, EventArgs e)
        {
            if (_Compte == null && _AllowChanges)
            {
                // First keystroke in a blank row: typing "1" creates an account with NoCompte "1",
                // then ShowData rewrites the box with _AllowChanges off, so the TextChanged this
                // causes is ignored.
                _Compte = new CompteBancaire();
                _Compte.NoCompte = _Numero.Text;
                ShowData();
                // Rewriting Text moves the caret to the start; this puts it back at the end so
                // typing continues after the first character.
                _Numero.Select(_Numero.Text.Length, 0);
                CompteBancaireEventArgs arg = new CompteBancaireEventArgs();
                arg.Compte = _Compte;
                CompteCreated.Raise(this, arg);
            }
            else if (_AllowChanges)
                _Compte.NoCompte = _Numero.Text;
        }



        private void _Institution_SelectedValueChanged(object sender, EventArgs e)
        {
            if (_Compte != null && _AllowChanges)
            {
                IInstitutionFinanciere _inst = _Institution.SelectedItem as IInstitutionFinanciere;

                // Changing institution drops the advisor, since the old one came from the previous
                // institution's list.
                if (_Compte.Institution != _inst)
                    _Compte.Conseiller = null;

                _Compte.Institution = _inst;

                FillConseillers(_inst);
            }
        }


        private void _Conseiller_SelectedValueChanged(object sender, EventArgs e)
        {
            if (_Compte != null && _AllowChanges)
            {
                IConseillerFinancier _consei = _Conseiller.SelectedItem as IConseillerFinancier;

                _Compte.Conseiller = _consei;
            }
        }

        private void buttonX1_Click(object sender, EventArgs e)
        {
            // A blank row has no account, so clicking delete there does nothing.
            if (_Compte != null)
            {
                CompteBancaireEventArgs arg = new CompteBancaireEventArgs();
                arg.Compte = _Compte;
                CompteDelete.Raise(this, arg);
            }
        }
    }
}
