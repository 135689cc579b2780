using Commons.Logging;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier
{
    /// <summary>
    /// Sous ligne de court terme pour placement inversé.
    /// Ce sont les mêmes calculs; simplement inversé.
    /// </summary>
    public class SousLigneCTPlacementInverse : SousLigneCTPlacement
    {
        /// <summary>
        /// All amounts come from SousLigneCTPlacement; only the side they are booked on differs.
        /// </summary>
        public SousLigneCTPlacementInverse(ITypeComptabiliteProvider typeComptabilite, ILigne ligneChiffrier, SousLigneModel model, IChiffrier chiffrier, IEntiteJuridiqueProvider juridiqueProvider) : base(typeComptabilite, ligneChiffrier, model, chiffrier, juridiqueProvider)
        {
            // Rien à faire
        }

        protected override Montant FormulaOperationCredit()
        {
            // The credit receives the base debit, which is always zero.
            return base.FormulaOperationDebit();
        }

        protected override Montant FormulaOperationDebit()
        {
            // The debit receives the base credit, the cached short-term total of the investments.
            return base.FormulaOperationCredit();
        }
    }
}
