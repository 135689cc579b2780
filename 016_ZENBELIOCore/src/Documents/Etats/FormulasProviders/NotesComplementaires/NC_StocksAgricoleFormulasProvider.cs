/*
 * Builds and registers the formulas for the agricultural stocks note: whether it is active, its
 * note number, six stock sections filled from chart lines, their totals, grand totals and row
 * visibility. Each section reads the sub-lines of its chart-line selection, sorts them and wraps
 * each in a CinqColonnesStockFormulas. Cells pick their label, quantity and amount columns from
 * that object. Section totals add up their item column, and the grand totals add up the six
 * section totals for the current and previous years. Cell and row formulas pass change events
 * through Register/Unregister pairs. The static formula helpers must be assigned before
 * construction, because the constructor uses them right away.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;
using System;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    /// <summary>
    /// Provides formulas for the items of the notes complémentaires NC_StocksAgricole.
    /// </summary>
    public class NC_StocksAgricoleFormulasProvider
    {
        #region . Constants .

        /// <summary>
        /// Chart-line selections, one per section. A six-character value is a single line code. The
        /// materials entry is a range string of a different length, so BuildStockSection treats it
        /// differently when setting the sub-title label.
        /// </summary>
        private const string LigneStockDestineVente = "140200";
        private const string LigneStockDestineProduction = "140400";
        private const string LigneStockAnimaux = "140600";
        private const string LigneStockApprovisionnements = "140800";
        private const string LigneStockMateriaux = "141500-143000";
        private const string LigneStockAutres = "143600";

        #endregion

        /// <summary>
        /// Holds every registration made in Initialize and BuildStockSection. Callers read it
        /// through the FormulasProvider property once construction has finished.
        /// </summary>
        private readonly FormulasProvider provider;

        #region . Main .

        /// <summary>
        /// These five static helpers are shared by all instances and read directly by Initialize,
        /// BuildStockSection and GetStocks. Any of them still null when the constructor runs makes
        /// construction fail.
        /// </summary>
        public static AnneesFormulas Annees { get; set; }

        public static ChiffrierFormulas Chiffrier { get; set; }

        public static EtatFormulas Etat { get; set; }

        public static OrderFormulas Orders { get; set; }

        public static VisibilityFormulas Visibility { get; set; }

        /// <summary>
        /// The provider must exist before Initialize runs, because every step of Initialize
        /// registers into it. Reversing these two lines would make the first SetEtat call
        /// dereference a null field.
        /// </summary>
        public NC_StocksAgricoleFormulasProvider()
        {
            this.provider = new FormulasProvider();

            this.Initialize();
        }

        public FormulasProvider FormulasProvider
        {
            get { return this.provider; }
        }

        /// <summary>
        /// The section names passed to BuildStockSection become the "Main.&lt;section&gt;" paths
        /// that the grand totals and visibility blocks below look up by string. Renaming a section
        /// therefore means changing the matching literals in every block.
        /// </summary>
        private void Initialize()
        {
            // Activation
            {
                // The note counts as activated while the title checkbox is true. Register and
                // Unregister attach the provider's handler to the checkbox's ValueChanged event,
                // so toggling it re-evaluates activation.
                var activated = Etat.GetCell(NoteTypes.NC_Stocks, "Main", "Titre", "CheckBox");
                provider.SetEtat(new Activated
                {
                    Method = () => activated.GetValue<bool>(),
                    Register = h => activated.ValueChanged += h,
                    Unregister = h => activated.ValueChanged -= h
                });
            }

            // Numéro de note
            provider.SetCell("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Stocks)));

            // Each call registers one section's header, item, column and total formulas under
            // "Main.<section>", using the matching chart-line selection.
            BuildStockSection("Destine Vente", LigneStockDestineVente);
            BuildStockSection("Destine Production", LigneStockDestineProduction);
            BuildStockSection("Animaux", LigneStockAnimaux);
            BuildStockSection("Approvisionnements", LigneStockApprovisionnements);
            BuildStockSection("Materiaux", LigneStockMateriaux);
            BuildStockSection("Autres", LigneStockAutres);

            // Totaux généraux
            {
                // The grand total for the current year adds the six section totals. For example,
                // 1000 + 0 + 250 + 0 + 0 + 50 gives 1300. The same handler is subscribed to all
                // six cells and must be removed from the same six. Adding or removing a section
                // means editing Method, Register and Unregister together.
                var vente = Etat.GetCell(NoteTypes.NC_Stocks, "Main.Destine Vente", "Total", "Courant");
                var production = Etat.GetCell(NoteTypes.NC_Stocks, "Main.Destine Production", "Total", "Courant");
                var animaux = Etat.GetCell(NoteTypes.NC_Stocks, "Main.Animaux", "Total", "Courant");
                var approvisionnements = Etat.GetCell(NoteTypes.NC_Stocks, "Main.Approvisionnements", "Total", "Courant");
                var materiaux = Etat.GetCell(NoteTypes.NC_Stocks, "Main.Materiaux", "Total", "Courant");
                var autres = Etat.GetCell(NoteTypes.NC_Stocks, "Main.Autres", "Total", "Courant");
                provider.SetCell("Main.GrandTotal.Courant", new Value<Data.Types.Montant>
                {
                    Method = () =>
                        vente.GetValue<Data.Types.Montant>() +
                        production.GetValue<Data.Types.Montant>() +
                        animaux.GetValue<Data.Types.Montant>() +
                        approvisionnements.GetValue<Data.Types.Montant>() +
                        materiaux.GetValue<Data.Types.Montant>() +
                        autres.GetValue<Data.Types.Montant>(),
                    Register = h =>
                    {
                        vente.ValueChanged += h;
                        production.ValueChanged += h;
                        animaux.ValueChanged += h;
                        approvisionnements.ValueChanged += h;
                        materiaux.ValueChanged += h;
                        autres.ValueChanged += h;
                    },
                    Unregister = h =>
                    {
                        vente.ValueChanged -= h;
                        production.ValueChanged -= h;
                        animaux.ValueChanged -= h;
                        approvisionnements.ValueChanged -= h;
                        materiaux.ValueChanged -= h;
                        autres.ValueChanged -= h;
                    }
                });
            }
            {
                // Mirrors the current-year grand total on the "Precedent" column of each section
                // total, with the same six-cell subscription rule.
                var vente = Etat.GetCell(NoteTypes.NC_Stocks, "Main.Destine Vente", "Total", "Precedent");
                var production = Etat.GetCell(NoteTypes.NC_Stocks, "Main.Destine Production", "Total", "Precedent");
                var animaux = Etat.GetCell(NoteTypes.NC_Stocks, "Main.Animaux", "Total", "Precedent");
                var approvisionnements = Etat.GetCell(NoteTypes.NC_Stocks, "Main.Approvisionnements", "Total", "Precedent");
                var materiaux = Etat.GetCell(NoteTypes.NC_Stocks, "Main.Materiaux", "Total", "Precedent");
                var autres = Etat.GetCell(NoteTypes.NC_Stocks, "Main.Autres", "Total", "Precedent");

                provider.SetCell("Main.GrandTotal.Precedent", new Value<Data.Types.Montant>
                {
                    Method = () =>
                        vente.GetValue<Data.Types.Montant>() +
                        production.GetValue<Data.Types.Montant>() +
                        animaux.GetValue<Data.Types.Montant>() +
                        approvisionnements.GetValue<Data.Types.Montant>() +
                        materiaux.GetValue<Data.Types.Montant>() +
                        autres.GetValue<Data.Types.Montant>(),
                    Register = h =>
                    {
                        vente.ValueChanged += h;
                        production.ValueChanged += h;
                        animaux.ValueChanged += h;
                        approvisionnements.ValueChanged += h;
                        materiaux.ValueChanged += h;
                        autres.ValueChanged += h;
                    },
                    Unregister = h =>
                    {
                        vente.ValueChanged -= h;
                        production.ValueChanged -= h;
                        animaux.ValueChanged -= h;
                        approvisionnements.ValueChanged -= h;
                        materiaux.ValueChanged -= h;
                        autres.ValueChanged -= h;
                    }
                });
            }

            // Visiblité
            provider.SetRow("Main.Destine Vente.Total", new ZENBELIO.Documents.Etats.Formules.Visibility(r =>
            {
                // Combines two checks. The first runs over the other five sections' item rows with
                // argument 1, the second over this section's own item rows with argument 2. The
                // total row is hidden only when both return None, and is Visible otherwise. The
                // five blocks that follow repeat this pattern, each listing the other five
                // sections. A new section must be added to every block's list.
                VisibleState total = Visibility.Visible(VisibleState.Visible, 1,
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Destine Production", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Animaux", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Approvisionnements", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Materiaux", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Autres", "Item"))(r);

                VisibleState ligne = Visibility.Visible(VisibleState.Visible, 2,
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Destine Vente", "Item"))(r);

                return (total == VisibleState.None) && (ligne == VisibleState.None) ? VisibleState.None : VisibleState.Visible;
            }));
            // The section's line row is visible as soon as any of its item rows is visible.
            provider.SetRow("Main.Destine Vente.Ligne", new ZENBELIO.Documents.Etats.Formules.Visibility(
                Visibility.AnyVisible(VisibleState.Visible,
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Destine Vente", "Item"))));
            // Same rule as the first section's total row: the first check lists the other five
            // sections and the second this section's own items.
            provider.SetRow("Main.Destine Production.Total", new ZENBELIO.Documents.Etats.Formules.Visibility(r =>
            {
                VisibleState total = Visibility.Visible(VisibleState.Visible, 1,
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Destine Vente", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Animaux", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Approvisionnements", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Materiaux", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Autres", "Item"))(r);

                VisibleState ligne = Visibility.Visible(VisibleState.Visible, 2,
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Destine Production", "Item"))(r);

                return (total == VisibleState.None) && (ligne == VisibleState.None) ? VisibleState.None : VisibleState.Visible;
            }));
            provider.SetRow("Main.Destine Production.Ligne", new ZENBELIO.Documents.Etats.Formules.Visibility(
                Visibility.AnyVisible(VisibleState.Visible,
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Destine Production", "Item"))));
            // Same two-check rule applied to the animals section.
            provider.SetRow("Main.Animaux.Total", new ZENBELIO.Documents.Etats.Formules.Visibility(r =>
            {
                VisibleState total = Visibility.Visible(VisibleState.Visible, 1,
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Destine Vente", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Destine Production", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Approvisionnements", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Materiaux", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Autres", "Item"))(r);

                VisibleState ligne = Visibility.Visible(VisibleState.Visible, 2,
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Animaux", "Item"))(r);

                return (total == VisibleState.None) && (ligne == VisibleState.None) ? VisibleState.None : VisibleState.Visible;
            }));
            provider.SetRow("Main.Animaux.Ligne", new ZENBELIO.Documents.Etats.Formules.Visibility(
                Visibility.AnyVisible(VisibleState.Visible,
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Animaux", "Item"))));
            // Same two-check rule applied to the supplies section.
            provider.SetRow("Main.Approvisionnements.Total", new ZENBELIO.Documents.Etats.Formules.Visibility(r =>
            {
                VisibleState total = Visibility.Visible(VisibleState.Visible, 1,
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Destine Vente", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Destine Production", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Animaux", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Materiaux", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Autres", "Item"))(r);

                VisibleState ligne = Visibility.Visible(VisibleState.Visible, 2,
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Approvisionnements", "Item"))(r);

                return (total == VisibleState.None) && (ligne == VisibleState.None) ? VisibleState.None : VisibleState.Visible;
            }));
            provider.SetRow("Main.Approvisionnements.Ligne", new ZENBELIO.Documents.Etats.Formules.Visibility(
                Visibility.AnyVisible(VisibleState.Visible,
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Approvisionnements", "Item"))));
            // Same two-check rule applied to the materials section.
            provider.SetRow("Main.Materiaux.Total", new ZENBELIO.Documents.Etats.Formules.Visibility(r =>
            {
                VisibleState total = Visibility.Visible(VisibleState.Visible, 1,
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Destine Vente", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Destine Production", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Animaux", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Approvisionnements", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Autres", "Item"))(r);

                VisibleState ligne = Visibility.Visible(VisibleState.Visible, 2,
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Materiaux", "Item"))(r);

                return (total == VisibleState.None) && (ligne == VisibleState.None) ? VisibleState.None : VisibleState.Visible;
            }));
            provider.SetRow("Main.Materiaux.Ligne", new ZENBELIO.Documents.Etats.Formules.Visibility(
                Visibility.AnyVisible(VisibleState.Visible,
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Materiaux", "Item"))));
            // Same two-check rule applied to the last section, which excludes only itself from the
            // first list.
            provider.SetRow("Main.Autres.Total", new ZENBELIO.Documents.Etats.Formules.Visibility(r =>
            {
                VisibleState total = Visibility.Visible(VisibleState.Visible, 1,
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Destine Vente", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Destine Production", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Animaux", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Approvisionnements", "Item"),
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Materiaux", "Item"))(r);

                VisibleState ligne = Visibility.Visible(VisibleState.Visible, 2,
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Autres", "Item"))(r);

                return (total == VisibleState.None) && (ligne == VisibleState.None) ? VisibleState.None : VisibleState.Visible;
            }));
            // The last line row follows the same any-item-visible rule as the other sections.
            provider.SetRow("Main.Autres.Ligne", new ZENBELIO.Documents.Etats.Formules.Visibility(
                Visibility.AnyVisible(VisibleState.Visible,
                    Etat.GetRow(NoteTypes.NC_Stocks, "Main.Autres", "Item"))));
        }

        /// <summary>
        /// Registers every row and cell of one section. The section parameter builds the path, and
        /// selection chooses the chart lines, both for the items and for the change notifications.
        /// </summary>
        private void BuildStockSection(string section, string selection)
        {
            // Every key registered below is this prefix plus a row or cell suffix. The totals
            // rebuild the same string inline, so both must stay identical.
            var sPath = "Main." + section;

            // One Visibility instance is shared by the period, title and sub-title rows. These
            // header rows show only when the section's item rows are not empty.
            var visiblity = new ZENBELIO.Documents.Etats.Formules.Visibility(
                Visibility.NotEmpty(VisibleState.Visible,
                    Etat.GetRow(NoteTypes.NC_Stocks, sPath, "Item")));

            provider.SetRow(sPath + ".Periode", visiblity);
            provider.SetRow(sPath + ".Titre", visiblity);
            provider.SetRow(sPath + ".Titre2", visiblity);
            // Only a single six-character line code gets its sub-title label from the first
            // matching chart line. The range selection has another length and gets no label here.
            // The label is computed when the cell is read, and First throws if the selection
            // returns no line.
            if (selection.Length == 6)
            {
                provider.SetCell(sPath + ".Titre2.Libelle", new Value<string>(() => Chiffrier.GetLignes(selection).First().Libelle));
            }
            // The period header cells show the current and previous year labels provided by
            // Annees.
            provider.SetCell(sPath + ".Periode.Courant", new Value<string>(Annees.AnneeCourante));
            provider.SetCell(sPath + ".Periode.Precedent", new Value<string>(Annees.AnneePrecedente));

            // The mapper is built once per section. The item row calls its GetItems on each
            // evaluation and refreshes when the selection's handler raises LignesChanged.
            var stocks = GetStocks(selection);
            provider.SetRow(sPath + ".Item", new Items<CinqColonnesStockFormulas>
            {
                Method = stocks.GetItems,
                Register = h => Chiffrier.Handler(selection).LignesChanged += h,
                Unregister = h => Chiffrier.Handler(selection).LignesChanged -= h
            });
            // Each column cell applies a selector to the row's CinqColonnesStockFormulas item, so
            // the five columns always come from the same mapped sub-line.
            provider.SetCell(sPath + ".Item.Libelle", new ValueApplicator<string, CinqColonnesStockFormulas>(new ItemValueFormulaApplicator<string, CinqColonnesStockFormulas>(f => f.Libelle)));
            provider.SetCell(sPath + ".Item.Quantite Courant", new ValueApplicator<string, CinqColonnesStockFormulas>(new ItemValueFormulaApplicator<string, CinqColonnesStockFormulas>(f => f.QuantiteCourant)));
            provider.SetCell(sPath + ".Item.Courant", new ValueApplicator<Data.Types.Montant, CinqColonnesStockFormulas>(new ItemValueFormulaApplicator<Data.Types.Montant, CinqColonnesStockFormulas>(f => f.ValeurCourant)));
            provider.SetCell(sPath + ".Item.Quantite Precedent", new ValueApplicator<string, CinqColonnesStockFormulas>(new ItemValueFormulaApplicator<string, CinqColonnesStockFormulas>(f => f.QuantitePrecedent)));
            provider.SetCell(sPath + ".Item.Precedent", new ValueApplicator<Data.Types.Montant, CinqColonnesStockFormulas>(new ItemValueFormulaApplicator<Data.Types.Montant, CinqColonnesStockFormulas>(f => f.ValeurPrecedent)));

            // Section totals fold the section's item column with addition. For example, two items
            // of 400 and 600 give 1000 in Total.Courant. The grand totals in Initialize read these
            // cells.
            provider.SetCell(sPath + ".Total.Courant", new Value<Data.Types.Montant>(Etat.GetCellValue<Data.Types.Montant>(NoteTypes.NC_Stocks, "Main." + section, "Item", "Courant", (a, b) => a + b)));
            provider.SetCell(sPath + ".Total.Precedent", new Value<Data.Types.Montant>(Etat.GetCellValue<Data.Types.Montant>(NoteTypes.NC_Stocks, "Main." + section, "Item", "Precedent", (a, b) => a + b)));
        }

        /// <summary>
        /// Flattens the sub-lines of every chart line matching the selection, so a range
        /// contributes the sub-lines of several lines. The result is sorted and each sub-line is
        /// mapped to a five-column item keyed by its NoLigneUnique. Label and amounts come from
        /// Chiffrier formulas, quantities from the helpers below.
        /// </summary>
        private static ItemsMapper<Data.Chiffrier.ISousLigne, CinqColonnesStockFormulas> GetStocks(string selection)
        {
            // The lambda is only stored here, so the chart is queried again each time the items
            // are requested, not once at construction.
            GetItemsFunction<Data.Chiffrier.ISousLigne> sousLignes = new ItemsSorter<Data.Chiffrier.ISousLigne>(
                () => Chiffrier.GetLignes(selection)
                    .SelectMany(l => l.SousLignes)).GetItems;

            return new ItemsMapper<Data.Chiffrier.ISousLigne, CinqColonnesStockFormulas>(
                sousLignes,
                sl => new CinqColonnesStockFormulas(sl.NoLigneUnique)
                {
                    Libelle = Chiffrier.LibelleFormula(sl),
                    QuantiteCourant = GetQuantiteCourant(sl),
                    ValeurCourant = Chiffrier.CourantFormula(sl),
                    QuantitePrecedent = GetQuantitePrecedent(sl),
                    ValeurPrecedent = Chiffrier.ComparatifFormula(sl)
                });
        }

        /// <summary>
        /// Returns a deferred formula that, when evaluated, casts every detail of the sub-line to
        /// DetailStock, sums the current quantities and rounds to one decimal. For example, 12.34 +
        /// 3.0 = 15.34 rounds to 15.3. A detail of another type makes Cast throw when the formula
        /// runs.
        /// </summary>
        private static AppliedValueFormula<string> GetQuantiteCourant(Data.Chiffrier.ISousLigne sousLigne)
        {
            return () =>
            {
                var quantiteCourant = Math.Round(sousLigne.Details.Cast<Data.Chiffrier.Details.DetailStock>().Sum(d => d.QuantiteCourant), 1);

                // A zero or negative total shows as an empty string, leaving the quantity column
                // blank. A positive total is formatted with ToString under the current culture.
                return quantiteCourant > 0 ? quantiteCourant.ToString() : string.Empty;
            };
        }
        /// <summary>
        /// Same as the current-quantity formula, but sums QuantitePrecedent for the previous-year
        /// column, with the same blank-when-not-positive rule.
        /// </summary>
        private static AppliedValueFormula<string> GetQuantitePrecedent(Data.Chiffrier.ISousLigne sousLigne)
        {
            return () =>
            {
                // Math.Round with one digit and no mode uses round-half-to-even. A sum of exactly
                // 2.25 therefore becomes 2.2, not 2.3.
                var quantitePrecedent = Math.Round(sousLigne.Details.Cast<Data.Chiffrier.Details.DetailStock>().Sum(d => d.QuantitePrecedent), 1);

                return quantitePrecedent > 0 ? quantitePrecedent.ToString() : string.Empty;
            };
        }
        #endregion
    }
}
