/*
 * Builds the formulas for one note of the statements: an activation flag tied to a checkbox, a
 * note number, year headings, one row per sub-line of the ledger section s152000, four amount
 * columns per row and a total for each column. The constructor fills a FormulasProvider, which
 * callers read through the FormulasProvider property. All data comes from the static Annees,
 * Chiffrier, Etat and Orders objects, so they must be assigned before any instance is created.
 * Rows come from the section's sub-lines and are reloaded when that section's lines change.
 */
using System.Linq;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Actifs_Financiers_VenteFormulasProvider
    {
        /// <summary>
        /// Ledger section whose lines feed the rows and whose LignesChanged event triggers their
        /// reload.
        /// </summary>
        private static readonly string _SECTION = "s152000";
        private readonly FormulasProvider provider;

        /// <summary>
        /// Shared by every instance; initialize dereferences these, so a null here fails in the
        /// constructor.
        /// </summary>
        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }

        public NC_Actifs_Financiers_VenteFormulasProvider()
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
            // The note is active while this checkbox cell is true; Register and Unregister let the
            // provider follow its ValueChanged event.
            var activated = Etat.GetCell(NoteTypes.NC_Actifs_Financiers_Vente, "Main", "Titre", "CheckBox");
            provider.SetEtat(new Activated()
            {
                Method = () => activated.GetValue<bool>(),
                Register = h => activated.ValueChanged += h,
                Unregister = h => activated.ValueChanged -= h
            }, null);

            provider.SetCell("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Actifs_Financiers_Vente)));
            provider.SetCell("Main.Actifs.Periode.Courant", new Value<string>(Annees.AnneeCourante));
            provider.SetCell("Main.Actifs.Periode.Precedent", new Value<string>(Annees.AnneePrecedente));

            // The mapper is built once, and its GetItems is called each time the rows are
            // reloaded.
            var items = GetItems();
            provider.SetRow("Main.Actifs.Item",
                new Items<CinqColonnesImmoFormulas>()
                {
                    Method = items.GetItems,
                    Register = h => Chiffrier.Handler(_SECTION).LignesChanged += h,
                    Unregister = h => Chiffrier.Handler(_SECTION).LignesChanged -= h
                });
            
            // Columns read the row object's fields by position: the fair value sum feeds the
            // current fair value, the current amount feeds current cost, a constant zero feeds
            // previous fair value, and the comparative amount feeds previous cost.
            provider.SetCell("Main.Actifs.Item.Libelle", new ValueApplicator<string, CinqColonnesImmoFormulas>(f => f.Libelle));
            provider.SetCell("Main.Actifs.Item.Juste Valeur Courant", new ValueApplicator<Montant, CinqColonnesImmoFormulas>(f => f.Cout));
            provider.SetCell("Main.Actifs.Item.Cout Courant", new ValueApplicator<Montant, CinqColonnesImmoFormulas>(f => f.Cumule));
            provider.SetCell("Main.Actifs.Item.Juste Valeur Precedent", new ValueApplicator<Montant, CinqColonnesImmoFormulas>(f => f.ValeurCourante));
            provider.SetCell("Main.Actifs.Item.Cout Precedent", new ValueApplicator<Montant, CinqColonnesImmoFormulas>(f => f.ValeurPrecedente));

            // Each total folds the matching item column of this note with addition, so rows of 100
            // and 250 give 350.
            provider.SetCell("Main.Actifs.Total.Juste Valeur Courant", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Actifs_Financiers_Vente, "Main.Actifs", "Item", "Juste Valeur Courant", (a, b) => a + b)));
            provider.SetCell("Main.Actifs.Total.Cout Courant", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Actifs_Financiers_Vente, "Main.Actifs", "Item", "Cout Courant", (a, b) => a + b)));
            provider.SetCell("Main.Actifs.Total.Juste Valeur Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Actifs_Financiers_Vente, "Main.Actifs", "Item", "Juste Valeur Precedent", (a, b) => a + b)));
            provider.SetCell("Main.Actifs.Total.Cout Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Actifs_Financiers_Vente, "Main.Actifs", "Item", "Cout Precedent", (a, b) => a + b)));
        }

        private ItemsMapper<ISousLigne, CinqColonnesImmoFormulas> GetItems()
        {
            // Sub-lines of every line in the section are flattened, sorted by ItemsSorter, and
            // each is wrapped in a row keyed by its unique line number.
            var items =
                new ItemsMapper<ISousLigne, CinqColonnesImmoFormulas>(
                    new ItemsSorter<ISousLigne>(() => Chiffrier.GetLignes(new string[] { _SECTION }).SelectMany(l => l.SousLignes)).GetItems,
                    sl => new CinqColonnesImmoFormulas(sl.NoLigneUnique)
                        {
                            Libelle = Chiffrier.LibelleFormula(sl),
                            Cout = GetJusteValeur(sl),
                            Cumule = Chiffrier.CourantFormula(sl),
                            ValeurCourante = new AppliedValueFormula<Montant>(() => Montant.Zero),
                            ValeurPrecedente = Chiffrier.ComparatifFormula(sl)
                        });

            return items;
        }

        private AppliedValueFormula<Montant> GetJusteValeur(ISousLigne _sl)
        {
            // Every detail must be a DetailPlacementAvecJusteValeur, or Cast throws when the
            // formula runs. No details give Montant.Zero. The sum is computed on each evaluation,
            // not when the row is built.
            return new AppliedValueFormula<Montant>(() => _sl.Details.Cast<DetailPlacementAvecJusteValeur>().Aggregate(Montant.Zero, (a, b) => a + b.JusteValeur));
        }
    }
}
