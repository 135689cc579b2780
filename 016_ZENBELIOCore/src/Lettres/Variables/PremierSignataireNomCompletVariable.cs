/*
 * Gives the first signatory's PrenomNom for a document, or an empty string when there is none.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Lettres.Variables
{
    public class PremierSignataireNomCompletVariable : PremierSignataireVariableBase
    {
		public PremierSignataireNomCompletVariable(IEntrepriseClientManager entrepriseClientManager)
			: base(entrepriseClientManager)
		{
		}

		#region Private Methods

		/// <summary>
		/// Both the first and the last name feed PrenomNom, so a change to either raises the
		/// text-changed notification. Every owner is hooked by the base class, not only the current
		/// first signatory.
		/// </summary>
		protected override void RegisterEventsProprietaire(IPersonne personne)
		{
			personne.NomChanged += OnTextChanged;
			personne.PrenomChanged += OnTextChanged;

		}

		protected override void UnregisterEventsProprietaire(IPersonne personne)
		{
			personne.NomChanged -= OnTextChanged;
			personne.PrenomChanged -= OnTextChanged;
		}
		#endregion

		#region IVariable Implementation

		public override string GetText(Document document)
		{
			var premierProprietaire = GetPremierSignataire(document);
			if (premierProprietaire == null) return string.Empty;
			return premierProprietaire.PrenomNom;
		}

		#endregion
    }
}
