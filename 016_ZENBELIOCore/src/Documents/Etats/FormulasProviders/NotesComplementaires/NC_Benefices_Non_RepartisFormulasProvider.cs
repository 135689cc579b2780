/*
 * Provides the formulas for the retained earnings note. It binds only the activation state, driven
 * by the title checkbox, and the note number. Etat and Orders must be set before construction,
 * because the constructor reads them.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Benefices_Non_RepartisFormulasProvider
    {
        public static ZENBELIO.Core.Documents.Etats.Formulas.OrderFormulas Orders { get; set; }

        public static ZENBELIO.Core.Documents.Etats.Formulas.EtatFormulas Etat { get; set; }

        private readonly FormulasProvider provider;

        public NC_Benefices_Non_RepartisFormulasProvider()
        {
            provider = new FormulasProvider();
            this.initialize();
        }

        public FormulasProvider FormulasProvider => provider;

        private void initialize()
        {
            // Captured once, and read and subscribed through ValueChanged, so toggling the
            // checkbox switches the note on or off.
            var activated = Etat.GetCell(NoteTypes.NC_Benefices_Non_Repartis, "Main", "Titre", "CheckBox");
            provider.SetEtat(new Activated
            {
                Method = () => activated.GetValue<bool>(),
                Register = h => activated.ValueChanged += h,
                Unregister = h => activated.ValueChanged -= h
            });

            // Evaluated lazily, so the number reflects the note order at the time it is read.
            provider.SetCell<string>("Main.Titre.NoNote", () => Orders.GetNoteNumberWithDot(NoteTypes.NC_Benefices_Non_Repartis));
        }
    }
}
