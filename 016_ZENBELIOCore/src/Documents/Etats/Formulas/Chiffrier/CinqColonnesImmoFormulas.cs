/*
 * Holds five formula slots for one five-column row: a string label and four Montant formulas. The
 * identifier is checked by ColonnesWrapper.
 */
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier
{
    public class CinqColonnesImmoFormulas : ColonnesWrapper
    {
        public CinqColonnesImmoFormulas(string identifier)
            : base(identifier)
        {
        }

        /// <summary>
        /// Every slot stays null until a caller assigns it.
        /// </summary>
        public AppliedValueFormula<string> Libelle { get; set; }

        public AppliedValueFormula<Montant> Cout { get; set; }

        public AppliedValueFormula<Montant> Cumule { get; set; }

        public AppliedValueFormula<Montant> ValeurCourante { get; set; }

        public AppliedValueFormula<Montant> ValeurPrecedente { get; set; }
    }
}
