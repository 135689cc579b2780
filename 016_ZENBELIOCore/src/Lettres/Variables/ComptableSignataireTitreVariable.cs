/*
 * Supplies the Complet form of the ComptableSignataire's Appellation and calls OnTextChanged when
 * the Personne's AppellationChanged fires. Only that Personne-level event is hooked, not the
 * Appellation object's own change events, unlike the two-level hooks of the Appellation variable.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;

namespace ZENBELIO.Core.Lettres.Variables
{
    public sealed class ComptableSignataireTitreVariable : ComptableSignataireVariableBase
    {
        public ComptableSignataireTitreVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
        }

        protected override void RegisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.Personne.AppellationChanged += OnTextChanged;
        }

        protected override void UnregisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.Personne.AppellationChanged -= OnTextChanged;
        }

        public override string GetText(Document document)
        {
            if (ComptableSignataire == null)
                return string.Empty;

            // A missing Appellation gives an empty string instead of null.
            return ComptableSignataire.Personne.Appellation?.Complet ?? string.Empty;
        }
    }
}
