/*
 * Supplies the Nom of the EntrepriseClient's ComptableSignataire and calls OnTextChanged whenever
 * NomChanged fires on it. The base class moves this subscription when another ComptableSignataire
 * is assigned.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;

namespace ZENBELIO.Core.Lettres.Variables
{
    public sealed class ComptableSignataireNomVariable : ComptableSignataireVariableBase
    {
        public ComptableSignataireNomVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
        }

        protected override void RegisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.NomChanged += OnTextChanged;
        }

        protected override void UnregisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.NomChanged -= OnTextChanged;
        }

        public override string GetText(Document document)
        {
            if (ComptableSignataire == null)
                return string.Empty;

            // An empty string is returned only when the ComptableSignataire is missing. The Nom
            // itself is passed through unchanged.
            return ComptableSignataire.Nom;
        }
    }
}
