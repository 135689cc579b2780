/*
 * Declares access to an object's navigation history list.
 */
namespace Commons.FormManagement.History
{
    public interface IHistoryManager
    {
        IHistoryList GetHistory();
    }
}
