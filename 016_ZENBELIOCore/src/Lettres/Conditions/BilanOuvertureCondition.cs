/*
 * Reports the client's BilanOuverture print option and raises ResultChanged when that option or
 * the loaded client changes. It hooks PropertyChanged on the current client's
 * Mandat.MandatOptionsImpression and moves that subscription whenever the manager switches
 * clients. The finalizer unhooks it from the manager.
 */
using  System;
using System.ComponentModel;
using Commons;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Lettres.Conditions
{
    internal class BilanOuvertureCondition : ICondition
    {
        /// <summary>
        /// Client whose print options are hooked. It is kept so the same object can be unhooked on
        /// the next switch.
        /// </summary>
        private IEntrepriseClient _currentEntrepriseClient;
        private readonly Managers.IEntrepriseClientManager _entrepriseClientManager;

        public BilanOuvertureCondition(Managers.IEntrepriseClientManager entrepriseClientManager)
        {
            if (entrepriseClientManager == null)
            {
                throw new ArgumentNullException("entrepriseClientManager");
            }
            _entrepriseClientManager = entrepriseClientManager;
            if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
            {
                RegisterEventsEntrepriseClient(_currentEntrepriseClient);
            }
            _entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerClientChanged;
        }

        ~BilanOuvertureCondition()
        {
            _entrepriseClientManager.EntrepriseClientChanged -= EntrepriseClientManagerClientChanged;
        }

        /// <summary>
        /// Switching client raises ResultChanged so listeners learn of the new client at once.
        /// </summary>
        private void EntrepriseClientManagerClientChanged(object sender, EventArgs e)
        {
            if (_currentEntrepriseClient != null)
            {
                UnregisterEventsEntrepriseClient(_currentEntrepriseClient);
            }
            if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
            {
                RegisterEventsEntrepriseClient(_currentEntrepriseClient);
            }
            ResultChanged.Raise(this);
        }

        private void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            // Expects a non-null Mandat and MandatOptionsImpression, since both are dereferenced
            // without checks.
            entrepriseClient.Mandat.MandatOptionsImpression.PropertyChanged += MandatPropertyChanged;            
        }

        private void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.Mandat.MandatOptionsImpression.PropertyChanged -= MandatPropertyChanged;            
        }

        private void MandatPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the BilanOuverture property name triggers a notification; changes to any other
            // print option are ignored here.
            if (e.PropertyName == "BilanOuverture")
                ResultChanged.Raise(this);
        }

        public bool GetResult(Document document)
        {
            // Reads the client straight from the manager rather than from the cached field. With
            // no client loaded, the result is false.
            return        _entrepriseClientManager.EntrepriseClient != null
                    && _entrepriseClientManager.EntrepriseClient.Mandat.MandatOptionsImpression.BilanOuverture;
        }

        public event EventHandler ResultChanged;
    }
}
