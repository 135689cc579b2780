/*
 * Builds the formula set for a deferred-subsidies note: the activation checkbox, the note number,
 * period labels, and a fixed table of rows with a label and four amount columns. The rows do not
 * come from data; each row's label and amounts are constant lambdas. Each of the four total cells
 * adds up its column across the item rows and subscribes to that column's changes. The static
 * helpers are read in the constructor and must be set before it runs.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Subventions_ReporteesFormulasProvider
    {
        /// <summary>
        /// Fixed row count of the table; the Items source yields the indices 0 to 14.
        /// </summary>
        private const int _LIGNES_DESCRIPTION_COUNT = 15;

        readonly FormulasProvider provider;

        public static AnneesFormulas Annees { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }

        public NC_Subventions_ReporteesFormulasProvider()
        {
            provider = new FormulasProvider();

            initialize();
        }

        public FormulasProvider FormulasProvider { get { return provider; } }

        void initialize()
        {
            {
                // The braces limit activated to this block; the later blocks rely on the same
                // scoping to reuse a local name.
                var activated = Etat.GetCell(NoteTypes.NC_Subventions_Reportees, "Main", "Titre", "CheckBox");
                provider.SetEtat(new Activated
                {
                    Method = () => activated.GetValue<bool>(),
                    Register = h => activated.ValueChanged += h,
                    Unregister = h => activated.ValueChanged -= h
                });

            }

            provider.SetCell("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Subventions_Reportees)));

            provider.SetCell("Main.Tableau.Periode.Courant", new Value<string>(Annees.AnneeCourante));
            provider.SetCell("Main.Tableau.Periode.Precedent", new Value<string>(Annees.AnneePrecedente));

            // The rows are a plain integer range with no Register/Unregister, so the item set
            // never changes after it is built.
            provider.SetRow("Main.Tableau.Item", new Items<int>(() => Enumerable.Range(0, _LIGNES_DESCRIPTION_COUNT)));

            // Every row gets the same "..." label, and every amount cell below returns
            // Montant.Zero.
            provider.SetCell("Main.Tableau.Item.Libelle", new Value<string>(() => "..."));

            provider.SetCell("Main.Tableau.Item.Courant 1", new Value<Montant>(() => Montant.Zero));
            provider.SetCell("Main.Tableau.Item.Courant 2", new Value<Montant>(() => Montant.Zero));
            provider.SetCell("Main.Tableau.Item.Precedent 1", new Value<Montant>(() => Montant.Zero));
            provider.SetCell("Main.Tableau.Item.Precedent 2", new Value<Montant>(() => Montant.Zero));

            {
                // The total folds every row's "Courant 1" cell with addition; with the fifteen
                // placeholder zeros it yields zero. It recomputes whenever the column cell raises
                // ValueChanged.
                var tableData = Etat.GetCell(NoteTypes.NC_Subventions_Reportees, "Main.Tableau", "Item", "Courant 1");
                provider.SetCell("Main.Tableau.Total.Courant 1", new Value<Montant>
                {
                    Method = () => tableData.GetValue<Montant>((a, b) => a + b),
                    Register = h => tableData.ValueChanged += h,
                    Unregister = h => tableData.ValueChanged -= h
                });
            }

            {
                var tableData = Etat.GetCell(NoteTypes.NC_Subventions_Reportees, "Main.Tableau", "Item", "Courant 2");
                provider.SetCell("Main.Tableau.Total.Courant 2", new Value<Montant>
                {
                    Method = () => tableData.GetValue<Montant>((a, b) => a + b),
                    Register = h => tableData.ValueChanged += h,
                    Unregister = h => tableData.ValueChanged -= h
                });
            }

            {
                var tableData = Etat.GetCell(NoteTypes.NC_Subventions_Reportees, "Main.Tableau", "Item", "Precedent 1");
                provider.SetCell("Main.Tableau.Total.Precedent 1", new Value<Montant>
                {
                    Method = () => tableData.GetValue<Montant>((a, b) => a + b),
                    Register = h => tableData.ValueChanged += h,
                    Unregister = h => tableData.ValueChanged -= h
                });
            }

            {
                // Each block captures its own tableData, so every total listens only to its own
                // column, here "Precedent 2".
                var tableData = Etat.GetCell(NoteTypes.NC_Subventions_Reportees, "Main.Tableau", "Item", "Precedent 2");
                provider.SetCell("Main.Tableau.Total.Precedent 2", new Value<Montant>
                {
                    Method = () => tableData.GetValue<Montant>((a, b) => a + b),
                    Register = h => tableData.ValueChanged += h,
                    Unregister = h => tableData.ValueChanged -= h
                });
            }
        }
    }
}
