/*
 * Keeps an ordered list of comptables with no nulls and no duplicates, and raises ComptableAdded
 * or ComptableRemoved after each change, so listeners find the list already updated. Every
 * addition goes through the single-item Add, including CreateComptable and the batch Add, so its
 * checks and its event apply to all of them.
 */
using System;
using System.Collections.Generic;
using Commons;

namespace ZENBELIO.Data.Personnes
{
	/// <summary>
	/// Les comptables d'un cabinet.
	/// </summary>
	public class ComptableCollection : IEnumerable<IComptable>
	{
		private List<IComptable> _Items;

		public int Count => _Items.Count;

		public IComptable this[int _index]
		{
			get => _Items[_index];
		}

		public IEnumerator<IComptable> GetEnumerator()
		{
			return _Items.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _Items.GetEnumerator();
		}

		public ComptableCollection()
		{
			_Items = new List<IComptable>();
		}

		/// <summary>
		/// Crée un comptable et l'ajoute à la collection.
		/// </summary>
		public IComptable CreateComptable()
		{
			var item = new Comptable();
			Add(item);
			return item;
		}

		public void Add(IComptable _item)
		{
			if (_item == null)
			{
				throw new ArgumentNullException(nameof(_item));
			}

			// Contains uses the list's equality, so an item equal to one already present is
			// refused with an ArgumentException instead of being stored twice.
			if (_Items.Contains(_item))
			{
				throw new ArgumentException("Le cabinet contient déjà le comptable spécifié.", nameof(_item));
			}

			_Items.Add(_item);

			ComptableAdded.Raise(this, new ComptableEventArgs { Comptable = _item });
		}

		/// <summary>
		/// Items are added one at a time. A null or duplicate in the middle throws, but the items
		/// before it stay added and announced.
		/// </summary>
		public void Add(IEnumerable<IComptable> _items)
		{
			foreach (var item in _items)
			{
				Add(item);
			}
		}

		public void Remove(IComptable _item)
		{
			if (_item == null)
			{
				throw new ArgumentNullException(nameof(_item));
			}

			if (!_Items.Contains(_item))
			{
				throw new ArgumentException("Le cabinet ne contient pas le comptable spécifié.", nameof(_item));
			}

			_Items.Remove(_item);

			ComptableRemoved.Raise(this, new ComptableEventArgs { Comptable = _item });
		}

		#region Events

		public event EventHandler<ComptableEventArgs> ComptableAdded;

		public event EventHandler<ComptableEventArgs> ComptableRemoved;

		#endregion Events
	}

	/// <summary>
	/// Le comptable ajouté, retiré ou demandé.
	/// </summary>
	public class ComptableEventArgs : EventArgs
	{
		public IComptable Comptable { get; set; }
	}
}
