using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Core.Lettres.Variables.Identification
{
    /// <summary>
    /// Long ordinal date on which the annual resolutions are signed.
    /// </summary>
    public sealed class DateSignatureResolutionsVariable : EntrepriseClientVariableBase
    {
        public DateSignatureResolutionsVariable(IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
        {
        }

        /// <summary> Méthode utilisée pour déviter les fuites mémoire. </summary>
        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.SignatureResolutionsAnnuellesChanged -= OnTextChanged;
        }

        /// <summary> Méthode permettant de choisir à quels événements requis pour l'actualisation de la variable il faut s'abonner. </summary>
        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            // Refreshed whenever the annual resolutions' signing date changes on the client
            // company.
            entrepriseClient.SignatureResolutionsAnnuellesChanged += OnTextChanged;
           
        }

        public override string GetText(Document document)
        {
            // Empty while no client company is loaded, so no default date appears in the letter.
            return EntrepriseClient == null ? string.Empty : ToLongDateStringOrdinal(EntrepriseClient.SignatureResolutionsAnnuelles);
        }
    }
}
