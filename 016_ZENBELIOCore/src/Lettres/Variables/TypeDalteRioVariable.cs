/*
 * Gives the plural French adjective for the client mandate's TypeDalteRio, with a leading space so
 * it can follow a word directly, and refreshes when the mandate's type changes.
 */
using System;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Lettres.Variables;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Lettres.Variables
{
	class TypeDalteRioVariable : EntrepriseClientVariableBase
	{
		public TypeDalteRioVariable(IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
		{
		}

		/// <summary>
		/// Hooks the client's mandate, so the text follows that mandate's TypeDalteRioChanged
		/// event.
		/// </summary>
		protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
		{
			EntrepriseClient.Mandat.TypeDalteRioChanged += Mandat_TypeDalteRioChanged;
		}

		void Mandat_TypeDalteRioChanged(object sender, EventArgs e)
		{
			OnTextChanged(this, EventArgs.Empty);
		}

		protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
		{
			EntrepriseClient.Mandat.TypeDalteRioChanged -= Mandat_TypeDalteRioChanged;
		}

		public override string GetText(Document document)
		{
			if (EntrepriseClient == null) return string.Empty;

			// For example, Interimaires yields " intérimaires"; any value not listed yields an
			// empty string.
			switch (EntrepriseClient.Mandat.TypeDalteRio)
			{
				case TypeDalteRio.Consolides:
					return " consolidés";

				case TypeDalteRio.NonConsolides:
                    return " non consolidés";

				case TypeDalteRio.Cumules:
					return " cumulés";

				case TypeDalteRio.Amendes:
					return " amendés";

				case TypeDalteRio.Interimaires:
                    return " intérimaires";

				default:
					return string.Empty;
			}

		}
	}
}
