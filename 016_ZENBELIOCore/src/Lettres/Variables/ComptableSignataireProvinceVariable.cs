/*
 * Supplies the Region of the ComptableSignataire's address and calls OnTextChanged when
 * RegionChanged fires. The base class attaches this handler to each new ComptableSignataire and
 * removes it from the old one.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;

namespace ZENBELIO.Core.Lettres.Variables
{
    public sealed class ComptableSignataireProvinceVariable : ComptableSignataireVariableBase
    {
        public ComptableSignataireProvinceVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
        }

        protected override void RegisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.InformationContact.Adresse.RegionChanged += OnTextChanged;
        }

        protected override void UnregisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.InformationContact.Adresse.RegionChanged -= OnTextChanged;
        }

        public override string GetText(Document document)
        {
            if (ComptableSignataire == null)
                return string.Empty;

            // The value comes from Region, the same property whose change event is followed above.
            return ComptableSignataire.InformationContact.Adresse.Region;
        }
    }
}
