using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Core.Lettres.Variables.Identification
{
    /// <summary>
    /// Month and year of the end of the current fiscal period.
    /// </summary>
    public sealed class IdentificationMoisFinCourantVariable : EntrepriseClientVariableBase
    {
        public IdentificationMoisFinCourantVariable(IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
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
            // The text changes only when the current period's end changes.
            entrepriseClient.Periodes.Courant.FinChanged += OnTextChanged;
           
        }

        public override string GetText(Document document)
        {
            if (EntrepriseClient != null)
            {
                var moisFin = EntrepriseClient.Periodes.Courant.Fin;
                // Month name follows the current culture, e.g. 30 September 2010 gives "septembre
                // 2010" in French.
                return $"{moisFin:MMMM} {moisFin:yyyy}";    //ex: septembre 2010
            }
            return string.Empty;
        }
    }
}
