/*
 * Matches only values that equal the target, using object.Equals.
 */
using ZENBELIO.Data.Types;

namespace ZENBELIO.ValueFinder
{
    internal class MontantFilter : IValueFilter<Montant>
    {
        private readonly Montant _targetValue;

        public MontantFilter(Montant targetValue)
        {
            _targetValue = targetValue;
        }

        public bool IsMatch(Montant value)
        {
            return object.Equals(value, _targetValue);
        }
    }
}
