/*
 * Registers on one FormulasProvider the formulas that fill a note's rows and cells: an activation
 * checkbox, the note number, two five-column asset tables, a ten-row grant table and a methods
 * table. Asset rows come from the sub-lines Immos returns for "s185000" and sales rows from
 * "s185720". IsAmortis sorts each of those lines into the amortized side or the other side. All
 * wiring happens in the constructor through initialize, so the static formula sources must be
 * assigned before any instance is created. Formulas are lambdas evaluated later, and those with
 * Register and Unregister hand over the events their result depends on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires {
    public class NC_Actifs_IncorporelsFormulasProvider {
        /// <summary>
        /// Fixes how many rows the grant table produces: Enumerable.Range(0, 10) yields the indices
        /// 0 to 9, one item per row.
        /// </summary>
        private const Int32 _LIGNES_SUBVENTION_COUNT = 10;

        /// <summary>
        /// Created once in the constructor and filled by initialize; callers read it through the
        /// FormulasProvider property after construction.
        /// </summary>
        private readonly FormulasProvider provider;

        /// <summary>
        /// Static, so every instance shares it; initialize dereferences it while the constructor
        /// runs, so it must be set before the first instance is built or that call throws a
        /// NullReferenceException.
        /// </summary>
        public static ImmoFormulas Immos { get; set; }

        /// <summary>
        /// Supplies the current and previous year labels used by the three Periode rows; shared by
        /// all instances like the other static sources.
        /// </summary>
        public static ZENBELIO.Core.Documents.Etats.Formulas.AnneesFormulas Annees { get; set; }

        public static ChiffrierFormulas Chiffrier { get; set; }

        /// <summary>
        /// Used both to fetch cells and rows of this note, whose values and events other formulas
        /// capture, and to build sums over Item cells.
        /// </summary>
        public static EtatFormulas Etat { get; set; }

        /// <summary>
        /// Only read for the note number shown in the title.
        /// </summary>
        public static OrderFormulas Orders { get; set; }

        /// <summary>
        /// Static and never read in this class; rows here build their own Visibility objects
        /// instead.
        /// </summary>
        public static VisibilityFormulas Visibility { get; set; }

        /// <summary>
        /// Every formula is registered during construction, so a new instance is complete as soon
        /// as the constructor returns; no other setup call is needed.
        /// </summary>
        public NC_Actifs_IncorporelsFormulasProvider() {
            this.provider = new FormulasProvider();

            initialize();
        }

        /// <summary>
        /// Returns the same instance the constructor filled, so changes made through it affect what
        /// this note shows.
        /// </summary>
        public FormulasProvider FormulasProvider {
            get { return this.provider; }
        }

        /// <summary>
        /// Runs once from the constructor; the blocks below are independent sections but each
        /// captures cells fetched from Etat at this moment, so those cells must already exist in
        /// the note.
        /// </summary>
        private void initialize() {
            // Injecting activation to provider
            {
                // The checkbox cell sits at "Main", "Titre", "CheckBox" of this note; its Boolean
                // value becomes the note's activation state.
                ICell activated = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main", "Titre", "CheckBox");

                // Method reads the checkbox each time, while Register and Unregister attach the
                // given handler to that same cell's ValueChanged event, so a tick or untick
                // reaches whoever listens.
                provider.SetEtat(new Activated { Method = () => activated.GetValue<Boolean>(), Register = h => activated.ValueChanged += h, Unregister = h => activated.ValueChanged -= h });
            }

            // Injecting note number in title
            provider.SetCell("Main.Titre.NoNote", new Value<String>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Actifs_Incorporels)));

            // AMORTIS
            {
                // Injecting visibility
                Visibility amortisVisibility = new Visibility(Visibility.NotEmpty(VisibleState.All, Etat.GetRow(NoteTypes.NC_Actifs_Incorporels, "Main.Amortis", "Total")));
                // The subtotal row's visibility is keyed to the Vente row through
                // Visibility.NotEmpty, while the Periode, title and header rows below follow the
                // Total row.
                Visibility ventesVisibility = new Visibility(Visibility.NotEmpty(VisibleState.All, Etat.GetRow(NoteTypes.NC_Actifs_Incorporels, "Main.Amortis", "Vente")));
                // Sous Total uses ventesVisibility, not amortisVisibility, so the subtotal shows
                // only in step with the sales row.
                provider.SetRow("Main.Amortis.Sous Total", ventesVisibility);
                provider.SetRow("Main.Amortis.Periode", amortisVisibility);
                provider.SetRow("Main.Amortis.TitreTableau", amortisVisibility);
                provider.SetRow("Main.Amortis.ColumnHeader", amortisVisibility);
                provider.SetRow("Main.Amortis.ColumnHeader2", amortisVisibility);

                // Passes the year formulas themselves, so the labels are produced when read rather
                // than copied now.
                provider.SetCell("Main.Amortis.Periode.Courant", new Value<String>(Annees.AnneeCourante));
                provider.SetCell("Main.Amortis.Periode.Precedent", new Value<String>(Annees.AnneePrecedente));

                // One mapper serves the Item rows, the table title and the introductory text, so
                // all three count the same filtered set of amortized sub-lines.
                ItemsMapper<ISousLigne, CinqColonnesImmoFormulas> immoAmortisItems = getImmoAmortisItems();

                // Items are listed by the mapper; the handler is attached to the "s185000"
                // LignesChanged event, the same source the mapper reads from.
                provider.SetRow("Main.Amortis.Item", new Items<CinqColonnesImmoFormulas> { Method = immoAmortisItems.GetItems, Register = h => Immos.Handler("s185000").LignesChanged += h, Unregister = h => Immos.Handler("s185000").LignesChanged -= h });
                // The introductory sentence lives under Main.Actifs but depends on the amortized
                // item count computed by the mapper above.
                provider.SetCell("Main.Actifs.Texte.Libelle", new Value<String> { Method = () => {
                        String message = "Les actifs incorporels sont comptabilisés au coût et ils sont amortis en fonction de leur durée de vie utile respective selon les méthodes et les taux indiqués ci-dessous.";
                        // Builds the singular wording by swapping one phrase in the plural
                        // sentence; if the plural text changes, the replaced phrase must still
                        // match exactly or both variants come out the same.
                        String message2 = message.Replace("les méthodes et les taux indiqués", "la méthode et le taux indiqué");

                        // Exactly one amortized item picks the singular form; zero items or two
                        // and more keep the plural, for example 0 gives message and 1 gives
                        // message2.
                        return immoAmortisItems.GetItems().Count() == 1 ? message2 : message;
                    }
                });
                // Same rule as the sentence: a count of 1 gives the singular title, and 0 or 3
                // give the plural.
                provider.SetCell("Main.Amortis.TitreTableau.Titre", new Value<String>(() => immoAmortisItems.GetItems().Count() == 1 ? "Actif incorporel amorti" : "Actifs incorporels amortis"));
                // Each applicator pulls one formula from the CinqColonnesImmoFormulas item of its
                // row, so the five column cells per row read the same sub-line.
                provider.SetCell("Main.Amortis.Item.Libelle", new ValueApplicator<String, CinqColonnesImmoFormulas>(new ItemValueFormulaApplicator<String, CinqColonnesImmoFormulas>(f => f.Libelle)));
                provider.SetCell("Main.Amortis.Item.Cout", new ValueApplicator<Montant, CinqColonnesImmoFormulas>(new ItemValueFormulaApplicator<Montant, CinqColonnesImmoFormulas>(f => f.Cout)));
                provider.SetCell("Main.Amortis.Item.Cumule", new ValueApplicator<Montant, CinqColonnesImmoFormulas>(new ItemValueFormulaApplicator<Montant, CinqColonnesImmoFormulas>(f => f.Cumule)));
                provider.SetCell("Main.Amortis.Item.Valeur Courant", new ValueApplicator<Montant, CinqColonnesImmoFormulas>(new ItemValueFormulaApplicator<Montant, CinqColonnesImmoFormulas>(f => f.ValeurCourante)));
                provider.SetCell("Main.Amortis.Item.Valeur Precedent", new ValueApplicator<Montant, CinqColonnesImmoFormulas>(new ItemValueFormulaApplicator<Montant, CinqColonnesImmoFormulas>(f => f.ValeurPrecedente)));
                // Sums the Cout cell over every Item row of the amortized table with (a, b) => a +
                // b; two rows of 1000 and 250 give 1250.
                provider.SetCell("Main.Amortis.Sous Total.Cout", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Actifs_Incorporels, "Main.Amortis", "Item", "Cout", (a, b) => a + b)));
                provider.SetCell("Main.Amortis.Sous Total.Cumule", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Actifs_Incorporels, "Main.Amortis", "Item", "Cumule", (a, b) => a + b)));
                provider.SetCell("Main.Amortis.Sous Total.Valeur Courant", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Actifs_Incorporels, "Main.Amortis", "Item", "Valeur Courant", (a, b) => a + b)));
                provider.SetCell("Main.Amortis.Sous Total.Valeur Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Actifs_Incorporels, "Main.Amortis", "Item", "Valeur Precedent", (a, b) => a + b)));

                // Sales lines passed with true are the amortized ones from "s185720"; the four
                // columns below use the same filter, so they describe the same set of sales.
                provider.SetCell("Main.Amortis.Vente.Cout", new Value<Montant>(Immos.CoutFormula(GetLignesVentes(true))));
                provider.SetCell("Main.Amortis.Vente.Cumule", new Value<Montant>(Immos.CumuleFormula(GetLignesVentes(true))));
                provider.SetCell("Main.Amortis.Vente.Valeur Courant", new Value<Montant>(Immos.CourantFormula(GetLignesVentes(true))));
                provider.SetCell("Main.Amortis.Vente.Valeur Precedent", new Value<Montant>(Immos.PrecedentFormula(GetLignesVentes(true))));

                // Both cells are fetched once and captured, so the total formula reads them
                // directly instead of looking them up each time.
                ICell AmortisSousTotalCout = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main.Amortis", "Sous Total", "Cout");
                ICell AmortisVenteCout = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main.Amortis", "Vente", "Cout");

                // Total is Sous Total plus Vente, for example 1250 and 200 give 1450; both cells'
                // ValueChanged events are wired, since missing either would leave the total stale
                // when that cell alone changes.
                provider.SetCell("Main.Amortis.Total.Cout", new Value<Montant>() { Method = () => AmortisSousTotalCout.GetValue<Montant>() + AmortisVenteCout.GetValue<Montant>(), Register = h => { AmortisSousTotalCout.ValueChanged += h;  AmortisVenteCout.ValueChanged += h; }, Unregister = h => { AmortisSousTotalCout.ValueChanged -= h; AmortisVenteCout.ValueChanged -= h; } });

                // Same pattern as the Cout total, applied to the accumulated column.
                ICell AmortisSousTotalCumule = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main.Amortis", "Sous Total", "Cumule");
                ICell AmortisVenteCumule = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main.Amortis", "Vente", "Cumule");

                provider.SetCell("Main.Amortis.Total.Cumule", new Value<Montant>() { Method = () => AmortisSousTotalCumule.GetValue<Montant>() + AmortisVenteCumule.GetValue<Montant>(), Register = h => { AmortisSousTotalCumule.ValueChanged += h;  AmortisVenteCumule.ValueChanged += h; }, Unregister = h => { AmortisSousTotalCumule.ValueChanged -= h; AmortisVenteCumule.ValueChanged -= h; } });

                // Same pattern for the current-year value column.
                ICell AmortisSousTotalValeurCourant = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main.Amortis", "Sous Total", "Valeur Courant");
                ICell AmortisVenteValeurCourant = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main.Amortis", "Vente", "Valeur Courant");

                provider.SetCell("Main.Amortis.Total.Valeur Courant", new Value<Montant>() { Method = () => AmortisSousTotalValeurCourant.GetValue<Montant>() + AmortisVenteValeurCourant.GetValue<Montant>(), Register = h => { AmortisSousTotalValeurCourant.ValueChanged += h;  AmortisVenteValeurCourant.ValueChanged += h; }, Unregister = h => { AmortisSousTotalValeurCourant.ValueChanged -= h; AmortisVenteValeurCourant.ValueChanged -= h; } });

                // Same pattern for the previous-year value column.
                ICell AmortisSousTotalValeurPrecedent = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main.Amortis", "Sous Total", "Valeur Precedent");
                ICell AmortisVenteValeurPrecedent = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main.Amortis", "Vente", "Valeur Precedent");

                // Unregister removes the handler from exactly the two cells Register attached it
                // to; the pairs must stay matched.
                provider.SetCell("Main.Amortis.Total.Valeur Precedent", new Value<Montant>() { Method = () => AmortisSousTotalValeurPrecedent.GetValue<Montant>() + AmortisVenteValeurPrecedent.GetValue<Montant>(), Register = h => { AmortisSousTotalValeurPrecedent.ValueChanged += h;  AmortisVenteValeurPrecedent.ValueChanged += h; }, Unregister = h => { AmortisSousTotalValeurPrecedent.ValueChanged -= h; AmortisVenteValeurPrecedent.ValueChanged -= h; } });
            }

            // NON AMORTIS
            {
                // Injecting visibility
                Visibility nonAmortisVisibility = new Visibility(Visibility.NotEmpty(VisibleState.All, Etat.GetRow(NoteTypes.NC_Actifs_Incorporels, "Main.Non Amortis", "Total")));
                // Mirrors the amortized block: the subtotal row follows the Vente row and the
                // other header rows follow the Total row of this table.
                Visibility ventesVisibility = new Visibility(Visibility.NotEmpty(VisibleState.All, Etat.GetRow(NoteTypes.NC_Actifs_Incorporels, "Main.Non Amortis", "Vente")));
                provider.SetRow("Main.Non Amortis.Sous Total", ventesVisibility);
                provider.SetRow("Main.Non Amortis.Periode", nonAmortisVisibility);
                provider.SetRow("Main.Non Amortis.TitreTableau", nonAmortisVisibility);
                provider.SetRow("Main.Non Amortis.ColumnHeader", nonAmortisVisibility);
                provider.SetRow("Main.Non Amortis.ColumnHeader2", nonAmortisVisibility);

                // The same year formulas feed both asset tables, so their headers always match.
                provider.SetCell("Main.Non Amortis.Periode.Courant", new Value<String>(Annees.AnneeCourante));
                provider.SetCell("Main.Non Amortis.Periode.Precedent", new Value<String>(Annees.AnneePrecedente));

                // Its own mapper over the complement of the amortized filter, so every "s185000"
                // sub-line appears in exactly one of the two asset tables.
                ItemsMapper<ISousLigne, CinqColonnesImmoFormulas> immoNonAmortisItems = getImmoNonAmortisItems();

                // Listens on the same "s185000" event as the amortized table, since a change there
                // can move lines between the two.
                provider.SetRow("Main.Non Amortis.Item", new Items<CinqColonnesImmoFormulas> { Method = immoNonAmortisItems.GetItems, Register = h => Immos.Handler("s185000").LignesChanged += h, Unregister = h => Immos.Handler("s185000").LignesChanged -= h });
                // Unlike the amortized title, this one counts only items whose cost is not
                // Montant.Zero and uses the singular for one or none; three items where two cost
                // zero give "Actif incorporel non amorti".
                provider.SetCell("Main.Non Amortis.TitreTableau.Titre", new Value<String> { Method = () => immoNonAmortisItems.GetItems().Where(i => i.Cout() != Montant.Zero).Count() <= 1 ? "Actif incorporel non amorti" : "Actifs incorporels non amortis" });
                provider.SetCell("Main.Non Amortis.Item.Libelle", new ValueApplicator<String, CinqColonnesImmoFormulas>(new ItemValueFormulaApplicator<String, CinqColonnesImmoFormulas>(f => f.Libelle)));
                provider.SetCell("Main.Non Amortis.Item.Cout", new ValueApplicator<Montant, CinqColonnesImmoFormulas>(new ItemValueFormulaApplicator<Montant, CinqColonnesImmoFormulas>(f => f.Cout)));
                provider.SetCell("Main.Non Amortis.Item.Cumule", new ValueApplicator<Montant, CinqColonnesImmoFormulas>(new ItemValueFormulaApplicator<Montant, CinqColonnesImmoFormulas>(f => f.Cumule)));
                provider.SetCell("Main.Non Amortis.Item.Valeur Courant", new ValueApplicator<Montant, CinqColonnesImmoFormulas>(new ItemValueFormulaApplicator<Montant, CinqColonnesImmoFormulas>(f => f.ValeurCourante)));
                provider.SetCell("Main.Non Amortis.Item.Valeur Precedent", new ValueApplicator<Montant, CinqColonnesImmoFormulas>(new ItemValueFormulaApplicator<Montant, CinqColonnesImmoFormulas>(f => f.ValeurPrecedente)));
                // Sums each column over this table's own Item rows only, so amortized amounts
                // never enter these subtotals.
                provider.SetCell("Main.Non Amortis.Sous Total.Cout", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Actifs_Incorporels, "Main.Non Amortis", "Item", "Cout", (a, b) => a + b)));
                provider.SetCell("Main.Non Amortis.Sous Total.Cumule", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Actifs_Incorporels, "Main.Non Amortis", "Item", "Cumule", (a, b) => a + b)));
                provider.SetCell("Main.Non Amortis.Sous Total.Valeur Courant", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Actifs_Incorporels, "Main.Non Amortis", "Item", "Valeur Courant", (a, b) => a + b)));
                provider.SetCell("Main.Non Amortis.Sous Total.Valeur Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Actifs_Incorporels, "Main.Non Amortis", "Item", "Valeur Precedent", (a, b) => a + b)));

                // Passing false makes these cells use only the sales lines that are not
                // amortized, so each sale is in one of the two tables.
                provider.SetCell("Main.Non Amortis.Vente.Cout", new Value<Montant>(Immos.CoutFormula(GetLignesVentes(false))));
                provider.SetCell("Main.Non Amortis.Vente.Cumule", new Value<Montant>(Immos.CumuleFormula(GetLignesVentes(false))));
                provider.SetCell("Main.Non Amortis.Vente.Valeur Courant", new Value<Montant>(Immos.CourantFormula(GetLignesVentes(false))));
                provider.SetCell("Main.Non Amortis.Vente.Valeur Precedent", new Value<Montant>(Immos.PrecedentFormula(GetLignesVentes(false))));

                // Total cells below repeat the Sous Total plus Vente rule of the amortized table,
                // wired to this table's cells.
                ICell NonAmortisSousTotalCout = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main.Non Amortis", "Sous Total", "Cout");
                ICell NonAmortisVenteCout = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main.Non Amortis", "Vente", "Cout");

                // Both source cells are subscribed for the same reason as in the amortized total;
                // for example 500 and 0 give 500.
                provider.SetCell("Main.Non Amortis.Total.Cout", new Value<Montant>() { Method = () => NonAmortisSousTotalCout.GetValue<Montant>() + NonAmortisVenteCout.GetValue<Montant>(), Register = h => { NonAmortisSousTotalCout.ValueChanged += h;  NonAmortisVenteCout.ValueChanged += h; }, Unregister = h => { NonAmortisSousTotalCout.ValueChanged -= h; NonAmortisVenteCout.ValueChanged -= h; } });

                ICell NonAmortisSousTotalCumule = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main.Non Amortis", "Sous Total", "Cumule");
                ICell NonAmortisVenteCumule = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main.Non Amortis", "Vente", "Cumule");

                provider.SetCell("Main.Non Amortis.Total.Cumule", new Value<Montant>() { Method = () => NonAmortisSousTotalCumule.GetValue<Montant>() + NonAmortisVenteCumule.GetValue<Montant>(), Register = h => { NonAmortisSousTotalCumule.ValueChanged += h;  NonAmortisVenteCumule.ValueChanged += h; }, Unregister = h => { NonAmortisSousTotalCumule.ValueChanged -= h; NonAmortisVenteCumule.ValueChanged -= h; } });

                ICell NonAmortisSousTotalValeurCourant = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main.Non Amortis", "Sous Total", "Valeur Courant");
                ICell NonAmortisVenteValeurCourant = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main.Non Amortis", "Vente", "Valeur Courant");

                provider.SetCell("Main.Non Amortis.Total.Valeur Courant", new Value<Montant>() { Method = () => NonAmortisSousTotalValeurCourant.GetValue<Montant>() + NonAmortisVenteValeurCourant.GetValue<Montant>(), Register = h => { NonAmortisSousTotalValeurCourant.ValueChanged += h;  NonAmortisVenteValeurCourant.ValueChanged += h; }, Unregister = h => { NonAmortisSousTotalValeurCourant.ValueChanged -= h; NonAmortisVenteValeurCourant.ValueChanged -= h; } });

                ICell NonAmortisSousTotalValeurPrecedent = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main.Non Amortis", "Sous Total", "Valeur Precedent");
                ICell NonAmortisVenteValeurPrecedent = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main.Non Amortis", "Vente", "Valeur Precedent");

                provider.SetCell("Main.Non Amortis.Total.Valeur Precedent", new Value<Montant>() { Method = () => NonAmortisSousTotalValeurPrecedent.GetValue<Montant>() + NonAmortisVenteValeurPrecedent.GetValue<Montant>(), Register = h => { NonAmortisSousTotalValeurPrecedent.ValueChanged += h;  NonAmortisVenteValeurPrecedent.ValueChanged += h; }, Unregister = h => { NonAmortisSousTotalValeurPrecedent.ValueChanged -= h; NonAmortisVenteValeurPrecedent.ValueChanged -= h; } });
            }

            // SUBVENTIONS
            {
                // Injecting visibility
                provider.SetRow("Main.Subventions.Subventions.Periode", new Visibility(Visibility.NotEmpty(VisibleState.All, Etat.GetRow(NoteTypes.NC_Actifs_Incorporels, "Main.Subventions.Subventions", "Total"))));
                // Period and title rows both follow the grant Total row, so the grant headers
                // appear or disappear together.
                provider.SetRow("Main.Subventions.Subventions.Titre", new Visibility(Visibility.NotEmpty(VisibleState.All, Etat.GetRow(NoteTypes.NC_Actifs_Incorporels, "Main.Subventions.Subventions", "Total"))));

                provider.SetCell("Main.Subventions.Subventions.Periode.Courant", new Value<String>(Annees.AnneeCourante));
                provider.SetCell("Main.Subventions.Subventions.Periode.Precedent", new Value<String>(Annees.AnneePrecedente));

                // No Register is supplied, so this list of ten indices is fixed and has no event
                // to refresh it.
                provider.SetRow("Main.Subventions.Subventions.Item", new Items<Int32> { Method = () => Enumerable.Range(0, _LIGNES_SUBVENTION_COUNT) });

                // Every one of the ten rows gets the same label "..." and zero amounts,
                // independent of its index.
                provider.SetCell("Main.Subventions.Subventions.Item.Libelle", new Value<String> { Method = () => "..." });
                provider.SetCell("Main.Subventions.Subventions.Item.Courant", new Value<Montant> { Method = () => Montant.Zero });
                provider.SetCell("Main.Subventions.Subventions.Item.Precedent", new Value<Montant> { Method = () => Montant.Zero });

                // The Item cell fetched here stands for the whole column, and GetValue with an
                // aggregator folds all ten rows; with every row at zero the total is Montant.Zero.
                ICell Courant = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main.Subventions.Subventions", "Item", "Courant");

                // Subscribing to the Item cell's ValueChanged is what links the total to edits in
                // any grant row.
                provider.SetCell("Main.Subventions.Subventions.Total.Courant", new Value<Montant>() { Method = () => Courant.GetValue<Montant>((a, b) => a + b), Register = h => Courant.ValueChanged += h, Unregister = h => Courant.ValueChanged -= h });

                ICell Precedent = Etat.GetCell(NoteTypes.NC_Actifs_Incorporels, "Main.Subventions.Subventions", "Item", "Precedent");

                // Same summing rule as the current-year total, applied to the previous-year
                // column.
                provider.SetCell("Main.Subventions.Subventions.Total.Precedent", new Value<Montant>() { Method = () => Precedent.GetValue<Montant>((a, b) => a + b), Register = h => Precedent.ValueChanged += h, Unregister = h => Precedent.ValueChanged -= h });
            }

            // MÉTHODES
            {
                // Uses the amortized filter, so the methods table lists the same sub-lines as the
                // amortized asset table.
                ItemsMapper<ISousLigne, TroisColonnesImmoMethodesFormulas> immoMethodesItems = getImmoMethodesItems();

                // The section row is captured once; its IsActivated value is read each time a
                // method row's visibility is evaluated.
                IRow methodesSection = Etat.GetRow(NoteTypes.NC_Actifs_Incorporels, "Main.Actifs", "Titre");

                // A method row shows only when the section is activated and its rate text does not
                // start with "0"; a rate of "0 %" hides the row even when the section is on.
                Visibility<TroisColonnesImmoMethodesFormulas> amortisVisibility = new Visibility<TroisColonnesImmoMethodesFormulas>(new VisibilityFormula<TroisColonnesImmoMethodesFormulas>((r, i) => methodesSection.IsActivated && !i.Taux().StartsWith("0") ? VisibleState.All : VisibleState.None));

                // The column header appears when at least one Item row is visible, so it vanishes
                // once every rate is hidden or the section is off.
                provider.SetRow("Main.Actifs.Methodes.ColumnHeader", new Visibility(Visibility.AnyVisible(VisibleState.All, Etat.GetRow(NoteTypes.NC_Actifs_Incorporels, "Main.Actifs.Methodes", "Item"))));
                // Rows are both listed by the mapper and filtered by the rate visibility, and they
                // refresh on the same "s185000" event as the asset tables.
                provider.SetRow("Main.Actifs.Methodes.Item", amortisVisibility, new Items<TroisColonnesImmoMethodesFormulas> { Method = immoMethodesItems.GetItems, Register = h => Immos.Handler("s185000").LignesChanged += h, Unregister = h => Immos.Handler("s185000").LignesChanged -= h });
                // Three columns per row: label, method type and rate, each drawn from the row's
                // TroisColonnesImmoMethodesFormulas.
                provider.SetCell("Main.Actifs.Methodes.Item.Libelle", new ValueApplicator<String, TroisColonnesImmoMethodesFormulas>(new ItemValueFormulaApplicator<String, TroisColonnesImmoMethodesFormulas>(f => f.Libelle)));
                provider.SetCell("Main.Actifs.Methodes.Item.Type", new ValueApplicator<String, TroisColonnesImmoMethodesFormulas>(new ItemValueFormulaApplicator<String, TroisColonnesImmoMethodesFormulas>(f => f.Type)));
                provider.SetCell("Main.Actifs.Methodes.Item.Taux", new ValueApplicator<String, TroisColonnesImmoMethodesFormulas>(new ItemValueFormulaApplicator<String, TroisColonnesImmoMethodesFormulas>(f => f.Taux)));

                // Counts with the same "0" prefix test as the row visibility but ignores
                // activation; exactly one such item gives "Méthode", zero or several give
                // "Méthodes".
                provider.SetCell("Main.Actifs.Methodes.ColumnHeader.Type", new Value<String>() { Method = () => immoMethodesItems.GetItems().Where(i => !i.Taux().StartsWith("0")).Count() == 1 ? "Méthode" : "Méthodes" });
            }
        }

        /// <summary>
        /// The source lambda reruns the query each time items are requested, and each sub-line
        /// becomes a formula set keyed by its NoLigneUnique, with all five columns built from the
        /// same sub-line.
        /// </summary>
        private ItemsMapper<ISousLigne, CinqColonnesImmoFormulas> getImmoAmortisItems() {
            return new ItemsMapper<ISousLigne, CinqColonnesImmoFormulas>(() => Immos.GetSousLignes("s185000").Where(sl => this.IsAmortis(sl)), sl => new CinqColonnesImmoFormulas(sl.NoLigneUnique) {
                                                                                                                                                                     Libelle = Immos.LibelleFormula(sl),
                                                                                                                                                                     Cout = Immos.CoutFormula(sl),
                                                                                                                                                                     Cumule = Immos.CumuleFormula(sl),
                                                                                                                                                                     ValeurCourante = Immos.CourantFormula(sl),
                                                                                                                                                                     ValeurPrecedente = Immos.PrecedentFormula(sl)
                                                                                                                                                                 });
        }

        /// <summary>
        /// Identical to the amortized mapper except for the negated filter, which keeps the two
        /// tables disjoint and together complete.
        /// </summary>
        private ItemsMapper<ISousLigne, CinqColonnesImmoFormulas> getImmoNonAmortisItems() {
            return new ItemsMapper<ISousLigne, CinqColonnesImmoFormulas>(() => Immos.GetSousLignes("s185000").Where(sl => !this.IsAmortis(sl)), sl => new CinqColonnesImmoFormulas(sl.NoLigneUnique) {
                                                                                                                                                                        Libelle = Immos.LibelleFormula(sl),
                                                                                                                                                                        Cout = Immos.CoutFormula(sl),
                                                                                                                                                                        Cumule = Immos.CumuleFormula(sl),
                                                                                                                                                                        ValeurCourante = Immos.CourantFormula(sl),
                                                                                                                                                                        ValeurPrecedente = Immos.PrecedentFormula(sl)
                                                                                                                                                                    });
        }

        /// <summary>
        /// Only label, type text and rate text are built here; the rate text is what the row
        /// visibility and header wording inspect.
        /// </summary>
        private ItemsMapper<ISousLigne, TroisColonnesImmoMethodesFormulas> getImmoMethodesItems() {
            return new ItemsMapper<ISousLigne, TroisColonnesImmoMethodesFormulas>(() => Immos.GetSousLignes("s185000").Where(sl => this.IsAmortis(sl)), sl => new TroisColonnesImmoMethodesFormulas(sl.NoLigneUnique) {
                                                                                                                                                                                Libelle = Immos.LibelleFormula(sl),
                                                                                                                                                                                Type = Immos.TypeTexteFormula(sl),
                                                                                                                                                                                Taux = Immos.TauxTexteFormula(sl)
                                                                                                                                                                            });
        }

        /// <summary>
        /// Sales lines come from "s185720", not from "s185000" like the asset tables. When _amortis
        /// is true, only amortized sales lines are kept. When it is false, only the non-amortized
        /// ones are.
        /// </summary>
        private IEnumerable<ISousLigne> GetLignesVentes(Boolean _amortis) {
            IEnumerable<ISousLigne> items = Immos.GetSousLignes("s185720");

            // The two branches are exact complements, so every "s185720" line feeds either the
            // amortized or the non-amortized sales row, never both.
            return _amortis ? items.Where(sl => IsAmortis(sl)) : items.Where(sl => !IsAmortis(sl));
        }

        /// <summary>
        /// An asset counts as amortized only when its first detail exists and carries a non-zero
        /// rate. A line with no detail, or with a zero rate, falls into the non-amortized table.
        /// The same test also filters the methods table and both sales rows.
        /// </summary>
        private Boolean IsAmortis(ISousLigne _sl) {
            // A null result is expected and handled below, and sends the line to the non-amortized
            // side.
            DetailImmobilisation detail = Immos.GetFirstDetail(_sl);

            // The rate is compared numerically here, while the methods table tests the rate's text
            // prefix, so the two tests are separate and can disagree.
            return detail != null && detail.Taux.Taux != 0;
        }
    }
}
