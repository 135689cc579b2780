/*
 * Holds exactly one Contingent per ContingentType value, all built in the constructor. The indexer
 * therefore always finds an entry for a declared type, and enumeration yields one contingent per
 * type. Entries cannot be replaced, only edited in place.
 */
using System;
using System.Collections.Generic;

namespace ZENBELIO.Data.Agricole.Contingents
{
	public enum ContingentType
	{
		Lait,
		Oeuf,
		Volaille,
		Autres,
	}

	/// <summary>
	/// Collection de contingents.
	/// </summary>
	public class ContingentCollection : IEnumerable<Contingent>
	{
		/// <summary>
		/// Nombre de ContingentTypes
		/// </summary>
		private static readonly int _ContingentCount = Enum.GetNames(typeof(ContingentType)).Length;

		#region Data

		private Dictionary<ContingentType, Contingent> _Items;
		#endregion

		/// <summary>
		/// Read-only. A value outside the enum throws KeyNotFoundException.
		/// </summary>
		public Contingent this[ContingentType _type] { get { return _Items[_type]; } }

		#region IEnumerable<Contingent> Members

		public IEnumerator<Contingent> GetEnumerator()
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

		public ContingentCollection()
		{
			_Items = new Dictionary<ContingentType,Contingent>();
			//peupler le dictionnaire
			for(int i=0;i<_ContingentCount;i++)
			{
				// Casting the index assumes the members run consecutively from 0. With the 4
				// names, i goes 0..3, which gives Lait through Autres.
				_Items.Add((ContingentType)i, new Contingent((ContingentType)i));
			}
		}

	}
}
