/*
 * Contract for a report cell value: typed reads, optionally combined through an aggregator, with
 * emptiness, manual-entry and visibility queries and change notification.
 */
using System;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Documents.Etats
{
    public interface ICell : IDisposable
    {
        T GetValue<T>();
        T GetValue<T>(Func<T, T, T> aggregator);
        bool IsEmpty { get; }
        bool IsManual { get; }
        bool IsColumnVisible(VisibleState requestedState);
        event EventHandler ValueChanged;
        void Invalidate();
    }
}
