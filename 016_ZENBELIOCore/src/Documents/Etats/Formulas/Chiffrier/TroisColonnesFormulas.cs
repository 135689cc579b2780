/*
 * Three-slot row group: a string label with current and previous Montant formulas. The identifier
 * passes to ColonnesWrapper, which throws when it is null or empty.
 */
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier
{
    public class TroisColonnesFormulas : ColonnesWrapper
    {
        public TroisColonnesFormulas(string identifier)
            : base(identifier)
        {
        }

        public AppliedValueFormula<string> Libelle { get; set; }

        public AppliedValueFormula<Montant> Courant { get; set; }

        public AppliedValueFormula<Montant> Precedent { get; set; }
    }
}
