using System;
using System.Collections.Generic;

namespace ZENBELIO.Data
{
	/// <summary>
	/// Permet de convertir des énumérateurs en chaîne et vice-versa
	/// selon un 'dictionnaire' d'équivalence.
	/// </summary>
	public interface IEnumDisplayNameProvider<T>
	{
		/// <summary>
		/// Obtient ou définit la valeur par défaut pour cette instance.
		/// </summary>
		T Default { get;set;}

		/// <summary>
		/// Obtient les noms pour chaque valeur déclarée.
		/// </summary>
		IEnumerable<string> Names { get; }

		/// <summary>
		/// Obtient les valeurs déclarées.
		/// </summary>
		IEnumerable<T> Values { get;}

		/// <summary>
		/// Change le nom selon la valeur spécifiée.
		/// </summary>
		/// <param name="_Value">La valeur cible</param>
		/// <param name="_Name">Le nouveau nom</param>
		void SetName(T _Value, string _Name);

		/// <summary>
		/// Obtient la valeur associée au nom spécifié.
		/// </summary>
		/// <returns>La valeur associé au nom</returns>
		T GetValue(string _Name);

		/// <summary>
		/// Obtient le nom associé à la valeur spécifiée.
		/// </summary>
		/// <returns>Le nom associé à la valeur</returns>
		string GetName(T _Value);

		/// <summary>
		/// Survient lorsque les noms du dictionnaire changent.
		/// </summary>
		event EventHandler<EnumDisplayNameEventArgs<T>> ProviderNamesChanged;
    }
}
