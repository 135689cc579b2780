/*
 * Sets up the note on changes in accounting policies, which shows only its activation state, taken
 * from the title checkbox, and its note number.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Modification_Conventions_ComptablesFormulasProvider
    {
        public static OrderFormulas Orders { get; set; }
        /// <summary>
        /// Etat must be assigned before construction because initialize reads the checkbox cell at
        /// once; Orders is used only when the note number is evaluated.
        /// </summary>
        public static EtatFormulas Etat { get; set; }

        private readonly FormulasProvider provider;

        public NC_Modification_Conventions_ComptablesFormulasProvider()
        {
            provider = new FormulasProvider();

            initialize();
        }
        public FormulasProvider FormulasProvider { get { return provider; } }

        private void initialize()
        {
            var activated = Etat.GetCell(NoteTypes.NC_Modification_Conventions_Comptables, "Main", "Titre", "CheckBox");

            provider.SetEtat(new Activated
            {
                Method = () => activated.GetValue<bool>(),
                Register = h => activated.ValueChanged += h,
                Unregister = h => activated.ValueChanged -= h
            });

            // The number is computed each time the cell is read, so it follows the note's current
            // position in the order.
            provider.SetCell("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Modification_Conventions_Comptables)));
        }
    }
}
