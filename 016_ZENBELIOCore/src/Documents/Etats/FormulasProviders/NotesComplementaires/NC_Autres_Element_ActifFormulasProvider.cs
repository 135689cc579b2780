/*
 * Builds the formula set for one complementary note by binding named cell and row paths of a
 * FormulasProvider to values and events. Whether the note is active follows a title checkbox. One
 * item row is produced per ledger line of a single section, and those rows refresh when that
 * section's lines change. Each item takes its label and current and comparative amounts from the
 * ledger, and the totals combine the item cells.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using System.Collections.Generic;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Autres_Element_ActifFormulasProvider
    {
        public static AnneesFormulas Annees { get; set; }

        public static ZENBELIO.Core.Documents.Etats.Formulas.ChiffrierFormulas Chiffrier { get; set; }

        public static ZENBELIO.Core.Documents.Etats.Formulas.EtatFormulas Etat { get; set; }

        public static ZENBELIO.Core.Documents.Etats.Formulas.OrderFormulas Orders { get; set; }

        private readonly FormulasProvider provider;

        /// <summary>
        /// Holds the single section code that both LignesActifs and the row's change subscription
        /// use, so the listed rows and their refresh stay tied to the same section.
        /// </summary>
        private readonly string[] SECTIONS = new[] { "s188000" };

        public NC_Autres_Element_ActifFormulasProvider()
        {
            provider = new FormulasProvider();
            // Because initialize reads the static Annees, Chiffrier, Etat and Orders, all of them
            // must be assigned before construction, or the constructor throws a
            // NullReferenceException.
            this.initialize();
        }

        public FormulasProvider FormulasProvider => provider;

        private void initialize()
        {
            // The checkbox cell is fetched once and captured. The provider reads it on demand and
            // attaches or detaches its handler through ValueChanged, so the activation state
            // tracks the checkbox.
            var activated = Etat.GetCell(NoteTypes.NC_Autres_Element_Actif, "Main", "Titre", "CheckBox");
            provider.SetEtat(new Activated
            {
                Method = () => activated.GetValue<bool>(),
                Register = h => activated.ValueChanged += h,
                Unregister = h => activated.ValueChanged -= h
            });
            // Supplied as a lambda, so the note number is computed when it is read rather than
            // fixed at construction.
            provider.SetCell<string>("Main.Titre.NoNote", () => Orders.GetNoteNumberWithDot(NoteTypes.NC_Autres_Element_Actif));
            provider.SetCell("Main.Actifs.Periode.Courant", Annees.AnneeCourante);
            provider.SetCell("Main.Actifs.Periode.Precedent", Annees.AnneePrecedente);
            // Register and Unregister must name the same section's handler, so that a detached
            // handler is the one that was attached.
            provider.SetRow("Main.Actifs.Item", new Items<ILigne>()
            {
                Method = LignesActifs,
                Register = h => Chiffrier.Handler(SECTIONS).LignesChanged += h,
                Unregister = h => Chiffrier.Handler(SECTIONS).LignesChanged -= h
            });
            provider.SetCell<string, ILigne>("Main.Actifs.Item.Libelle", Chiffrier.LibelleFormula);
            provider.SetCell<Montant, ILigne>("Main.Actifs.Item.Courant", Chiffrier.CourantFormula);
            provider.SetCell<Montant, ILigne>("Main.Actifs.Item.Precedent", Chiffrier.ComparatifFormula);
            // Passes an addition combiner over the Item cells of Main.Actifs for the current
            // column, so three items of 100, 250 and 50 total 400.
            provider.SetCell("Main.Actifs.Total.Courant", Etat.GetCellValue<Montant>(NoteTypes.NC_Autres_Element_Actif, "Main.Actifs", "Item", "Courant", (a, b) => a + b));
            provider.SetCell("Main.Actifs.Total.Precedent", Etat.GetCellValue<Montant>(NoteTypes.NC_Autres_Element_Actif, "Main.Actifs", "Item", "Precedent", (a, b) => a + b));
        }

        private IEnumerable<ILigne> LignesActifs()
        {
            return Chiffrier.GetLignes(SECTIONS);
        }
    }
}
