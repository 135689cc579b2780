using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Data.Personnes
{
	/// <summary>
	/// Cette classe permet de récupérer et affecter les fonctions aux administrateurs.
	/// </summary>
	public class AdministrateurFonctionsProvider
	{
		/// <summary>
		/// Obtient tous les noms des fonctions au masculin.
		/// </summary>
		public IEnumerable<string> MaleNames => maleNames.Values;

		/// <summary>
		/// Obtient tous les noms des fonctions au féminin.
		/// </summary>
		public IEnumerable<string> FemaleNames => femaleNames.Values;

		/// <summary>
		/// Dictionnaire des noms des fonctions au masculin.
		/// </summary>
		private readonly Dictionary<AdministrateurFonctions, string> maleNames;

		/// <summary>
		/// Dictionnaire des noms des fonctions au féminin.
		/// </summary>
		private readonly Dictionary<AdministrateurFonctions, string> femaleNames;

		/// <summary>
		/// Crée une instance de la classe.
		/// </summary>
		public AdministrateurFonctionsProvider()
		{
			// Both dictionaries must hold the same keys; GetName indexes femaleNames with a key
			// taken from maleNames and throws KeyNotFoundException if one is missing.
			maleNames = new Dictionary<AdministrateurFonctions, string>
				{
					{AdministrateurFonctions.Administrateur, "Administrateur"},
					{AdministrateurFonctions.Aucune, "Aucune"},
					{AdministrateurFonctions.Autre, "Autre"},
					{AdministrateurFonctions.President, "Président"},
					{AdministrateurFonctions.Secretaire, "Secrétaire"},
					{AdministrateurFonctions.Tresorier, "Trésorier"},
					{AdministrateurFonctions.VicePresident, "Vice-président"}
				};

			femaleNames = new Dictionary<AdministrateurFonctions, string>
				{
					{AdministrateurFonctions.Administrateur, "Administratrice"},
					{AdministrateurFonctions.Aucune, "Aucune"},
					{AdministrateurFonctions.Autre, "Autre"},
					{AdministrateurFonctions.President, "Présidente"},
					{AdministrateurFonctions.Secretaire, "Secrétaire"},
					{AdministrateurFonctions.Tresorier, "Trésorière"},
					{AdministrateurFonctions.VicePresident, "Vice-présidente"}
				};
		}

		/// <summary>
		/// Permet de savoir si un flag fait partie du masque ou non.
		/// </summary>
		/// <param name="mask">Masque où on va chercher le flag.</param>
		/// <param name="flag">Flag à vérifier dans le masque.</param>
		public bool HasFlag(AdministrateurFonctions mask, AdministrateurFonctions flag) => (mask & flag) == flag;

		/// <summary>
		/// Obtient une chaine de caractères représentant les fonctions d'un administrateur.
		/// </summary>
		/// <param name="administrateur">Administrateur à utiliser.</param>
		public string GetString(IAdministrateur administrateur)
		{
			var result = string.Empty;
			var fonctions = administrateur.Fonctions;
			// A null Appellation falls back to the masculine names.
			var female = administrateur.Appellation is not null && administrateur.Appellation.Feminin;

			if (fonctions == AdministrateurFonctions.Aucune)
			{
				return string.Empty;
			}

			// Names come out in maleNames insertion order, not flag order, so reordering the
			// dictionary changes the text.
			foreach (var kvp in maleNames)
			{
				// Aucune is skipped because, if its value is zero, HasFlag would match it for
				// every mask.
				if (kvp.Key == AdministrateurFonctions.Aucune)
				{
					continue;
				}
				
				if (HasFlag(fonctions, kvp.Key))
				{
					result += GetName(kvp.Key, female) + ", ";
				}
			}
			
			if (result.EndsWith(", "))
			{
				result = result.Remove(result.LastIndexOf(", "));
			}

			// The last separator becomes " et ", for example "Président, Secrétaire, Trésorier"
			// gives "Président, Secrétaire et Trésorier".
			if (result.Contains(", "))
			{
				// " et " is inserted before the last ", ", and then those two characters, now
				// shifted past the insert, are the last ", " that gets removed.
				result = result.Insert(result.LastIndexOf(", "), " et ");
				result = result.Remove(result.LastIndexOf(", "), 2);
			}
			return result;
		}

		/// <summary>
		/// Obtient le nom associé à une fonction.
		/// </summary>
		/// <param name="flag">Fonction à utiliser.</param>
		/// <param name="female">Sexe réel de l'administrateur.</param>
		private string GetName(AdministrateurFonctions flag, bool female)
		{
			if (!female)
			{
				return maleNames[flag];
			}
			return femaleNames[flag];
		}

		/// <summary>
		/// Obtient la valeur représentée par un nom.
		/// </summary>
		/// <param name="name">Nom à utiliser</param>
		public AdministrateurFonctions GetValue(string name)
		{
			// Only masculine names are matched, so a feminine name such as "Présidente" returns
			// Aucune.
			foreach (var kvp in maleNames)
			{
				if (maleNames[kvp.Key] == name)
				{
					return kvp.Key;
				}
			}

			// An unknown name gives Aucune rather than throwing.
			return AdministrateurFonctions.Aucune;
		}

		/// <summary>
		/// Active un flag dans un masque.
		/// </summary>
		/// <param name="mask">Masque à utiliser.</param>
		/// <param name="flag">Flag à activer.</param>
		public AdministrateurFonctions SetFlagOn(AdministrateurFonctions mask, AdministrateurFonctions flag)
		{
			mask |= flag;
			return mask;
		}

		/// <summary>
		/// Desactive un flag dans un masque.
		/// </summary>
		/// <param name="mask">Masque à utiliser.</param>
		/// <param name="flag">Flag à desactiver.</param>
		public AdministrateurFonctions SetFlagOff(AdministrateurFonctions mask, AdministrateurFonctions flag)
		{
			// Clearing a flag that is not set leaves the mask unchanged.
			mask &= ~flag;
			return mask;
		}
	}
}
