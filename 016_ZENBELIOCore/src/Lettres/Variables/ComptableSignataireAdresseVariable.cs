/*
 * Produces the ComptableSignataire's two address lines as one string joined by a space.
 * OnTextChanged is called whenever either line changes. The base class decides which
 * ComptableSignataire is current and calls the register and unregister hooks below as it switches.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;

namespace ZENBELIO.Core.Lettres.Variables
{
    public sealed class ComptableSignataireAdresseVariable : ComptableSignataireVariableBase
    {
        public ComptableSignataireAdresseVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
        }

        /// <summary>
        /// Both address-line events go to OnTextChanged, one for each property GetText reads. The
        /// unregister hook must remove the same pair.
        /// </summary>
        protected override void RegisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.InformationContact.Adresse.AdresseLigne1Changed += OnTextChanged;
            comptableSignataire.InformationContact.Adresse.AdresseLigne2Changed += OnTextChanged;
        }

        protected override void UnregisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.InformationContact.Adresse.AdresseLigne1Changed -= OnTextChanged;
            comptableSignataire.InformationContact.Adresse.AdresseLigne2Changed -= OnTextChanged;
        }

        public override string GetText(Document document)
        {
            if (ComptableSignataire == null)
                return string.Empty;

            // For example, lines "12 Rue A" and "Bureau 3" give "12 Rue A Bureau 3".
            return ComptableSignataire.InformationContact.Adresse.AdresseLigne1 + " " +
                ComptableSignataire.InformationContact.Adresse.AdresseLigne2;
        }
    }
}
