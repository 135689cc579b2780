/*
 * Supplies the ComptableSignataire's PrenomNom and calls OnTextChanged whenever NomChanged or
 * PrenomChanged fires on it. The base class moves these hooks when the EntrepriseClient's
 * ComptableSignataire changes.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;

namespace ZENBELIO.Core.Lettres.Variables
{
    public sealed class ComptableSignataireNomCompletVariable : ComptableSignataireVariableBase
    {
        public ComptableSignataireNomCompletVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
        }

        /// <summary>
        /// These two events are the only triggers for a refresh of the PrenomNom text, so
        /// unregistering must remove both.
        /// </summary>
        protected override void RegisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.NomChanged += OnTextChanged;
            comptableSignataire.PrenomChanged += OnTextChanged;
        }

        protected override void UnregisterEventsComptableSignataire(IComptable comptableSignataire)
        {
            comptableSignataire.NomChanged -= OnTextChanged;
            comptableSignataire.PrenomChanged -= OnTextChanged;
        }

        public override string GetText(Document document)
        {
            if (ComptableSignataire == null)
                return string.Empty;

            return ComptableSignataire.PrenomNom;
        }
    }
}
