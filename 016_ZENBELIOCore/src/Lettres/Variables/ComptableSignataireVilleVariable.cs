/*
 * Supplies the Ville of the ComptableSignataire's address and calls OnTextChanged when
 * VilleChanged fires. The base class attaches this handler to each newly assigned
 * ComptableSignataire and detaches it from the previous one.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;

namespace ZENBELIO.Core.Lettres.Variables
{
    public sealed class ComptableSignataireVilleVariable : ComptableSignataireVariableBase
    {
        public ComptableSignataireVilleVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
        }

        protected override void RegisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.InformationContact.Adresse.VilleChanged += OnTextChanged;
        }

        protected override void UnregisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.InformationContact.Adresse.VilleChanged -= OnTextChanged;
        }

        public override string GetText(Document document)
        {
            if (ComptableSignataire == null)
                return string.Empty;

            // The Ville is passed through unchanged. An empty string is used only when no
            // ComptableSignataire exists.
            return ComptableSignataire.InformationContact.Adresse.Ville;
        }
    }
}
