/*
 * Details collection that always exposes exactly one item of type T, either created by reflection
 * or passed in, and subscribed so its changes raise DetailsChanged. Enumeration yields only that
 * item and CreateDetail returns it. The typed Add, InsertAtIndex and Remove throw
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Commons;
using Commons.Enumerators;
using Commons.Utils.Enumerators;
namespace ZENBELIO.Data.Chiffrier.Details
{
	public class OneDetail<T> : DetailsBase, IDetails<T> where T : IDetail
	{
		private readonly T m_Item;

		public OneDetail(ISousLigne sousLigne) : base(sousLigne) {
			// T needs a public constructor taking this collection and the sous-ligne; otherwise
			// Activator throws MissingMethodException.
			this.m_Item = ObjectUtils.Cast<T>(Activator.CreateInstance(typeof(T), new Object[] { this, sousLigne }));
			this.m_Item.DetailChanged += this.ItemDetailChanged;
		}

		public OneDetail(ISousLigne sousLigne, T item) : base(sousLigne) {
			this.m_Item = item;
			this.m_Item.DetailChanged += this.ItemDetailChanged;
		}


		public T Item {
			get { return this.m_Item; }
		}
		public void Add(T item) {
			throw new NotSupportedException();
		}



		public void InsertAtIndex(Int32? index, T item) {
			throw new NotSupportedException();
		}
		
		public void Remove(T item) {
			throw new NotSupportedException();
		}


        /// <summary>
        /// Year rollover reaches the item only when the sous-ligne's MustConvertDetailsYear is set.
        /// </summary>
        public override void DecalerAnnee(System.DateTime dateDebut) {
            if (SousLigne.MustConvertDetailsYear)
                Item.DecalerAnnee(dateDebut);
        }

		#region IDetails Members

		/// <summary>
		/// The IDetail overloads still reach the base list, but enumeration and totals ignore that
		/// list and keep using Item.
		/// </summary>
		public sealed override void Add(IDetail item) {
			base.Add(item);
		}

		public sealed override void InsertAtIndex(Int32? index, IDetail item) {
			base.InsertAtIndex(index, item);
		}
		
		public sealed override void Remove(IDetail item) {
			base.Remove(item);;
		}
		
		public sealed override IDetail CreateDetail() {
			return this.Item;
		}
		/// <summary>
		/// The description is ignored and no new detail is created.
		/// </summary>
		public sealed override IDetail CreateDetail(String description) {
			return this.Item;
		}

		public sealed override IEnumerator<IDetail> GetEnumerator() {
			return new CastEnumerator<T, IDetail>(new SingleValueEnumerator<T>(this.Item).GetEnumerator());
		}
		IEnumerator<T> IEnumerable<T>.GetEnumerator() {
			return new SingleValueEnumerator<T>(this.Item);
		}
		IEnumerator IEnumerable.GetEnumerator() {
			return new SingleValueEnumerator<T>(this.Item);
		}
		#endregion
    }
}
