/*
 * Binds one checkbox to the half-annuity flag of a DetailsImmo object. Assigning Details shows the
 * box and copies the flag into it, clearing Details hides the box, and ticking the box writes the
 * new state back to the bound object.
 */
using System.Windows.Forms;
using ZENBELIO.Data.Chiffrier.Details;

namespace ZENBELIO.Controls.Chiffrier.Details
{
    public partial class DetailsImmoOptions : UserControl
    {
        private DetailsImmo detailsImmo;

        public DetailsImmoOptions()
        {
            InitializeComponent();
            // Nothing is bound yet, so this leaves the checkbox hidden.
            updateControl();
            cmbDemiAnnuite.CheckedChanged += (sender, e) =>
            {
                // With no bound object, toggling changes only the checkbox.
                if (detailsImmo != null)
                {
                    detailsImmo.DemieAnnuiteEnabled = cmbDemiAnnuite.Checked;
                }
            };
        }

        public DetailsImmo Details
        {
            get { return detailsImmo; }
            set
            {
                this.detailsImmo = value;
                updateControl();
            }
        }

        private void updateControl()
        {
            // A null Details hides the option rather than showing a stale state.
            if (detailsImmo == null)
            {
                cmbDemiAnnuite.Visible = false;
                return;
            }
            cmbDemiAnnuite.Visible = true;
            cmbDemiAnnuite.Checked = detailsImmo.DemieAnnuiteEnabled;
        }
    }
}
