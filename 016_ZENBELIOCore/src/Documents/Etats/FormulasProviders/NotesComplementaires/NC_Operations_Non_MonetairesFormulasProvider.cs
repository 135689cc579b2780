/*
 * Sets up a FormulasProvider for the NC_Operations_Non_Monetaires note. It holds a note-number
 * cell and an activation state tied to the note's title checkbox. The constructor runs initialize
 * once, and that calls Etat.GetCell immediately, so Etat must be set before any instance is
 * created.
 */
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Operations_Non_MonetairesFormulasProvider
    {
        #region Propriétes statiques
        public static OrderFormulas Orders { get; set; }
        public static EtatFormulas Etat { get; set; }
        #endregion

        private FormulasProvider provider;

        public NC_Operations_Non_MonetairesFormulasProvider()
        {
            provider = new FormulasProvider();
            initialize();
        }

        public FormulasProvider FormulasProvider { get { return provider; } }

        private void initialize()
        {
            // The note number is fetched from Orders when the cell is evaluated, not at setup.
            provider.SetCell(Sections.Main + "." + Sections.Titre + "." + Items.NoNote, new Value<string> { Method = () => Orders.GetNoteNumberWithDot(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Operations_Non_Monetaires) });

            // Titre
            {
                var etatChecked = Etat.GetCell(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Operations_Non_Monetaires, Sections.Main, "Titre", "CheckBox");
                // Method reads the checkbox value. Register and Unregister add and remove the
                // caller's handler on its ValueChanged, so ticking or unticking the box
                // re-evaluates whether the note is active.
                provider.SetEtat(new Activated()
                {
                    Method = () => { return etatChecked.GetValue<bool>(); },
                    Register = h => { etatChecked.ValueChanged += h; },
                    Unregister = h => { etatChecked.ValueChanged -= h; }
                });
            }

            provider.SetCell(Sections.Main + "." + Sections.Titre + "." + Items.NoNote, new Value<string> { Method = () => Orders.GetNoteNumber(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Operations_Non_Monetaires) });

        }
    }
}
