/*
 * Internal predicate telling whether a value of T matches.
 */
namespace ZENBELIO.Data.Chiffrier.ValueFinder
{
    interface IValueFilter<T>
    {
        bool IsMatch(T value);
    }
    
}
