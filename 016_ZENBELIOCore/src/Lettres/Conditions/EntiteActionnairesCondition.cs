/*
 * Reports whether the loaded client's legal form is Societe_Capital_Action and raises
 * ResultChanged when that form changes. It hooks the current client's legal-form event and moves
 * that subscription whenever the manager switches clients. The switch itself does not raise
 * ResultChanged.
 */
#region

using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using Commons;
using ZENBELIO.Core.Managers;
using System;

#endregion

namespace ZENBELIO.Core.Lettres.Conditions
{
    public class EntiteActionnairesCondition : ICondition
    {
        /// <summary>
        /// Client whose legal-form event is hooked and which GetResult reads.
        /// </summary>
        private IEntrepriseClient _currentEntrepriseClient;
        private readonly IEntrepriseClientManager _entrepriseClientManager;

        public EntiteActionnairesCondition(IEntrepriseClientManager entrepriseClientManager)
        {
            if (entrepriseClientManager == null)
            {
                throw new ArgumentNullException("entrepriseClientManager");
            }
            _entrepriseClientManager = entrepriseClientManager;
            // The client loaded at construction is hooked directly, because the manager event only
            // reports later switches.
            if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
            {
                RegisterEventsEntrepriseClient(_currentEntrepriseClient);
            }
            _entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerClientChanged;
        }

        ~EntiteActionnairesCondition()
        {
            _entrepriseClientManager.EntrepriseClientChanged -= EntrepriseClientManagerClientChanged;
        }

        private void EntrepriseClientManagerClientChanged(object sender, EventArgs e)
        {
            // Unhooking the previous client first keeps its legal-form changes from reaching this
            // condition after a switch.
            if (_currentEntrepriseClient != null)
            {
                UnregisterEventsEntrepriseClient(_currentEntrepriseClient);
            }
            if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
            {
                RegisterEventsEntrepriseClient(_currentEntrepriseClient);
            }
        }

        private void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.EntiteJuridiqueChanged += EntrepriseClientEntiteJuridiqueChanged;
        }

        private void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.EntiteJuridiqueChanged -= EntrepriseClientEntiteJuridiqueChanged;
        }

        /// <summary>
        /// Raises on any legal-form change, without checking whether the answer actually changed.
        /// </summary>
        private void EntrepriseClientEntiteJuridiqueChanged(object sender, EventArgs e)
        {
            ResultChanged.Raise(this);
        }

        public bool GetResult(Document document)
        {
            // With no client, the result is false. Otherwise only Societe_Capital_Action gives
            // true, so OSBL or Fiducie, for example, give false.
            if(_currentEntrepriseClient == null)
            {
                return false;
            }
            return _currentEntrepriseClient.EntiteJuridique == EntiteJuridique.Societe_Capital_Action;
        }

        public event EventHandler ResultChanged;
    }
}
