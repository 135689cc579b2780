/*
 * Shows one tab for each ImportTask of the ImportManager, with each tab hosting a MappingEditor. A
 * totals line below follows the selected tab. BuildTabs rebuilds every tab from
 * importManager.ImportTasks after each add or remove. UpdateTotals runs on a tab change, on a
 * mapping change and after each rebuild, so the totals and the button states track the selected
 * task. Importer first asks the manager whether every mapping is complete, then runs the import
 * and closes with OK.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Commons.FormManagement;
using Commons.Print;
using DevComponents.DotNetBar;
using ZENBELIO.Core.ImportExport.Import.TrialBalance;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Print.FeuillesTravail.BalanceVerification;

namespace ZENBELIO.UI.Import
{
    /// <summary>
    /// The trial-balance import window: one tab per imported trial balance, each with its accounts
    /// mapped to chiffrier lines (MappingEditor) and its totals. A further trial balance can be
    /// added, the current one printed or removed, and "Importer" writes the balances into the
    /// chiffrier once every account is mapped.
    /// </summary>
    public class ImportViewWrapper : Form
    {
        /// <summary>
        /// Only this dependency is checked for null in the constructor; the others are stored as
        /// given.
        /// </summary>
        private readonly ImportManager importManager;
        private readonly IChiffrierManager chiffrierManager;
        private readonly IFormManager formManager;
        private readonly IPrintProvider printManager;
        private readonly BalanceVerificationPrintFactory balanceVerificationPrintFactory;

        private System.Windows.Forms.TabControl tabControl;
        private Label labelTotaux;
        private ButtonX buttonAjouter;
        private ButtonX buttonRetirer;
        private ButtonX buttonImprimer;
        private ButtonX buttonImporter;
        private ButtonX buttonFermer;

        public ImportViewWrapper(ImportManager importManager, IChiffrierManager chiffrierManager, IFormManager formManager,
            IPrintProvider printManager, BalanceVerificationPrintFactory balanceVerificationPrintFactory)
        {
            if (importManager == null) throw new ArgumentNullException("importManager");
            this.importManager = importManager;
            this.chiffrierManager = chiffrierManager;
            this.formManager = formManager;
            this.printManager = printManager;
            this.balanceVerificationPrintFactory = balanceVerificationPrintFactory;
            InitializeComponent();

            tabControl.SelectedIndexChanged += (sender, e) => UpdateTotals();
            buttonAjouter.Click += ButtonAjouterClick;
            buttonRetirer.Click += ButtonRetirerClick;
            buttonImprimer.Click += ButtonImprimerClick;
            buttonImporter.Click += ButtonImporterClick;
            BuildTabs();
        }

        private ImportTask SelectedTask
        {
            // Each tab's Tag holds its ImportTask, set in BuildTabs.
            get { return tabControl.SelectedTab == null ? null : (ImportTask)tabControl.SelectedTab.Tag; }
        }

        private void BuildTabs()
        {
            // Tabs are recreated in ImportTasks order, so a tab's position matches the task's
            // index in that list, which printing relies on.
            tabControl.TabPages.Clear();
            foreach (ImportTask task in importManager.ImportTasks)
            {
                var editor = new MappingEditor(task, chiffrierManager, formManager) { Dock = DockStyle.Fill };
                // Totals refresh whenever an account's mapping changes in this editor.
                editor.MappingChanged += (sender, e) => UpdateTotals();
                var page = new TabPage(task.Config.UserId) { Tag = task };
                page.Controls.Add(editor);
                tabControl.TabPages.Add(page);
            }
            UpdateTotals();
        }

        private void UpdateTotals()
        {
            ImportTask task = SelectedTask;
            // Remove and Print need a selected tab; Import only needs at least one task to exist.
            buttonRetirer.Enabled = buttonImprimer.Enabled = task != null;
            buttonImporter.Enabled = importManager.ImportTasks.Count > 0;
            // The line shows debit, credit, their difference and the count of unmapped accounts
            // for the selected task only.
            labelTotaux.Text = task == null
                ? "Aucune balance de vérification."
                : string.Format("Débit : {0}   Crédit : {1}   Écart : {2}   Comptes non associés : {3}",
                    task.TotalDebit, task.TotalCredit, task.Balance, task.MissingMappingCount);
        }

        private void ButtonAjouterClick(object sender, EventArgs e)
        {
            // A new config starts from the manager's default identifier; the editor is opened
            // editable so the user can change it. If the identifier equals that of an existing
            // task, the editor updates that task instead of adding one.
            var config = new ImportTaskConfig { UserId = importManager.DefaultUserId };
            using (var editor = new ImportTaskConfigEditor(true, config, importManager))
            {
                // Tabs are rebuilt only when the editor closed with OK.
                if (editor.ShowDialog(this) == DialogResult.OK)
                    BuildTabs();
            }
        }

        private void ButtonRetirerClick(object sender, EventArgs e)
        {
            ImportTask task = SelectedTask;
            if (task == null)
                return;
            if (MessageBox.Show(this, string.Format("Retirer la balance de vérification « {0} » de l'importation ?", task.Config.UserId),
                    "ZENBELIO", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // After removal the tabs are rebuilt, so the selection falls back to the first
            // remaining tab, if any.
            importManager.Delete(task);
            BuildTabs();
        }

        private void ButtonImprimerClick(object sender, EventArgs e)
        {
            ImportTask task = SelectedTask;
            if (task != null)
                printManager.Print(balanceVerificationPrintFactory.BuildDocument(task, importManager.ImportTasks.IndexOf(task)));
        }

        private void ButtonImporterClick(object sender, EventArgs e)
        {
            // The manager's check covers every task, not only the selected tab.
            if (!importManager.IsMappingCompleted())
            {
                MessageBox.Show(this, "Certains comptes de la balance de vérification ne sont associés à aucune ligne du chiffrier.",
                    "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The cursor is restored in finally; if Import throws, the exception propagates and
            // the success message is not shown.
            Cursor = Cursors.WaitCursor;
            try
            {
                importManager.Import();
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            MessageBox.Show(this, "La balance de vérification a été importée dans le chiffrier.", "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Closes the window with OK once the import has run.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            tabControl = new System.Windows.Forms.TabControl { Dock = DockStyle.Fill };
            labelTotaux = new Label { Dock = DockStyle.Bottom, Height = 24, TextAlign = ContentAlignment.MiddleLeft, Padding = new Padding(6, 0, 0, 0) };
            buttonAjouter = new ButtonX { Text = "Ajouter une balance...", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(140, 23) };
            buttonRetirer = new ButtonX { Text = "Retirer", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(75, 23) };
            buttonImprimer = new ButtonX { Text = "Imprimer", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(75, 23) };
            buttonImporter = new ButtonX { Text = "Importer", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(75, 23) };
            buttonFermer = new ButtonX { Text = "Fermer", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { buttonFermer, buttonImporter, buttonImprimer, buttonRetirer, buttonAjouter });

            SuspendLayout();
            Controls.Add(tabControl);
            Controls.Add(labelTotaux);
            Controls.Add(buttons);
            CancelButton = buttonFermer;
            ClientSize = new Size(760, 560);
            MinimizeBox = false;
            Name = "ImportViewWrapper";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Importer une balance de vérification";
            ResumeLayout(false);
        }
    }
}
