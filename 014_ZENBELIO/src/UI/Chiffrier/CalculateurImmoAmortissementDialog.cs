/*
 * The constructor picks between two modes. With no asset given, it creates a new detail on the
 * line's details with the acquisition date set to the current period's start. With an asset given,
 * it works on a clone, shows CoutAnP read-only and enables the disposal fields and the partial
 * checkbox. Nothing is written into the detail until OK. ButtonOKClick parses the rate and three
 * amounts and checks the disposal cost against the asset's cost; only then does it copy the fields
 * and close with OK. The caller afterwards reads DetailImmobilisation and HasToCreateNewLigne.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Commons.Print;
using DevComponents.DotNetBar;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Print.FeuillesTravail.Emprunts;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;

namespace ZENBELIO.UI.Chiffrier
{
    /// <summary>
    /// Fixed-asset calculator of a line's details. With no asset given it describes a new one
    /// (description, acquisition date and cost, depreciation rate) for the caller to add to the
    /// line. With an asset given it records a disposal: cost and accumulated depreciation
    /// disposed; "Disposition partielle" asks the caller to split the disposed part onto a new
    /// detail (HasToCreateNewLigne). OK hands back the edited copy in DetailImmobilisation; the
    /// asset given is not changed here.
    /// </summary>
    public class CalculateurImmoAmortissementDialog : Form
    {
        private readonly IPrintProvider printManager;
        private readonly CeduleVersementsPrintFactory ceduleVersementsPrintFactory;
        private readonly IEntrepriseClientManager entrepriseClientManager;
        /// <summary>
        /// Fixed at construction; it selects the mode for the title, the enabled fields, the cost
        /// shown and the cost saved.
        /// </summary>
        private readonly bool creating;

        private TextBox textBoxDescription;
        private DateTimePicker dateTimePickerAcquisition;
        private TextBox textBoxTaux;
        private TextBox textBoxCout;
        private TextBox textBoxCoutDisposition;
        private TextBox textBoxAmmDisposition;
        private CheckBox checkBoxPartielle;
        private Label labelMessage;
        private ButtonX buttonOK;
        private ButtonX buttonAnnuler;

        public CalculateurImmoAmortissementDialog(IPrintProvider printManager, CeduleVersementsPrintFactory ceduleVersementsPrintFactory,
            IEntrepriseClientManager entrepriseClientManager, ISousLigne sousLigne, DetailImmobilisation detailImmobilisation)
        {
            this.printManager = printManager;
            this.ceduleVersementsPrintFactory = ceduleVersementsPrintFactory;
            this.entrepriseClientManager = entrepriseClientManager;
            InitializeComponent();

            creating = detailImmobilisation == null;
            // In both modes sousLigne is dereferenced here or in the title, so it must not be
            // null.
            DetailImmobilisation = creating
                ? new DetailImmobilisation(sousLigne.Details, sousLigne)
                : detailImmobilisation.Clone();
            if (creating)
                DetailImmobilisation.DateAcquisition = entrepriseClientManager.EntrepriseClient.Periodes.Courant.Debut;

            Text = (creating ? "Nouvelle immobilisation - " : "Disposition d'immobilisation - ")
                + sousLigne.NoSousLigneComplet + " " + sousLigne.Libelle;
            textBoxDescription.Text = DetailImmobilisation.Description;
            if (DetailImmobilisation.DateAcquisition != DateTime.MinValue)
                dateTimePickerAcquisition.Value = DetailImmobilisation.DateAcquisition;
            textBoxTaux.Text = DetailImmobilisation.Taux.ToString();
            // Creation shows the acquisition cost; disposal shows CoutAnP, the amount the disposal
            // cost is checked against.
            textBoxCout.Text = (creating ? DetailImmobilisation.CoutAcquisition : DetailImmobilisation.CoutAnP).ToString();
            // Read-only in disposal mode: the field is still parsed on OK, but its value is stored
            // only when creating.
            textBoxCout.ReadOnly = !creating;
            textBoxCoutDisposition.Text = DetailImmobilisation.CoutDisposition.ToString();
            textBoxAmmDisposition.Text = DetailImmobilisation.AmmDisposition.ToString();
            textBoxCoutDisposition.Enabled = textBoxAmmDisposition.Enabled = checkBoxPartielle.Enabled = !creating;

            buttonOK.Click += ButtonOKClick;
        }

        public DetailImmobilisation DetailImmobilisation { get; private set; }

        /// <summary>
        /// True when only part of the asset is disposed of: the caller moves the disposed cost and
        /// depreciation onto a new detail.
        /// </summary>
        public bool HasToCreateNewLigne
        {
            // False in creation mode whatever the checkbox shows; the checkbox is disabled there
            // anyway.
            get { return !creating && checkBoxPartielle.Checked; }
        }

        private bool Read(TextBox textBox, out Montant value, string caption)
        {
            // A blank field counts as zero, so the disposal fields may be left empty.
            if (string.IsNullOrWhiteSpace(textBox.Text))
            {
                value = Montant.Zero;
                return true;
            }
            if (Montant.TryParse(textBox.Text, out value))
                return true;
            // The message names the field and focus moves to it; the dialog stays open.
            labelMessage.Text = caption + " : montant invalide.";
            textBox.Focus();
            return false;
        }

        private void ButtonOKClick(object sender, EventArgs e)
        {
            TauxAmortissement taux;
            // The rate is checked first, so its message is shown before any amount message.
            if (!TauxAmortissement.TryParse(textBoxTaux.Text, out taux))
            {
                labelMessage.Text = "Taux d'amortissement invalide.";
                textBoxTaux.Focus();
                return;
            }
            Montant cout, coutDisposition, ammDisposition;
            // The || chain stops at the first unreadable amount, so only one message is shown at a
            // time.
            if (!Read(textBoxCout, out cout, "Coût") || !Read(textBoxCoutDisposition, out coutDisposition, "Coût de disposition")
                || !Read(textBoxAmmDisposition, out ammDisposition, "Amortissement de disposition"))
                return;
            // The check is strict: with CoutAnP at 10 000, a disposal of 12 000 is refused and a
            // disposal of exactly 10 000 is accepted.
            if (!creating && coutDisposition > DetailImmobilisation.CoutAnP)
            {
                labelMessage.Text = "Le coût de disposition dépasse le coût de l'immobilisation.";
                textBoxCoutDisposition.Focus();
                return;
            }

            // The fields are copied only after every check passes, so a refused OK leaves the
            // clone unchanged.
            DetailImmobilisation.Description = textBoxDescription.Text;
            DetailImmobilisation.DateAcquisition = dateTimePickerAcquisition.Value.Date;
            DetailImmobilisation.Taux = taux;
            // The cost is saved only when creating; a disposal keeps the asset's cost.
            if (creating)
                DetailImmobilisation.CoutAcquisition = cout;
            DetailImmobilisation.CoutDisposition = coutDisposition;
            DetailImmobilisation.AmmDisposition = ammDisposition;
            // Setting DialogResult closes the modal dialog.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            textBoxDescription = new TextBox();
            dateTimePickerAcquisition = new DateTimePicker { Format = DateTimePickerFormat.Short };
            textBoxTaux = new TextBox { TextAlign = HorizontalAlignment.Right };
            textBoxCout = new TextBox { TextAlign = HorizontalAlignment.Right };
            textBoxCoutDisposition = new TextBox { TextAlign = HorizontalAlignment.Right };
            textBoxAmmDisposition = new TextBox { TextAlign = HorizontalAlignment.Right };
            checkBoxPartielle = new CheckBox { Text = "Disposition partielle", AutoSize = true };
            labelMessage = new Label { AutoSize = true, ForeColor = Color.DarkRed };
            buttonOK = new ButtonX { Text = "OK", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(75, 23) };
            buttonAnnuler = new ButtonX { Text = "Annuler", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(75, 23), DialogResult = DialogResult.Cancel };

            var fields = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Fill, Padding = new Padding(6) };
            fields.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 190));
            fields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            CalculateurEmpruntDialog.AddRow(fields, "Description", textBoxDescription);
            CalculateurEmpruntDialog.AddRow(fields, "Date d'acquisition", dateTimePickerAcquisition);
            CalculateurEmpruntDialog.AddRow(fields, "Taux d'amortissement", textBoxTaux);
            CalculateurEmpruntDialog.AddRow(fields, "Coût", textBoxCout);
            CalculateurEmpruntDialog.AddRow(fields, "Coût de disposition", textBoxCoutDisposition);
            CalculateurEmpruntDialog.AddRow(fields, "Amortissement de disposition", textBoxAmmDisposition);
            fields.Controls.Add(checkBoxPartielle);
            fields.SetColumnSpan(checkBoxPartielle, 2);
            fields.Controls.Add(labelMessage);
            fields.SetColumnSpan(labelMessage, 2);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(buttonAnnuler);
            buttons.Controls.Add(buttonOK);

            SuspendLayout();
            Controls.Add(fields);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonAnnuler;
            ClientSize = new Size(440, 270);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CalculateurImmoAmortissementDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Calculateur d'immobilisation";
            ResumeLayout(false);
        }
    }
}
