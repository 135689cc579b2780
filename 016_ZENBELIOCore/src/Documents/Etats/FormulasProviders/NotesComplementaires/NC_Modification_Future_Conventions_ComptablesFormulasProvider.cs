/*
 * Builds a formulas provider for one complementary note, whose activation follows a checkbox cell
 * in the shared statement and whose number cell shows the note's dotted number. The constructor
 * reads the static Etat at once, so Etat must be set before any instance is created.
 */
using ZENBELIO.Data.Update;
using ZENBELIO.Data;

using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Controllers;

using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;

using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;


namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Modification_Future_Conventions_ComptablesFormulasProvider
    {
        #region private fields

        private readonly FormulasProvider provider;

        #endregion

        #region public properties

        /// <summary>
        /// Static and shared by every instance; read only inside the number formula, so it is
        /// looked up each time that formula is evaluated.
        /// </summary>
        public static OrderFormulas Orders { get; set; }

        public static EtatFormulas Etat { get; set; }

        #endregion

        public NC_Modification_Future_Conventions_ComptablesFormulasProvider()
        {
            provider = new FormulasProvider();

            initialize();
        }

        public FormulasProvider FormulasProvider
        {
            get
            {
                return provider;
            }
        }

        #region private functions

        private void initialize()
        {
            // The cell is fetched once and captured by the three lambdas below, so they all read
            // and subscribe to the same cell.
            ICell isActivatedCellValue = Etat.GetCell(NoteTypes.NC_Modification_Future_Conventions_Comptables, "Main", "Titre", "CheckBox");

            provider.SetEtat(new Activated { Method = () => isActivatedCellValue.GetValue<bool>(),
                                                    Register = h => isActivatedCellValue.ValueChanged += h, 
                                                    Unregister = h => isActivatedCellValue.ValueChanged -= h }, null);

                        
            // The number is computed each time the formula is evaluated, so it follows changes in
            // the note order.
            provider.SetCell("Main.Titre.NoNote", new Value<string>(new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Modification_Future_Conventions_Comptables))));

        }

        #endregion
    }
}
