/*
 * Supplies the NoPermis of the EntrepriseClient's ComptableSignataire and calls OnTextChanged on
 * NoPermisChanged. The base class rehooks the handler when the ComptableSignataire is replaced.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;

namespace ZENBELIO.Core.Lettres.Variables
{
    public sealed class ComptableSignatairePermisVariable : ComptableSignataireVariableBase
    {
        public ComptableSignatairePermisVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
        }

        protected override void RegisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.NoPermisChanged += OnTextChanged;
        }

        protected override void UnregisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.NoPermisChanged -= OnTextChanged;
        }

        public override string GetText(Document document)
        {
            if (ComptableSignataire == null)
                return string.Empty;

            // With no ComptableSignataire the text is empty. Otherwise NoPermis is returned
            // without any formatting.
            return ComptableSignataire.NoPermis;
        }
    }
}
