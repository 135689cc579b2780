/*
 * Sums the BilanDebit and BilanCredit of the chiffrier's lines into the two balance-sheet totals.
 * An empty line set yields Montant.Zero.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Totaux
{
    public class BilanTotal : Bilan_RegulTotalBase
    {
        private static Func<Montant, ILigne, Montant> _Aggregate_Debit = ((Montant a, ILigne b) => a + b.BilanDebit);
        private static Func<Montant, ILigne, Montant> _Aggregate_Credit = ((Montant a, ILigne b) => a + b.BilanCredit);

        public BilanTotal(IChiffrier _Chiffrier)
            : base(_Chiffrier, "Bilan")
        {
        }

        /// <summary>
        /// GetLignes is called without a selection, so every line returned by the base class counts
        /// toward both totals.
        /// </summary>
        protected override Montant GetTotalDebit()
        {
            return GetLignes().Aggregate(Montant.Zero, _Aggregate_Debit);
        }

        protected override Montant GetTotalCredit()
        {
            return GetLignes().Aggregate(Montant.Zero, _Aggregate_Credit);
        }
    }
}
