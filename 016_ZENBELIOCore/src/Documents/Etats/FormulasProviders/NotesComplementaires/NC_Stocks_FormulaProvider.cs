/*
 * Builds the formula set for a stocks note, with two sections, "Materiaux" and "Autres", filled
 * from Chiffrier lines chosen by a selection string. The note's activation follows a checkbox cell
 * on its title row. Each section lists its item rows, a per-item label and two amounts, and
 * subtotals for the current and previous period. Grand totals add the two subtotals, and
 * visibility rules decide when the subtotal and separator rows show. The static formula helpers
 * are read inside the constructor, so they must be assigned before any instance is created.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Stocks_FormulaProvider
    {
        /// <summary>
        /// Each selection string is passed unchanged both to Chiffrier.GetLignes, to fetch the
        /// lines, and to Chiffrier.Handler, to subscribe to their changes, so one string drives a
        /// section's items and its refresh.
        /// </summary>
        static readonly string LIGNE_STOCK_MATERIAUX = "141500-143000";
        static readonly string LIGNE_STOCK_AUTRES = "140000, 143500";

        readonly FormulasProvider provider;

        /// <summary>
        /// These static helpers are shared by every instance and are read from initialize, so one
        /// left unassigned makes construction fail on first use.
        /// </summary>
        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }
        public static VisibilityFormulas Visibility { get; set; }

        public NC_Stocks_FormulaProvider()
        {
            provider = new FormulasProvider();

            initialize();
        }

        public FormulasProvider FormulasProvider { get { return provider; } }

        void initialize()
        {
            // The Activated state reads the checkbox as a bool, and through Register/Unregister
            // the provider hooks its ValueChanged event, so toggling the box re-evaluates the
            // note's state.
            var activated = Etat.GetCell(NoteTypes.NC_Stocks, "Main", "Titre", "CheckBox");
            provider.SetEtat(new Activated
            {
                Method = () => activated.GetValue<bool>(),
                Register = h => activated.ValueChanged += h,
                Unregister = h => activated.ValueChanged -= h
            });

            provider.SetCell("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Stocks)));

            BuildStockSection("Materiaux", LIGNE_STOCK_MATERIAUX);
            BuildStockSection("Autres", LIGNE_STOCK_AUTRES);

            {
                // The grand total adds the two section subtotals, e.g. 1200 + 300 = 1500, and
                // subscribes to both cells, so a change in either section recomputes it.
                var materiaux = Etat.GetCell(NoteTypes.NC_Stocks, "Main.Materiaux", "Total", "Courant");
                var autres = Etat.GetCell(NoteTypes.NC_Stocks, "Main.Autres", "Total", "Courant");
                provider.SetCell("Main.Total.Courant", new Value<Montant>
                {
                    Method = () => materiaux.GetValue<Montant>() + autres.GetValue<Montant>()
                    ,
                    Register = h =>
                    {
                        materiaux.ValueChanged += h;
                        autres.ValueChanged += h;
                    },
                    Unregister = h =>
                    {
                        materiaux.ValueChanged -= h;
                        autres.ValueChanged -= h;
                    }
                });
            }

            {
                // Same addition as the current-period total, applied to the previous-period
                // subtotals.
                var materiaux = Etat.GetCell(NoteTypes.NC_Stocks, "Main.Materiaux", "Total", "Precedent");
                var autres = Etat.GetCell(NoteTypes.NC_Stocks, "Main.Autres", "Total", "Precedent");
                provider.SetCell("Main.Total.Precedent", new Value<Montant>
                {
                    Method = () => materiaux.GetValue<Montant>() + autres.GetValue<Montant>(),
                    Register = h =>
                    {
                        materiaux.ValueChanged += h;
                        autres.ValueChanged += h;
                    },
                    Unregister = h =>
                    {
                        materiaux.ValueChanged -= h;
                        autres.ValueChanged -= h;
                    }
                });
            }

            // Both item sets are tested with Visibility.Visible, and the row shows only when both
            // return Visible; if either one is Hidden, this subtotal is Hidden too.
            provider.SetRow("Main.Materiaux.Total",
                new Visibility(r =>
                {
                    var materiaux = Visibility.Visible(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Stocks, "Main.Materiaux", "Item")).Invoke(r);
                    var autres = Visibility.Visible(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Stocks, "Main.Autres", "Item")).Invoke(r);
                    return (materiaux == VisibleState.Visible && autres == VisibleState.Visible) ? VisibleState.Visible : VisibleState.Hidden;
                }));

            provider.SetRow("Main.Autres.Total",
                new Visibility(r =>
                {
                    // Unlike the materials subtotal, this test asks only that the materials items
                    // are not empty; both must still come back Visible for the row to show.
                    var materiaux = Visibility.NotEmpty(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Stocks, "Main.Materiaux", "Item")).Invoke(r);
                    var autres = Visibility.Visible(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Stocks, "Main.Autres", "Item")).Invoke(r);
                    return (materiaux == VisibleState.Visible && autres == VisibleState.Visible) ? VisibleState.Visible : VisibleState.Hidden;
                }));

            // The separator line shows as soon as any materials item row is Visible.
            provider.SetRow("Main.Materiaux.Ligne", new Visibility(Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Stocks, "Main.Materiaux", "Item"))));

            provider.SetRow("Main.Autres.Ligne", new Visibility(Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Stocks, "Main.Autres", "Item"))));
        }

        /// <summary>
        /// Builds one section under "Main." plus the section name, fed by the trial-balance lines
        /// matching the selection; the selection is a range such as "141500-143000" or a list of
        /// accounts.
        /// </summary>
        void BuildStockSection(string _Section, string _Selection)
        {
            // The section name becomes the path prefix, e.g. "Autres" gives "Main.Autres", so
            // cells resolve to paths such as "Main.Autres.Item.Courant".
            var sectionFullPath = "Main." + _Section;

            // A single Visibility instance is shared by the period header and the title rows, so
            // both follow the same NotEmpty test on the section's item rows.
            var sectionVisibility = new Visibility(Visibility.NotEmpty(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Stocks, sectionFullPath, "Item")));
            provider.SetRow(sectionFullPath + ".Periode", sectionVisibility);
            provider.SetRow(sectionFullPath + ".Titre", sectionVisibility);

            provider.SetCell(sectionFullPath + ".Periode.Courant", new Value<string>(Annees.AnneeCourante));
            provider.SetCell(sectionFullPath + ".Periode.Precedent", new Value<string>(Annees.AnneePrecedente));

            // GetLignes is called inside a lambda, so the mapper queries the Chiffrier again each
            // time GetItems runs rather than keeping one snapshot.
            var mapper = GetStocks(_Selection);

            // Item rows are rebuilt when the handler for this selection raises LignesChanged.
            // Unregister calls Handler again with the same string to detach the handler.
            provider.SetRow(sectionFullPath + ".Item", new Items<TroisColonnesFormulas>
            {
                Method = mapper.GetItems,
                Register = h =>
                {
                    Chiffrier.Handler(_Selection).LignesChanged += h;
                },
                Unregister = h =>
                {
                    Chiffrier.Handler(_Selection).LignesChanged -= h;
                }
            });

            // Each column cell takes its value from the matching formula stored on that row's
            // TroisColonnesFormulas.
            provider.SetCell(sectionFullPath + ".Item.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(
                new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(f => f.Libelle)));

            provider.SetCell(sectionFullPath + ".Item.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(
                new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Courant)));

            provider.SetCell(sectionFullPath + ".Item.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(
                new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Precedent)));

            // The section total combines the Courant cells of all item rows with addition, e.g.
            // items of 500 and 700 give 1200.
            provider.SetCell(sectionFullPath + ".Total.Courant", new Value<Montant>(
                Etat.GetCellValue<Montant>(NoteTypes.NC_Stocks, sectionFullPath, "Item", "Courant", (a, b) => a + b)));

            provider.SetCell(sectionFullPath + ".Total.Precedent", new Value<Montant>(
                Etat.GetCellValue<Montant>(NoteTypes.NC_Stocks, sectionFullPath, "Item", "Precedent", (a, b) => a + b)));
        }

        /// <summary>
        /// Flattens the sub-lines of every matching line, orders them through ItemsSorter, and maps
        /// each one to a TroisColonnesFormulas keyed by its NoLigneUnique. Each sub-line is cast to
        /// ILigneChiffrier for the formula calls, so sub-lines reaching here must implement that
        /// interface or the cast throws InvalidCastException.
        /// </summary>
        ItemsMapper<ISousLigne, TroisColonnesFormulas> GetStocks(string _Selection)
        {
            return new ItemsMapper<ISousLigne, TroisColonnesFormulas>(
                new GetItemsFunction<ISousLigne>(
                    new ItemsSorter<ISousLigne>(
                        () => Chiffrier.GetLignes(_Selection).SelectMany(l => l.SousLignes)).GetItems),
                sl => new TroisColonnesFormulas(sl.NoLigneUnique)
                {
                    Libelle = Chiffrier.LibelleFormula((ILigneChiffrier)sl),
                    Courant = Chiffrier.CourantFormula((ILigneChiffrier)sl),
                    Precedent = Chiffrier.ComparatifFormula((ILigneChiffrier)sl),
                });
        }
    }
}
