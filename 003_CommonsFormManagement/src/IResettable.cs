/*
 * Declares a single Reset operation with no arguments and no result.
 */
namespace Commons.FormManagement
{
    public interface IResettable
    {
        void Reset();
    }
}
