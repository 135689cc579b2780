using System.Collections.Generic;

namespace ZENBELIO.Data.Agricole.UnitesProductives
{    
    /// <summary>
    /// Fournit les unité productives de l'application.
    /// </summary>
    public interface IUniteProductiveProvider
    {
        /// <summary>
		/// Obtient la liste des UnitésProductives disponibles.
		/// </summary>
		/// <value>L'ensemble des unités productives</value>
		IEnumerable<UniteProductive> Items { get;}

        /// <summary>
		/// Obtient une UniteProductive à partir de son identifiant.
		/// </summary>
		/// <returns>L'unité productive voulue</returns>
		UniteProductive Get(int id);
    }
}
