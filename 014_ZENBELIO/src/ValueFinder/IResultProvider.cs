/*
 * Supplies candidate values, each wrapped in a Result, for a search to examine.
 */
using System.Collections.Generic;

namespace ZENBELIO.ValueFinder
{
    internal interface IResultProvider<T>
    {
        IEnumerable<Result<T>> GetAvailableValues();
    }
}
