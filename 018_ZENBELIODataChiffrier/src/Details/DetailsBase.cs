/*
 * Abstract collection of the details under one sous-ligne. Its totals aggregate the six amounts
 * over whatever the subclass enumerator yields. Add, InsertAtIndex and Remove keep a private list
 * and subscribe each item's DetailChanged, so a change in any item re-raises DetailsChanged. Every
 * notification is suppressed while the sous-ligne reports IsUpdating. Removing a detail also
 * deletes its entry lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Commons;

using ZENBELIO.Data.Types;
namespace ZENBELIO.Data.Chiffrier.Details
{
	public abstract class DetailsBase : IDetails
	{
		#region Implémentation de 'IDetails'

		protected ISousLigneInfos SousLigneInfos { get { return this.sousLigne; } }

		public String RelatedNoLigne { get { return this.sousLigne.NoLigne; } }

		public String RelatedLibelle { get { return this.sousLigne.Libelle; } }

		public ISousLigne SousLigne { get { return this.sousLigne; } }

		/// <summary>
		/// Each sum walks the enumeration afresh on every read, starting from Montant.Zero, so an
		/// empty collection gives zero.
		/// </summary>
		public Montant BilanDebit		{ get { return this.Aggregate(Montant.Zero, (m, d) => m + d.BilanDebit); } }
		public Montant BilanCredit		{ get { return this.Aggregate(Montant.Zero, (m, d) => m + d.BilanCredit); } }
		public Montant ComparatifDebit	{ get { return this.Aggregate(Montant.Zero, (m, d) => m + d.ComparatifDebit); } }
		public Montant ComparatifCredit { get { return this.Aggregate(Montant.Zero, (m, d) => m + d.ComparatifCredit); } }
		public Montant OperationDebit	{ get { return this.Aggregate(Montant.Zero, (m, d) => m + d.OperationDebit); } }
		public Montant OperationCredit	{ get { return this.Aggregate(Montant.Zero, (m, d) => m + d.OperationCredit); } }		

		/// <summary>
		/// The item is in the list and subscribed before DetailAdded fires. Adding the same item
		/// twice lists it twice and subscribes the handler twice.
		/// </summary>
		public virtual void Add(IDetail item) {
			if(item == null)
				throw new ArgumentNullException("item");
			this.addedDetails.Add(item);
			item.DetailChanged += this.ItemDetailChanged;
			this.OnDetailAdded(item);
		}
		/// <summary>
		/// A null, negative or past-the-end index appends the item here, as the typed list does; it is still subscribed and raised.
		/// </summary>
		public virtual void InsertAtIndex(Int32? index, IDetail item) {
            if (item == null)
                throw new ArgumentNullException("item");
            // Example with three items: index 5 or −1 appends at position 3, and index 1 inserts
            // before the second item. DetailInserted still carries the caller's index, not the
            // clamped position.
            var position = index == null || index.Value < 0 || index.Value > this.addedDetails.Count ? this.addedDetails.Count : index.Value;
            this.addedDetails.Insert(position, item);
            item.DetailChanged += this.ItemDetailChanged;
            this.OnDetailInserted(index, item
                );
        }
		/// <summary>
		/// An item that isn't in the list is still unsubscribed, has its entry lines deleted and
		/// raises DetailRemoved.
		/// </summary>
		public virtual void Remove(IDetail item) {
            if (item == null)
                throw new ArgumentNullException("item");
            this.addedDetails.Remove(item);
            item.DetailChanged -= this.ItemDetailChanged;

            // The loop iterates a snapshot list, so it doesn't walk item.LignesEcriture itself
            // while each Delete runs.
            foreach (var t in new List<ZENBELIO.Data.Chiffrier.Regularisations.ILigneEcriture>(item.LignesEcriture))
                t.Delete();

            OnDetailRemoved(item);
        }

		public abstract IEnumerator<IDetail> GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}
		
		public abstract IDetail CreateDetail();
		public abstract IDetail CreateDetail(String description);
		
		public abstract void DecalerAnnee(System.DateTime dateDebut);
		#endregion

		public event EventHandler<DetailEventArgs> DetailAdded;
		public event EventHandler<DetailEventArgs> DetailRemoved;
		public event EventHandler<DetailEventArgs> DetailInserted;

		public event EventHandler DetailsChanged;
		/// <summary>
		/// Notifications raised in update mode are dropped, not deferred.
		/// </summary>
		protected virtual void OnDetailsChanged() {
            if (!this.IsUpdating)
                this.DetailsChanged.Raise(this);
		}
		protected void ItemDetailChanged(object sender, EventArgs e) {
			this.OnDetailsChanged();
		}
		protected virtual void OnDetailAdded(IDetail detail) {
            if (!this.IsUpdating)
                this.DetailAdded.Raise(this, new DetailEventArgs(detail));
		}
		protected virtual void OnDetailRemoved(IDetail detail) {
            if (!this.IsUpdating)
                this.DetailRemoved.Raise(this, new DetailEventArgs(detail));
		}
		protected virtual void OnDetailInserted(Int32? index, IDetail detail) {
            if (!this.IsUpdating)
                this.DetailInserted.Raise(this, new DetailEventArgs(index, detail));
        }
		/// <summary>
		/// Only the sous-ligne is required; items arrive through Add or InsertAtIndex.
		/// </summary>
		protected DetailsBase(ISousLigne sousLigne) {
            if (sousLigne == null)
                throw new ArgumentNullException("sousLigne");
            this.sousLigne = sousLigne;
            this.addedDetails = new List<IDetail>();
		}

        /// <summary>
        /// Update mode belongs to the sous-ligne, and each Detail reads it through this collection.
        /// </summary>
        public Boolean IsUpdating { get { return this.sousLigne.IsUpdating; } }

        private readonly ISousLigne sousLigne;
		private readonly List<IDetail> addedDetails;
	}
}
