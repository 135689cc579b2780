/*
 * Holds the address fields shared by typed addresses and raises a separate event after each
 * assignment, with no check for an unchanged value. Derived classes supply AdresseType, Region and
 * CodePostal, and call OnRegionChanged and OnCodePostalChanged from their setters so those two
 * events fire the same way.
 */
using System;
using Commons;

namespace ZENBELIO.Data.Coordonnees.Adresses
{
	public abstract class TypedAdresseBase : IAdresse, ICloneable
	{
		#region IAdresse Membres

		#region Champs privés

		private string _AdresseLigne1;
		private string _AdresseLigne2;
		private string _Ville;
		private string _Pays;

		#endregion

		#region Propriétés

		public string AdresseLigne1
		{
			get
			{
				return _AdresseLigne1;
			}
			set
			{
				this._AdresseLigne1 = value;
				this.AdresseLigne1Changed.Raise(this);
			}
		}

		public string AdresseLigne2
		{
			get
			{
				return _AdresseLigne2;
			}
			set
			{
				this._AdresseLigne2 = value;
				this.AdresseLigne2Changed.Raise(this);
			}
		}

		public string Ville
		{
			get
			{
				return _Ville;
			}
			set
			{
				this._Ville = value;
				this.VilleChanged.Raise(this);
			}
		}

		public string Pays
		{
			get
			{
				return _Pays;
			}
			set
			{
				this._Pays = value;
				this.PaysChanged.Raise(this);
			}
		}

		#endregion

		#region Évènements

		public event EventHandler AdresseLigne1Changed;
		public event EventHandler AdresseLigne2Changed;
		public event EventHandler VilleChanged;
		public event EventHandler RegionChanged;
		public event EventHandler PaysChanged;
		public event EventHandler CodePostalChanged;

		#endregion

		public abstract object Clone();

		public abstract AdresseType AdresseType{get;}
		public abstract string Region{get;set;}

		protected void OnRegionChanged()
		{
			this.RegionChanged.Raise(this);
		}

		public abstract string CodePostal{get;set;}

		protected void OnCodePostalChanged()
		{
			this.CodePostalChanged.Raise(this);
		}

		#endregion

		
		/// <summary>
		/// Region and CodePostal are left to the derived class; the four string fields start empty
		/// rather than null.
		/// </summary>
		public TypedAdresseBase()
		{
			this._AdresseLigne1 = this._AdresseLigne2 = this._Ville = this._Pays = string.Empty;
		}

		/// <summary>
		/// Assigns fields directly, so no event fires, and subscribers on the source are not
		/// carried over; derived copy constructors handle Region and CodePostal.
		/// </summary>
		public TypedAdresseBase(TypedAdresseBase _tocopy)
		{
			this._AdresseLigne1 = _tocopy.AdresseLigne1;
			this._AdresseLigne2 = _tocopy.AdresseLigne2;
			this._Ville = _tocopy._Ville;
			this._Pays = _tocopy._Pays;
		}


	}
}
