/*
 * The dialog edits a copy of a loan, or a new loan that starts on the current period's first day
 * and whose first payment falls a month later. Every field change, the Print click and the OK
 * click run Recalculer. It reads the three numbers, writes all fields into the copy and redraws
 * the payment, totals and schedule from the loan's own computed properties. Print and OK act only
 * when that run succeeds, so the loan printed or returned matches the fields on screen. AddRow
 * lays out caption and field pairs and is shared with the fixed-asset dialog.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Commons.Print;
using DevComponents.DotNetBar;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Print.FeuillesTravail.Emprunts;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;

namespace ZENBELIO.UI.Chiffrier
{
    /// <summary>
    /// Loan calculator of a long-term debt line: the loan's terms (dates, principal, residual
    /// value, annual rate in percent, term in months, payment frequency) give the payment and the
    /// repayment table, which can be printed. OK hands back the edited loan in Emprunt; the caller
    /// then works out the short-term portions from it. The loan passed in is not changed: the
    /// dialog works on a copy.
    /// </summary>
    public class CalculateurEmpruntDialog : Form
    {
        private readonly IPrintProvider printManager;
        private readonly CeduleVersementsPrintFactory ceduleVersementsPrintFactory;

        private TextBox textBoxDescription;
        private DateTimePicker dateTimePickerEmprunt;
        private DateTimePicker dateTimePickerPremierVersement;
        private TextBox textBoxCapital;
        private TextBox textBoxCapitalFutur;
        private TextBox textBoxTaux;
        private NumericUpDown numericUpDownDuree;
        private ComboBox comboBoxFrequence;
        private Label labelVersement;
        private Label labelTotaux;
        private ListView listViewVersements;
        private ButtonX buttonImprimer;
        private ButtonX buttonOK;
        private ButtonX buttonAnnuler;

        public CalculateurEmpruntDialog(IPrintProvider printManager, CeduleVersementsPrintFactory ceduleVersementsPrintFactory,
            IEntrepriseClientManager entrepriseClientManager, ISousLigne sousLigne, Emprunt emprunt)
        {
            this.printManager = printManager;
            this.ceduleVersementsPrintFactory = ceduleVersementsPrintFactory;
            InitializeComponent();

            if (emprunt != null)
            {
                // Cloned because Recalculer writes into Emprunt on every keystroke; cancelling
                // then leaves the caller's loan as it was.
                Emprunt = emprunt.Clone();
            }
            else
            {
                // A new loan starts on the first day of the current period.
                DateTime debut = entrepriseClientManager.EntrepriseClient.Periodes.Courant.Debut;
                Emprunt = new Emprunt { DateEmprunt = debut, DatePremierVersement = debut.AddMonths(1) };
            }
            if (sousLigne != null)
                Text = "Calculateur d'emprunt - " + sousLigne.NoSousLigneComplet + " " + sousLigne.Libelle;

            textBoxDescription.Text = Emprunt.Description;
            // A MinValue date means the date is unset; the picker keeps its default of today, and
            // Recalculer writes that date back into the loan.
            if (Emprunt.DateEmprunt != DateTime.MinValue)
                dateTimePickerEmprunt.Value = Emprunt.DateEmprunt;
            if (Emprunt.DatePremierVersement != DateTime.MinValue)
                dateTimePickerPremierVersement.Value = Emprunt.DatePremierVersement;
            textBoxCapital.Text = Emprunt.CapitalEmprunte.ToString("0.00");
            textBoxCapitalFutur.Text = Emprunt.CapitalFutur.ToString("0.00");
            // Taux is held as a fraction and shown as a percent: 0.0525 shows as 5.25, with up to
            // four decimals kept.
            textBoxTaux.Text = (Emprunt.Taux * 100).ToString("0.####");
            // Clamped to 0..1200 because assigning a NumericUpDown a value outside its Minimum and
            // Maximum throws.
            numericUpDownDuree.Value = Math.Max(0, Math.Min(numericUpDownDuree.Maximum, Emprunt.DureeMois));
            // DataSource is set first so that the enum value exists in the list when it is
            // selected.
            comboBoxFrequence.DataSource = Enum.GetValues(typeof(Frequence));
            comboBoxFrequence.SelectedItem = Emprunt.Frequence;

            // The handlers are attached only after the fields are filled, so filling them does not
            // run a recalculation per field; the single call at the end of the constructor does it
            // once.
            EventHandler changed = (sender, e) => Recalculer();
            dateTimePickerEmprunt.ValueChanged += changed;
            dateTimePickerPremierVersement.ValueChanged += changed;
            textBoxCapital.TextChanged += changed;
            textBoxCapitalFutur.TextChanged += changed;
            textBoxTaux.TextChanged += changed;
            numericUpDownDuree.ValueChanged += changed;
            comboBoxFrequence.SelectedIndexChanged += changed;
            // Printing rebuilds the schedule from Emprunt only after a successful recalculation,
            // so the print never shows stale terms.
            buttonImprimer.Click += (sender, e) => { if (Recalculer()) printManager.Print(ceduleVersementsPrintFactory.BuildDocument(Emprunt)); };
            buttonOK.Click += ButtonOKClick;
            Recalculer();
        }

        /// <summary>
        /// The loan as edited in the dialog.
        /// </summary>
        public Emprunt Emprunt { get; private set; }

        private static bool TryReadNumber(TextBox textBox, out double value)
        {
            // Spaces are dropped and a comma becomes a point before parsing in the invariant
            // culture. For example, "1 250,50" reads as 1250.5.
            string text = textBox.Text.Trim().Replace(" ", string.Empty).Replace(',', '.');
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Copies the fields into the loan and refreshes the payment and the table. False when a
        /// number cannot be read; the loan then keeps its previous terms.
        /// </summary>
        private bool Recalculer()
        {
            double capital, capitalFutur, taux;
            // The single & runs all three parses, which definitely assigns every out value before
            // it is used below.
            bool valid = TryReadNumber(textBoxCapital, out capital)
                & TryReadNumber(textBoxCapitalFutur, out capitalFutur)
                & TryReadNumber(textBoxTaux, out taux);
            // Print and OK are usable only with readable numbers and a term above zero, which are
            // the same cases in which Recalculer returns true.
            buttonOK.Enabled = buttonImprimer.Enabled = valid && numericUpDownDuree.Value > 0;
            // The loan keeps its previous terms here, and the table and totals are left as they
            // were.
            if (!valid)
            {
                labelVersement.Text = "Valeur invalide";
                return false;
            }

            // The terms are written before the zero-term check, so a zero term is still stored
            // even though the method returns false.
            Emprunt.Description = textBoxDescription.Text;
            Emprunt.DateEmprunt = dateTimePickerEmprunt.Value.Date;
            Emprunt.DatePremierVersement = dateTimePickerPremierVersement.Value.Date;
            Emprunt.CapitalEmprunte = capital;
            Emprunt.CapitalFutur = capitalFutur;
            // A text of 5.25 becomes a rate of 0.0525.
            Emprunt.Taux = taux / 100;
            Emprunt.DureeMois = (int)numericUpDownDuree.Value;
            Emprunt.Frequence = (Frequence)comboBoxFrequence.SelectedItem;
            // With no months there is no schedule to show, so the payment label and the table are
            // emptied.
            if (Emprunt.DureeMois == 0)
            {
                labelVersement.Text = string.Empty;
                listViewVersements.Items.Clear();
                return false;
            }

            // The payment and totals are read from the loan's properties, which follow from the
            // terms just written.
            labelVersement.Text = string.Format("Versement : {0:0.00} ({1} versements par année, {2})",
                Emprunt.Versement, Emprunt.NbVersementsAnnuel, Emprunt.DureeCaption);
            labelTotaux.Text = string.Format("Total capital : {0:0.00}   Total intérêts : {1:0.00}   Total versements : {2:0.00}",
                Emprunt.TotalCapital, Emprunt.TotalInterets, Emprunt.TotalVersements);

            // BeginUpdate and EndUpdate make the list redraw once for the whole table instead of
            // once per row.
            listViewVersements.BeginUpdate();
            listViewVersements.Items.Clear();
            foreach (Versement versement in Emprunt.Versements)
            {
                listViewVersements.Items.Add(new ListViewItem(new[]
                {
                    versement.Date.ToString("yyyy-MM-dd"),
                    versement.Capital.ToString("0.00"),
                    versement.Interet.ToString("0.00"),
                    versement.Solde.ToString("0.00")
                }));
            }
            listViewVersements.EndUpdate();
            return true;
        }

        private void ButtonOKClick(object sender, EventArgs e)
        {
            // The loan is recalculated again so that OK is refused while a number cannot be read;
            // setting DialogResult closes the modal form.
            if (Recalculer())
                DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The list is added to Controls first, and docking lays out the last-added control first,
        /// so the Top fields and Bottom buttons take their space and the Fill list gets what
        /// remains.
        /// </summary>
        private void InitializeComponent()
        {
            textBoxDescription = new TextBox();
            dateTimePickerEmprunt = new DateTimePicker { Format = DateTimePickerFormat.Short };
            dateTimePickerPremierVersement = new DateTimePicker { Format = DateTimePickerFormat.Short };
            textBoxCapital = new TextBox { TextAlign = HorizontalAlignment.Right };
            textBoxCapitalFutur = new TextBox { TextAlign = HorizontalAlignment.Right };
            textBoxTaux = new TextBox { TextAlign = HorizontalAlignment.Right };
            numericUpDownDuree = new NumericUpDown { Maximum = 1200 };
            comboBoxFrequence = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            labelVersement = new Label { AutoSize = true };
            labelTotaux = new Label { AutoSize = true };
            listViewVersements = new ListView { View = View.Details, FullRowSelect = true, GridLines = true, Dock = DockStyle.Fill };
            buttonImprimer = new ButtonX { Text = "&Imprimer", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(90, 23) };
            buttonOK = new ButtonX { Text = "OK", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(75, 23) };
            buttonAnnuler = new ButtonX { Text = "Annuler", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(75, 23), DialogResult = DialogResult.Cancel };

            listViewVersements.Columns.Add("Date", 90);
            listViewVersements.Columns.Add("Capital", 100, HorizontalAlignment.Right);
            listViewVersements.Columns.Add("Intérêts", 100, HorizontalAlignment.Right);
            listViewVersements.Columns.Add("Solde", 110, HorizontalAlignment.Right);

            var fields = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(6) };
            fields.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170));
            fields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(fields, "Description", textBoxDescription);
            AddRow(fields, "Date de l'emprunt", dateTimePickerEmprunt);
            AddRow(fields, "Date du premier versement", dateTimePickerPremierVersement);
            AddRow(fields, "Capital emprunté", textBoxCapital);
            AddRow(fields, "Valeur résiduelle", textBoxCapitalFutur);
            AddRow(fields, "Taux annuel (%)", textBoxTaux);
            AddRow(fields, "Durée (mois)", numericUpDownDuree);
            AddRow(fields, "Fréquence des versements", comboBoxFrequence);
            fields.Controls.Add(labelVersement);
            fields.SetColumnSpan(labelVersement, 2);
            fields.Controls.Add(labelTotaux);
            fields.SetColumnSpan(labelTotaux, 2);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(buttonAnnuler);
            buttons.Controls.Add(buttonOK);
            buttons.Controls.Add(buttonImprimer);

            SuspendLayout();
            Controls.Add(listViewVersements);
            Controls.Add(fields);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonAnnuler;
            ClientSize = new Size(470, 560);
            MinimizeBox = false;
            Name = "CalculateurEmpruntDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Calculateur d'emprunt";
            ResumeLayout(false);
        }

        /// <summary>A caption and its field on one row of a two-column layout (the fixed-asset calculator uses it too).</summary>
        internal static void AddRow(TableLayoutPanel panel, string caption, Control control)
        {
            // Fill stretches the field across its column.
            control.Dock = DockStyle.Fill;
            // Label first, then field: in a two-column panel each pair fills one row.
            panel.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            panel.Controls.Add(control);
        }
    }
}
