using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;

namespace ZENBELIO.Core.Providers
{
    /// <summary>
    /// Permet d'obtenir les cédules fiscales appropriées
    /// </summary>
    public interface ICeduleFiscaleProvider 
    {
        /// <summary>
        /// Cédule fiscale provinciale pour la quincaillerie
        /// </summary>
        CeduleFiscale CeduleProvinciale { get; }

        /// <summary>
        /// Cédule fiscale fédérale pour la quincaillerie
        /// </summary>
        CeduleFiscale CeduleFederale { get; }

        /// <summary>
        /// Cédule fiscale provinciale pour la location
        /// </summary>
        CeduleFiscale CeduleProvincialeLocation { get; }

        /// <summary>
        /// Cédule fiscale fédérale pour la location
        /// </summary>
        CeduleFiscale CeduleFederaleLocation { get; }
    }
}
