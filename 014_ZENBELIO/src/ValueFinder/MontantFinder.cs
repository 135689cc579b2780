/*
 * Searches the worksheet for an amount and for related amounts. GetFilters builds an exact-match
 * filter and then one more filter for each option flag that is set. The engine returns every
 * worksheet value that passes any of these filters.
 */
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Dao;
using ZENBELIO.Data.Types;

namespace ZENBELIO.ValueFinder
{
    public class MontantFinder
    {
        private readonly FinderEngine<Montant> _engine;

        public MontantFinder(IChiffrierManager chiffrierManager)
        {
            _engine = new FinderEngine<Montant>(new[] {
                new ChiffrierResultProvider(chiffrierManager)
            });
        }

        public IEnumerable<Result<Montant>> GetResults(Montant montant, MontantFindOptions options)
        {
            // The filters are materialised once because the engine tests them again for every
            // candidate.
            return _engine.GetResults(GetFilters(montant, options).ToArray());
        }

        private static IEnumerable<IValueFilter<Montant>> GetFilters(Montant montant, MontantFindOptions options)
        {
            yield return new MontantFilter(montant);

            if (HasFlag(options, MontantFindOptions.Arrondis))
            {
                var roundedMontant = montant.Round();
                // Takes the span one unit away from the amount, on the side away from its rounded
                // value. If Round gives 12 for 12.40, then almostAround is 13.40 and the range is
                // 12 to 13.40.
                var almostAround = montant < montant.Round() ? montant - 1 : montant + 1;
                // The bounds are ordered here because MontantRangeFilter matches nothing when
                // lower is greater than upper.
                if (almostAround < roundedMontant)
                    yield return new MontantRangeFilter(almostAround, roundedMontant);
                else
                    yield return new MontantRangeFilter(roundedMontant, almostAround);
            }

            if (HasFlag(options, MontantFindOptions.Double))
            {
                yield return new MontantFilter(montant * 2);
            }

            if (HasFlag(options, MontantFindOptions.Moitie))
            {
                yield return new MontantFilter(montant / 2);
            }

            if (HasFlag(options, MontantFindOptions.Negatif))
            {
                yield return new MontantFilter(-1 * montant);
            }
        }

        private static bool HasFlag(MontantFindOptions options, MontantFindOptions flag)
        {
            // All bits of flag must be set in options, not just one of them.
            return (options & flag) == flag;
        }
    }
}
