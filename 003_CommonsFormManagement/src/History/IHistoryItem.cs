/*
 * Declares one history entry: a display name and a Restore action.
 */
namespace Commons.FormManagement.History
{
    public interface IHistoryItem
    {
        string DisplayName { get; }
        void Restore();
    }
}
