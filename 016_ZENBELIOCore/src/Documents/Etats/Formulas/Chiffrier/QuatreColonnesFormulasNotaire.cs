/*
 * Holds two formula pairs, each pairing a string formula (Act1, Act2) with a Pourcentage formula
 * (Pourcent1, Pourcent2). ColonnesWrapper rejects the identifier when it is null or empty.
 */
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier
{
    public class QuatreColonnesFormulasNotaire : ColonnesWrapper
    {
        public QuatreColonnesFormulasNotaire(string identifier)
            : base(identifier)
        {
        }

        public AppliedValueFormula<string> Act1 { get; set; }

        public AppliedValueFormula<Pourcentage> Pourcent1 { get; set; }

        public AppliedValueFormula<string> Act2 { get; set; }

        public AppliedValueFormula<Pourcentage> Pourcent2 { get; set; }
    }
}
