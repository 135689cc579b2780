using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Core.Lettres.Variables.Identification
{
    /// <summary>
    /// Long ordinal date on which the previous fiscal period ended.
    /// </summary>
    internal class IdentificationDateFinPrecedentVariable : EntrepriseClientVariableBase
    {
        public IdentificationDateFinPrecedentVariable(IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
        {
        }

        /// <summary> Méthode utilisée pour déviter les fuites mémoire. </summary>
        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.Periodes.Precedent.FinChanged -= OnTextChanged;
        }

        /// <summary> Méthode permettant de choisir à quels événements requis pour l'actualisation de la variable il faut s'abonner. </summary>
        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            // Watches the previous period's end, separate from the current period's events.
            entrepriseClient.Periodes.Precedent.FinChanged += OnTextChanged;
           
        }

        public override string GetText(Document document)
        {
            // Empty while no client company is loaded, so no end date from another company
            // remains.
            return EntrepriseClient == null ? string.Empty : ToLongDateStringOrdinal(EntrepriseClient.Periodes.Precedent.Fin);
        }
    }
}
