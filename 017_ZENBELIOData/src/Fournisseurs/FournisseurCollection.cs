using System;

using System.Collections.Generic;
using Commons;
using ZENBELIO.Data.Entreprises;

namespace ZENBELIO.Data.Fournisseurs
{
    /// <summary>
    /// Collection d'objets <see cref="IFournisseur"/>.
    /// </summary>
	public class FournisseurCollection : IEnumerable<IFournisseur>
	{
        #region Variables membres
        /// <summary>
        /// All suppliers are here; each one is also in exactly one of the two typed lists, chosen
        /// by FournisseurType.
        /// </summary>
        private List<IFournisseur> _Items;
        private List<PersonneFournisseur> _Particuliers;
        private List<EntrepriseFournisseur> _Entreprises;
		#endregion

        #region Propriétés

        /// <summary>
        /// Permet d'obtenir la collection de <see cref="IFournisseur"/>
        /// </summary>
        public IEnumerable<IFournisseur> Fournisseurs
        {
            get { return _Items; }
        }

        /// <summary>
        /// Permet d'obtenir la collection de <see cref="PersonneFournisseur"/>.
        /// </summary>
        public IEnumerable<PersonneFournisseur> Particuliers
        {
            get { return this._Particuliers; }
        }

        /// <summary>
        /// Permet d'obtenir la collection de <see cref="EntrepriseFournisseur"/>.
        /// </summary>
        public IEnumerable<EntrepriseFournisseur> Entreprises
        {
            get { return this._Entreprises; }
        }

        #endregion

        #region IEnumerable<IFournisseur> Members

        /// <summary>
        /// Permet d'obtenir le nombre d'éléments en plus d'accéder à la collection en tant qu'énumerateur d'objets <see cref="IFournisseur"/>.
        /// </summary>
        public IEnumerator<IFournisseur> GetEnumerator()
		{
			return this._Items.GetEnumerator();
		}

        /// <summary>
        /// Accède à la collection en tant qu'énumerable.
        /// </summary>
        /// <returns>Un <see cref="System.Collections.IEnumerator"/> valide</returns>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

        /// <summary>
        /// Construit une instance de la classe <see cref="FournisseurCollection"/>
        /// </summary>
		public FournisseurCollection()
		{
			this._Items = [];
			this._Particuliers = [];
			this._Entreprises = [];
		}
		
		#region Method

        /// <summary>
        /// Ajoute le <see cref="IFournisseur"/> spécifié à la collection.
        /// </summary>
        /// <param name="_item"><see cref="IFournisseur"/> à ajouter à la collection</param>
        public void Add(IFournisseur _item)
		{
			if (_item == null)
				throw new ArgumentNullException("_item");
			// Uniqueness is checked only in the full list, because the typed lists are filled from
			// it.
			if (this._Items.Contains(_item))
				throw new ArgumentException("La liste de fournisseurs contient déjà le fournisseur spécifié");

			// The item is added to the full list before the cast, so a supplier whose declared
			// type does not match its class is left in _Items when the cast throws.
			this._Items.Add(_item);
            // A supplier of any other type goes only into _Items and not into either typed list.
            switch (_item.FournisseurType)
            {
                case FournisseurType.Personne:
                    this._Particuliers.Add((PersonneFournisseur)_item);
                    break;
                case FournisseurType.Entreprise:
                    this._Entreprises.Add((EntrepriseFournisseur)_item);
                    break;
            }
            // The event is raised only after all lists are updated, so handlers see a consistent
            // collection.
            FournisseurAdded.Raise(this, new FournisseurEventArgs(_item));
        }

        /// <summary>
        /// Ajoute les <see cref="IFournisseur"/> spécifiés à la collection.
        /// </summary>
        /// <param name="_items">Liste de <see cref="IFournisseur"/> à ajouter à la collection</param>
        public void Add(IEnumerable<IFournisseur> _items)
		{
			// Fails at the first null or duplicate; the earlier suppliers stay added and their
			// events have already been raised.
			foreach (IFournisseur fournisseur in _items)
				this.Add(fournisseur);
		}

        /// <summary>
        /// Supprime l'objet <see cref="IFournisseur"/> spécifié de la collection.
        /// </summary>
        /// <param name="_item">Objet <see cref="IFournisseur"/> à supprimer de la collection</param>
        public void Remove(IFournisseur _item)
		{
			if (_item == null)
				throw new ArgumentNullException("_item");
			// Removing an absent supplier throws, unlike FournisseurTravailCollection.Remove.
			if (!this._Items.Contains(_item))
				throw new ArgumentException("La liste de fournisseurs ne contient pas le fournisseur spécifié");

			this._Items.Remove(_item);
            // Removes by the same type switch as Add, so the typed lists stay in step with _Items.
            switch (_item.FournisseurType)
            {
                case FournisseurType.Personne:
                    this._Particuliers.Remove((PersonneFournisseur)_item);
                    break;
                case FournisseurType.Entreprise:
                    this._Entreprises.Remove((EntrepriseFournisseur)_item);
                    break;
            }
            FournisseurRemoved.Raise(this, new FournisseurEventArgs(_item));
        }

        /// <summary>
        /// Crée un nouvel objet <see cref="EntrepriseFournisseur"/> et l'ajoute à la collection.
        /// </summary>
        /// <returns>Le nouvel objet <see cref="EntrepriseFournisseur"/> créé</returns>
		public EntrepriseFournisseur CreateEntreprise()
		{
            // Goes through Add, so FournisseurAdded is raised for created suppliers too.
            var _Retour = new EntrepriseFournisseur();
            this.Add(_Retour);
			return _Retour;
		}

        /// <summary>
        /// Crée un nouvel objet <see cref="PersonneFournisseur"/> et l'ajoute à la collection.
        /// </summary>
        /// <returns>Le nouvel objet<see cref="PersonneFournisseur"/> créé</returns>
		public PersonneFournisseur CreatePersonne()
		{
            var _Retour = new PersonneFournisseur();
            Add(_Retour);
            return _Retour;
        }

        #endregion

        #region Events

        /// <summary>
        /// Événement déclenché lorsqu'un <see cref="IFournisseur"/> est ajouté à la collection.
        /// </summary>
        public event EventHandler<FournisseurEventArgs>? FournisseurAdded;

        /// <summary>
        /// Événement déclenché lorsqu'un <see cref="IFournisseur"/> est supprimé de la collection.
        /// </summary>
        public event EventHandler<FournisseurEventArgs>? FournisseurRemoved;
        #endregion


    }

    /// <summary>
    /// Arguments d'événement pour les fournisseurs.
    /// </summary>
    public class FournisseurEventArgs : EventArgs
    {
        private IFournisseur _Fournisseur;
        /// <summary>
        /// Permet d'obtenir ou de définir l'objet <see cref="IFournisseur"/>.
        /// </summary>
        public IFournisseur Fournisseur
        {
            get { return _Fournisseur; }
            set { _Fournisseur = value; }
        }

        /// <summary>
        /// Construit une instance de la classe <see cref="FournisseurEventArgs"/>.
        /// </summary>
        /// <param name="_Fournisseur"><see cref="IFournisseur"/> associé à l'événement</param>
        public FournisseurEventArgs(IFournisseur _Fournisseur)
        {
            this._Fournisseur = _Fournisseur;
        }
    }
}
