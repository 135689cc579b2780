/*
 * A user control that displays a client's provincial numbers and delegates the data to a
 * NumerosProvinciauxController. The constructor creates the controller, builds the designer
 * controls, then hands each input to the controller. Entering three of the fields can offer to
 * fill them from the entreprise number through generators on NumerosProvinciaux.
 */
using ZENBELIO.Controls.Common;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Controllers.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients;
using System.Windows.Forms;

namespace ZENBELIO.Controls.Entreprises.Clients
{
    public partial class NumerosProvinciauxView : UserControl
    {
        private readonly NumerosProvinciauxController numerosProvinciauxController;
        public NumerosProvinciauxController NumerosProvinciauxController => numerosProvinciauxController;

        /// <summary>
        /// Reads and writes go straight to the controller's Model, so the view keeps no copy of its
        /// own.
        /// </summary>
        public NumerosProvinciaux NumerosProvinciaux
        {
            get => numerosProvinciauxController.Model;
            set => numerosProvinciauxController.Model = value;
        }



        public NumerosProvinciauxView()
        {
            numerosProvinciauxController = new NumerosProvinciauxController();
            InitializeComponent();

            // These assignments must follow InitializeComponent, because the designer fields are
            // only created there and would still be null before it.
            numerosProvinciauxController.NoEntrepriseCtrl = _NoEntreprise;
            numerosProvinciauxController.NoIdentSocieteCtrl = _NoIdentSociete;
            numerosProvinciauxController.NoTVQCtrl = _NoTVQ;
            numerosProvinciauxController.NoCompteEmployeurCtrl = _NoCompteEmployeur;
            numerosProvinciauxController.NoCSSTCtrl = _NoCSST;
            numerosProvinciauxController.NoNEQCtrl = _NoNEQ;
            numerosProvinciauxController.DateImmatriculationCtrl = _DateImmatriculation;

            // The prompt shows only when a model is loaded and its value is null or empty.
            // Answering No leaves it empty, so the question comes back on every later entry into
            // the field. The same rule holds for the TVQ and identification fields below.
            _NoCompteEmployeur.Enter += (s, e) =>
            {
                if (this.numerosProvinciauxController.HasModel && string.IsNullOrEmpty(numerosProvinciauxController.Model.NoCompteEmployeur))
                    if (MessageBox.Show("Voulez-vous générer le numéro du compte d'employeur (DAS) avec le numéro de l'entreprise ?", "ZENBELIO", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                        == System.Windows.Forms.DialogResult.Yes)
                        NumerosProvinciaux.GenerateNoEmployeur(numerosProvinciauxController.Model);
            };
            _NoTVQ.Enter += (s, e) =>
            {
                if (this.numerosProvinciauxController.HasModel && string.IsNullOrEmpty(numerosProvinciauxController.Model.NoTVQ))
                    if (MessageBox.Show("Voulez-vous générer le numéro de TVQ avec le numéro de l'entreprise ?", "ZENBELIO", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                        == System.Windows.Forms.DialogResult.Yes)
                        NumerosProvinciaux.GenerateNoTVQ(numerosProvinciauxController.Model);
            };
            _NoIdentSociete.Enter += (s, e) =>
            {
                if (this.numerosProvinciauxController.HasModel && string.IsNullOrEmpty(numerosProvinciauxController.Model.NoIdentSociete))
                    if (MessageBox.Show("Voulez-vous générer le numéro d'identification de la société avec le numéro de l'entreprise ?", "ZENBELIO", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                        == System.Windows.Forms.DialogResult.Yes)
                        NumerosProvinciaux.GenerateNoCO17(numerosProvinciauxController.Model);
            };
        }
    }
}
