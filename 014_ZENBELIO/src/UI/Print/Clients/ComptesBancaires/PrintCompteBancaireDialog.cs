/*
 * Lists the client's bank accounts, optionally filtered to one financial institution chosen in a
 * combo box. The print button is enabled only while an account is selected. Setting Institutions
 * refills the combo with an "all" entry first and selects it, which refills the list. Setting
 * Comptes refills the list under the current filter, and with no combo selection it shows every
 * account.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.UI.Print.Clients.ComptesBancaires
{
    /// <summary>
    /// Chooses the client's bank account whose consent letter is printed: the firm's financial
    /// institutions narrow the list of the client's accounts; OK (or a double click) answers with
    /// the chosen account in SelectedCompte.
    /// </summary>
    public class PrintCompteBancaireDialog : Form
    {
        /// <summary>
        /// The first combo item; being a string, it fails the IInstitutionFinanciere cast in
        /// FillComptes, which then shows every account.
        /// </summary>
        private const string Toutes = "(Toutes les institutions)";

        private CompteBancaireCollection comptes;
        private InstitutionFinanciereCollection institutions;

        private ComboBox comboBoxInstitution;
        private ListBox listBoxComptes;
        private ButtonX buttonOK;
        private ButtonX buttonAnnuler;

        public PrintCompteBancaireDialog()
        {
            InitializeComponent();
            comboBoxInstitution.SelectedIndexChanged += (sender, e) => FillComptes();
            // Keeps OK in step with the selection so Enter cannot confirm an empty choice.
            listBoxComptes.SelectedIndexChanged += (sender, e) => buttonOK.Enabled = listBoxComptes.SelectedItem != null;
            listBoxComptes.DoubleClick += (sender, e) =>
            {
                // A double click on empty space, with nothing selected, does not close the dialog.
                if (listBoxComptes.SelectedItem != null)
                    DialogResult = DialogResult.OK;
            };
        }

        public CompteBancaireCollection Comptes
        {
            get { return comptes; }
            set
            {
                comptes = value;
                FillComptes();
            }
        }

        public InstitutionFinanciereCollection Institutions
        {
            get { return institutions; }
            set
            {
                institutions = value;
                // Clearing resets SelectedIndex to -1, so setting it to 0 below always raises
                // SelectedIndexChanged and refills the list.
                comboBoxInstitution.Items.Clear();
                comboBoxInstitution.Items.Add(Toutes);
                if (institutions != null)
                    foreach (IInstitutionFinanciere institution in institutions)
                        comboBoxInstitution.Items.Add(institution);
                comboBoxInstitution.SelectedIndex = 0;
            }
        }

        public CompteBancaire SelectedCompte
        {
            // Null when nothing is selected.
            get { return listBoxComptes.SelectedItem as CompteBancaire; }
        }

        private void FillComptes()
        {
            listBoxComptes.Items.Clear();
            if (comptes == null)
                return;
            var institution = comboBoxInstitution.SelectedItem as IInstitutionFinanciere;
            // Static Equals tolerates a null Institution; accounts without one appear only under
            // the "all" entry.
            IEnumerable<CompteBancaire> shown = institution == null ? comptes : comptes.Where(c => Equals(c.Institution, institution));
            foreach (CompteBancaire compte in shown)
                listBoxComptes.Items.Add(compte);
            // The first account is preselected so Enter prints it at once.
            if (listBoxComptes.Items.Count > 0)
                listBoxComptes.SelectedIndex = 0;
            buttonOK.Enabled = listBoxComptes.SelectedItem != null;
        }

        private void InitializeComponent()
        {
            comboBoxInstitution = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
            listBoxComptes = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            buttonOK = new ButtonX { Text = "Imprimer", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(75, 23), DialogResult = DialogResult.OK, Enabled = false };
            buttonAnnuler = new ButtonX { Text = "Annuler", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(buttonAnnuler);
            buttons.Controls.Add(buttonOK);
            var caption = new Label { Text = "Compte bancaire pour la lettre de consentement :", Dock = DockStyle.Top, Height = 22 };

            SuspendLayout();
            Controls.Add(listBoxComptes);
            Controls.Add(comboBoxInstitution);
            Controls.Add(caption);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonAnnuler;
            ClientSize = new Size(380, 280);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PrintCompteBancaireDialog";
            Padding = new Padding(6);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Lettre de consentement bancaire";
            ResumeLayout(false);
        }
    }
}
