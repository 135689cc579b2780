/*
 * Gives the French wording for the equity heading that matches the client's legal entity, and
 * refreshes when that legal entity changes.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Lettres.Variables;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Lettres.Variables
{
    public class TitreAvoirVariable : EntrepriseClientVariableBase
    {
        public TitreAvoirVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
        }

        #region Private Methods

        /// <summary>
        /// The legal entity event is routed straight to the text-changed notification, since the
        /// legal entity is the only input of GetText.
        /// </summary>
        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.EntiteJuridiqueChanged += OnTextChanged;
        }

        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.EntiteJuridiqueChanged -= OnTextChanged;
        }

        #endregion

        #region IVariable Implementation

        public override string GetText(Document document)
        {
            // Each owner kind gets its own phrase: Societe_Capital_Action gives "du capital des
            // actionnaires", while Societe_Nom_Collectif and Societe_Participation share "du
            // capital des associés".
            if (EntrepriseClient != null)
            {
                switch (EntrepriseClient.EntiteJuridique)
                {
                    case EntiteJuridique.Particulier_En_Affaires:
                        return "du capital du propriétaire";

                    case EntiteJuridique.Co_Exploitation:
                        return "du capital des copropriétaires";


                    case EntiteJuridique.Societe_Nom_Collectif:
                    case EntiteJuridique.Societe_Participation:
                        return "du capital des associés";

                    case EntiteJuridique.Societe_Capital_Action:
                        return "du capital des actionnaires";

                    case EntiteJuridique.Succession:
                        return "du capital des héritiers";

                    case EntiteJuridique.Fiducie:
                        return "du capital des fiduciaires";

                    // OSBL is the one case worded around net assets instead of capital.
                    case EntiteJuridique.OSBL:
                        return "de l'évolution des actifs nets";
                }
            }

            // No client, or a legal entity not listed above, yields an empty string.
            return string.Empty;
        }

        #endregion
    }
}
