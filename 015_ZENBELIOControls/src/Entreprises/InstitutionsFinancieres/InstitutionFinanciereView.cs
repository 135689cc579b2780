/*
 * Edits a financial institution through a privately owned EntrepriseController. On ModelChanged it
 * fills the contact, address and advisers views from the model. It also relays appellation create
 * and edit requests from the advisers view to outside subscribers.
 */
using System;
using System.Windows.Forms;
using Commons.Utils;
using ZENBELIO.Data.Controllers.Entreprises;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Controls.Personnes;

namespace ZENBELIO.Controls.Entreprises.InstitutionsFinancieres
{
    public partial class InstitutionFinanciereView : UserControl
    {
        #region controllers and properties
        private EntrepriseController _EntrepriseController;

        /// <summary>
        /// Utiliser EntrepriseController seulement au début pour bien initialiser la view
        /// </summary>
        public EntrepriseController EntrepriseController => _EntrepriseController;

        public IInstitutionFinanciere Institution
        {
            // Plain casts: reading throws InvalidCastException when the model lacks
            // IInstitutionFinanciere, and assigning throws when the value lacks IEntreprise; null
            // passes both.
            get => (IInstitutionFinanciere)_EntrepriseController.Model;
            set => _EntrepriseController.Model = (IEntreprise)value;
        }
        #endregion

        protected override CreateParams CreateParams
        {
            get
            {
                // Adds the 0x02000000 bit to the extended window style each time the window handle
                // is created.
                var parms = base.CreateParams;
                parms.ExStyle |= 0x02000000;
                return parms;
            }
        }

        #region constructors
        public InstitutionFinanciereView()
        {
            _EntrepriseController = new EntrepriseController();
            _EntrepriseController.ModelChanged += _EntrepriseController_ModelChanged;

            InitializeComponent();

            // Must follow InitializeComponent, since _RaisonSociale is null before it.
            _EntrepriseController.RaisonSocialeCtrl = _RaisonSociale;
        }

        private void _EntrepriseController_ModelChanged(object sender, EventArgs e)
        {
            // With no model nothing is cleared, so the three child views keep the previous
            // institution.
            if (_EntrepriseController.HasModel)
            {
                _InformationsContact.InformationsContact = _EntrepriseController.Model.InformationContact;
                _Adresse.Adresse = _EntrepriseController.Model.InformationContact.Adresse;
                _ConseillersView.Conseillers = Institution.Conseillers;
            }
        }


        #endregion

        #region gestion appellation - événements
        /// <summary>
        /// Handlers attach directly to _ConseillersView's event and receive whatever sender and
        /// arguments that view raises.
        /// </summary>
        public event EventHandler<AppellationEventArgs> AppellationCreateRequest
        {
            add { _ConseillersView.AppellationCreateRequest += value; }
            remove { _ConseillersView.AppellationCreateRequest -= value; }
        }

        public event EventHandler<AppellationEventArgs> AppellationEditRequest
        {
            add { _ConseillersView.AppellationEditRequest += value; }
            remove { _ConseillersView.AppellationEditRequest -= value; }
        }
        #endregion

    }
}
