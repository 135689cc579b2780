/*
 * Gives the family name of the document's first signatory, or an empty string when there is none,
 * and refreshes when any owner's name changes.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Lettres.Variables
{
	public class PremierSignataireNomVariable : PremierSignataireVariableBase
	{
		public PremierSignataireNomVariable(IEntrepriseClientManager entrepriseClientManager)
			: base(entrepriseClientManager)
		{
		}

		#region Private Methods

		/// <summary>
		/// Only NomChanged is hooked, since the first name is not part of the result.
		/// </summary>
		protected override void RegisterEventsProprietaire(IPersonne personne)
		{
			personne.NomChanged += OnTextChanged;
		}

		protected override void UnregisterEventsProprietaire(IPersonne personne)
		{
			personne.NomChanged -= OnTextChanged;
		}

		#endregion

		#region IVariable Implementation

		public override string GetText(Document document)
		{
			var premierProprietaire = GetPremierSignataire(document);
			if (premierProprietaire == null) return string.Empty;
			return premierProprietaire.Nom;
		}

		#endregion
	}
}
