/*
 * The constructor shows the values held by the given configuration objects, then hooks handlers
 * that copy every later edit into those same objects. A language is stored as the code of its
 * Languages row, found by the combo box's selected index, so the combo items must stay in the
 * table's order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ZENBELIO.Core.Config;

namespace ZENBELIO.Config.UI
{
    /// <summary>
    /// "Général" page of the options: automatic save (on or off, every how many minutes) and the
    /// languages of the program and of the financial statements. Like the other option pages, it
    /// writes each change straight into the configuration objects it is given.
    /// </summary>
    public class GeneralView : UserControl
    {
        /// <summary>
        /// Language codes offered, with their captions; an empty code keeps the program's default.
        /// </summary>
        private static readonly string[][] Languages =
        {
            new[] { "", "Par défaut" },
            new[] { "fr", "Français" },
            new[] { "en", "Anglais" }
        };

        /// <summary>
        /// Kept by reference; the handlers below change these objects in place.
        /// </summary>
        private readonly AutoSaveConfig autoSave;
        private readonly ZENBELIOLocalizationConfig localization;

        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxAutoSave;
        private NumericUpDown numericUpDownInterval;
        private ComboBox comboBoxAppLanguage;
        private ComboBox comboBoxEfLanguage;

        public GeneralView(ZENBELIOAppPaths appPaths, AutoSaveConfig autoSave, ZENBELIOLocalizationConfig localization)
        {
            this.autoSave = autoSave;
            this.localization = localization;
            InitializeComponent();

            checkBoxAutoSave.Checked = autoSave.Enabled;
            // Clamped into 1 to 120 because the Value setter throws outside that range; a stored 0
            // shows as 1 and 500 as 120.
            numericUpDownInterval.Value = Math.Max(numericUpDownInterval.Minimum, Math.Min(numericUpDownInterval.Maximum, autoSave.Interval));
            numericUpDownInterval.Enabled = autoSave.Enabled;
            SelectLanguage(comboBoxAppLanguage, localization.AppLanguage);
            SelectLanguage(comboBoxEfLanguage, localization.EfLanguage);

            // Hooked after the saved values are shown, so showing them writes nothing back.
            checkBoxAutoSave.CheckedChanged += (sender, e) =>
            {
                autoSave.Enabled = checkBoxAutoSave.Checked;
                // The interval can only be edited while auto-save is on.
                numericUpDownInterval.Enabled = checkBoxAutoSave.Checked;
            };
            numericUpDownInterval.ValueChanged += (sender, e) => autoSave.Interval = (int)numericUpDownInterval.Value;
            // Choosing Par défaut stores an empty code.
            comboBoxAppLanguage.SelectedIndexChanged += (sender, e) => localization.AppLanguage = Languages[comboBoxAppLanguage.SelectedIndex][0];
            comboBoxEfLanguage.SelectedIndexChanged += (sender, e) => localization.EfLanguage = Languages[comboBoxEfLanguage.SelectedIndex][0];
        }

        /// <summary>
        /// Adds the captions in Languages order and selects the row whose code matches, ignoring
        /// case; null counts as the empty code and an unknown code falls back to the first row, so
        /// "FR" selects Français and "de" selects Par défaut.
        /// </summary>
        private static void SelectLanguage(ComboBox comboBox, string code)
        {
            foreach (string[] language in Languages)
                comboBox.Items.Add(language[1]);
            int index = Array.FindIndex(Languages, l => string.Equals(l[0], code ?? "", StringComparison.OrdinalIgnoreCase));
            comboBox.SelectedIndex = index < 0 ? 0 : index;
        }

        private void InitializeComponent()
        {
            checkBoxAutoSave = new DevComponents.DotNetBar.Controls.CheckBoxX { Text = "Sauvegarde automatique", AutoSize = true };
            numericUpDownInterval = new NumericUpDown { Minimum = 1, Maximum = 120, Width = 60 };
            comboBoxAppLanguage = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
            comboBoxEfLanguage = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };

            var layout = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 220));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            layout.Controls.Add(checkBoxAutoSave);
            layout.SetColumnSpan(checkBoxAutoSave, 2);
            layout.Controls.Add(new Label { Text = "Intervalle (minutes)", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(numericUpDownInterval);
            layout.Controls.Add(new Label { Text = "Langue du logiciel", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(comboBoxAppLanguage);
            layout.Controls.Add(new Label { Text = "Langue des états financiers", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(comboBoxEfLanguage);

            SuspendLayout();
            Controls.Add(layout);
            Name = "GeneralView";
            Size = new Size(420, 200);
            ResumeLayout(false);
        }
    }
}
