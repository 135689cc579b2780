using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Core.Lettres.Variables.Identification
{
    /// <summary>
    /// Long ordinal date on which the current fiscal period ends.
    /// </summary>
    public sealed class IdentificationDateFinCourantVariable : EntrepriseClientVariableBase
    {
        public IdentificationDateFinCourantVariable(IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
        {
        }

        /// <summary> Méthode utilisée pour déviter les fuites mémoire. </summary>
        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.Periodes.Courant.FinChanged -= OnTextChanged;
        }

        /// <summary> Méthode permettant de choisir à quels événements requis pour l'actualisation de la variable il faut s'abonner. </summary>
        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
           // Refreshed whenever the current period's end date changes on the client company.
           entrepriseClient.Periodes.Courant.FinChanged += OnTextChanged;
        }

        public override string GetText(Document document)
        {
            // Empty while no client company is loaded, so no stale end date appears.
            return EntrepriseClient == null ? string.Empty : ToLongDateStringOrdinal(EntrepriseClient.Periodes.Courant.Fin);
        }
    }
}
