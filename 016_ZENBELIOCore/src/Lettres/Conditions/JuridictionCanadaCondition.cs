/*
 * Reports the client's boolean Juridiction flag and raises ResultChanged when it changes. It hooks
 * JuridictionChanged on the current client and moves that subscription whenever the manager
 * switches clients. The switch itself does not raise ResultChanged, and the finalizer unhooks from
 * the manager.
 */
using System;
using Commons;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Core.Managers;

namespace ZENBELIO.Core.Lettres.Conditions
{
    public class JuridictionCanadaCondition : ICondition
    {
        /// <summary>
        /// Client whose Juridiction event is hooked and whose flag GetResult reads.
        /// </summary>
        private IEntrepriseClient _currentEntrepriseClient;
        private readonly IEntrepriseClientManager _entrepriseClientManager;

        public JuridictionCanadaCondition(IEntrepriseClientManager entrepriseClientManager)
        {
            if (entrepriseClientManager == null)
            {
                throw new ArgumentNullException("entrepriseClientManager");
            }
            _entrepriseClientManager = entrepriseClientManager;
            // Hooks the client already loaded at construction; later switches arrive through the
            // manager event subscribed below.
            if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
            {
                RegisterEventsEntrepriseClient(_currentEntrepriseClient);
            }
            _entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerClientChanged;
        }

        ~JuridictionCanadaCondition()
        {
            _entrepriseClientManager.EntrepriseClientChanged -= EntrepriseClientManagerClientChanged;
        }

        private void EntrepriseClientManagerClientChanged(object sender, EventArgs e)
        {
            // Removing the handler from the old client first keeps its Juridiction changes from
            // raising this condition's event after a switch.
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
            entrepriseClient.JuridictionChanged += JuridictionChanged;
        }

        private void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.JuridictionChanged -= JuridictionChanged;
        }

        private void JuridictionChanged(object sender, EventArgs e)
        {
            ResultChanged.Raise(this);
        }

        public bool GetResult(Document document)
        {
            // With no client loaded, the result is false; otherwise it is the flag as stored on
            // the cached client.
            if (_currentEntrepriseClient == null)
            {
                return false;
            }
            return _currentEntrepriseClient.Juridiction;
        }

        public event EventHandler ResultChanged;
    }
}
