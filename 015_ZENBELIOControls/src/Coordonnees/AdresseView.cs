/*
 * Hosts an address form and hands its six input controls to an AdresseController, which owns the
 * Adresse model. When the controller raises ModelChanged or AdresseTypeChanged, the handlers move
 * to the UI thread and call SetUpByType. SetUpByType relabels the region and postal-code rows to
 * match the model's address type.
 */
using System;
using System.Windows.Forms;
using ZENBELIO.Data.Coordonnees.Adresses;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Coordonnees;
using ZENBELIO.Data.Coordonnees;
using ZENBELIO.Documents;
using DevComponents.DotNetBar;

namespace ZENBELIO.Controls.Coordonnees
{
    public partial class AdresseView : UserControl, IControl
    {
        private AdresseController _AdresseController;

        public AdresseController AdresseController
        {
            get { return _AdresseController; }
        }

        public Adresse Adresse
        {
            get { return _AdresseController.Model; }
            set { _AdresseController.Model = value; }
        }

        public AdresseView()
        {
            _AdresseController = new AdresseController();
            _AdresseController.AdresseTypeChanged += _AdresseController_AdresseTypeChanged;
            _AdresseController.ModelChanged += _AdresseController_ModelChanged;
            InitializeComponent();

            // These assignments must come after InitializeComponent, because the designer fields
            // are still null before it runs.
            _AdresseController.AdresseLigne1Ctrl = _AdresseLigne1;
            _AdresseController.AdresseLigne2Ctrl = _AdresseLigne2;
            _AdresseController.VilleCtrl = _Ville;
            _AdresseController.RegionCtrl = _Region;
            _AdresseController.PaysCtrl = _Pays;
            _AdresseController.CodePostalCtrl = _CodePostal;
        }

        private void SetUpByType()
        {
            // Without a model nothing is changed, so the labels keep their designer text.
            if (_AdresseController.HasModel)
            {

                _Region.AdresseType = _AdresseController.Model.AdresseType;

                switch (_AdresseController.Model.AdresseType)
                {
                    case AdresseType.CA:
                        _RegionLabel.Text = "Province";
                        _CodePostalLabel.Text = "Code Postal";
                        break;
                    case AdresseType.US:
                        _RegionLabel.Text = "État";
                        _CodePostalLabel.Text = "Code Zip";
                        break;
                    // Any type other than CA or US, such as Autre, falls back to the generic
                    // labels.
                    default:
                        _RegionLabel.Text = "Région";
                        _CodePostalLabel.Text = "Code Postal";
                        break;
                }
            }
        }


        private void _AdresseController_ModelChanged(object sender, EventArgs e)
        {
            // The event may be raised on another thread. Invoke runs this same handler
            // synchronously on the UI thread, and the return stops the off-thread call from also
            // touching the labels.
            if (InvokeRequired)
            {
                Invoke(new Action(() => { _AdresseController_ModelChanged(sender, e); }));
                return;
            }

            SetUpByType();
        }


        private void _AdresseController_AdresseTypeChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { _AdresseController_AdresseTypeChanged(sender, e); }));
                return;
            }

            SetUpByType();
        }



        /// <summary>
        /// These explicit IControl members forward to the control's own Enabled property and Invoke
        /// method.
        /// </summary>
        bool IControl.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        object IControl.Invoke(Delegate method)
        {
            return Invoke(method);
        }
    }
}
