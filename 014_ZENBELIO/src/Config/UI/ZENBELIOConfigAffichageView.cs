/*
 * Lets the user edit the display options held in an InterfaceOptionsConfig: default monitor,
 * spreadsheet text size and screen scale. Each combo box is set from the config, and each change
 * writes straight back into that same config object and shows the restart notice label.
 */
using System;
using System.Windows.Forms;
using ZENBELIO.Core.Config;

namespace ZENBELIO.Config.UI{
    public partial class ZENBELIOConfigAffichageView : UserControl {
        /// <summary>
        /// Combo box items display ToString, so monitor 2 appears as "Écran 2"; DisplayName keeps
        /// the device name but is not shown.
        /// </summary>
        public struct ScreenInfo {
            public int ScreenId;
            public string DisplayName;
            public override string ToString() {
                return "Écran " + ScreenId;
            }
        }

        private readonly InterfaceOptionsConfig config;

        public ZENBELIOConfigAffichageView(InterfaceOptionsConfig config) {
            this.config = config;
            InitializeComponent();

            //comboBoxDefaultScreen
            int cntDisp = 1;
            foreach (var display in Screen.AllScreens){
                comboBoxDefaultScreen.Items.Add(new ScreenInfo {ScreenId = cntDisp, DisplayName = display.DeviceName }); 
                cntDisp++;
            }
            // ScreenId is 1-based and the list index is 0-based, so ScreenId 2 selects the second
            // monitor. A stored id above the monitor count falls back to the first monitor.
            comboBoxDefaultScreen.SelectedIndex = this.config.ScreenId <= comboBoxDefaultScreen.Items.Count ? this.config.ScreenId - 1 : 0;
            // Handlers are attached only after the initial selections, so setting SelectedIndex
            // here does not write back or show the notice.
            comboBoxDefaultScreen.SelectedIndexChanged += ComboBoxDefaultScreenSelectedIndexChanged;
            //comboBoxFontSize
            comboBoxFontSize.SelectedIndex = (int) this.config.TaillePolice;
            comboBoxFontSize.SelectedIndexChanged += ComboBoxFontSizeSelectedIndexChanged;

            //comboBoxTailleEcran
            comboBoxTailleEcran.SelectedIndex = (int)this.config.WindowsDPI;
            comboBoxTailleEcran.SelectedIndexChanged += comboBoxTailleEcran_SelectedIndexChanged;
        }

        /// <summary>
        /// Hides the notice whenever focus enters the control.
        /// </summary>
        protected override void OnEnter(EventArgs e){
            labelX1.Visible = false;
            base.OnEnter(e);
        }

        private void ComboBoxDefaultScreenSelectedIndexChanged(object sender, EventArgs e){
            // Turns the 0-based index back into the 1-based id, so the second item stores 2.
            config.ScreenId = comboBoxDefaultScreen.SelectedIndex + 1;
            config.isTempScreen = false;
            labelX1.Visible = true;
        }

        private void ComboBoxFontSizeSelectedIndexChanged(object sender, EventArgs e){
            // The index is cast straight to FontSize, so the item order Normal, Grande, Très
            // grande must match the enum values the constructor casts back.
            config.TaillePolice = (FontSize) comboBoxFontSize.SelectedIndex;
            labelX1.Visible = true;
        }

        private void comboBoxTailleEcran_SelectedIndexChanged(object sender, EventArgs e){
            // Same direct index mapping for dpi, over the four items 100%, 125%, 150%,
            // Automatique.
            config.WindowsDPI = (dpi)comboBoxTailleEcran.SelectedIndex;
            labelX1.Visible = true;
        }
    }
}
