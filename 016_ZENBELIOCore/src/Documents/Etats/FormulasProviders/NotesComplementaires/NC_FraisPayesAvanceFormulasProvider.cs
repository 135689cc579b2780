/*
 * Builds the formulas that fill one note of the statements and exposes them through a single
 * FormulasProvider. The note is switched on by its title checkbox cell, its title carries the note
 * number from the ordering formulas, and its two period headings take the current and previous
 * years. Its body has one three-column row per sub-line of the chiffrier lines fetched by one key,
 * plus current and previous totals summed over those rows. The static formula sources must be
 * assigned before construction, because the constructor reads them straight away.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats.Formules;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_FraisPayesAvanceFormulasProvider
    {
        private readonly FormulasProvider provider = new FormulasProvider();
        /// <summary>
        /// Serves as the key both for fetching the chiffrier lines and for the handler whose
        /// LignesChanged event refreshes the rows, so the rows and their refresh follow the same
        /// set of lines.
        /// </summary>
        private const string _LIGNES_FRAIS_PAYES_AVANCE = "145010-145500";

        /// <summary>
        /// These are static, so every instance shares them.
        /// </summary>
        public static ZENBELIO.Core.Documents.Etats.Formulas.AnneesFormulas Annees { get; set; }
        public static Core.Documents.Etats.Formulas.ChiffrierFormulas Chiffrier { get; set; }
        public static Core.Documents.Etats.Formulas.EtatFormulas Etat { get; set; }
        public static Core.Documents.Etats.Formulas.OrderFormulas Orders { get; set; }
        public static Core.Documents.Etats.Formulas.VisibilityFormulas Visibility { get; set; }

        public NC_FraisPayesAvanceFormulasProvider()
        {
            initialize();
        }

        public FormulasProvider FormulasProvider { get { return provider; } }

        private void initialize()
        {
            var activated = Etat.GetCell(Core.Documents.Etats.NoteTypes.NC_FraisPayesAvance, "Main", "Titre", "CheckBox");
            // The activation state is read from the checkbox each time it is asked for, and the
            // Register and Unregister delegates let the provider follow the checkbox's
            // ValueChanged event.
            provider.SetEtat(new Activated { Method = () => activated.GetValue<bool>(), Register = h => activated.ValueChanged += h, Unregister = h => activated.ValueChanged -= h }, (Titre)null);

            provider.SetCell("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(Core.Documents.Etats.NoteTypes.NC_FraisPayesAvance)));
            provider.SetCell("Main.Periode.Courant", new Value<string>(Annees.AnneeCourante));
            provider.SetCell("Main.Periode.Precedent", new Value<string>(Annees.AnneePrecedente));

            // The mapper is built once, and its GetItems is handed over as the row source, so the
            // rows are queried again on each call.
            var lignesFraisPayesAvance = LignesFraisPayesAvance();
            provider.SetRow("Main.FraisPayesAvanceItem.Item", new Items<TroisColonnesFormulas> { Method = lignesFraisPayesAvance.GetItems, Register = h => Chiffrier.Handler(_LIGNES_FRAIS_PAYES_AVANCE).LignesChanged += h, Unregister = h => Chiffrier.Handler(_LIGNES_FRAIS_PAYES_AVANCE).LignesChanged -= h });
            provider.SetCell("Main.FraisPayesAvanceItem.Item.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(f => f.Libelle));
            provider.SetCell("Main.FraisPayesAvanceItem.Item.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(f => f.Courant));
            provider.SetCell("Main.FraisPayesAvanceItem.Item.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(f => f.Precedent));

            // Folds the Courant cells of all rows with addition, so rows of 100 and 250 give a
            // total of 350.
            provider.SetCell("Main.Total.Courant", new Value<Montant>(Etat.GetCellValue<Montant>(Core.Documents.Etats.NoteTypes.NC_FraisPayesAvance, "Main.FraisPayesAvanceItem", "Courant", (a, b) => a + b)));
            provider.SetCell("Main.Total.Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(Core.Documents.Etats.NoteTypes.NC_FraisPayesAvance, "Main.FraisPayesAvanceItem", "Precedent", (a, b) => a + b)));
        }

        /// <summary>
        /// Sorts the fetched lines and turns each sub-line into one row keyed by NoLigneUnique, so
        /// two lines with two and one sub-lines give three rows.
        /// </summary>
        private ItemsMapper<ILigne, TroisColonnesFormulas> LignesFraisPayesAvance()
        {
            return new ItemsMapper<ILigne, TroisColonnesFormulas>(
                new ItemsSorter<ILigne>(Chiffrier.GetLignesFormula(new[] { _LIGNES_FRAIS_PAYES_AVANCE })).GetItems,
                i => i.SousLignes.Select(sl => new TroisColonnesFormulas(sl.NoLigneUnique)
                {
                    Libelle = Chiffrier.LibelleFormula(sl),
                    Courant = Chiffrier.CourantFormula(sl),
                    Precedent = Chiffrier.ComparatifFormula(sl)
                }));
        }
    }
}
