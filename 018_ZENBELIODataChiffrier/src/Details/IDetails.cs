/*
 * Declares the collection of IDetail entries owned by one ISousLigne, with column totals, add,
 * insert and remove operations, matching events and CreateDetail factories. IDetails<T> is a
 * separate typed contract with the same three mutators and does not derive from IDetails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
    public interface IDetails : IEnumerable<IDetail>
    {
        ISousLigne SousLigne { get; }

        Montant BilanDebit { get; }
        Montant BilanCredit { get; }
        Montant ComparatifDebit { get; }
        Montant ComparatifCredit { get; }
        Montant OperationDebit { get; }
        Montant OperationCredit { get; }

        void Add(IDetail item);
        /// <summary>
        /// The index is Nullable&lt;int&gt;, so callers may pass null as well as a position.
        /// </summary>
        void InsertAtIndex(Nullable<int> index, IDetail item);
        void Remove(IDetail item);

        string RelatedNoLigne { get; }
        string RelatedLibelle { get; }

        IDetail CreateDetail();
        IDetail CreateDetail(string description);

        event EventHandler<DetailEventArgs> DetailAdded;
        event EventHandler<DetailEventArgs> DetailRemoved;
        event EventHandler<DetailEventArgs> DetailInserted;
        event EventHandler DetailsChanged;

        bool IsUpdating { get; }

        void DecalerAnnee(DateTime dateDebut);
    }

    /// <summary>
    /// Typed variant: T must implement IDetail, but this interface has no totals, events or
    /// factories.
    /// </summary>
    public interface IDetails<T> : IEnumerable<T> where T : IDetail
    {
        void Add(T item);
        void InsertAtIndex(Nullable<int> index, T item);
        void Remove(T item);
    }
}
