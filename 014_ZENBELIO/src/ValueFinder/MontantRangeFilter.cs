/*
 * Matches amounts between two bounds, both included. When lower exceeds upper, no value matches.
 */
using ZENBELIO.Data.Dao;
using ZENBELIO.Data.Types;

namespace ZENBELIO.ValueFinder
{
    internal class MontantRangeFilter : IValueFilter<Montant>
    {
        private readonly Montant _lower;
        private readonly Montant _upper;

        public MontantRangeFilter(Montant lower, Montant upper)
        {
            _lower = lower;
            _upper = upper;
        }
        
        public bool IsMatch(Montant value)
        {
            return value >= _lower && value <= _upper;
        }
    }
}
