/*
 * Sets up the formulas for the NC_Revision_Estimations_Comptables note: activation mirrors the
 * title checkbox and the note number comes from Orders. No table, rows or amounts are defined.
 * Etat must be assigned before construction because initialize reads it, and Orders must be set
 * before the note number formula is evaluated.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Dao;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Revision_Estimations_ComptablesFormulasProvider
    {
        private readonly FormulasProvider provider = null;

        public static OrderFormulas Orders { get; set; }
        public static EtatFormulas Etat { get; set; }
        

        public NC_Revision_Estimations_ComptablesFormulasProvider()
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
            // The checkbox cell is captured once. Activated reads its bool on demand, and Register
            // and Unregister attach handlers to its ValueChanged event so activation tracks the
            // box.
            var activated = Etat.GetCell(NoteTypes.NC_Revision_Estimations_Comptables,
                "Main", "Titre", "CheckBox");
            
            provider.SetEtat(new Activated
                {
                    Method = new ActivatedFormula(() => activated.GetValue<bool>()),
                    Register = h => activated.ValueChanged += h,
                    Unregister = h => activated.ValueChanged -= h
                });

            // No de la note
            provider.SetCell("Main.Titre.NoNote",
                new Value<string>(new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Revision_Estimations_Comptables))));
        }
    }
}
