/*
 * Three formula slots, Libelle, Type and Taux, all typed as string. Unlike the amount groups, none
 * of them is a Montant or Pourcentage formula.
 */
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats.Formules;
using System;

namespace ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier
{
    public class TroisColonnesImmoMethodesFormulas : ColonnesWrapper
    {
        public TroisColonnesImmoMethodesFormulas(string identifier)
            : base(identifier)
        {
        }

        public AppliedValueFormula<string> Libelle { get; set; }

        public AppliedValueFormula<string> Type { get; set; }

        public AppliedValueFormula<string> Taux { get; set; }
    }
}
