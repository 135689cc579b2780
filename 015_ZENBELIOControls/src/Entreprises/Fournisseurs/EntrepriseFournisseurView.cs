/*
 * Edits a supplier company through a privately owned EntrepriseController. The controller holds
 * the model and drives the company-name box. Its ModelChanged event refreshes the TVQ box and the
 * contact and address views, and accepted TVQ text is written back to the model.
 */
using System;
using System.Windows.Forms;
using Commons;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Controllers.Entreprises;
using ZENBELIO.Data.Entreprises;
using Commons.Utils;
using ZENBELIO.Data.Fournisseurs;

namespace ZENBELIO.Controls.Entreprises.Fournisseurs
{
    public partial class EntrepriseFournisseurView : UserControl
    {
        #region controllers and properties
        private EntrepriseController _EntrepriseController;

        /// <summary>
        /// Utiliser EntrepriseController seulement au début pour bien initialiser la view
        /// </summary>
        public EntrepriseController EntrepriseController => _EntrepriseController;

        public EntrepriseFournisseur Fournisseur
        {
            // Reads the controller's model as an EntrepriseFournisseur via ObjectUtils.Cast;
            // assigning goes through the controller.
            get => ObjectUtils.Cast<EntrepriseFournisseur>(_EntrepriseController.Model);
            set => _EntrepriseController.Model = value;
        }
        #endregion


        #region constructors
        public EntrepriseFournisseurView()
        {
            _EntrepriseController = new EntrepriseController();
            _EntrepriseController.ModelChanged += _EntrepriseController_ModelChanged;

            InitializeComponent();

            // Must follow InitializeComponent, because _RaisonSociale and _NoTvq are null until it
            // creates them.
            _EntrepriseController.RaisonSocialeCtrl = _RaisonSociale;
            _NoTvq.TextAccepted += _NoTvq_TextAccepted;
        }

        void _NoTvq_TextAccepted(object sender, EventArgs e)
        {
            // With no model loaded, the typed TVQ is not stored anywhere.
            if (_EntrepriseController.HasModel)
                Fournisseur.TVQ = _NoTvq.Text;
        }

        void _EntrepriseController_ModelChanged(object sender, EventArgs e)
        {
            // With no model, the TVQ box is emptied while the contact and address views keep their
            // previous content.
            _NoTvq.Text = _EntrepriseController.HasModel ? Fournisseur.TVQ : string.Empty;
            if (_EntrepriseController.HasModel)
            {
                _InformationsContact.InformationsContact = _EntrepriseController.Model.InformationContact;
                // Requires a non-null InformationContact on the model, or this throws.
                _Adresse.Adresse = _EntrepriseController.Model.InformationContact.Adresse;
            }
        }
        #endregion
    }
}
