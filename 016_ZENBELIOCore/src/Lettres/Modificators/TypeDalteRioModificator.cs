/*
 * Gives the French adjective for the client mandate's TypeDalteRio, with a leading space so it can
 * follow a word directly, in plural form when the tag holds a boolean true. For example, "[true]"
 * with Cumules yields " cumulés" and "[false]" yields " cumulé".
 */
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Managers.Lettres;

namespace ZENBELIO.Core.Lettres.Modificators
{
	class TypeDalteRioModificator : IModificator
	{
		private readonly IEntrepriseClientManager entrepriseClientManager;

		public TypeDalteRioModificator(IEntrepriseClientManager entrepriseClientManager)
		{
			this.entrepriseClientManager = entrepriseClientManager;
		}

		#region IModificator Members

		public string ApplyModification(string text)
		{
			if (entrepriseClientManager.EntrepriseClient == null) return string.Empty;

			bool pluriel = false;
			// Brackets are stripped before parsing; TryParse ignores case and leaves false for
			// anything it cannot parse.
			bool.TryParse(text.Replace("[", string.Empty).Replace("]", string.Empty), out pluriel);
			
			string typeDalteRio = string.Empty;
			switch (entrepriseClientManager.EntrepriseClient.Mandat.TypeDalteRio)
			{
				case TypeDalteRio.Consolides:
					typeDalteRio = " consolidé";
					break;

                case TypeDalteRio.NonConsolides:
					typeDalteRio = " non consolidé";
					break;

				case TypeDalteRio.Cumules:
					typeDalteRio = " cumulé";
					break;

				case TypeDalteRio.Amendes:
					typeDalteRio = " amendé";
					break;

				case TypeDalteRio.Interimaires:
                    typeDalteRio = " intérimaire";
					break;

				default:
					typeDalteRio = string.Empty;
					break;
			}

			// An unknown type stays empty, so no lone "s" is returned.
			if (pluriel && !string.IsNullOrEmpty(typeDalteRio))
				typeDalteRio += "s";

			return typeDalteRio;
		}
		#endregion
	}
}
