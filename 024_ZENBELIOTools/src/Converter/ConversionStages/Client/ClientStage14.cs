/*
 * Transfers the legacy client's personal-use portions into the fiscal manager's personal parts.
 * Each legacy row's description is mapped to a PartieType. The matching part receives the legacy
 * amount and percentage only if both are still zero, so values already set are kept.
 */
using System;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Tools.Converter.ConversionStages.Client
{
    internal class ClientStage14 : IClientConversionStage
    {
        /// <summary>
        /// Source of the PartiePersonnelles collection indexed by PartieType.
        /// </summary>
        private readonly IFiscalManager fiscalManager;

        public ClientStage14(IFiscalManager fiscalManager)
        {
            this.fiscalManager = fiscalManager;
        }

        public string Stage
        {
            get
            {
                return "14";
            }
        }

        /// <summary>
        /// This stage reports no status and reads only clientOld among its parameters.
        /// </summary>
        public void Execute(ConvertOptions convertOptions, global::Client.Client clientOld, Cabinet.Cabinet cabinetOld, global::Client.InstitutionsFinancieres.Institution[] institutionsOld, ChiffrierMapping chiffrierMapping, EtatMapping etatMapping, IStatusReporter reporter)
        {
            foreach (global::Client.Perso._Details oldFiscalPart in clientOld.perso.Details)
            {
                PartieType partieType = GetPartieType(oldFiscalPart.Description);
                PartiePersonnelle newFiscalPart = fiscalManager.PartiePersonnelles[partieType];
                // A part whose amount or percentage is non-zero is left unchanged. For example, a
                // Camion part still at zero amount and zero percent takes the legacy row's dollars
                // and percentage, while a part already holding a non-zero amount keeps both of its
                // values.
                if (newFiscalPart.Montant == Montant.Zero && newFiscalPart.Pourcentage == Pourcentage.Zero)
                {
                    newFiscalPart.Montant = oldFiscalPart.Dollars;
                    newFiscalPart.Pourcentage = (Pourcentage)oldFiscalPart.Pourcentage;
                }
            }
        }

        /// <summary>
        /// Maps by exact string equality, so case and accents must match the legacy text; any other
        /// description throws ArgumentException, which ends Execute at that row with earlier rows
        /// already applied.
        /// </summary>
        private static PartieType GetPartieType(string description)
        {
            switch(description)
            {
                case "Consommation":
                    return PartieType.Consommation;
                case "Camion":
                    return PartieType.Camion;
                case "Automobile":
                    return PartieType.Automobile;
                case "Taxes":
                    return PartieType.Taxes;
                case "Assurance générale":
                    return PartieType.AssuranceGenerale;
                case "Assurance-vie":
                    return PartieType.AssuranceVie;
                case "Électricité":
                    return PartieType.Electricite;
                case "Téléphone":
                    return PartieType.Telephone;
                case "Intérêts":
                    return PartieType.Interets;
                case "Véhicule à moteur - Location":
                    return PartieType.VehiculeMoteurLocation;
                default:
                    throw new ArgumentException("Description de partie personnelle non supportée", "description");
            }
        }
    }
}
