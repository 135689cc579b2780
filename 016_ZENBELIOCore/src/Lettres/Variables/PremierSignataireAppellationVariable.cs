/*
 * Gives the full appellation of the document's first signatory, as found by the base class, and
 * refreshes when any owner's appellation changes.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Lettres.Variables
{
	public sealed class PremierSignataireAppellationVariable : PremierSignataireVariableBase
	{
		public PremierSignataireAppellationVariable(IEntrepriseClientManager entrepriseClientManager)
			: base(entrepriseClientManager)
		{
		}

		#region Private Methods

		protected override void RegisterEventsProprietaire(IPersonne personne)
		{
			personne.AppellationChanged += OnTextChanged;
		}

		protected override void UnregisterEventsProprietaire(IPersonne personne)
		{
			personne.AppellationChanged -= OnTextChanged;
		}

		#endregion

		#region IVariable Implementation

		public override string GetText(Document document)
		{
			var premierProprietaire = GetPremierSignataire(document);
			if (premierProprietaire == null) return string.Empty;

			// A signatory without an appellation falls back to the default male form; no signatory
			// at all gives an empty string.
			if (premierProprietaire.Appellation != null)
				return premierProprietaire.Appellation.Complet;

			return Appellation.DefaultMale.Complet;
		}

		#endregion
	}
}
