/*
 * Groups five formula slots for one row: a string label, then a quantity and a value for the
 * current period and again for the previous period.
 */
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier
{
    public class CinqColonnesStockFormulas : ColonnesWrapper
    {
        public CinqColonnesStockFormulas(string identifier)
            : base(identifier)
        {
        }

        public AppliedValueFormula<string> Libelle { get; set; }

        /// <summary>
        /// Quantities are string-typed formulas, while the matching values are Montant.
        /// </summary>
        public AppliedValueFormula<string> QuantiteCourant { get; set; }

        public AppliedValueFormula<Montant> ValeurCourant { get; set; }

        public AppliedValueFormula<string> QuantitePrecedent { get; set; }

        public AppliedValueFormula<Montant> ValeurPrecedent { get; set; }
    }
}
