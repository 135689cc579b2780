/*
 * Gives letters the client's actual production date, written in full, and raises TextChanged
 * whenever that date or the manager's current company changes, so that letters showing it can
 * refresh.
 */
using ZENBELIO.Core.Lettres.Variables;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Documents;
using System;

namespace ZENBELIO.Lettres.Variables
{
    /// <summary>
    /// Date the client's statements were actually produced, written in full; refreshed when that
    /// date changes.
    /// </summary>
    public sealed class DateReelleProductionVariable : EntrepriseClientVariableBase
    {
        public DateReelleProductionVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        { }

        /// <summary>
        /// The base class calls this on the old company before it moves to a new one, so that date
        /// changes on a company no longer loaded stop refreshing the letter.
        /// </summary>
        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.SignatureDateReelleProductionChanged -= OnTextChanged;
        }

        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.SignatureDateReelleProductionChanged += OnTextChanged;
        }

        public override string GetText(Document document)
        {
            // With no company loaded the variable prints nothing rather than a date.
            return EntrepriseClient == null ? String.Empty : ToLongDateStringOrdinal(EntrepriseClient.SignatureDateReelleProduction);
        }
    }
}
