/*
 * Rebuilds the legacy client's bank accounts on the enterprise client, linking each to a financial
 * institution and an advisor when those can be matched. For every account, the institution is
 * looked up by name in institutionsOld and converted through InstitutionFinanciereBuilder into the
 * common data manager's cabinet. The advisor is then looked up by name within that legacy
 * institution and converted against the new institution.
 */
using System;
using System.Linq;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Providers;
using ZENBELIO.Tools.Converter.Builders;

namespace ZENBELIO.Tools.Converter.ConversionStages.Client
{
    public sealed class ClientStage11 : IClientConversionStage
    {
        private readonly IEntrepriseClientManager _entrepriseClientManager;
        private readonly ICommonDataManager _commonDataManager;

        public ClientStage11(IEntrepriseClientManager entrepriseClientManager, ICommonDataManager commonDataManager)
        {
            if (entrepriseClientManager == null)
                throw new ArgumentNullException("entrepriseClientManager");
            if (commonDataManager == null)
                throw new ArgumentNullException("commonDataManager");

            _entrepriseClientManager = entrepriseClientManager;
            _commonDataManager = commonDataManager;
        }

        public string Stage
        {
            get { return "11"; }
        }

        public void Execute(
            ConvertOptions convertOptions,
            global::Client.Client clientOld,
            Cabinet.Cabinet cabinetOld,
            global::Client.InstitutionsFinancieres.Institution[] institutionsOld,
            ChiffrierMapping chiffrierMapping,
            EtatMapping etatMapping,
            IStatusReporter reporter)
        {
            if (reporter != null)
                reporter.SetStatus("Conversion des comptes bancaires");

            Data.Entreprises.Clients.IEntrepriseClient entrepriseClient = _entrepriseClientManager.EntrepriseClient;

            // Each check below ends the iteration early with continue, so an account keeps
            // whatever was set before the first missing or unmatched piece.
            foreach (global::Client.InstitutionsFinancieres.CompteBancaire compteClient in clientOld.ComptesBancaires)
            {
                // Accounts without a number are skipped entirely and create nothing.
                if (string.IsNullOrEmpty(compteClient.NoCompte)) continue;

                // The account is created before the institution is checked, so a numbered account
                // with no institution, or an unknown one, is kept without one.
                Data.Entreprises.Clients.CompteBancaire compte = entrepriseClient.ComptesBancaires.Create();
                compte.NoCompte = compteClient.NoCompte;

                if (string.IsNullOrEmpty(compteClient.Institution)) continue;

                // Matching is by exact name; when names repeat, the first institution in the array
                // wins.
                global::Client.InstitutionsFinancieres.Institution institution = institutionsOld.FirstOrDefault(i => i.Name == compteClient.Institution);
                if (institution == null) continue;

                // ConseillerBuilder below takes this converted institution, so the advisor is
                // attached to the new cabinet's institution rather than to the legacy one.
                compte.Institution = InstitutionFinanciereBuilder.GetInstitution(_commonDataManager.Cabinet, institution);

                if (string.IsNullOrEmpty(compteClient.Conseiller)) continue;

                // Advisors are searched only within the matched legacy institution, again by exact
                // name with the first match winning.
                global::Client.InstitutionsFinancieres.Conseiller conseiller = institution.Conseillers.FirstOrDefault(c => c.Name == compteClient.Conseiller);
                if (conseiller == null) continue;

                compte.Conseiller = ConseillerBuilder.GetConseiller(compte.Institution, conseiller);
            }

        }
    }
}
