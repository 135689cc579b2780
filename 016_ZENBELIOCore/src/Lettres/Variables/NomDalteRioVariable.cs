/*
 * Picks the French wording for the kind of financial information from the Mandat's TypeRapport.
 * OnTextChanged is called whenever TypeRapportChanged fires on the EntrepriseClient's Mandat.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;

namespace ZENBELIO.Core.Lettres.Variables
{
    internal class NomDalteRioVariable : EntrepriseClientVariableBase
    {
        public NomDalteRioVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
        }

        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            EntrepriseClient.Mandat.TypeRapportChanged += Mandat_TypeRapportChanged;
        }

        private void Mandat_TypeRapportChanged(object sender, System.EventArgs e)
        {
            // Déclenche l'évènement
            OnTextChanged(this, System.EventArgs.Empty);
        }

        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            EntrepriseClient.Mandat.TypeRapportChanged -= Mandat_TypeRapportChanged;
        }

        public override string GetText(Document document)
        {
            // With no client attached, the text is empty and the Mandat is never read.
            if (EntrepriseClient == null)
                return string.Empty;

            // Compilation gives "informations financières". Every other TypeRapport value gives
            // "états financiers".
            if (EntrepriseClient.Mandat.TypeRapport == TypeRapport.Compilation)
                return "informations financières";
            else
                return "états financiers";
        }
    }
}
