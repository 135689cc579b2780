/*
 * Supplies the ComptableSignataire's RegroupementProfessionnel as is and calls OnTextChanged on
 * RegroupementProfessionnelChanged. Unlike the CAAuditeur variables, it does not split the
 * grouping or append " auditeur".
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;

namespace ZENBELIO.Core.Lettres.Variables
{
    public sealed class ComptableSignataireRegroupementVariable : ComptableSignataireVariableBase
    {
        public ComptableSignataireRegroupementVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
        }

        protected override void RegisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.RegroupementProfessionnelChanged += OnTextChanged;
        }

        protected override void UnregisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.RegroupementProfessionnelChanged -= OnTextChanged;
        }

        public override string GetText(Document document)
        {
            if (ComptableSignataire == null)
                return string.Empty;

            // The grouping is returned exactly as stored, commas and spacing included. The string
            // is empty only when no ComptableSignataire is attached.
            return ComptableSignataire.RegroupementProfessionnel;
        }
    }
}
