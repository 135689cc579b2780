/*
 * Four-slot row group: a string label, current and previous Montant formulas, and a further
 * Montant formula named Ncecf. Slots are null until set, and the base validates the identifier.
 */
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier
{
    public class QuatreColonnesFormulas : ColonnesWrapper
    {
        public QuatreColonnesFormulas(string identifier)
            : base(identifier)
        {
        }

        public AppliedValueFormula<string> Libelle { get; set; }

        public AppliedValueFormula<Montant> Courant { get; set; }

        public AppliedValueFormula<Montant> Precedent { get; set; }

        public AppliedValueFormula<Montant> Ncecf { get; set; }
    }
}
