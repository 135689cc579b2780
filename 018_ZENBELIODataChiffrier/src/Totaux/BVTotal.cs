/*
 * Computes trial-balance totals over the chiffrier's lines. It keeps lines numbered 305000 and
 * 319000 apart from all other lines, and sums BalanceVerificationDebit and
 * BalanceVerificationCredit separately. Each total is recomputed on every call.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Totaux
{
    public class BVTotal : BV_OPTotalBase
    {
        private const string _Selection_Prelevements_Particulier = "305000";
        private const string _Selection_Prelevements_Societe = "319000";
        /// <summary>
        /// This yields the single string "305000, 319000", which is passed as the selection to the
        /// base GetLignes overload.
        /// </summary>
        private const string _Selection_Prelevements = _Selection_Prelevements_Particulier + ", " + _Selection_Prelevements_Societe;
        /// <summary>
        /// Aggregate seeds each sum with Montant.Zero, so an empty line set totals zero.
        /// </summary>
        private static Func<Montant, ILigne, Montant> _Aggregate_Debit = ((Montant a, ILigne b) => a + b.BalanceVerificationDebit);
        private static Func<Montant, ILigne, Montant> _Aggregate_Credit = ((Montant a, ILigne b) => a + b.BalanceVerificationCredit);

        public BVTotal(IChiffrier _Chiffrer)
            : base(_Chiffrer, "Balance de vérification")
        {
        }

        protected override Montant GetTotalSansPrelevementsDebit()
        {
            // Lines are excluded by exact NoLigne comparison with the two numbers, unlike the
            // prelevement getters, which rely on the selection string.
            return GetLignes().Where(l => l.NoLigne != _Selection_Prelevements_Societe && l.NoLigne != _Selection_Prelevements_Particulier).Aggregate(Montant.Zero, _Aggregate_Debit);
        }

        protected override Montant GetTotalSansPrelevementsCredit()
        {
            return GetLignes().Where(l => l.NoLigne != _Selection_Prelevements_Societe && l.NoLigne != _Selection_Prelevements_Particulier).Aggregate(Montant.Zero, _Aggregate_Credit);
        }

        protected override Montant GetPrelevementsDebit()
        {
            return GetLignes(_Selection_Prelevements).Aggregate(Montant.Zero, _Aggregate_Debit);
        }

        protected override Montant GetPrelevementsCredit()
        {
            return GetLignes(_Selection_Prelevements).Aggregate(Montant.Zero, _Aggregate_Credit);
        }

        protected override Montant GetTotalDebit()
        {
            return GetTotalSansPrelevementsDebit() + GetPrelevementsDebit();
        }

        protected override Montant GetTotalCredit()
        {
            return GetTotalSansPrelevementsCredit() + GetPrelevementsCredit();
        }

        /// <summary>
        /// Here diff equals credit minus debit. For example, with debit 100 and credit 150, diff is
        /// 50 and is returned. With debit 150 and credit 100, diff is -50 and Zero is returned. At
        /// most one of the two Diff properties is non-zero.
        /// </summary>
        protected override Montant GetTotalDebitDiff()
        {
            Montant diff = -1 * (GetTotalDebit() - GetTotalCredit());

            if (diff > 0)
            {
                return diff;
            }
            else
            {
                return Montant.Zero;
            }
        }

        /// <summary>
        /// Here diff equals debit minus credit, the mirror of GetTotalDebitDiff. Debit 150 with
        /// credit 100 gives 50; equal totals give Zero.
        /// </summary>
        protected override Montant GetTotalCreditDiff()
        {
            Montant diff = -1 * (GetTotalCredit() - GetTotalDebit());

            if (diff > 0)
            {
                return diff;
            }
            else
            {
                return Montant.Zero;
            }
        }
    }
}
