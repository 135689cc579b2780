/*
 * Declares generic delegates that produce item sequences or map one item to a value or a sequence,
 * plus an interface exposing two change events.
 */
using System;

namespace ZENBELIO.Core.Documents.Etats.Formulas.Utilities
{
  public delegate System.Collections.Generic.IEnumerable<TItem> GetItemsFunction<TItem>();
  public delegate TMappedItem GetMappedItemFunction<TItem, TMappedItem>(TItem item);
  public delegate System.Collections.Generic.IEnumerable<TMappedItem> GetMappedItemListFunction<TItem, TMappedItem>(TItem item);
  public interface ILignesChangedEventHandler
  {
    event EventHandler LignesChanged;
    event EventHandler LignesHandlersChanged;
  }
}
