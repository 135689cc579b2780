using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;
using System;

namespace ZENBELIO.Core.Lettres.Variables
{
    public sealed class ComptableSignataireCAAuditeurVariable : ComptableSignataireVariableBase
    {
        /// <summary>
        /// Rebuilds the comma-separated groups, adding " auditeur" after an item that contains
        /// "CPA" or "C.P.A.".
        /// </summary>
        private static string GetTitre(IComptable comptable)
        {
            // Split(',') removes every comma, so items are matched without it and the result is the
            // groups rejoined with ", ".
            string[] titres = comptable.RegroupementProfessionnel.Split(',');
            string retour = "";

            foreach (var item in titres)
            {
                retour += (!String.IsNullOrEmpty(retour)) ? ", " + item : item;
                if (item.ToUpper().Contains("CPA") || item.ToUpper().Contains("C.P.A."))
                {
                    retour += " auditeur";
                }
            }

            return retour;
        }

        public ComptableSignataireCAAuditeurVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
        }

        /// <summary>
        /// Follows RegroupementProfessionnelChanged, the grouping that the text is read from.
        /// </summary>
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

            return GetTitre(ComptableSignataire);
        }
    }
}
