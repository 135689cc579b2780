/*
 * An abstract base class that exposes a debit and a credit total. Each read calls the subclass's
 * abstract getter, so nothing is cached.
 */
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Totaux
{
    public abstract class Bilan_RegulTotalBase : TotalBase
    {
        protected abstract Montant GetTotalDebit();
        protected abstract Montant GetTotalCredit();

        public Montant TotalDebit
        {
            get { return GetTotalDebit(); }
        }

        public Montant TotalCredit
        {
            get { return GetTotalCredit(); }
        }

        public Bilan_RegulTotalBase(IChiffrier _Chiffrier, string _Title) : base(_Chiffrier, _Title)
        {
        }
    }
}
