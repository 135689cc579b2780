/*
 * Letter variable that renders the start date of the client company's current period through
 * ToLongDateStringOrdinal, or an empty string when there is no client. It overrides the base
 * class's client hooks to attach OnTextChanged to the current period's DebutChanged event and
 * detach it again, so a change of that date is passed on as a text change.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Core.Lettres.Variables;
using ZENBELIO.Documents;
using System;

namespace ZENBELIO.Lettres.Variables
{
    public sealed class IdentificationDateDebutCourantVariable
        : EntrepriseClientVariableBase
    {
        public IdentificationDateDebutCourantVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        { }

        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.Periodes.Courant.DebutChanged -= OnTextChanged;
        }

        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.Periodes.Courant.DebutChanged += OnTextChanged;
        }

        public override string GetText(Document document)
        {
            if (EntrepriseClient == null)
                return String.Empty;

            return ToLongDateStringOrdinal(EntrepriseClient.Periodes.Courant.Debut);
        }
    }
}
