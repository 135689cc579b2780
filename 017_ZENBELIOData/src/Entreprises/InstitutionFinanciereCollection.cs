using System;
using System.Collections;
using System.Collections.Generic;
using Commons;

namespace ZENBELIO.Data.Entreprises
{
    /// <summary>
    /// Collection d'objets <see cref="InstitutionFinanciere"/>.
    /// </summary>
	public class InstitutionFinanciereCollection : IEnumerable<IInstitutionFinanciere>
	{
        #region Variables membres
        private List<IInstitutionFinanciere> _Items;
        #endregion

        #region Propriétees

        /// <summary>
        /// Permet d'obtenir la collection des <see cref="InstitutionFinanciere"/>.
        /// </summary>
        public IEnumerable<IInstitutionFinanciere> Comptes
        {
            get { return this._Items; }
        }

		#endregion

        #region IEnumerable Members
        /// <summary>
        /// Permet d'obtenir le nombre d'éléments en plus d'accéder à la collection en tant qu'énumerateur d'objets <see cref="IInstitutionFinanciere"/>.
        /// </summary>
        public IEnumerator<IInstitutionFinanciere> GetEnumerator()
		{
			return this._Items.GetEnumerator();
		}
        
        /// <summary>
        /// Accédè à la collection.
        /// </summary>
        /// <returns>Un <see cref="IEnumerator"/> valide</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this._Items.GetEnumerator();
		}
		#endregion

        /// <summary>
        /// Construit une collection <see cref="InstitutionFinanciereCollection"/>
        /// </summary>
		public InstitutionFinanciereCollection()
		{
			this._Items = [];
		}

		#region Méthodes

        /// <summary>
        /// Permet d'ajouter une <see cref="InstitutionFinanciere"/> à la collection.
        /// </summary>
        /// <param name="_item">Un <see cref="InstitutionFinanciere"/> à ajouter à la collection</param>
        public void Add(IInstitutionFinanciere _item)
		{
			if (_item == null)
				throw new ArgumentNullException("_item");
			// Equal institutions are rejected, so each one appears only once.
			if (this._Items.Contains(_item))
                throw new ArgumentException("La liste des institutions financières contient déjà l'institution spécifiée");

			this._Items.Add(_item);
            // The event is raised only after the item is in the list.
            InstitutionAdded.Raise(this, new InstitutionFinanciereEventArgs(_item));
        }

        /// <summary>
        /// Permet d'ajouter des <see cref="InstitutionFinanciere"/> à la collection.
        /// </summary>
        /// <param name="_items">Un <see cref="InstitutionFinanciere"/> à ajouter à la collection</param>
        public void Add(IEnumerable<IInstitutionFinanciere> _items)
		{
			// Stops at the first bad item; the earlier ones stay added.
			foreach (IInstitutionFinanciere institution in _items)
				this.Add(institution);
		}

        /// <summary>
        /// Permet de supprimer un objet <see cref="InstitutionFinanciere"/> de la collection.
        /// </summary>
        /// <param name="_item"><see cref="InstitutionFinanciere"/> à supprimmer de la collection</param>
        public void Remove(IInstitutionFinanciere _item)
		{
			if (_item == null)
				throw new ArgumentNullException("_item");
			// Removing an absent institution throws rather than being ignored.
			if (!this._Items.Contains(_item))
				throw new ArgumentException("La liste des institutions financières ne contient pas l'institution spécifiée");

			this._Items.Remove(_item);
            InstitutionRemoved.Raise(this, new InstitutionFinanciereEventArgs(_item));
        }

        /// <summary>
        /// Permet de créer un nouveau objet <see cref="InstitutionFinanciere"/> et de le lier à cette collection.
        /// </summary>
        /// <returns>La nouvelle <see cref="InstitutionFinanciere"/> créée</returns>
		public IInstitutionFinanciere Create()
		{
            // Goes through Add, so InstitutionAdded is raised.
            var _Retour = new InstitutionFinanciere();
            this.Add(_Retour);
			return _Retour;
		}
		#endregion

        #region Events

        /// <summary>
        /// Est déclenché lors que une <see cref="InstitutionFinanciere"/> est ajoutée à la liste des institutions financières.
        /// </summary>
        public event EventHandler<InstitutionFinanciereEventArgs>? InstitutionAdded;

        /// <summary>
        /// Événement déclenché lorsqu'une <see cref="InstitutionFinanciere"/> est supprimée de la collection
        /// </summary>
        public event EventHandler<InstitutionFinanciereEventArgs>? InstitutionRemoved;
        #endregion
    }

    /// <summary>
    /// Arguments d'événement pour les institutions financières.
    /// </summary>
    public class InstitutionFinanciereEventArgs : EventArgs
    {
        private IInstitutionFinanciere _Institution;

        /// <summary>
        /// Permet d'obtenir ou de définir l'objet <see cref="InstitutionFinanciere"/>
        /// </summary>
        public IInstitutionFinanciere Institution
        {
            get { return _Institution; }
            set { _Institution = value; }
        }

        /// <summary>
        /// Construit une instance de la classe <see cref="InstitutionFinanciereEventArgs"/>.
        /// </summary>
        /// <param name="_Institution"><see cref="InstitutionFinanciere"/> associée à cet objet d'événement</param>
        public InstitutionFinanciereEventArgs(IInstitutionFinanciere _Institution)
        {
            this._Institution = _Institution;
        }
    }
}
