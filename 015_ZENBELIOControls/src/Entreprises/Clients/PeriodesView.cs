/*
 * Shows the current and previous period dates, month counts and two year options, and hands those
 * controls to a PeriodesController that owns the model. Periodes and SetYear only forward to that
 * controller.
 */
using System.Windows.Forms;
using Commons;
using ZENBELIO.Data.Controllers.Entreprises.Clients;

namespace ZENBELIO.Controls.Entreprises.Clients
{
    public partial class PeriodesView : UserControl
    {
        #region Private Members

        private PeriodesController _PeriodesController;

        #endregion

        #region Public Properties

        public PeriodesController PeriodesController => _PeriodesController;

        public Data.Entreprises.Clients.Periodes Periodes
        {
            get => _PeriodesController.Model;
            // Reads and writes go straight to the controller's Model; the view has no field of its
            // own for the periods.
            set => _PeriodesController.Model = value;
        }

        #endregion

        #region Public Methods

        public void SetYear(int year)
        {
            _PeriodesController.Year = year;
        }

        #endregion

        #region Constructor

        public PeriodesView()
        {
            _PeriodesController = new PeriodesController();
            InitializeComponent();
            // The control fields are null until InitializeComponent has run, so the controls can
            // only be handed to the controller after it.
            _PeriodesController.AnneeFiscaleUniqueCtrl = _AnneeFiscaleUnique;
            _PeriodesController.AnneeFlottanteCtrl = _AnneeFlottante;
            _PeriodesController.CourantDebutCtrl = _CourantDebut;
            _PeriodesController.CourantFinCtrl = _CourantFin;
            _PeriodesController.CourantNbMoisCtrl = _CourantNbMois;
            _PeriodesController.PrecedentDebutCtrl = _PrecedentDebut;
            _PeriodesController.PrecedentFinCtrl = _PrecedentFin;
            _PeriodesController.PrecedentNbMoisCtrl = _PrecedentNbMois;
        }

        #endregion
    }
}
