/*
 * Gives the functions text of the document's first signatory through
 * AdministrateurFonctionsProvider when that person is an IActionnaire. Each IActionnaire owner's
 * FonctionsChanged event refreshes the text.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;
namespace ZENBELIO.Core.Lettres.Variables
{
	public class PremierSignataireFonctionVariable : PremierSignataireVariableBase
	{
		#region Fields

		private readonly AdministrateurFonctionsProvider administrateurFonctionsProvider;

		#endregion

        #region Constructors

        public PremierSignataireFonctionVariable(AdministrateurFonctionsProvider administrateurFonctionsProvider,
			IEntrepriseClientManager entrepriseClientManager)
			: base(entrepriseClientManager)
		{
			this.administrateurFonctionsProvider = administrateurFonctionsProvider;
		}

        #endregion

        #region Private Methods

        /// <summary>
        /// Only IActionnaire owners expose FonctionsChanged, so other owners get no hook here.
        /// </summary>
        protected override void RegisterEventsProprietaire(IPersonne personne)
		{
			var administrateur = personne as IActionnaire;
			if (administrateur != null)
				administrateur.FonctionsChanged += OnTextChanged;
		}

		protected override void UnregisterEventsProprietaire(IPersonne personne)
		{
			var administrateur = personne as IActionnaire;
			if (administrateur != null)
				administrateur.FonctionsChanged -= OnTextChanged;
		}

		#endregion

		#region IVariable Implementation

		public override string GetText(Document document)
		{
			// If the first signatory is not an IActionnaire, the result is empty even when a later
			// signatory is one.
			var premierProprietaire = GetPremierSignataire(document) as IActionnaire;
			if (premierProprietaire == null) return string.Empty;

			return administrateurFonctionsProvider.GetString(premierProprietaire);
        }

        #endregion
    }
}
