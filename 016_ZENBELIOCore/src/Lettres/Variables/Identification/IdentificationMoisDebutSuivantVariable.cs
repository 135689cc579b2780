using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Core.Lettres.Variables.Identification
{
    /// <summary>
    /// Month and year following the end of the current fiscal period.
    /// </summary>
    internal class IdentificationMoisDebutSuivantVariable :EntrepriseClientVariableBase
    {
        public IdentificationMoisDebutSuivantVariable(IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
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
            // Only the current period's end is watched, since the text depends on nothing else.
            entrepriseClient.Periodes.Courant.FinChanged += OnTextChanged;
           
        }

        public override string GetText(Document document)
        {
            if (EntrepriseClient != null)
            {
                // AddMonths keeps the day in range, e.g. an end of 31 August 2010 gives 30
                // September 2010, printed as "septembre 2010" in a French culture.
                var dateSuivant = EntrepriseClient.Periodes.Courant.Fin.AddMonths(1);
                return $"{dateSuivant:MMMM} {dateSuivant:yyyy}";    //ex: septembre 2010
            }
            return string.Empty;
        }
    }
}
