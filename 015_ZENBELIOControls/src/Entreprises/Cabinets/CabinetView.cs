/*
 * Edits a cabinet through an EntrepriseController. The Cabinet property reads and writes the
 * controller's Model. The controller's ModelChanged event then pushes the contact data, the
 * address and the cabinet's accountant, financial-institution and supplier collections into the
 * child views built by the designer. The raison sociale box is handed to the controller, and two
 * appellation events are forwarded to the accountants view.
 */
using System;
using System.Windows.Forms;

using ZENBELIO.Controls.Common;
using ZENBELIO.Data;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Validators;
using Commons;
using ZENBELIO.Data.Controllers.Entreprises;


namespace ZENBELIO.Controls.Entreprises.Cabinets
{
    /// <summary>
    /// Description résumée de CabinetView.
    /// </summary>
    public partial class CabinetView : System.Windows.Forms.UserControl
    {                                        

        private EntrepriseController _EntrepriseController;
        public EntrepriseController EntrepriseController
        {
            get { return _EntrepriseController; }
        }

        public Data.Entreprises.ICabinet Cabinet
        {
            get { return ObjectUtils.Cast<Data.Entreprises.ICabinet>(_EntrepriseController.Model); }
            set
            {
                // Child views are not touched here; they are filled only from the ModelChanged
                // handler.
                _EntrepriseController.Model = value;
                
            }
        }

   
        
        public CabinetView()
        {
            _EntrepriseController = new EntrepriseController();
            _EntrepriseController.ModelChanged += new EventHandler(EntrepriseControllerModelChanged);                          

            // Must run before the next line, because _RaisonSociale is created inside
            // InitializeComponent and would still be null.
            InitializeComponent();
           
            
            _EntrepriseController.RaisonSocialeCtrl = _RaisonSociale;


        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // With this style Windows paints the control and its descendants bottom-to-top
                // with double buffering, which cuts flicker when the tabs redraw.
                cp.ExStyle |= 0x02000000; // comprend WS_EX_COMPOSITED
                return cp;
            }
        }

        void EntrepriseControllerModelChanged(object sender, EventArgs e)
        {
            // ModelChanged may come from another thread; Invoke re-enters this handler on the UI
            // thread, where the else branch runs.
            if (InvokeRequired)
            {
                Invoke(new EventHandler(
                           EntrepriseControllerModelChanged), new object[] { sender, e });
            }
            else
            {
                // Without a model, the child views keep whatever they last showed.
                if (_EntrepriseController.HasModel)
                {
                    _InformationsContact.InformationsContact = _EntrepriseController.Model.InformationContact;
                    _Adresse.Adresse = _EntrepriseController.Model.InformationContact.Adresse;

                    // These three collections need the ICabinet cast, because the controller's
                    // Model type does not expose them.
                    _ComptablesView.Comptables = ObjectUtils.Cast<Data.Entreprises.ICabinet>(_EntrepriseController.Model).Comptables;
                    _InstitutionsView.Institutions = ObjectUtils.Cast<Data.Entreprises.ICabinet>(_EntrepriseController.Model).InstitutionsFinancieres;
                    _FournisseursView.Fournisseurs = ObjectUtils.Cast<Data.Entreprises.ICabinet>(_EntrepriseController.Model).Fournisseurs;

                }
            }
        }

       
        #region Events
        public event EventHandler<ZENBELIO.Controls.Personnes.AppellationEventArgs> AppellationEditRequest
        {
            add
            {
                // Subscriptions go straight to the accountants view, as they also do for
                // AppellationCreateRequest, so this control keeps no handler list.
                _ComptablesView.AppellationEditRequest += value;
            }
            remove
            {
                _ComptablesView.AppellationEditRequest -= value;
            }
        }

        public event EventHandler<ZENBELIO.Controls.Personnes.AppellationEventArgs> AppellationCreateRequest
        {
            add
            {
                _ComptablesView.AppellationCreateRequest += value;
            }
            remove
            {
                _ComptablesView.AppellationCreateRequest -= value;
            }
        }

       



        #endregion
    }
}
