/*
 * Sets up a FormulasProvider for the NC_Passif_Titre_Prestation_Constituees note with two entries.
 * The first is an activation state bound to the note's title checkbox, refreshed through its
 * ValueChanged event. The second is a note-number cell filled from Orders. The constructor calls
 * Etat.GetCell immediately, so Etat must be set beforehand.
 */
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Passif_Titre_Prestation_ConstitueesFormulasProvider
    {
        #region Propriétes statiques
        public static OrderFormulas Orders { get; set; }
        public static EtatFormulas Etat { get; set; }
        #endregion

        private FormulasProvider provider;

        public NC_Passif_Titre_Prestation_ConstitueesFormulasProvider()
        {
            provider = new FormulasProvider();
            initialize();
        }

        public FormulasProvider FormulasProvider { get { return provider; } }
        

        private void initialize()
        {
            // Titre
            {
                var etatChecked = Etat.GetCell(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Passif_Titre_Prestation_Constituees, Sections.Main, "Titre", "CheckBox");
                // The checkbox's bool value decides whether the note is active. Register and
                // Unregister manage the caller's handler on that checkbox.
                provider.SetEtat(new Activated()
                {
                    Method = () => { return etatChecked.GetValue<bool>(); },
                    Register = h => { etatChecked.ValueChanged += h; },
                    Unregister = h => { etatChecked.ValueChanged -= h; }
                });
            }
            // The note number comes from Orders at evaluation time, not at construction.
            provider.SetCell(Sections.Main + "." + Sections.Titre + "." + Items.NoNote, new Value<string> { Method = () => Orders.GetNoteNumberWithDot(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Passif_Titre_Prestation_Constituees) });

        }
    }
}
