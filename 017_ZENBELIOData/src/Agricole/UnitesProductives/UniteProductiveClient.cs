using System;
using System.Collections.Generic;
using ZENBELIO.Data.Types;
using System.Collections;
using Commons;

namespace ZENBELIO.Data.Agricole.UnitesProductives
{
	/// <summary>
	/// Représente un client unité productive.
	/// </summary>
	public class UniteProductiveClient
	{
		/// <summary>
		/// Every client entry wraps one reference unit. Its Rendement and PrixUnitaire are the
		/// fallbacks when the client's own values are null.
		/// </summary>
		private readonly UniteProductive _UniteProductive;
		private float _QuantiteCourant;
		private float _QuantitePrecedent;
		/// <summary>
		/// Null means use the reference unit's Rendement.
		/// </summary>
		private float? _Rendement;
		private Montant _ValeurPrecedent;
		/// <summary>
		/// Null means use the reference unit's PrixUnitaire.
		/// </summary>
		private Montant? _PrixUnitaire;
		/// <summary>
		/// Null means the current value is computed through Estime; a value means it was typed in
		/// by hand. ValeurCourantIsManual reads this.
		/// </summary>
		private Montant? _ValeurCourant;
		private string _Notes;

		/// <summary>
		/// Calcul la valeur suivant la quantité, le rendement et le prix spécifiés.
		/// </summary>
		/// <param name="quantite">La quantité</param>
		/// <param name="rendement">Le rendement</param>
		/// <param name="prix">Le prix</param>
		/// <returns>la valeur calculée</returns>
		private static Montant GetValeur(double quantite, double rendement, Montant prix)
		{
			// The result is quantity × yield × price, so 10 × 2.5 × 4.00 gives 100.00. This relies
			// on the Montant operators with double.
			return quantite * rendement * prix;
		}

		/// <summary>
		/// Obtient l'unité productive de ce client.
		/// </summary>
		public UniteProductive UniteProductive { get { return _UniteProductive; } }

		/// <summary>
		/// Obtient ou définit le rendement actuel de cette unité productive pour le client.
		/// </summary>
		public float? Rendement { get { return _Rendement; } set { _Rendement = value; } }

		/// <summary>
		/// Obtient ou définit la quantité actuelle de l'unité productive du client.
		/// </summary>
		public float QuantiteCourant { get { return _QuantiteCourant; } set { _QuantiteCourant = value; } }

		/// <summary>
		/// Obtient ou définit la quantité antérieur de l'unité productive du client.
		/// </summary>
		public float QuantitePrecedent { get { return _QuantitePrecedent; } set { _QuantitePrecedent = value; } }

		/// <summary>
		/// Obtient ou définit le prix unitaire de cette unité productive pour le client.
		/// </summary>
		public Montant? PrixUnitaire { get { return _PrixUnitaire; } set { _PrixUnitaire = value; } }

		/// <summary>
		/// Obtient ou définit la valeur courantes du l'unité productive du client.
		/// Obtenu par calcul ou par saisie manuelle.
		/// </summary>
		public Montant ValeurCourant { get { return _ValeurCourant ?? Estime; } set { _ValeurCourant = value; } }

		/// <summary>
		/// Obtient ou définit la valeur antérieur de l'unité productive du client.
		/// </summary>
		public Montant ValeurPrecedent { get { return _ValeurPrecedent; } set { _ValeurPrecedent = value; } }

		/// <summary>
		/// Obtient le montant estimé pour cette unité productive pour le client.
		/// Ignore la valeur courante.
		/// </summary>
		public Montant Estime 
		{ 
			get 
			{
				// Only the current quantity is used. QuantitePrecedent never enters the estimate.
				// With 10 units, no client yield, a reference yield of 3 and a client price of
				// 2.00, the result is 60.00.
				return _QuantiteCourant * (_Rendement ?? UniteProductive.Rendement) * (_PrixUnitaire ?? UniteProductive.PrixUnitaire);
			}
		}

		/// <summary>
		/// Obtient ou définit les notes pour cette unité productive pour le client.
		/// </summary>
		public string Notes { get { return _Notes; } set { _Notes = value; } }

		/// <summary>
		/// Initialise une nouvelle instance de la classe <see cref="UniteProductiveClient"/>.
		/// </summary>
		/// <param name="_UniteProductive">La base pour cette unité productive</param>
		public UniteProductiveClient(UniteProductive _UniteProductive)
		{
			// The unit is assigned before the null check, but the exception stops the null object
			// from being used.
			if((this._UniteProductive = _UniteProductive) == null)
				throw new ArgumentNullException("_UniteProductive");
		}

		/// <summary>
		/// Réinitialise la valeur à null.
		/// </summary>
		public void ResetValeur()
		{
			// After this, ValeurCourant follows Estime again.
			_ValeurCourant = null;
		}

		/// <summary>
		/// Retourne une valeur qui indique si la valeur courante de 
		/// cette unité productive pour le client est une estimation
		/// ou si c'est une valeur rentrée manuellement.
		/// </summary>
		/// <returns></returns>
		public bool ValeurCourantIsManual()
		{
			return _ValeurCourant.HasValue;
		}
	}

	/// <summary>
	/// Représente une collection d'unités productives client.
	/// Threadsafe
	/// </summary>
	public class UniteProductiveClientCollection : IEnumerable<UniteProductiveClient>
	{
		#region Data

		/// <summary>
		/// The list may change under lock(this), but Count and Contains read it
		/// without the lock.
		/// </summary>
		private List<UniteProductiveClient> _Items;

		#endregion

		/// <summary>
		/// Obtient le nombre d'unité productive client dans cette instance.
		/// </summary>
		public int Count { get { return _Items.Count; } }

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
		/// </returns>
		public IEnumerator<UniteProductiveClient> GetEnumerator()
		{
			lock (this)
			{
				return new List<UniteProductiveClient>(_Items).GetEnumerator();
			}
		}

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
		/// </returns>
		/// <filterpriority>2</filterpriority>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#region Events

		/// <summary>
		/// Est aphelé lors de l'ajout d'une UP_Client.
		/// </summary>
		public event EventHandler<UniteProductiveClientEventArgs> UniteProductiveAdded;

		/// <summary>
		/// Est aphelé lors de la suppression d'une UP_Client.
		/// </summary>
		public event EventHandler<UniteProductiveClientEventArgs> UniteProductiveRemoved;

		#endregion

		/// <summary>
		/// Initialise une nouvelle instance de la classe <see cref="UniteProductiveClientCollection"/>.
		/// </summary>
		public UniteProductiveClientCollection()
		{
			_Items = new List<UniteProductiveClient>();
		}

		/// <summary>
		/// Crée un client d'une unité productive et l'ajoute à cette collection.
		/// </summary>
		/// <param name="_up">L'unité productive de base pour le client.</param>
		/// <returns>Une unité productive Client</returns>
		public UniteProductiveClient Create(UniteProductive _up)
		{
			// The constructor throws for a null unit before anything is added.
			UniteProductiveClient _newUp = new UniteProductiveClient(_up);
			Add(_newUp);
			return _newUp;
		}
		/// <summary>
		/// Ajoute un client d'unité productive à cette collection
		/// </summary>
		/// <param name="_item">Le client d'unité productive à ajouter.</param>
		/// <exception cref="ArgumentNullException"><c>_item</c> est null.</exception>
		/// <exception cref="ArgumentException">
		/// <para>Cette collection contient déjà le client UP</para>
		/// </exception>
		public void Add(UniteProductiveClient _item)
		{
			if (_item == null)
				throw new ArgumentNullException("_item");

			// Contains runs outside the lock. A concurrent Add of the same item can get past this
			// check.
			if (_Items.Contains(_item))
				throw new ArgumentException("Le client contient déjà l'unité productive spécifiée.", "_item");

			// The event is raised after the lock is released, so handlers run without holding the
			// collection.
			UniteProductiveClientEventArgs _evtargs = new UniteProductiveClientEventArgs();

			lock (this)
			{
				_Items.Add(_item);
				_evtargs.UniteProductiveClient = _item;
			}

			UniteProductiveAdded.Raise(this, _evtargs);
		}

		/// <summary>
		/// Ajoute les client d'unité productive spécifié à cette collection
		/// </summary>
		/// <param name="_items">Les clients d'unité productive à ajouter.</param>
		/// <exception cref="ArgumentNullException"><c>_item</c> est null.</exception>
		/// <exception cref="ArgumentException">
		/// <para>Cette collection contient déjà le client UP</para>
		/// <para>ou l'un des items spécifiés</para>
		/// </exception>
		public void Add(IEnumerable<UniteProductiveClient> _items)
		{
			// Each item goes through Add, which checks for null and duplicates. If one fails
			// partway, the items before it remain added. lock(this) can be taken again by the same
			// thread.
			lock (this)
			{
				lock (_items)
				{
					foreach (UniteProductiveClient _item in _items)
					{
						Add(_item);
					}
				}
			}
		}

		/// <summary>
		/// Retire tous les clients d'unité productive de la collection.
		/// </summary>
		public void Clear()
		{
			// Clear raises no UniteProductiveRemoved events.
			lock (this)
			{
				_Items.Clear();
			}
		}
		
		/// <summary>
		/// Retire le client d'unité productive spécifié de cette collection.
		/// </summary>
		/// <param name="_item">Le client d'unité productive à retirer.</param>
		/// <exception cref="ArgumentNullException"><c>_item</c> est null.</exception>
		/// <exception cref="ArgumentException">
		/// <para>Cette collection ne contient pas le client UP</para>
		/// </exception>
		public void Remove(UniteProductiveClient _item)
		{
			if (_item == null)
				throw new ArgumentNullException("_item");

			// Removing an item that isn't present throws rather than being ignored.
			if (!_Items.Contains(_item))
				throw new ArgumentException("Le client ne contient pas l'unité productive spécifiée.", "_item");

			UniteProductiveClientEventArgs _evtargs = new UniteProductiveClientEventArgs();

			lock (this)
			{
				_Items.Remove(_item);
				_evtargs.UniteProductiveClient = _item;
			}

			UniteProductiveRemoved.Raise(this, _evtargs);
		}
	}

	/// <summary>
	/// Encapsule les information d'une unité productive client.
	/// </summary>
	public class UniteProductiveClientEventArgs : EventArgs
	{
		private UniteProductiveClient _UniteProductiveClient;

		/// <summary>
		/// Obtiens ou définit l'unité productive client.
		/// </summary>
		/// <value>
		/// L'unité productive client.
		/// </value>
		public UniteProductiveClient UniteProductiveClient { get { return _UniteProductiveClient; } set { _UniteProductiveClient = value; } }

		/// <summary>
		/// Initialise une nouvelle instance de la classe <see cref="UniteProductiveClientEventArgs"/>.
		/// </summary>
		public UniteProductiveClientEventArgs()
		{
			_UniteProductiveClient = null;
		}

	}
}
