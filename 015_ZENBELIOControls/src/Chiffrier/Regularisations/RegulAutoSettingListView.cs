/*
 * Lists the automatic regularisation settings from a static provider, with one checkbox per
 * setting, and keeps each checkbox and its setting's Enabled value in step both ways. Each change
 * handler detaches the opposite handler around its write so the update does not come back to it.
 * Setting notifications raised off the UI thread are marshalled to it with Invoke.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENBELIO.Controls.Common;
using ZENBELIO.Data.Chiffrier.Regularisations;

namespace ZENBELIO.Controls.Chiffrier.Regularisations {
    /// <summary>
    /// Contrôle permetant de lister les paramètres de régularisation automatique.
    /// </summary>
    public partial class RegulAutoSettingListView : UserControl {
        /// <summary>
        /// Shared by all instances; if it is null when a control loads, that control creates no
        /// checkboxes.
        /// </summary>
        public static IRegulAutoProvider RegulAutoProvider { get; set; }

        /// <summary>
        /// Lets SettingEnabledChanged find the checkbox of a setting. Dictionary.Add throws if the
        /// provider yields the same key twice.
        /// </summary>
        private readonly Dictionary<RegulAutoSetting, CheckBoxControl> items = new Dictionary<RegulAutoSetting, CheckBoxControl>();

        /// <summary>
        /// ctor
        /// </summary>
        public RegulAutoSettingListView() {
            InitializeComponent();
        }

        /// <summary>
        /// Événement lors du chargement du contrôle.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            if (this.DesignMode)
                return;
            // Builds the list only once, on the first load, while the dictionary is still empty.
            if (items != null && items.Count == 0 && RegulAutoProvider != null) {
                foreach (var regulAuto in RegulAutoProvider.Items) {
                    var settingItem = new CheckBoxControl {
                        Text = regulAuto.Tag,
                        Checked = regulAuto.Enabled,
                        Tag = regulAuto
                    };
                    settingItem.CheckedChanged += CheckedChanged;
                    regulAuto.EnabledChanged += SettingEnabledChanged;
                    items.Add(regulAuto, settingItem);
                    this.flowLayoutPanel1.Controls.Add(settingItem);
                }
            }
        }

        /// <summary>
        /// Smobilise la désactivation de la régularisation automatique.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckedChanged(object sender, EventArgs e) {
            lock (this) {
                var checkbox = sender as CheckBoxControl;
                if (checkbox == null)
                    return;
                var model = checkbox.Tag as RegulAutoSetting;
                if (model == null)
                    return;
                // Without the detach, setting Enabled would raise EnabledChanged and write the
                // same value back to the checkbox.
                model.EnabledChanged -= SettingEnabledChanged;
                model.Enabled = checkbox.Checked;
                model.EnabledChanged += SettingEnabledChanged;
            }
        }

        /// <summary>
        /// Nofifie lorsque on veut souhaite activer/désactiver l'auto-régularisation pour une régularisation par fichier.
        /// </summary>
        /// <param name="sender">RegulAutoSetting</param>
        /// <param name="e">Argument non utilisé.</param>
        private void SettingEnabledChanged(object sender, EventArgs e) {
            // Invoke blocks the calling thread until the UI thread has run the update.
            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(() => SettingEnabledChanged(sender, e)));
                return;
            }
            lock (this) {
                var model = sender as RegulAutoSetting;
                if (model == null)
                    return;
                // The indexer throws if the sender has no checkbox in this list.
                var button = this.items[model];
                button.CheckedChanged -= CheckedChanged;
                button.Checked = model.Enabled;
                button.CheckedChanged += CheckedChanged;
            }
        }
    }
}
