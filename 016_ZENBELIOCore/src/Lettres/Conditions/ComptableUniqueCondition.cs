/*
 * Reports the client's ComptableUnique flag from its Mandat and raises ResultChanged when that
 * flag changes. The manager's client-changed event moves the flag subscription from the old client
 * to the new one. Switching clients only rehooks and does not itself raise ResultChanged.
 */
using System;
using Commons;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Core.Managers;

namespace ZENBELIO.Core.Lettres.Conditions
{
    public class ComptableUniqueCondition : ICondition
    {
        /// <summary>
        /// Cached client whose Mandat is hooked. GetResult reads this field, so it reflects the
        /// last switch the handler processed.
        /// </summary>
        private IEntrepriseClient _currentEntrepriseClient;
        private readonly IEntrepriseClientManager _entrepriseClientManager;

        public ComptableUniqueCondition(IEntrepriseClientManager entrepriseClientManager)
        {
            if (entrepriseClientManager == null)
            {
                throw new ArgumentNullException("entrepriseClientManager");
            }
            _entrepriseClientManager = entrepriseClientManager;
            // Hooks the client already loaded at construction, because later switches arrive only
            // through the event subscribed below.
            if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
            {
                RegisterEventsEntrepriseClient(_currentEntrepriseClient);
            }
            _entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerClientChanged;
        }

        ~ComptableUniqueCondition()
        {
            _entrepriseClientManager.EntrepriseClientChanged -= EntrepriseClientManagerClientChanged;
        }

        private void EntrepriseClientManagerClientChanged(object sender, EventArgs e)
        {
            // The old client is unhooked first, so its Mandat no longer raises this condition's
            // ResultChanged after the switch.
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
            // Expects a non-null Mandat, which is dereferenced without a check.
            entrepriseClient.Mandat.ComptableUniqueChanged += Mandat_ComptableUniqueChanged;
        }

        private void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.Mandat.ComptableUniqueChanged -= Mandat_ComptableUniqueChanged;
        }

        private void Mandat_ComptableUniqueChanged(object sender, EventArgs e)
        {
            ResultChanged.Raise(this);
        }

        public bool GetResult(Document document)
        {
            // With no client loaded, the result is false instead of reading a Mandat.
            if (_currentEntrepriseClient == null)
            {
                return false;
            }
            return _currentEntrepriseClient.Mandat.ComptableUnique;
        }

        public event EventHandler ResultChanged;
    }
}
