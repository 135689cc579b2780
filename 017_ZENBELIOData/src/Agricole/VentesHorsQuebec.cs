using System;
using System.Collections;
using System.Collections.Generic;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Agricole
{
	/// <summary>
	/// Représente une valeur de vente hors Québec.
	/// </summary>
	public class VenteItem
	{
        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="VenteItem"/>.
        /// </summary>
		public VenteItem()
		{
			// Province starts empty rather than null. Montant keeps its default.
			Province = string.Empty;
		}

        /// <summary>
        /// Obtient ou définit le nom de la province / état.
        /// </summary>
		public string Province { get; set; }

        /// <summary>
        /// Obtient ou définit le montant des ventes.
        /// </summary>
		public Montant Montant { get; set; }
	}

	/// <summary>
	/// Liste des valeurs de ventes hors Québec
	/// </summary>
	public class VentesHorsQuebec : IEnumerable<VenteItem>
	{
		/// <summary>
		/// Lock object used only for changes to the list; reads and enumeration don't take it.
		/// </summary>
		private object _sync_root = new object();
		private List<VenteItem> _Items = new List<VenteItem>();

        /// <summary>
        /// Retourne une valeur qui indique si la liste est vide.
        /// </summary>
		public bool IsEmpty { get {return _Items.Count == 0;} }

        /// <summary>
        /// Retourne un itérateur sur la liste.
        /// </summary>
        /// <returns>Un itérateur</returns>
        public IEnumerator<VenteItem> GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Ajoute un montant de vente à la liste.
        /// </summary>
        /// <param name="_Item">Le montant de vente</param>
        /// <exception cref="ArgumentNullException"><c>_Item</c> est null.</exception>
        /// <exception cref="ArgumentException">
        /// <para><c>_Item</c> appartient déjà à cette liste</para>
        /// </exception>
		public void Add(VenteItem _Item)
		{
			// Null is refused before the duplicate check. Contains compares with Equals, by
			// reference unless VenteItem overrides it.
			if(_Item == null)
				throw new ArgumentNullException("_Item");

			// The same item instance can't be added twice. Two items with equal values are still
			// accepted.
			if(_Items.Contains(_Item))
				throw new ArgumentException("_Item");

			lock (_sync_root)
			{
				_Items.Add(_Item);
			}
		}

        /// <summary>
        /// Soustrait le montant spécifié de cette liste de vente.
        /// </summary>
        /// <param name="_Item">Le montant de vente</param>
        /// <exception cref="ArgumentNullException"><c>_Item</c> est null.</exception>
        /// <exception cref="ArgumentException">
        /// <para><c>_Item</c> n'appartient pas à cette collection</para>
        /// </exception>
		public void Remove(VenteItem _Item)
		{
			// Removing an item not in the list throws rather than being ignored.
			if(_Item == null)
				throw new ArgumentNullException("_Item");

			if(!_Items.Contains(_Item))
				throw new ArgumentException("_Item");

			lock (_sync_root)
			{
				_Items.Remove(_Item);
			}
		}

        /// <summary>
        /// Efface cette liste de vente.
        /// </summary>
		public void Clear()
		{
			lock (_sync_root)
			{
				_Items.Clear();
			}
		}
	}
}
