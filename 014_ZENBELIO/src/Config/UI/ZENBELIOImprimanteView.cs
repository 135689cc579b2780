/*
 * Lets the user pick a printer and turn preview and the APCI presentation page on or off. Each
 * change is written straight into the PrintConfig given to the constructor, which the PrintConfig
 * property then returns.
 */
using System;
using System.Windows.Forms;
using ZENBELIO.Core.Config;
using System.Drawing.Printing;

namespace ZENBELIO.Config.UI
{
    /// <summary>
    /// cette classe gère le paramétrage de l'imprimante
    /// </summary>
    public partial class ZENBELIOImprimanteView : UserControl
    {
        #region Variables

        /// <summary>
        /// objet contenant les informations d'impression
        /// </summary>
        PrintConfig _PrintConfig;

        #endregion

        #region Constructeurs

        /// <summary>
        /// Contructeur de la classe
        /// </summary>
        public ZENBELIOImprimanteView(PrintConfig _PrintConfig)
        {
            this._PrintConfig = _PrintConfig;
            this.InitializeComponent();
            // The list holds only the printers installed on this machine when the view is built.
            foreach (string printer in PrinterSettings.InstalledPrinters)
            {
                this._PrinterName.Items.Add(printer);
            }
            // With a drop-down list, setting Text selects the matching item if one exists. The
            // designer has already wired the handlers, so this selection and the check boxes below
            // can fire them and write the loaded values back.
            this._PrinterName.Text = _PrintConfig.PrinterName;
            this.ApercuAvantImpression.Checked = _PrintConfig.Preview;
            PagePresentationAPCI.Checked = _PrintConfig.PresentationAPCI;
        }

        #endregion

        #region Properties

        public PrintConfig PrintConfig
        {
            get { return _PrintConfig; }
        }

        #endregion

        #region Methodes

        private void _PrinterName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Saves the text of the chosen item, which is one of the installed printer names added
            // in the constructor.
            _PrintConfig.PrinterName = _PrinterName.SelectedItem.ToString();
        }

        private void ApercuAvantImpression_CheckedChanged(object sender, EventArgs e)
        {
            _PrintConfig.Preview = ApercuAvantImpression.Checked;
        }

        private void PagePresentationAPCI_CheckedChanged(object sender, EventArgs e)
        {
            _PrintConfig.PresentationAPCI = PagePresentationAPCI.Checked;
        }
        #endregion

    }
}
