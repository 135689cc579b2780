/*
 * Gives the short noun for the client ("la société", "la fiducie" and so on) from its legal-entity
 * type and refreshes it when that type changes.
 */
using System;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;

namespace ZENBELIO.Core.Lettres.Variables
{
    public class AppellationEntrepriseVariable : EntrepriseClientVariableBase
    {
        public AppellationEntrepriseVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {

        }

        /// <summary>
        /// OnTextChanged is attached directly because the text depends on the entity type alone.
        /// </summary>
        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.EntiteJuridiqueChanged += OnTextChanged;
        }

        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.EntiteJuridiqueChanged -= OnTextChanged;
        }

        /// <summary>
        /// Any entity type not listed falls to "l'entreprise"; the empty string is returned only
        /// when there is no client.
        /// </summary>
        public override string GetText(Document document)
        {
            if (EntrepriseClient != null)
            {
                switch (EntrepriseClient.EntiteJuridique)
                {
                    case EntiteJuridique.Societe_Capital_Action:
                        return "la société";
                    case EntiteJuridique.Succession:
                        return "l'exécuteur";
                    case EntiteJuridique.Fiducie:
                        return "la fiducie";
                    default:
                        return "l'entreprise";
                }
            }
            return String.Empty;
        }
    }
}
