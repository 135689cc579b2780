/*
 * Decides whether one value meets a criterion that each implementation defines.
 */
namespace ZENBELIO.ValueFinder
{
    internal interface IValueFilter<T>
    {
        bool IsMatch(T value);
    }
}
