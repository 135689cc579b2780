using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;


namespace ZENBELIO.Core.Lettres.Variables.Identification
{
    /// <summary>
    /// Long ordinal date one year after the current period's end.
    /// </summary>
    public sealed class IdentificationDateFinSuivantVariable : EntrepriseClientVariableBase
    {
        public IdentificationDateFinSuivantVariable(IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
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
            // The derived date follows the current period's end, so its change is the only
            // trigger.
            entrepriseClient.Periodes.Courant.FinChanged += OnTextChanged;
           
        }

        public override string GetText(Document document)
        {
            // AddYears on 29 February gives 28 February of the next year when that year is not
            // leap.
            return EntrepriseClient == null ? string.Empty : ToLongDateStringOrdinal(EntrepriseClient.Periodes.Courant.Fin.AddYears(1));
        }
    }
}
