/*
 * Internal contract that lists the available Result<T> values.
 */
using System.Collections.Generic;

namespace ZENBELIO.Data.Chiffrier.ValueFinder
{
    interface IResultProvider<T> 
    {
        IEnumerable<Result<T>> GetAvailableValues();
    }
}
