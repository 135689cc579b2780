using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Core.Lettres.Variables.Identification
{
    /// <summary>
    /// Province of the client company's address, taken from its Region field.
    /// </summary>
    public sealed class IdentificationProvinceVariable : EntrepriseClientVariableBase
    {
        public IdentificationProvinceVariable(IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
        {
        }

        /// <summary> Méthode utilisée pour déviter les fuites mémoire. </summary>
        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.InformationContact.Adresse.RegionChanged -= OnTextChanged;
        }

        /// <summary> Méthode permettant de choisir à quels événements requis pour l'actualisation de la variable il faut s'abonner. </summary>
        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            // Refreshed whenever the address's region changes on the client company.
            entrepriseClient.InformationContact.Adresse.RegionChanged += OnTextChanged;
          
        }

        public override string GetText(Document document)
        {
            // Empty while no client company is loaded, so the letter shows no stale province.
            return EntrepriseClient == null ? string.Empty : EntrepriseClient.InformationContact.Adresse.Region;
        }
    }
}
