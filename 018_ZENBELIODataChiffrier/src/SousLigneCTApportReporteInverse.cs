/*
 * Mirrors the base apport reporté sub-line: debit and credit formulas are swapped, and the
 * shortfall is measured against the balance-sheet credit instead of the debit, reusing the
 * inherited cached Total and Manquant.
 */
using Commons.Logging;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier
{
    public class SousLigneCTApportReporteInverse : SousLigneCTApportReporte
    {
        public SousLigneCTApportReporteInverse(ITypeComptabiliteProvider typeComptabilite, ILigne ligneChiffrier, SousLigneModel model, IChiffrier chiffrier, IEntiteJuridiqueProvider entiteJuridiqueProvider) : base(typeComptabilite, ligneChiffrier, model, chiffrier, entiteJuridiqueProvider)
        {
        }

        /// <summary>
        /// Takes the base debit, so under Operation accounting the whole Total lands on the credit
        /// side; otherwise a positive shortfall of 100 gives a credit of 100.
        /// </summary>
        protected override Montant FormulaOperationCredit()
        {
            return base.FormulaOperationDebit();
        }

        protected override Montant FormulaOperationDebit()
        {
            return base.FormulaOperationCredit();
        }

        protected override Montant FormulaManquant()
        {
            // Total 500 and BilanCredit 400 give a shortfall of 100.
            return (Montant)(this.Total.Value - this.BilanCredit.Value);
        }
    }
}
