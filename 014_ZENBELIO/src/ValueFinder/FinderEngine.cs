/*
 * Pools the candidates of all providers and keeps those whose value matches at least one filter.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.ValueFinder
{
    internal class FinderEngine<T>
    {
        private readonly List<IResultProvider<T>> _resultProviders;

        public FinderEngine(IEnumerable<IResultProvider<T>> resultProviders)
        {
            // A null provider sequence gives an engine with no providers, whose results are always
            // empty.
            _resultProviders = new List<IResultProvider<T>>(resultProviders ?? Enumerable.Empty<IResultProvider<T>>());
        }

        public IEnumerable<Result<T>> GetResults(IEnumerable<IValueFilter<T>> valueFilters)
        {
            // The filters are tested lazily for each candidate. An empty filter set matches
            // nothing.
            return _resultProviders
                .SelectMany(p => p.GetAvailableValues())
                .Where(r => valueFilters.Any(f => f.IsMatch(r.Value)));
        }
    }
}
