using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Core.Lettres.Variables.Identification
{
    /// <summary>
    /// Postal code of the client company's address.
    /// </summary>
    public sealed class IdentificationCodePostalVariable : EntrepriseClientVariableBase
    {
        public IdentificationCodePostalVariable(IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
        {
        }

        /// <summary> Méthode utilisée pour déviter les fuites mémoire. </summary>
        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.InformationContact.Adresse.CodePostalChanged -= OnTextChanged;
        }

        /// <summary> Méthode permettant de choisir à quels événements requis pour l'actualisation de la variable il faut s'abonner. </summary>
        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            // Refreshed whenever the address's postal code changes.
            entrepriseClient.InformationContact.Adresse.CodePostalChanged += OnTextChanged;
           
        }

        public override string GetText(Document document)
        {
            // Empty while no client company is loaded, so the letter shows no stale postal code.
            return EntrepriseClient == null ? string.Empty : EntrepriseClient.InformationContact.Adresse.CodePostal;
        }
    }
}
