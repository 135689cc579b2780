using System;
using System.Collections.Generic;
using System.Linq;
using Commons;

namespace ZENBELIO.Data
{
	/// <summary>
	/// Dictionnaire des noms affichés pour les valeurs d'une énumération; les sous-classes
	/// déclarent les noms avec SetName.
	/// </summary>
	public class EnumDisplayNameProvider<T> : IEnumDisplayNameProvider<T>
	{
		private readonly Dictionary<T, string> _Names = new Dictionary<T, string>();

		public EnumDisplayNameProvider(T _Default)
		{
			Default = _Default;
		}

		public T Default { get; set; }

		/// <summary>
		/// Les noms, dans l'ordre où ils ont été déclarés.
		/// </summary>
		public IEnumerable<string> Names
		{
			get { return _Names.Values.ToList(); }
		}

		public IEnumerable<T> Values
		{
			get { return _Names.Keys.ToList(); }
		}

		public void SetName(T _Value, string _Name)
		{
			_Names[_Value] = _Name;
			ProviderNamesChanged.Raise(this, new EnumDisplayNameEventArgs<T>(_Value, _Name));
		}

		/// <summary>
		/// Un nom inconnu donne la valeur par défaut.
		/// </summary>
		public T GetValue(string _Name)
		{
			foreach (var pair in _Names)
			{
				if (pair.Value == _Name)
					return pair.Key;
			}
			return Default;
		}

		/// <summary>
		/// Une valeur sans nom déclaré donne son nom dans l'énumération.
		/// </summary>
		public string GetName(T _Value)
		{
			string name;
			if (_Names.TryGetValue(_Value, out name))
				return name;
			return _Value.ToString();
		}

		public event EventHandler<EnumDisplayNameEventArgs<T>> ProviderNamesChanged;
	}

	/// <summary>
	/// La valeur dont le nom a changé et son nouveau nom.
	/// </summary>
	public class EnumDisplayNameEventArgs<T> : EventArgs
	{
		public T Value { get; private set; }

		public string Name { get; private set; }

		public EnumDisplayNameEventArgs(T _Value, string _Name)
		{
			Value = _Value;
			Name = _Name;
		}
	}
}
