/*
 * Sets up a FormulasProvider for the NC_Passif_Eventuel_Situation_Fiscale note with two entries.
 * The first is an activation state that follows the title checkbox and is re-evaluated through
 * that checkbox's ValueChanged event. The second is a note-number cell read from Orders. Etat is
 * used during construction, so it has to be assigned first.
 */
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Passif_Eventuel_Situation_FiscaleFormulasProvider
    {
        #region Propriétes statiques
        public static OrderFormulas Orders { get; set; }
        public static EtatFormulas Etat { get; set; }
        #endregion

        private FormulasProvider provider;

        public NC_Passif_Eventuel_Situation_FiscaleFormulasProvider()
        {
            provider = new FormulasProvider();
            initialize();
        }

        public FormulasProvider FormulasProvider { get { return provider; } }
        

        private void initialize()
        {
            // Titre
            {
                var etatChecked = Etat.GetCell(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Passif_Eventuel_Situation_Fiscale, Sections.Main, "Titre", "CheckBox");
                // The active state is the checkbox's bool value. The caller's handler is attached
                // to, and detached from, the same checkbox.
                provider.SetEtat(new Activated()
                {
                    Method = () => { return etatChecked.GetValue<bool>(); },
                    Register = h => { etatChecked.ValueChanged += h; },
                    Unregister = h => { etatChecked.ValueChanged -= h; }
                });
            }
            // Orders is reached only when this cell is evaluated, so it may be assigned after the
            // instance exists.
            provider.SetCell(Sections.Main + "." + Sections.Titre + "." + Items.NoNote, new Value<string> { Method = () => Orders.GetNoteNumberWithDot(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Passif_Eventuel_Situation_Fiscale) });

        }
    }
}
