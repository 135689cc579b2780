/*
 * Builds a FormulasProvider for the NC_Impot_Remboursable_Titre_Dividendes note. The note's
 * activation follows its title checkbox cell, and the title's note-number cell is computed through
 * Orders. Both static properties must be assigned before construction, because initialize reads
 * Etat immediately.
 */
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Sequences;
using ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Impot_Remboursable_Titre_DividendesFormulasProvider
    {
        private readonly FormulasProvider provider;

        #region static
        /// <summary>
        /// These properties are static, so every instance shares them. Etat is dereferenced during
        /// the constructor, and a null value throws NullReferenceException there. Orders is only
        /// read when the note-number lambda runs.
        /// </summary>
        public static OrderFormulas Orders { get; set; }
        public static EtatFormulas Etat { get; set; }
        #endregion

        public NC_Impot_Remboursable_Titre_DividendesFormulasProvider()
        {
            provider = new FormulasProvider();
            initialize();
        }

        public FormulasProvider FormulasProvider
        {
            get { return provider; }
        }

        private void initialize()
        {
            // Etats
            var cell_activated = Etat.GetCell(NoteTypes.NC_Impot_Remboursable_Titre_Dividendes, "Main", "Titre", "CheckBox");
            // The activation state reads the checkbox on demand. Register and Unregister let the
            // provider subscribe to the cell's ValueChanged event and re-read the boolean when it
            // changes.
            provider.SetEtat(new ZENBELIO.Documents.Etats.Formules.Activated()
                {
                    Method = () => cell_activated.GetValue<bool>(),
                    Register = h => cell_activated.ValueChanged += h,
                    Unregister = h => cell_activated.ValueChanged -= h
                });

            //Value as string
            provider.SetCell<string>("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Impot_Remboursable_Titre_Dividendes)));

        }
    }
}
