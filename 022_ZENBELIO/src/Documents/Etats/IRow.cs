/*
 * Contract for a report row: cell lookup by id with or without an item, visibility and activation
 * queries, its Rows, invalidation and a VisibilityChanged event.
 */
using System;
using System.Collections.Generic;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Documents.Etats
{
    public interface IRow
    {
        ICell GetCell(string cellId);
        ICell GetCell(string cellId, object item);
        void Invalidate();
        bool IsVisible(VisibleState requestedState);
        bool IsActivable { get; }
        bool IsActivated { get; }
        bool IsEmpty { get; }
        bool IsFixedRow { get; }
        IEnumerable<Row> Rows { get; }
        event EventHandler VisibilityChanged;
    }
}
