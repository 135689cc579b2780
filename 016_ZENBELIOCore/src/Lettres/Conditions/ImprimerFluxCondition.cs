/*
 * Reports the client's ImprimerFlux print option and raises ResultChanged when that option
 * changes. It hooks ImprimerFluxChanged on the current client's print options and moves the
 * subscription whenever the manager switches clients. The switch itself does not raise
 * ResultChanged.
 */
using System;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using Commons;
using ZENBELIO.Core.Managers;

namespace ZENBELIO.Core.Lettres.Conditions
{
    public class ImprimerFluxCondition : ICondition
    {
        /// <summary>
        /// Client whose print options are hooked. It is kept so the same object can be unhooked on
        /// the next switch.
        /// </summary>
        private IEntrepriseClient _currentEntrepriseClient;
        private readonly IEntrepriseClientManager _entrepriseClientManager;

        public ImprimerFluxCondition(IEntrepriseClientManager entrepriseClientManager)
        {
            if (entrepriseClientManager == null)
            {
                throw new ArgumentNullException("entrepriseClientManager");
            }
            _entrepriseClientManager = entrepriseClientManager;
            // The client present at construction is hooked directly, because the manager event
            // only reports later switches.
            if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
            {
                RegisterEventsEntrepriseClient(_currentEntrepriseClient);
            }
            _entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerEntrepriseClientChanged;

        }

        ~ImprimerFluxCondition()
        {
            _entrepriseClientManager.EntrepriseClientChanged -= EntrepriseClientManagerEntrepriseClientChanged;
        }

        private void EntrepriseClientManagerEntrepriseClientChanged(object sender, EventArgs e)
        {
            // Unhooks before reassigning, because after the assignment the old client can no
            // longer be reached to remove the handler.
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
            // Expects a non-null Mandat and MandatOptionsImpression, since both are dereferenced
            // without checks.
            entrepriseClient.Mandat.MandatOptionsImpression.ImprimerFluxChanged += MandatOptionsImpression_ImprimerFluxChanged;
        }

        private void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.Mandat.MandatOptionsImpression.ImprimerFluxChanged -= MandatOptionsImpression_ImprimerFluxChanged;
        }

        private void MandatOptionsImpression_ImprimerFluxChanged(object sender, EventArgs e)
        {
            ResultChanged.Raise(this);
        }

        public bool GetResult(Document document)
        {
            if (_currentEntrepriseClient == null)
            {
                // With no client loaded, the result is false instead of dereferencing a Mandat.
                return false;
            }
            return _currentEntrepriseClient.Mandat.MandatOptionsImpression.ImprimerFlux;
        }

        public event EventHandler ResultChanged;
    }
}
