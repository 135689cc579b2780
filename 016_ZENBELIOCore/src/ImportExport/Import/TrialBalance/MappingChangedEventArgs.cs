/*
 * Event data naming a mapping by its index and carrying the ItemMapping itself.
 */
using System;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance
{
  public class MappingChangedEventArgs : EventArgs
  {
    public int MappingIndex { get; internal set; }
    public ItemMapping ItemMapping { get; internal set; }
  }
}
