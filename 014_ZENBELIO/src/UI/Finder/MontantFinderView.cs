/*
 * Search dialog for amounts. Rechercher parses the typed text with Montant.TryParse and asks the
 * MontantFinder for results, using options built from the check boxes. It fills the list with one
 * row per result and keeps each Result in its row's Tag. Choose hands back the selected row's Tag
 * as Object, sets the parent form's result to OK and signals completion. Cancel completes without
 * setting Object. Both Initialize overloads clear the list and the previous Object and disable the
 * go-to button; the object passed in is ignored.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Commons.FormManagement.ObjectManipulation;
using DevComponents.DotNetBar;
using ZENBELIO.Data.Types;
using ZENBELIO.ValueFinder;

namespace ZENBELIO.UI.Finder
{
    /// <summary>
    /// "Trouver un montant": searches the open chiffrier for an amount (and, as asked, its
    /// negative, double, half or rounded neighbours) and lists where it appears. The chosen hit is
    /// handed back; the caller then goes to its line.
    /// </summary>
    public class MontantFinderView : ObjectModifier
    {
        private readonly MontantFinder montantFinder;

        private TextBox textBoxMontant;
        private CheckBox checkBoxNegatif;
        private CheckBox checkBoxDouble;
        private CheckBox checkBoxMoitie;
        private CheckBox checkBoxArrondis;
        private ButtonX buttonRechercher;
        private ListView listViewResults;
        private FlowLayoutPanel flowLayoutPanel1;
        private ButtonX btnCancel;
        private ButtonX btnOK;

        public MontantFinderView(MontantFinder montantFinder)
        {
            if (montantFinder == null) throw new ArgumentNullException("montantFinder");
            this.montantFinder = montantFinder;
            InitializeComponent();
            buttonRechercher.Click += (sender, e) => Rechercher();
            // Return is marked as handled so the text box does not process the key press, and it
            // starts the search just as the button does.
            textBoxMontant.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.SuppressKeyPress = true;
                    Rechercher();
                }
            };
            // OK follows any selection, the placeholder row included; Choose then ignores that
            // row.
            listViewResults.SelectedIndexChanged += (sender, e) => btnOK.Enabled = listViewResults.SelectedItems.Count > 0;
            listViewResults.DoubleClick += (sender, e) => Choose();
            btnOK.Click += (sender, e) => Choose();
            btnCancel.Click += (sender, e) => OnManipulationCompleted();
        }

        public override void Initialize()
        {
            base.Initialize();
            Object = null;
            listViewResults.Items.Clear();
            btnOK.Enabled = false;
        }

        public override void Initialize(object obj)
        {
            // Each opening starts from an empty result list whatever object is given.
            Initialize();
        }

        private MontantFindOptions Options
        {
            get
            {
                // Flags combine: with Négatif and Moitié checked the result is Negatif | Moitie,
                // and with none checked it is Aucun.
                var options = MontantFindOptions.Aucun;
                if (checkBoxNegatif.Checked) options |= MontantFindOptions.Negatif;
                if (checkBoxDouble.Checked) options |= MontantFindOptions.Double;
                if (checkBoxMoitie.Checked) options |= MontantFindOptions.Moitie;
                if (checkBoxArrondis.Checked) options |= MontantFindOptions.Arrondis;
                return options;
            }
        }

        private void Rechercher()
        {
            // Earlier results are cleared before parsing, so invalid input leaves the list empty
            // with OK disabled.
            listViewResults.Items.Clear();
            btnOK.Enabled = false;
            Montant montant;
            if (!Montant.TryParse(textBoxMontant.Text, out montant))
            {
                MessageBox.Show(this, "Le montant saisi n'est pas valide.", "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            foreach (Result<Montant> result in montantFinder.GetResults(montant, Options))
            {
                listViewResults.Items.Add(new ListViewItem(new[] { result.Source, result.Description, result.Value.ToString() }) { Tag = result });
            }
            // The placeholder row has no Tag, so Choose never returns it as a result.
            if (listViewResults.Items.Count == 0)
                listViewResults.Items.Add(new ListViewItem("Aucun résultat"));
        }

        private void Choose()
        {
            // Returns without completing when nothing is selected or the row has no Tag, keeping
            // the dialog open.
            if (listViewResults.SelectedItems.Count == 0 || listViewResults.SelectedItems[0].Tag == null)
                return;
            Object = listViewResults.SelectedItems[0].Tag;
            ParentForm.DialogResult = DialogResult.OK;
            OnManipulationCompleted();
        }

        private void InitializeComponent()
        {
            textBoxMontant = new TextBox { Width = 140, TextAlign = HorizontalAlignment.Right };
            checkBoxNegatif = new CheckBox { Text = "Négatif", AutoSize = true };
            checkBoxDouble = new CheckBox { Text = "Double", AutoSize = true };
            checkBoxMoitie = new CheckBox { Text = "Moitié", AutoSize = true };
            checkBoxArrondis = new CheckBox { Text = "Arrondis", AutoSize = true };
            buttonRechercher = new ButtonX { Text = "&Rechercher", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(90, 23) };
            listViewResults = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            listViewResults.Columns.Add("Ligne", 90);
            listViewResults.Columns.Add("Emplacement", 260);
            listViewResults.Columns.Add("Montant", 100, HorizontalAlignment.Right);
            flowLayoutPanel1 = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft };
            btnCancel = new ButtonX { Text = "Annuler", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            btnOK = new ButtonX { Text = "Atteindre", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(75, 23), Enabled = false };
            flowLayoutPanel1.Controls.Add(btnCancel);
            flowLayoutPanel1.Controls.Add(btnOK);

            var search = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(4) };
            search.Controls.Add(new Label { Text = "Montant :", AutoSize = true, Anchor = AnchorStyles.Left, Padding = new Padding(0, 6, 0, 0) });
            search.Controls.Add(textBoxMontant);
            search.Controls.Add(buttonRechercher);
            search.Controls.Add(checkBoxNegatif);
            search.Controls.Add(checkBoxDouble);
            search.Controls.Add(checkBoxMoitie);
            search.Controls.Add(checkBoxArrondis);

            SuspendLayout();
            Controls.Add(listViewResults);
            Controls.Add(search);
            Controls.Add(flowLayoutPanel1);
            Name = "MontantFinderView";
            Size = new Size(480, 360);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
