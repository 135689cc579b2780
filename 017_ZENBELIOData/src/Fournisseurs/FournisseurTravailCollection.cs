using System;
using System.Collections;
using System.Collections.Generic;

namespace ZENBELIO.Data.Fournisseurs
{
    /// <summary>
    /// Représente une collection de <see cref="IFournisseurTravail"/>
    /// </summary>
	public class FournisseurTravailCollection : IList<IFournisseurTravail>, ICollection<IFournisseurTravail>, IEnumerable<IFournisseurTravail>
	{
		/// <summary>
		/// Duplicates and nulls are kept out only through Add; the indexer setter writes straight
		/// into this list with no checks.
		/// </summary>
		private List<IFournisseurTravail> _Items;

		#region IEnumerable Members

        /// <summary>
        /// Permet d'accéder à la collection en tant qu'énumérateur de <see cref="IFournisseurTravail"/>
        /// </summary>
		public IEnumerator<IFournisseurTravail> GetEnumerator()
		{
			// The enumerator comes from List, so adding or removing during enumeration makes it
			// throw.
			return this._Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

        /// <summary>
        /// Construit une instance de la classe <see cref="FournisseurTravailCollection"/>.
        /// </summary>
		public FournisseurTravailCollection()
		{
			this._Items = [];
		}

		#region ICollection Members
		/// <summary>
		/// Ajoute un <see cref="IFournisseurTravail"/> a la collection. Une exception est lancée si la liste contient déjà l'élément spécifié
		/// </summary>
		/// <param name="_item">Un <see cref="IFournisseurTravail"/> </param>
		public void Add(IFournisseurTravail _item)
		{
			if (_item == null)
				throw new ArgumentNullException("_item");
			// Contains uses the element's equality, so two distinct work items that compare equal
			// cannot both be added.
			if (this._Items.Contains(_item))
				throw new ArgumentException("La liste des travaux contient déjà le travail spécifié");
			this._Items.Add(_item);
		}

		/// <summary>
		/// N'a aucun effet sur le contenu de la liste
		/// </summary>
		public void Clear()
		{
		}

		/// <summary>
		/// Détermine si le travail spécifié est présent dans cette liste
		/// </summary>
		/// <param name="item">Le travail recherché</param>
		/// <returns>True si le travail est présent dans la liste</returns>
		public bool Contains(IFournisseurTravail item)
		{
			return this._Items.Contains(item);
		}

		/// <summary>
		/// Copy les travaux dans le tableau spécifié
		/// </summary>
		/// <param name="array">Le tableau ou déposé les travaux</param>
		/// <param name="arrayIndex">L'indice de départ dans le tableau</param>
		public void CopyTo(IFournisseurTravail[] array, int arrayIndex)
		{
			this._Items.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// The explicit interface version returns whether anything was removed, while the public
		/// Remove below is void and silent.
		/// </summary>
		bool ICollection<IFournisseurTravail>.Remove(IFournisseurTravail item)
		{
			return this._Items.Remove(item);
		}

		/// <summary>
		/// Permet d'obtenir le nombre de travaux dans la liste
		/// </summary>
		public int Count
		{
			get { return this._Items.Count; }
		}

		/// <summary>
		/// Permet d'obtenir la valeur indiquant si la liste de travaux est à accès seulement
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}

        #endregion

        #region Methodes

        /// <summary>
        /// Ajoute plusieurs <see cref="IFournisseurTravail"/> à la liste
        /// </summary>
        /// <param name="items">Liste des <see cref="IFournisseurTravail"/> à ajouter à la liste</param>
        public void Add(IEnumerable<IFournisseurTravail> items)
		{
			// Stops at the first duplicate or null and throws; the items added before it stay in
			// the list.
			foreach (IFournisseurTravail w in items)
				this.Add(w);
		}

        /// <summary>
        /// Supprimme le <see cref="IFournisseurTravail"/> de la liste
        /// </summary>
        /// <param name="item">Un <see cref="IFournisseurTravail"/> à supprimmer</param>
        public void Remove(IFournisseurTravail item)
		{
			// A null or absent item is ignored here, unlike Add, which throws.
			if (item == null)
				return;
			if (!this._Items.Contains(item))
				return;
			this._Items.Remove(item);
		}

        /// <summary>
        /// Crée un nouveau <see cref="IFournisseurTravail"/> for the specified fournisseur
        /// </summary>
        /// <param name="fournisseur">Le fournisseur du travail à créer</param>
        /// <returns>Le nouveau travail</returns>
		public IFournisseurTravail Create(IFournisseur fournisseur)
		{
			// The FournisseurTravail constructor throws on a null supplier before anything is
			// added.
			IFournisseurTravail w = new FournisseurTravail(fournisseur);
			this.Add(w);
			return w;
		}	
		#endregion

		#region Events

        /// <summary>
        /// Est déclenché lorsqu'un travail est ajouté
        /// </summary>
        public event EventHandler<FournisseurTravailEventArgs>? TravailAdded;

        /// <summary>
        /// Est déclenché lorsqu'un travail est supprimmé
        /// </summary>
        public event EventHandler<FournisseurTravailEventArgs>? TravailRemoved;
        #endregion

        #region IList Members

        /// <summary>
        /// Permet d'obtenir l'index d'un travail dans la liste
        /// </summary>
        /// <param name="item">Le travail pour lequel on veut obtenir un index</param>
        /// <returns>L'index du travail dans la collection ou -1 si non trouvé</returns>
		public int IndexOf(IFournisseurTravail item)
		{
			return this._Items.IndexOf(item);
		}

        /// <summary>
        /// Insert un élément dans la liste (action non-supportée)
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
		public void Insert(int index, IFournisseurTravail item)
		{
			// Insertion at an index is refused, so Add is the only way to grow the list.
			throw new NotSupportedException();
		}

        /// <summary>
        /// Supprime le travail à l'index spécifié (action non-supportée)
        /// </summary>
        /// <param name="index">L'index du travail</param>
		public void RemoveAt(int index)
		{
			throw new NotSupportedException();
		}

        /// <summary>
        /// Accède à l'élément à l'index spécifié
        /// </summary>
        /// <param name="index">L'index de l'élément à accéder</param>
        /// <returns>Le travail à l'index spécifié</returns>
		public IFournisseurTravail this[int index]
		{
			// The setter bypasses the null and duplicate checks done by Add.
			get { return this._Items[index]; }
			set { this._Items[index] = value; }
		}
		#endregion
	}

    /// <summary>
    /// Représente un argument d'événement associé à un <see cref="IFournisseurTravail"/>
    /// </summary>
    public class FournisseurTravailEventArgs : EventArgs
    {
		private IFournisseurTravail _Travail;

		/// <summary>
		/// Permet d'obtenir ou de définir le travail de l'événement
		/// </summary>
		public IFournisseurTravail Travail
		{	
			get { return this._Travail; }
			set { this._Travail = value; }
		}

        /// <summary>
        /// Construit une instance de la classe <see cref="FournisseurTravailEventArgs"/>
        /// </summary>
        public FournisseurTravailEventArgs()
        {
            
        }
    }
}
