using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Core.Lettres.Variables.Identification
{
    /// <summary>
    /// Long ordinal date on which the previous fiscal period began.
    /// </summary>
    internal class IdentificationDateDebutPrecedentVariable :EntrepriseClientVariableBase
    {
        public IdentificationDateDebutPrecedentVariable(IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
        {
        }

        /// <summary> Méthode utilisée pour déviter les fuites mémoire. </summary>
        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.Periodes.Precedent.DebutChanged -= OnTextChanged;
        }

        /// <summary> Méthode permettant de choisir à quels événements requis pour l'actualisation de la variable il faut s'abonner. </summary>
        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            // Watches the previous period's start, not the current period's dates.
            entrepriseClient.Periodes.Precedent.DebutChanged += OnTextChanged;
           
        }

        public override string GetText(Document document)
        {
            // Empty while no client company is loaded, so no date from another company can remain.
            return EntrepriseClient == null ? string.Empty : ToLongDateStringOrdinal(EntrepriseClient.Periodes.Precedent.Debut);
        }
    }
}
