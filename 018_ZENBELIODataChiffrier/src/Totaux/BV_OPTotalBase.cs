/*
 * An abstract base class that exposes eight read-only debit and credit totals. These are split
 * into prelevements and everything else, plus the grand totals and their differences. Each public
 * property simply calls an abstract getter, so values are computed by the subclass on every read
 * and never cached.
 */
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Totaux
{
    public abstract class BV_OPTotalBase : TotalBase
    {
        /// <summary>
        /// Subclasses decide how lines are split and summed. In BVTotal, the grand totals are the
        /// sum of the Sans and Prelevements parts.
        /// </summary>
        protected abstract Montant GetTotalSansPrelevementsDebit();
        protected abstract Montant GetTotalSansPrelevementsCredit();
        protected abstract Montant GetPrelevementsDebit();
        protected abstract Montant GetPrelevementsCredit();
        protected abstract Montant GetTotalDebit();
        protected abstract Montant GetTotalCredit();
        protected abstract Montant GetTotalDebitDiff();
        protected abstract Montant GetTotalCreditDiff();

        public Montant TotalSansPrelevementsDebit
        {
            get { return GetTotalSansPrelevementsDebit(); }
        }

        public Montant TotalSansPrelevementsCredit
        {
            get { return GetTotalSansPrelevementsCredit(); }
        }

        public Montant PrelevementsDebit
        {
            get { return GetPrelevementsDebit(); }
        }

        public Montant PrelevementsCredit
        {
            get { return GetPrelevementsCredit(); }
        }

        public Montant TotalDebit
        {
            get { return GetTotalDebit(); }
        }

        public Montant TotalCredit
        {
            get { return GetTotalCredit(); }
        }

        public Montant TotalDebitDiff
        {
            get { return GetTotalDebitDiff(); }
        }

        public Montant TotalCreditDiff
        {
            get { return GetTotalCreditDiff(); }
        }

        /// <summary>
        /// The chiffrier and title are passed straight to TotalBase; this class adds no state of
        /// its own.
        /// </summary>
        public BV_OPTotalBase(IChiffrier _Chiffrier, string _Title) : base(_Chiffrier, _Title)
        {
        }
    }
}
