using ZENBELIO.Data.Entreprises.Clients;
using System;

namespace ZENBELIO.Core.Providers
{
    /// <summary>
    /// Donne accès à l'entreprise de distribution d'entreprise cliente
    /// </summary>
    public interface IEntrepriseClientProvider
    {
        /// <summary>
        /// Entreprise de distribution d'entreprise cliente
        /// </summary>
        IEntrepriseClient EntrepriseClient { get; }

        /// <summary>
        /// L'entreprise a changé
        /// </summary>
        event EventHandler EntrepriseClientChanged;
    }
}
