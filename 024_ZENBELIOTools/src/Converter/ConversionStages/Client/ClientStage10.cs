/*
 * Attaches the legacy client's suppliers to the enterprise client's work-supplier list along with
 * their amounts. Each legacy supplier is matched through FournisseurBuilder to a supplier already
 * in the common data manager's cabinet, then a new entry is created for it and given the legacy
 * amount.
 */
using System;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Fournisseurs;
using ZENBELIO.Tools.Converter.Builders;

namespace ZENBELIO.Tools.Converter.ConversionStages.Client
{
    public sealed class ClientStage10 : IClientConversionStage
    {
        /// <summary>
        /// Provides the enterprise client whose FournisseursTravaux collection receives the new
        /// entries.
        /// </summary>
        private readonly IEntrepriseClientManager _entrepriseClientManager;
        /// <summary>
        /// Its Cabinet is the source of the suppliers matched by FournisseurBuilder.
        /// </summary>
        private readonly ICommonDataManager _commonDataManager;

        public ClientStage10(IEntrepriseClientManager entrepriseClientManager, ICommonDataManager commonDataManager)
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
            get { return "10"; }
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
                reporter.SetStatus("Conversion de la main d'oeuvre");

            IEntrepriseClient entrepriseClient = _entrepriseClientManager.EntrepriseClient;

            // A client with no supplier list leaves the collection unchanged.
            if (clientOld.Fournisseurs == null)
                return;

            foreach (Cabinet.Fournisseur fournisseurClient in clientOld.Fournisseurs)
            {
                IFournisseur fournisseur = FournisseurBuilder.GetFournisseur(_commonDataManager.Cabinet, fournisseurClient);
                // A supplier not found in the cabinet aborts the stage with
                // InvalidOperationException; entries already created for earlier suppliers in the
                // loop are not removed here, so every legacy supplier must already exist in the
                // cabinet when this stage runs.
                if (fournisseur == null)
                    throw new InvalidOperationException("le fournisseur n'existe pas dans le cabinet");

                var fournisseurTravauxClient = entrepriseClient.FournisseursTravaux.Create(fournisseur);
                fournisseurTravauxClient.Montant = fournisseurClient.Montant;
            }
        }
    }
}
