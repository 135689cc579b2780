using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Core.Lettres.Variables.Identification
{
    /// <summary>
    /// Company name of the client as entered, used for example in the produced statements sentence.
    /// </summary>
    public sealed class IdentificationNomEntrepriseVariable : EntrepriseClientVariableBase
    {
        private const char Space = ' ';
        private const char InsecableSpace = '\u00a0'; 

        public IdentificationNomEntrepriseVariable(IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
        {
        }

        /// <summary> Méthode utilisée pour déviter les fuites mémoire. </summary>
        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.RaisonSocialeChanged -= OnTextChanged;
        }

        /// <summary> Méthode permettant de choisir à quels événements requis pour l'actualisation de la variable il faut s'abonner. </summary>
        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            // Refreshed whenever the company name changes on the client.
            entrepriseClient.RaisonSocialeChanged += OnTextChanged;
           
        }

        public override string GetText(Document document)
        {
            // Returned as is; uppercasing is applied by the template through ucase where needed.
            return EntrepriseClient == null ? string.Empty : EntrepriseClient.RaisonSociale;
        }
    }
}
