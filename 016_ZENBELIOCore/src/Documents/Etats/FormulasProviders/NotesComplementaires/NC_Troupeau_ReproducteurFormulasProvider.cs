/*
 * Binds each cell, row and column of the breeding-herd note to a formula or visibility rule on one
 * FormulasProvider. Item rows are built from the sub-lines of one worksheet section, sorted, then
 * mapped to five-column stock formulas holding the label, quantity and value for the current and
 * previous years. Totals add up the item values through Etat. Header rows and quantity columns are
 * hidden when there is nothing to show. Etat and Annees are read while the constructor runs, so
 * they must be assigned before an instance is created; Orders and Chiffrier are read only when the
 * formulas run.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using System;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Troupeau_ReproducteurFormulasProvider
    {
        private readonly FormulasProvider provider;
        /// <summary>
        /// Section key used for two things: reading the lines that become item rows, and
        /// subscribing to LignesChanged so those rows refresh.
        /// </summary>
        private static readonly string _SECTION = "s150000"; //Troupeau reproducteur

        /// <summary>
        /// These static formula sources are shared by every instance and are set from outside this
        /// class.
        /// </summary>
        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }
        public static VisibilityFormulas Visibility { get; set; }

        public NC_Troupeau_ReproducteurFormulasProvider()
        {
            provider = new FormulasProvider();
            // Runs only after provider exists, because every registration writes into it.
            initialize();
        }

        public FormulasProvider FormulasProvider
        {
            get
            {
                return provider;
            }
        }

        private void initialize()
        {
            provider.SetCell("Main.Titre.NoNote", new Value<string>(new AppliedValueFormula<string>(() =>
            {
                return Orders.GetNoteNumberWithDot(NoteTypes.NC_Troupeau_Reproducteur); //No de la note
            })));

            // The note's checkbox cell drives its activated state: the value is read as a bool,
            // and ValueChanged is forwarded so the state follows the checkbox.
            ICell activated = Etat.GetCell(NoteTypes.NC_Troupeau_Reproducteur, "Main", "Titre", "CheckBox");
            provider.SetEtat(new Activated()
            {
                Method = () => activated.GetValue<bool>(),
                Register = h => activated.ValueChanged += h,
                Unregister = h => activated.ValueChanged -= h
            });

            // One Visibility object, shared by the period and title rows, keeps them visible only
            // while the Item row has content.
            Visibility v = new Visibility(Visibility.NotEmpty(VisibleState.Visible,
                                            Etat.GetRow(NoteTypes.NC_Troupeau_Reproducteur, "Main.Troupeau", "Item")));
            provider.SetRow("Main.Troupeau.Periode", v);
            provider.SetRow("Main.Troupeau.Titre", v);
            provider.SetRow("Main.Troupeau.Titre2", v);

            provider.SetCell("Main.Troupeau.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
            provider.SetCell("Main.Troupeau.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));

            // Kept in a local so the column-visibility rule below reads the same item source as
            // the rows.
            ItemsMapper<ISousLigne, CinqColonnesStockFormulas> Items = GetItems();
            // Register and Unregister call Chiffrier.Handler(_SECTION) each time rather than
            // keeping the handler from a single call.
            provider.SetRow("Main.Troupeau.Item", new Items<CinqColonnesStockFormulas>()
            {
                Method = Items.GetItems,
                Register = h => Chiffrier.Handler(_SECTION).LignesChanged += h,
                Unregister = h => Chiffrier.Handler(_SECTION).LignesChanged -= h
            });

            provider.SetCell<string, CinqColonnesStockFormulas>("Main.Troupeau.Item.Libelle",
                            new ValueApplicator<string, CinqColonnesStockFormulas>(new ItemValueFormulaApplicator<string, CinqColonnesStockFormulas>(f => f.Libelle))
            );

            provider.SetCell<string, CinqColonnesStockFormulas>("Main.Troupeau.Item.Quantite Courant",
                           new ValueApplicator<string, CinqColonnesStockFormulas>(new ItemValueFormulaApplicator<string, CinqColonnesStockFormulas>(f => f.QuantiteCourant))
           );

            provider.SetCell<Montant, CinqColonnesStockFormulas>("Main.Troupeau.Item.Valeur Courant",
                            new ValueApplicator<Montant, CinqColonnesStockFormulas>(new ItemValueFormulaApplicator<Montant, CinqColonnesStockFormulas>(f => f.ValeurCourant))
            );

            provider.SetCell<string, CinqColonnesStockFormulas>("Main.Troupeau.Item.Quantite Precedent",
                            new ValueApplicator<string, CinqColonnesStockFormulas>(new ItemValueFormulaApplicator<string, CinqColonnesStockFormulas>(f => f.QuantitePrecedent))
            );

            provider.SetCell<Montant, CinqColonnesStockFormulas>("Main.Troupeau.Item.Valeur Precedent",
                            new ValueApplicator<Montant, CinqColonnesStockFormulas>(new ItemValueFormulaApplicator<Montant, CinqColonnesStockFormulas>(f => f.ValeurPrecedent))
            );

            // Each total folds the matching Item column with a + b, so it adds the Valeur Courant
            // or Valeur Precedent of every item row.
            provider.SetCell("Main.Troupeau.Total.Valeur Courant",
                            new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Troupeau_Reproducteur, "Main.Troupeau", "Item", "Valeur Courant", (a, b) => a + b))
            );

            provider.SetCell("Main.Troupeau.Total.Valeur Precedent",
                            new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Troupeau_Reproducteur, "Main.Troupeau", "Item", "Valeur Precedent", (a, b) => a + b))
            );

            // Rebuilds the item list on every evaluation. Both quantity columns collapse unless at
            // least one item has a non-empty quantity for either year; for example, if every
            // quantity sums to 0, both strings are empty and the result is Collapsed.
            Visibility v2 = new Visibility(new AppliedVisibilityFormula(r =>
            {
                if (!Items.GetItems().Any(f => f.QuantiteCourant.Invoke() != string.Empty || f.QuantitePrecedent.Invoke() != string.Empty))
                    return VisibleState.Collapsed;
                return VisibleState.Visible;
            })
            );
            provider.SetColumn("Main.Troupeau.Item.Quantite Courant", v2);
            provider.SetColumn("Main.Troupeau.Item.Quantite Precedent", v2);
        }

        /// <summary>
        /// Pipeline: flatten the sub-lines of all section lines, sort them with ItemsSorter, then
        /// map each one to CinqColonnesStockFormulas keyed by its NoLigneUnique. The label and
        /// values come from Chiffrier; the quantities come from the helpers below.
        /// </summary>
        private ItemsMapper<ISousLigne, CinqColonnesStockFormulas> GetItems()
        {
            return new ItemsMapper<ISousLigne, CinqColonnesStockFormulas>(
                 new GetItemsFunction<ISousLigne>(
                    new ItemsSorter<ISousLigne>(
                        new GetItemsFunction<ISousLigne>(() =>
                            Chiffrier.GetLignes(_SECTION).SelectMany(l => l.SousLignes)
                        )
                    ).GetItems),
                    new GetMappedItemFunction<ISousLigne, CinqColonnesStockFormulas>(sl =>
                        new CinqColonnesStockFormulas(sl.NoLigneUnique)
                        {
                            Libelle = Chiffrier.LibelleFormula(sl),
                            QuantiteCourant = GetQuantiteCourant(sl),
                            ValeurCourant = Chiffrier.CourantFormula(sl),
                            QuantitePrecedent = GetQuantitePrecedent(sl),
                            ValeurPrecedent = Chiffrier.ComparatifFormula(sl)
                        }
                    ));
        }

        /// <summary>
        /// Evaluated lazily. Every detail is cast to DetailStock, QuantiteCourant is summed and
        /// rounded to 2 decimals: 3.456 + 1 gives 4.456, which becomes "4.46". A sum of zero or
        /// less yields an empty string, and the visibility rule above treats that as no quantity.
        /// </summary>
        private static AppliedValueFormula<string> GetQuantiteCourant(ISousLigne sousLigne)
        {
            return new AppliedValueFormula<string>(() =>
            {
                var quantite = Math.Round(sousLigne.Details.Cast<DetailStock>().Sum(d => d.QuantiteCourant), 2);
                return quantite > 0 ? quantite.ToString() : string.Empty;
            });
        }

        private static AppliedValueFormula<string> GetQuantitePrecedent(ISousLigne sousLigne)
        {
            return new AppliedValueFormula<string>(() =>
            {
                // Same as the current quantity, except the sum is rounded to 0 decimals, so 12.6
                // shows as "13". Math.Round's default midpoint rounding turns 2.5 into 2.
                var quantite = Math.Round(sousLigne.Details.Cast<DetailStock>().Sum(d => d.QuantitePrecedent), 0);
                return quantite > 0 ? quantite.ToString() : string.Empty;
            });
        }
    }
}
