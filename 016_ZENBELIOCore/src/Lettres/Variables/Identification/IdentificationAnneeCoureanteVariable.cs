using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Core.Lettres.Variables.Identification
{
    /// <summary>
    /// Calendar year in which the current fiscal period ends.
    /// </summary>
    public sealed class IdentificationAnneeCoureanteVariable : EntrepriseClientVariableBase
    {
        public IdentificationAnneeCoureanteVariable(IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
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
            // The year is taken from the period end, so only that end's change refreshes the text.
            entrepriseClient.Periodes.Courant.FinChanged += OnTextChanged;
           
        }

        public override string GetText(Document document)
        {
            // A period ending 31 March 2011 gives "2011", even if most of it fell in 2010.
            return EntrepriseClient == null ? string.Empty : EntrepriseClient.Periodes.Courant.Fin.Year.ToString();
        }
    }
}
