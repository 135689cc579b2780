using System;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Core.Providers
{
    /// <summary>
    /// Reports the bookkeeping type of whichever client is current when it is read. It is not a
    /// fixed value.
    /// </summary>
    public class StaticTypeComptabiliteProvider : ITypeComptabiliteProvider
    {
        private readonly IEntrepriseClientManager _entrepriseClientManager;

        public StaticTypeComptabiliteProvider(IEntrepriseClientManager entrepriseClientManager)
        {
            if (entrepriseClientManager == null)
                throw new ArgumentNullException("entrepriseClientManager");
            _entrepriseClientManager = entrepriseClientManager;
        }

        public TypeComptabilite TypeComptabilite
        {
            get
            {
                // With no client loaded, this reports TypeComptabilite.Balance_Verification (the enum has no
                // "none" value) instead of throwing.
                return _entrepriseClientManager.EntrepriseClient == null ? TypeComptabilite.Balance_Verification : _entrepriseClientManager.EntrepriseClient.Mandat.TypeComptabilite;
            }
        }

        public event EventHandler TypeComptabiliteChanged
        {
            // The handler goes to the manager, which relays the mandate of whichever client is
            // current, and to its change of client, which changes the reported type too.
            add
            {
                _entrepriseClientManager.TypeComptabiliteChanged += value;
                _entrepriseClientManager.EntrepriseClientChanged += value;
            }
            remove
            {
                _entrepriseClientManager.TypeComptabiliteChanged -= value;
                _entrepriseClientManager.EntrepriseClientChanged -= value;
            }
        }
    }
}
