/*
 * Keeps a typed, lock-guarded list of details for one sub-line. Untyped IDetail calls are checked
 * against T and forwarded to the typed overloads, which maintain the list and subscribe or
 * unsubscribe each item's DetailChanged, and are then passed on to DetailsBase. CreateDetail
 * builds an instance through CreateInstance and adds it the same way. DecalerAnnee forwards the
 * year shift to every item only when the sub-line asks for it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Commons;
using Commons.Utils.Enumerators;

namespace ZENBELIO.Data.Chiffrier.Details
{
  public class Details<T> : DetailsBase, IDetails<T>, IEnumerable<T>
      where T : IDetail
  {
    /// <summary>
    /// The enumerable constructor replaces this with a copy of the given items.
    /// </summary>
    private readonly List<T> items = new List<T>();

    public Details(ISousLigne sousLigne) : this(sousLigne, false)
    {
    }

    public Details(ISousLigne sousLigne, bool withOneDetail)
        : base(sousLigne)
    {
      // CreateInstance is virtual, so an override runs here before the derived constructor body
      // has set its own fields.
      if (withOneDetail)
        this.CreateDetail();
    }

    public Details(ISousLigne sousLigne, IEnumerable<T> items) : base(sousLigne)
    {
      // Copied items are neither subscribed to DetailChanged nor passed to DetailsBase, unlike
      // items added through Add or InsertAtIndex.
      this.items = new List<T>(items);
    }

    public override void DecalerAnnee(DateTime dateDebut)
    {
      if (SousLigne.MustConvertDetailsYear)
        this.items.ForEach(d => d.DecalerAnnee(dateDebut));
    }

    public sealed override void Add(IDetail item)
    {
      // The lock is re-entrant, so the nested typed call that takes the same lock does not block.
      lock (this)
      {
        if (!(item is T))
          throw new ArgumentException("L'item n'est pas de type '" + typeof(T) + "'");
        // The typed list is updated first; a duplicate throws there before DetailsBase is told.
        this.Add(ObjectUtils.Cast<T>(item));
        base.Add(item);
      }
    }

    public sealed override void InsertAtIndex(int? index, IDetail item)
    {
      lock (this)
      {
        if (!(item is T))
          throw new ArgumentException("L'item n'est pas de type '" + typeof(T) + "'");
        this.InsertAtIndex(index, ObjectUtils.Cast<T>(item));
        base.InsertAtIndex(index, item);
      }
    }

    public sealed override void Remove(IDetail item)
    {
      lock (this)
      {
        if (!(item is T))
          throw new ArgumentException("L'item n'est pas de type '" + typeof(T) + "'");
        this.Remove(ObjectUtils.Cast<T>(item));
        base.Remove(item);
      }
    }

    #region IDetails<T> Membres

    public void Add(T item)
    {
      lock (this)
      {
        if (this.items.Contains(item))
          throw new ArgumentException("La liste de sous-détails contient déjà l'item", "item");
        item.DetailChanged += this.ItemDetailChanged;
        this.items.Add(item);
      }
    }

    public void InsertAtIndex(int? index, T item)
    {
      lock (this)
      {
        if (this.items.Contains(item))
          throw new ArgumentException("La liste de sous-détails contient déjà l'item", "item");

        item.DetailChanged += this.ItemDetailChanged;

        // Si l'index est valide, on insère à l'index approprié
        if (index != null && index >= 0 && index < items.Count)
        {
          this.items.Insert((int)index, item);
        }
        else
        {
          this.items.Add(item);
        }
      }
    }

    public void Remove(T item)
    {
      lock (this)
      {
        // Removing an item that is not in the list throws instead of being ignored.
        if (!this.items.Contains(item))
          throw new ArgumentException("La liste de sous-détails ne contient pas l'item à enlever", "item");
        item.DetailChanged -= this.ItemDetailChanged;
        this.items.Remove(item);
      }
    }

    #endregion

    #region ICreationDetailProvider Membres

    public sealed override IDetail CreateDetail()
    {
      lock (this)
      {
        IDetail detail = this.CreateInstance();
        this.Add(detail);
        return detail;
      }
    }

    public sealed override IDetail CreateDetail(string description)
    {
      lock (this)
      {
        IDetail detail = this.CreateInstance();
        detail.Description = description;
        this.Add(detail);
        return detail;
      }
    }

    #endregion

    protected virtual IDetail CreateInstance()
    {
      // T needs a public constructor taking this list and SousLigneInfos; otherwise Activator
      // fails at run time.
      return ObjectUtils.Cast<T>(Activator.CreateInstance(typeof(T), this, this.SousLigneInfos));
    }

    #region IEnumerable Membres

    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
      return this.items.GetEnumerator();
    }

    public sealed override IEnumerator<IDetail> GetEnumerator()
    {
      // Wraps the typed enumerator so that untyped callers walk the same list.
      return new CastEnumerator<T, IDetail>(this.items.GetEnumerator());
    }
    #endregion
  }
}
