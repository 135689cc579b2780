/*
 * Declares navigation history that exposes earlier and later entries and moves backward or forward
 * through them.
 */
namespace Commons.FormManagement.History
{
    using System.Collections.Generic;

    public interface IHistoryList
    {
        IEnumerable<IHistoryItem> PreviousItems { get; }

        IEnumerable<IHistoryItem> NextItems { get; }

        void Previous();

        void Next();
    }
}
