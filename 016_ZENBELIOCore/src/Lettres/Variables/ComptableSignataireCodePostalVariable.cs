/*
 * Exposes the CodePostal of the ComptableSignataire's address and calls OnTextChanged when
 * CodePostalChanged fires. The base class attaches and detaches that handler as the
 * ComptableSignataire is swapped.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;

namespace ZENBELIO.Core.Lettres.Variables
{
    public sealed class ComptableSignataireCodePostalVariable : ComptableSignataireVariableBase
    {
        public ComptableSignataireCodePostalVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
        }

        protected override void RegisterEventsComptableSignataire(IComptable comptableSignataire)
        {
             comptableSignataire.InformationContact.Adresse.CodePostalChanged += OnTextChanged;
        }

        protected override void UnregisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.InformationContact.Adresse.CodePostalChanged -= OnTextChanged;
        }

        public override string GetText(Document document)
        {
            if (ComptableSignataire == null)
                return string.Empty;

            // The CodePostal is returned without formatting. An empty string is used only when no
            // ComptableSignataire is attached.
            return ComptableSignataire.InformationContact.Adresse.CodePostal;
        }
    }
}
