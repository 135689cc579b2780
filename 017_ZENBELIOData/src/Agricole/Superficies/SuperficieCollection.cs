/*
 * Keeps exactly one Superficie per SuperficieType, created up front by the constructor. The
 * indexer always resolves a declared type, and enumeration gives one area per type. Callers change
 * Description and Quantite on the shared entries.
 */
using System;
using System.Collections.Generic;

namespace ZENBELIO.Data.Agricole.Superficies
{
	public enum SuperficieType
	{
		Culture,
		Friche,
		Boise,
		Location,
		Autres,
	}

	public class SuperficieCollection : IEnumerable<Superficie>
	{
		/// <summary>
		/// Nombre de SuperficiesType
		/// </summary>
		private static readonly int _SuperficieCount = Enum.GetNames(typeof(SuperficieType)).Length;

		#region Data

		private Dictionary<SuperficieType, Superficie> _Items;
		#endregion

		/// <summary>
		/// Read-only. A value outside the enum throws KeyNotFoundException.
		/// </summary>
		public Superficie this[SuperficieType _type] { get { return _Items[_type]; } }

		#region IEnumerable<Superficie> Members

		public IEnumerator<Superficie> GetEnumerator()
		{
			return _Items.Values.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _Items.Values.GetEnumerator();
		}

		#endregion

		public SuperficieCollection()
		{
			_Items = new Dictionary<SuperficieType,Superficie>();
			//peupler le dictionnaire
			for(int i=0;i<_SuperficieCount;i++)
			{
				// This relies on consecutive members from 0. With 5 names, i covers Culture (0)
				// through Autres (4).
				_Items.Add((SuperficieType)i, new Superficie((SuperficieType)i));
			}
		}

	}
}
