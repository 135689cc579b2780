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
            // The handler is attached to the mandate of the client that is current now. It does
            // not move to a new client, it throws when no client is loaded, and remove only works
            // on the same mandate.
            add
            {
                _entrepriseClientManager.EntrepriseClient.Mandat.TypeComptabiliteChanged += value;
            }
            remove
            {
                _entrepriseClientManager.EntrepriseClient.Mandat.TypeComptabiliteChanged -= value;
            }
        }
    }
}
