/*
 * Reports whether ImprimerBilan or BilanOuverture is set in the client's print options. It hooks
 * the ImprimerBilanChanged event of the current client's print options and moves that subscription
 * on each client switch. It raises ResultChanged both on the switch and on that event.
 */
using System;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using Commons;
using ZENBELIO.Core.Managers;

namespace ZENBELIO.Core.Lettres.Conditions
{
    public class ImprimerBilanCondition : ICondition
    {
        /// <summary>
        /// Client whose print options are hooked; GetResult reads this cached field.
        /// </summary>
        private IEntrepriseClient _currentEntrepriseClient;
        private readonly IEntrepriseClientManager _entrepriseClientManager;

        public ImprimerBilanCondition(IEntrepriseClientManager entrepriseClientManager)
        {
            if (entrepriseClientManager == null)
            {
                throw new ArgumentNullException("entrepriseClientManager");
            }
            _entrepriseClientManager = entrepriseClientManager;
            // Hooks the client already loaded, because the manager event covers only later
            // switches.
            if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
            {
                RegisterEventsEntrepriseClient(_currentEntrepriseClient);
            }
            _entrepriseClientManager.EntrepriseClientChanged += ClientManagerClientChanged;
        }

        ~ImprimerBilanCondition()
        {
            _entrepriseClientManager.EntrepriseClientChanged -= ClientManagerClientChanged;
        }

        void ClientManagerClientChanged(object sender, EventArgs e)
        {
            if (_currentEntrepriseClient != null)
            {
                UnregisterEventsEntrepriseClient(_currentEntrepriseClient);
            }
            if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
            {
                RegisterEventsEntrepriseClient(_currentEntrepriseClient);
            }
            // Raised after the rehook, so listeners see the new client's options, or false when no
            // client is loaded.
            ResultChanged.Raise(this);
        }

        private void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            // Expects a non-null Mandat and MandatOptionsImpression, since both are dereferenced
            // without checks.
            entrepriseClient.Mandat.MandatOptionsImpression.ImprimerBilanChanged += MandatOptionsImpression_ImprimerBilanChanged;
        }

        private void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.Mandat.MandatOptionsImpression.ImprimerBilanChanged -= MandatOptionsImpression_ImprimerBilanChanged;
        }

        private void MandatOptionsImpression_ImprimerBilanChanged(object sender, EventArgs e)
        {
            ResultChanged.Raise(this);
        }

        public bool GetResult(Document document)
        {
            if (_currentEntrepriseClient == null)
            {
                return false;
            }
            // True when either option is set. For example, ImprimerBilan false with BilanOuverture
            // true still gives true.
            return _currentEntrepriseClient.Mandat.MandatOptionsImpression.ImprimerBilan
                || _currentEntrepriseClient.Mandat.MandatOptionsImpression.BilanOuverture;
        }

        public event EventHandler ResultChanged;
    }
}
