/*
 * An editor for one Appellation: two text fields and a Masculin/Féminin radio pair are bound to an
 * AppellationController, which holds the edited value as its Model.
 */
using System;
using System.Windows.Forms;
using ZENBELIO.Controls.Common;
using ZENBELIO.Data.Controllers.Personnes;

namespace ZENBELIO.Controls.Personnes
{
    public partial class AppellationView : UserControl
    {
        #region Members

        private AppellationController _AppellationController;

        #endregion

        #region Public properties

        public AppellationController AppellationController
        {
            get { return _AppellationController; }
        }

        public ZENBELIO.Data.Personnes.Appellation Appellation
        {
            get { return AppellationController.Model; }
            set { AppellationController.Model = value; }
        }
        #endregion

        #region Constructor

        public AppellationView()
        {
            // The controller has to exist before the child controls are handed to it at the end of
            // the constructor.
            _AppellationController = new AppellationController();
            InitializeComponent();
            _Masculin.Text = "Masculin";
            // Masculin is checked by default, and its handler is attached only after this
            // assignment.
            _Masculin.Checked = true;
            _Masculin.CheckedChanged += _Masculin_CheckedChanged;
            _Feminin.Text = "Féminin";
            _Feminin.CheckedChanged += _Feminin_CheckedChanged;

            _AppellationController.CompletCtrl = _Complet;
            _AppellationController.AbregeCtrl = _Abrege;
            // Only the Feminin button goes to the controller; the handlers below keep Masculin
            // opposite to it.
            _AppellationController.FemininCtrl = _Feminin;
        }

        #endregion

        #region Control events

        /// <summary>
        /// Each handler sets the other button to the opposite state, which keeps the pair exclusive
        /// whichever one changes.
        /// </summary>
        private void _Feminin_CheckedChanged(object sender, EventArgs e)
        {
            _Masculin.Checked = !_Feminin.Checked;
        }

        private void _Masculin_CheckedChanged(object sender, EventArgs e)
        {
            _Feminin.Checked = !_Masculin.Checked;
        }
        #endregion
    }
}
