/*
 * Event data naming an affected detail and, optionally, its position in the list; the one-argument
 * constructor leaves Index null.
 */
using System;

namespace ZENBELIO.Data.Chiffrier.Details
{
  public class DetailEventArgs : EventArgs
  {
    public int? Index { get; private set; }

    public IDetail Detail { get; private set; }

    public DetailEventArgs(IDetail detail)
      : this(null, detail)
    {
    }

    public DetailEventArgs(int? index, IDetail detail)
    {
      Index = index;
      Detail = detail;
    }
  }
}
