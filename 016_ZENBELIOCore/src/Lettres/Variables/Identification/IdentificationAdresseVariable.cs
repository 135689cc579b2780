/*
 * Supplies the client's street address as its two address lines joined by a space.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Core.Lettres.Variables.Identification
{
    public sealed class IdentificationAdresseVariable : EntrepriseClientVariableBase
    {
        public IdentificationAdresseVariable(IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
        {
        }

        /// <summary> Méthode utilisée pour déviter les fuites mémoire. </summary>
        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            // Both line events are detached, matching the two subscriptions made in Register.
            entrepriseClient.InformationContact.Adresse.AdresseLigne1Changed -= OnTextChanged;
            entrepriseClient.InformationContact.Adresse.AdresseLigne2Changed -= OnTextChanged;
        }

        /// <summary> Méthode permettant de choisir à quels événements requis pour l'actualisation de la variable il faut s'abonner. </summary>
        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            // Both lines appear in the text, so a change to either one must raise a text change.
            entrepriseClient.InformationContact.Adresse.AdresseLigne1Changed += OnTextChanged;
            entrepriseClient.InformationContact.Adresse.AdresseLigne2Changed += OnTextChanged;
        }

        public override string GetText(Document document)
        {
            // A single space always separates the two lines. When the second line is empty, the
            // result ends with that space; for example, "12 rue X" followed by "" gives "12 rue X
            // ".
            return EntrepriseClient == null ? string.Empty : EntrepriseClient.InformationContact.Adresse.AdresseLigne1 + " " + EntrepriseClient.InformationContact.Adresse.AdresseLigne2;
        }
    }
}
