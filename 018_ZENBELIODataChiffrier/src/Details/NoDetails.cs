/*
 * A details collection that is always empty: it enumerates nothing, CreateDetail returns null, and
 * add, insert, remove and year-shift calls do nothing.
 */
using System;
using System.Collections.Generic;

namespace ZENBELIO.Data.Chiffrier.Details
{
  public class NoDetails : DetailsBase
  {
    /// <summary>
    /// Shared by all instances and never modified here.
    /// </summary>
    private static readonly List<IDetail> EMPTY_LIST = new List<IDetail>(0);

    public NoDetails(ISousLigne infos) : base(infos)
    {
    }

    public override IEnumerator<IDetail> GetEnumerator()
    {
      return EMPTY_LIST.GetEnumerator();
    }

    public override IDetail CreateDetail()
    {
      return null;
    }

    public override IDetail CreateDetail(string description)
    {
      return null;
    }

    public override void Add(IDetail _item)
    {
    }

    public override void InsertAtIndex(int? _index, IDetail _item)
    {
    }

    public override void Remove(IDetail _item)
    {
    }

    public override void DecalerAnnee(DateTime dateDebut)
    {
    }
  }
}
