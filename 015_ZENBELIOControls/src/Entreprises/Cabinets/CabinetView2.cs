/*
 * Empty user control: its constructor only runs InitializeComponent, which makes a components
 * container and sets font-based autoscaling, so it shows no child controls.
 */
using System.Windows.Forms;

using ZENBELIO.Controls.Common;
using ZENBELIO.Data;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Validators;
using Commons;


namespace ZENBELIO.Controls.Entreprises.Cabinets
{
    /// <summary>
    /// Description résumée de CabinetView2.
    /// </summary>
    public partial class CabinetView2 : System.Windows.Forms.UserControl
    {
        public CabinetView2()
        {
            InitializeComponent();
        }
    }
}
