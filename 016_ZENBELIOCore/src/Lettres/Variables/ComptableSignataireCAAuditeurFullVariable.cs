/*
 * Renders the ComptableSignataire's RegroupementProfessionnel with " auditeur" appended to each
 * comma-separated entry containing CPA or C.P.A. OnTextChanged is called when that grouping
 * changes. GetText reads the current ComptableSignataire from the base class and hands it to
 * GetTitre, which rebuilds the string piece by piece.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;
using System;

namespace ZENBELIO.Core.Lettres.Variables
{
    public sealed class ComptableSignataireCAAuditeurFullVariable : ComptableSignataireVariableBase
    {
        /// <summary>
        /// Splits the groups on commas and rebuilds them with " auditeur" after each CPA entry, and
        /// returns the rebuilt text.
        /// </summary>
        private static string GetTitre(IComptable comptable)
        {
            // Items keep their own spaces, so for "A,CPA" the loop builds "A", then "A, CPA", then
            // "A, CPA auditeur". If the first item is empty, retour stays empty, so the next item
            // gets no leading ", ".
            string[] titres = comptable.RegroupementProfessionnel.Split(',');
            string retour = "";

            foreach (var item in titres)
            {
                retour += (!String.IsNullOrEmpty(retour)) ? ", " + item : item;
                // ToUpper makes the match case-insensitive. "C.P.A." needs its own test because
                // its dots keep "CPA" from appearing as a substring.
                if (item.ToUpper().Contains("CPA") || item.ToUpper().Contains("C.P.A."))
                {
                    retour += " auditeur";
                }
            }

            return retour;
        }

        public ComptableSignataireCAAuditeurFullVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
        }

        /// <summary>
        /// Follows RegroupementProfessionnelChanged, the professional grouping that the text is
        /// read from.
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
