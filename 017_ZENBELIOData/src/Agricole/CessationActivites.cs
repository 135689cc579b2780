using System;

namespace ZENBELIO.Data.Agricole
{
	/// <summary>
	/// Représente les informations pour une cessation d'activités agricoles.
	/// </summary>
	public class CessationActivites
	{
        /// <summary>
        /// Obtient ou définit une valeur qui indique si le client peut bénéficier pour l'année en cours du remboursement partiel ou total des taxes sur les intrants.
        /// </summary>
		public bool Enabled { get; set; }

        /// <summary>
        /// Obtient ou définit la date à laquelle le quitus fiscal est émit.
        /// </summary>
		public DateTime Date { get; set; }
	}
}
