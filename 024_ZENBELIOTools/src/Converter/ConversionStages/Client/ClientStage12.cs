/*
 * Copies the legacy client's agricultural data into the agricultural manager: quotas, land areas
 * and the client's productive units. Quotas and areas are fixed-size tables copied by position.
 * Each legacy productive unit becomes a new client unit bound to the existing unit that has the
 * same ID.
 */
using System;
using System.Linq;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Agricole.UnitesProductives;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Tools.Converter.ConversionStages.Client
{
    public sealed class ClientStage12 : IClientConversionStage
    {
        private readonly IAgricoleManager _agricoleManager;
        public ClientStage12(IAgricoleManager agricoleManager)
        {
            if (agricoleManager == null)
                throw new ArgumentNullException("agricoleManager");
            _agricoleManager = agricoleManager;
        }

        public string Stage
        {
            get { return "12"; }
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
                reporter.SetStatus("Conversion des données agricoles");

            // Legacy quota row i is written to the contingent whose ContingentType has numeric
            // value i, so enum values 0 to 3 must follow the legacy row order, and the Details
            // array needs at least four rows.
            for (int i = 0; i < 4; i++)
            {
                global::Client.Quotas._Details quotasOld = clientOld.quotas.Details[i];
                Data.Agricole.Contingents.Contingent contingent = _agricoleManager.Contingents[(Data.Agricole.Contingents.ContingentType)i];
                contingent.Description = quotasOld.Description;
                // Quantities are narrowed to float.
                contingent.Quantite = (float)quotasOld.Quantite;
            }

            // Same positional mapping for the five area rows, using SuperficieType values 0 to 4.
            for (int i = 0; i < 5; i++)
            {
                global::Client.Hectares._Details superficieOld = clientOld.hectares.Details[i];
                Data.Agricole.Superficies.Superficie superficie = _agricoleManager.Superficies[(Data.Agricole.Superficies.SuperficieType)i];
                superficie.Description = superficieOld.Description;
                superficie.Quantite = (float)superficieOld.Quantite;
            }

            foreach (global::Client.UnitesProductives.ClientUniteProductive cupOld in clientOld.UnitesProductives)
            {
                // The lambda below captures this per-iteration copy of the loop variable.
                global::Client.UnitesProductives.ClientUniteProductive cupOldd = cupOld;
                // First throws InvalidOperationException when no productive unit has the legacy
                // UPID, stopping the stage; client units created for earlier rows stay in the
                // collection.
                UniteProductiveClient cup = _agricoleManager.UniteProductivesClient.Create(_agricoleManager.UnitesProductives.First(u => u.ID == cupOldd.UPID));
                // Unit price goes through an explicit Montant cast; yield and the current and
                // previous quantities are narrowed to float, while the estimate and notes are
                // copied as is.
                cup.PrixUnitaire = (Montant)cupOld.Rendement.UPPrix;
                cup.Rendement = (float)cupOld.Rendement.UPRendement;
                cup.QuantiteCourant = (float)cupOld.ValeurCourante;
                cup.QuantitePrecedent = (float)cupOld.ValeurPrecedente;
                cup.ValeurCourant = cupOld.Rendement.Estime;
                cup.Notes = cupOld.Notes;
            }
        }
    }
}
