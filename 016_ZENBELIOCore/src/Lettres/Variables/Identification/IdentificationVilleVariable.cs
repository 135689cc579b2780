using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Core.Lettres.Variables.Identification
{
    /// <summary>
    /// City of the client company's address, refreshed when that city changes.
    /// </summary>
    public class IdentificationVilleVariable: EntrepriseClientVariableBase
    {
        public IdentificationVilleVariable(IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
        {
        }

        /// <summary> Méthode utilisée pour déviter les fuites mémoire. </summary>
        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.InformationContact.Adresse.VilleChanged -= OnTextChanged;
        }

        /// <summary> Méthode permettant de choisir à quels événements requis pour l'actualisation de la variable il faut s'abonner. </summary>
        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            // Only the city is watched since the text depends on nothing else.
            entrepriseClient.InformationContact.Adresse.VilleChanged += OnTextChanged;
           
        }

        public override string GetText(Document document)
        {
            // Empty while no client company is loaded, so the letter shows no stale city name.
            return EntrepriseClient == null ? string.Empty : EntrepriseClient.InformationContact.Adresse.Ville;
        }
    }
}
