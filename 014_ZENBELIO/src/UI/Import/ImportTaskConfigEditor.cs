/*
 * Lets the user pick an importer and a trial-balance file for an ImportTaskConfig, then registers
 * that config with the ImportManager. The constructor lists the importers found by reflection over
 * the core assembly. It adds them to the combo box in the same order, so a combo index points
 * straight at an importer. Browse offers the selected importer's file filters and starts in the
 * config's last folder. OK validates the fields and writes them into the config. It then gives the
 * config to the existing task with the same UserId, or asks the manager to create a task.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ZENBELIO.Core.ImportExport.Import.TrialBalance;
using ZENBELIO.Core.Managers;

namespace ZENBELIO.UI.Import
{
    /// <summary>
    /// Where a trial balance is imported from: the accounting software (the importers the program
    /// knows) and its exported file. OK writes the choice into the configuration given and hands it
    /// to the import manager: the task of that configuration reads the new file, or a task is made
    /// for it. The identifier of the configuration can be changed only when editable is true (a
    /// further trial balance added to the import).
    /// </summary>
    public class ImportTaskConfigEditor : Form
    {
        /// <summary>
        /// Changed in place on OK, so the caller holding this object sees the new values even
        /// without reading them back.
        /// </summary>
        private readonly ImportTaskConfig taskConfig;
        private readonly ImportManager importManager;
        /// <summary>
        /// Kept in the same order as comboBoxLogiciel items; SelectedImporter depends on index i of
        /// the combo matching importers[i].
        /// </summary>
        private readonly List<Importer> importers;

        private TextBox textBoxUserId;
        private ComboBox comboBoxLogiciel;
        private TextBox textBoxFichier;
        private ButtonX buttonParcourir;
        private Label labelMessage;
        private ButtonX buttonOK;
        private ButtonX buttonAnnuler;

        public ImportTaskConfigEditor(bool editable, ImportTaskConfig taskConfig, ImportManager importManager)
        {
            if (taskConfig == null) throw new ArgumentNullException("taskConfig");
            if (importManager == null) throw new ArgumentNullException("importManager");
            this.taskConfig = taskConfig;
            this.importManager = importManager;
            InitializeComponent();

            // Every importer declared with [Importer] in the core assembly, as ImporterFactory finds them.
            importers = typeof(ImporterFactory).Assembly.GetTypes()
                .SelectMany(t => t.GetCustomAttributes(typeof(ImporterAttribute), false).Cast<ImporterAttribute>())
                .Select(a => ImporterFactory.Instance.Create(a.UniqueId))
                .Where(i => i != null)
                .OrderBy(i => i.AccountingSoftwareName)
                .ToList();
            // Items are added in list order; anything that sorts or filters one of the two must do
            // the same to the other.
            foreach (Importer importer in importers)
                comboBoxLogiciel.Items.Add(importer.AccountingSoftwareName);
            // Preselects the config's importer; when its ImporterId matches none (a new config,
            // for instance), the first importer is chosen, or -1 when the list is empty, which
            // makes OK stop at the "choose the software" message.
            int index = importers.FindIndex(i => i.UniqueId == taskConfig.ImporterId);
            comboBoxLogiciel.SelectedIndex = index >= 0 ? index : (importers.Count > 0 ? 0 : -1);

            textBoxUserId.Text = taskConfig.UserId;
            // When not editable the identifier cannot change, and OK's lookup by UserId then finds
            // the task being edited rather than creating a second one.
            textBoxUserId.ReadOnly = !editable;
            textBoxFichier.Text = taskConfig.TrialBalanceFileName;

            buttonParcourir.Click += ButtonParcourirClick;
            buttonOK.Click += ButtonOKClick;
        }

        private Importer SelectedImporter
        {
            // SelectedIndex is -1 when nothing is selected, giving null.
            get { return comboBoxLogiciel.SelectedIndex < 0 ? null : importers[comboBoxLogiciel.SelectedIndex]; }
        }

        private void ButtonParcourirClick(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                // With no importer selected the dialog keeps its default filter.
                if (SelectedImporter != null)
                    dialog.Filter = SelectedImporter.FileFilters;
                // The saved folder is used only if it still exists on disk.
                if (!string.IsNullOrEmpty(taskConfig.TrialBalanceFileFolder) && Directory.Exists(taskConfig.TrialBalanceFileFolder))
                    dialog.InitialDirectory = taskConfig.TrialBalanceFileFolder;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    textBoxFichier.Text = dialog.FileName;
            }
        }

        private void ButtonOKClick(object sender, EventArgs e)
        {
            // Checks run in order and only the first failure is shown; the dialog stays open until
            // all pass.
            if (SelectedImporter == null)
            {
                labelMessage.Text = "Choisissez le logiciel comptable.";
                return;
            }
            if (string.IsNullOrWhiteSpace(textBoxUserId.Text))
            {
                labelMessage.Text = "L'identifiant de la balance est obligatoire.";
                return;
            }
            // An empty path also fails File.Exists, so a blank file box lands here.
            if (!File.Exists(textBoxFichier.Text))
            {
                labelMessage.Text = "Le fichier de la balance de vérification est introuvable.";
                return;
            }

            // Trimmed before storing and before the lookup below, so " BV1 " is saved as "BV1" and
            // matches an existing task "BV1".
            taskConfig.UserId = textBoxUserId.Text.Trim();
            taskConfig.ImporterId = SelectedImporter.UniqueId;
            taskConfig.TrialBalanceFileName = textBoxFichier.Text;
            // Remembered so the next Browse starts in this folder.
            taskConfig.TrialBalanceFileFolder = Path.GetDirectoryName(textBoxFichier.Text);

            // The existing task matching the UserId gets this config object; with no match the
            // manager creates a new task from it.
            ImportTask task = importManager.ImportTasks.FirstOrDefault(t => t.Config.UserId == taskConfig.UserId);
            if (task != null)
                task.Config = taskConfig;
            else
                importManager.Create(taskConfig);
            // Reached only after every check passes; setting DialogResult closes the modal dialog
            // with OK.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            textBoxUserId = new TextBox { Dock = DockStyle.Fill };
            comboBoxLogiciel = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            textBoxFichier = new TextBox { Dock = DockStyle.Fill };
            buttonParcourir = new ButtonX { Text = "...", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(30, 21) };
            labelMessage = new Label { AutoSize = true, ForeColor = Color.DarkRed };
            buttonOK = new ButtonX { Text = "OK", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(75, 23) };
            buttonAnnuler = new ButtonX { Text = "Annuler", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(75, 23), DialogResult = DialogResult.Cancel };

            var layout = new TableLayoutPanel { ColumnCount = 3, Dock = DockStyle.Fill, Padding = new Padding(6) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40));
            layout.Controls.Add(new Label { Text = "Identifiant", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(textBoxUserId);
            layout.Controls.Add(new Label());
            layout.Controls.Add(new Label { Text = "Logiciel comptable", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(comboBoxLogiciel);
            layout.Controls.Add(new Label());
            layout.Controls.Add(new Label { Text = "Balance de vérification", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(textBoxFichier);
            layout.Controls.Add(buttonParcourir);
            layout.Controls.Add(labelMessage);
            layout.SetColumnSpan(labelMessage, 3);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(buttonAnnuler);
            buttons.Controls.Add(buttonOK);

            SuspendLayout();
            Controls.Add(layout);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonAnnuler;
            ClientSize = new Size(480, 160);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ImportTaskConfigEditor";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Importer une balance de vérification";
            ResumeLayout(false);
        }
    }
}
