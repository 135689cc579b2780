using Commons;
using ZENBELIO.Data.Entreprises;
using System;
using System.Collections.Generic;

namespace ZENBELIO.Data.Personnes
{
	/// <summary>
	/// Représente la collection des conseillers financiers d'une institution financière.
	/// </summary>
	public class ConseillerFinancierCollection : IEnumerable<IConseillerFinancier>
	{
		/// <summary>
		/// Institution financière liée à cette collection.
		/// </summary>
		private IInstitutionFinanciere _Institution;

		/// <summary>
		/// Liste des conseillers financiers.
		/// </summary>
		private List<IConseillerFinancier> _Items;

		/// <summary>
		/// Obtient le nombre d'éléments dans cette collection.
		/// </summary>
		public int Count => _Items.Count;

		/// <summary>
		/// Obtient un élément de la liste.
		/// </summary>
		/// <param name="_index">Index dans la collection.</param>
		public IConseillerFinancier this[int _index]
		{
			get => _Items[_index];
		}

		/// <summary>
		/// Obtient l'énumérateur de la liste.
		/// </summary>
		public IEnumerator<IConseillerFinancier> GetEnumerator()
		{
			return _Items.GetEnumerator();
		}

		/// <summary>
		/// Obtient l'énumérateur de la liste.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _Items.GetEnumerator();
		}

		/// <summary>
		/// Crée une instance de la classe.
		/// </summary>
		/// <param name="_Institution">Institution financier liée à cette collection.</param>
		public ConseillerFinancierCollection(IInstitutionFinanciere _Institution)
		{
			// Items built by Create are tied to this institution.
			this._Institution = _Institution;
			_Items = new List<IConseillerFinancier>();
		}

		/// <summary>
		/// Crée un nouveau conseiller financier.
		/// </summary>
		public IConseillerFinancier Create()
		{
			var item = new ConseillerFinancier(_Institution);
			Add(item);
			return item;
		}

		/// <summary>
		/// Crée un nouvel objet avec la personne soécifié.
		/// </summary>
		/// <param name="_Personne">Personne à utiliser</param>
		public IConseillerFinancier Create(IPersonne _Personne)
		{
			var item = new ConseillerFinancier(_Institution, _Personne);
			Add(item);
			return item;
		}

		/// <summary>
		/// Ajoute l'élément spécifié.
		/// </summary>
		public void Add(IConseillerFinancier _item)
		{
			if (_item == null)
			{
				throw new ArgumentNullException(nameof(_item));
			}

			// Contains uses the item's equality, which by default is reference equality, so two
			// distinct objects with equal data are both accepted.
			if (_Items.Contains(_item))
			{
				throw new ArgumentException("Le cabinet contient déjà le ConseillerFinancier spécifié.", nameof(_item));
			}

			// Add
			_Items.Add(_item);

			// Event
			var ea = new ConseillerFinancierEventArgs { ConseillerFinancier = _item };
			ConseillerFinancierAdded.Raise(this, ea);
		}

		/// <summary>
		/// Ajoute les éléments spécifiés.
		/// </summary>
		/// <param name="_items">Conseillers financiers.</param>
		public void Add(IEnumerable<IConseillerFinancier> _items)
		{
			// Items are added one by one, so a null or duplicate partway through throws after the
			// earlier items are already added and their events already raised.
			foreach (var item in _items)
			{
				Add(item);
			}
		}

		/// <summary>
		/// Efface la collection.
		/// </summary>
		public void Clear()
		{
			// Clear raises no ConseillerFinancierRemoved events, so listeners are not told about
			// the removed items.
			_Items.Clear();
		}

		/// <summary>
		/// Supprime l'élément spécifié.
		/// </summary>
		public void Remove(IConseillerFinancier _item)
		{
			if (_item == null)
			{
				throw new ArgumentNullException(nameof(_item));
			}

			if (!_Items.Contains(_item))
			{
				throw new ArgumentException("Le cabinet ne contient pas le ConseillerFinancier spécifié.", nameof(_item));
			}

			// Remove
			_Items.Remove(_item);

			// Event
			var ea = new ConseillerFinancierEventArgs { ConseillerFinancier = _item };
			ConseillerFinancierRemoved.Raise(this, ea);
		}

		#region Events

		/// <summary>
		/// Déclenché lors de l'ajout d'un conseiller financier dans la collection.
		/// </summary>
		public event EventHandler<ConseillerFinancierEventArgs> ConseillerFinancierAdded;

		/// <summary>
		/// Déclenché lors du retrait d'un conseiller financier de la collection.
		/// </summary>
		public event EventHandler<ConseillerFinancierEventArgs> ConseillerFinancierRemoved;

		#endregion Events
	}

	/// <summary>
	/// Represente les donnes de l'evennement de la collection des conseillers financiers
	/// </summary>
	public class ConseillerFinancierEventArgs : EventArgs
	{
		/// <summary>
		/// Le conseiller financier qui a été changé
		/// </summary>
		private IConseillerFinancier _ConseillerFinancier;

		/// <summary>
		/// Obtient ou definie le conseiller financier.
		/// </summary>
		public IConseillerFinancier ConseillerFinancier { get => _ConseillerFinancier; set => _ConseillerFinancier = value; }

		/// <summary>
		/// Cree une instance de la classe
		/// </summary>
		public ConseillerFinancierEventArgs()
		{
			// The property stays null until the collection assigns the affected adviser.
			_ConseillerFinancier = null;
		}
	}
}
