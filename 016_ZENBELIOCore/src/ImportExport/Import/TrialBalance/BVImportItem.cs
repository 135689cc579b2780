/*
 * Wraps one imported Item with a settable import destination and a free-form state value;
 * assigning Destination stores the new value and then raises DestinationChanged, so listeners read
 * the updated destination.
 */
using System;
using Commons;
using ZENBELIO.Import.Destinations;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance
{
  public class BVImportItem
  {
    private readonly Item item;
    private IImportDestination destination;
    private BVImportItemState state;

    public Item Item
    {
      get { return item; }
    }

    public IImportDestination Destination
    {
      get { return destination; }
      set { SetDestination(value); }
    }

    public BVImportItemState State
    {
      get { return state; }
      set { state = value; }
    }

    public BVImportItem(Item item)
    {
      this.item = item;
    }

    public event EventHandler DestinationChanged;

    /// <summary>
    /// Runs for every assignment, with no comparison, so DestinationChanged fires even when the
    /// same destination or null is assigned again.
    /// </summary>
    private void SetDestination(IImportDestination newDestination)
    {
      destination = newDestination;
      DestinationChanged.Raise(this);
    }
  }
}
