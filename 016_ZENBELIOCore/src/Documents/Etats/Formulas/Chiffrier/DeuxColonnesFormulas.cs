/*
 * Smallest column group: a label formula and one Montant formula. ColonnesWrapper validates the
 * identifier, and both slots stay null until assigned.
 */
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier
{
    public class DeuxColonnesFormulas : ColonnesWrapper
    {
        public DeuxColonnesFormulas(string identifier)
            : base(identifier)
        {
        }

        public AppliedValueFormula<string> Libelle { get; set; }

        public AppliedValueFormula<Montant> Montant { get; set; }
    }
}
