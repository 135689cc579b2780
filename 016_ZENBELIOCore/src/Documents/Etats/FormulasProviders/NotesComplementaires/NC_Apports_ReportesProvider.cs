/*
 * Builds the formula set behind the NC_Apports_Reportes note. It links the note's activation to
 * its title checkbox and fills the title number and period headers. Two upper rows sum trust data
 * from a ledger range, placeholder rows follow, and a lower row comes from an expense account.
 * Sub-totals, a total and visibility rules for the summary rows complete the table. The static
 * formula sources are shared by every instance and must be assigned before the constructor runs,
 * because setup reads Etat and Chiffrier at once. Other sources are only read later, when a cell
 * is evaluated.
 */
namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    using System;
    using System.Linq;
    using ZENBELIO.Core.Documents.Etats.Formulas;
    using ZENBELIO.Data.Entreprises.Clients;
    using ZENBELIO.Data.Types;
    using ZENBELIO.Documents.Etats;
    using ZENBELIO.Core.Documents.Etats.Formulas;
    using ZENBELIO.Documents.Etats.Formules;

    /// <summary>
    /// Wires every cell, row and visibility rule of the note into one FormulasProvider, all of it
    /// done once by the constructor.
    /// </summary>
    public class NC_Apports_ReportesProvider
    {
        /// <summary>
        /// Created in the constructor and filled by initialize; the same instance is exposed
        /// through FormulasProvider.
        /// </summary>
        private readonly FormulasProvider provider;

        /// <summary>
        /// Etat and Chiffrier are dereferenced during setup, so both must be assigned before an
        /// instance is built. Annees, Orders and Entreprise are read later, when formulas run.
        /// </summary>
        public NC_Apports_ReportesProvider()
        {
            this.provider = new FormulasProvider();
            this.initialize();
        }

        /// <summary>
        /// These static sources are shared by all instances, so reassigning one affects every
        /// provider built after it and every formula evaluated after it.
        /// </summary>
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static AnneesFormulas Annees { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }
        public static VisibilityFormulas Visibility { get; set; }
        public static EntrepriseFormulas Entreprise { get; set; }
        /// <summary>
        /// Gives callers the provider that the constructor has already populated.
        /// </summary>
        public FormulasProvider FormulasProvider { get { return this.provider; } }

        /// <summary>
        /// Each cell is addressed by a dotted path under "Main". Sub-totals and totals read cells
        /// through Etat.GetCell handles that are taken here, once, while the values are read lazily
        /// inside each lambda.
        /// </summary>
        private void initialize()
        {
            // The note's activation follows the title checkbox: reading it gives the activated
            // state, and its ValueChanged event is passed on so listeners are told when the box
            // toggles.
            var activated = Etat.GetCell(NoteTypes.NC_Apports_Reportes, "Main", "Titre", "CheckBox");
            var etat = new Activated();
            ((Formula<ActivatedFormula>)etat).Method = () => activated.GetValue<bool>();
            ((Formula<ActivatedFormula>)etat).Register = h => activated.ValueChanged += h;
            ((Formula<ActivatedFormula>)etat).Unregister = h => activated.ValueChanged -= h;
            // The activation object must be fully configured before it is handed to the provider.
            this.provider.SetEtat(etat);
            // Evaluated on demand, so the number follows any later reordering of notes.
            this.provider.SetCell("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Apports_Reportes)));

            // The year values are passed straight in rather than wrapped in new lambdas.
            this.provider.SetCell("Main.Tableau.Periode.Courant", new Value<string>(Annees.AnneeCourante));
            this.provider.SetCell("Main.Tableau.Periode.Precedent", new Value<string>(Annees.AnneePrecedente));
            // Registered as a string cell without a value formula.
            this.provider.SetCell<string>("Main.Tableau.Periode.Texte.Libelle");
            this.provider.SetCell("Main.Tableau.Section haut.Solde debut.Libelle", new Value<string>(() => "Solde au début"));
            // Only trusts (Fiducie) get a computed opening balance. Every other legal entity gets
            // zero, without reading the ledger. Each sub-line's first detail is cast directly to
            // DetailApportReporte, so a first detail of another type throws an invalid-cast
            // exception instead of being skipped.
            this.provider.SetCell("Main.Tableau.Section haut.Solde debut.Courant", new Value<Montant>(() =>
            {
                if(Entreprise.EntiteJuridique != EntiteJuridique.Fiducie)
                    return Montant.Zero;

                // Sums the opening balance across every sub-line of the range. Sub-lines without a
                // first detail are skipped, and an empty range gives zero.
                return Chiffrier
                .GetLignes(ApportsReportes)
                .SelectMany(l => l.SousLignes)
                .Select(sl => (ZENBELIO.Data.Chiffrier.Details.DetailApportReporte)sl.Details.FirstOrDefault())
                .Where(d => d != null)
                .Select(d => d.SoldeAnP)
                .Aggregate(Montant.Zero, Montant.Aggregate);
            }));
            // The comparative column of this row is registered without a formula.
            this.provider.SetCell<Montant>("Main.Tableau.Section haut.Solde debut.Precedent");
            this.provider.SetCell("Main.Tableau.Section haut.Apports recus.Libelle", new Value<string>(() => "Apports reçus"));
            // Uses the same ledger range and the same cast as the opening balance, but sums
            // NewApport instead of SoldeAnP.
            this.provider.SetCell("Main.Tableau.Section haut.Apports recus.Courant", new Value<Montant>(() =>
            {
                if (Entreprise.EntiteJuridique != EntiteJuridique.Fiducie)
                    return Montant.Zero;

                // Same rules as the opening balance: sub-lines without a first detail are skipped,
                // and an empty range gives zero.
                return Chiffrier
                .GetLignes(ApportsReportes)
                .SelectMany(l => l.SousLignes)
                .Select(sl => (ZENBELIO.Data.Chiffrier.Details.DetailApportReporte)sl.Details.FirstOrDefault())
                .Where(d => d != null)
                .Select(d => d.NewApport)
                .Aggregate(Montant.Zero, Montant.Aggregate);
            }));
            this.provider.SetCell<Montant>("Main.Tableau.Section haut.Apports recus.Precedent");

            // Enumerable.Range(0, 5) yields the indices 0 to 4, so five placeholder rows appear,
            // each labelled "..." with zero amounts.
            this.provider.SetRow("Main.Tableau.Section haut.Item", new Items<int>(() => Enumerable.Range(0, LignesSectionHaut)));
            this.provider.SetCell("Main.Tableau.Section haut.Item.Libelle", new Value<string>(() => "..."));
            this.provider.SetCell("Main.Tableau.Section haut.Item.Courant", new Value<Montant>(() => Montant.Zero));
            this.provider.SetCell("Main.Tableau.Section haut.Item.Precedent", new Value<Montant>(() => Montant.Zero));

            // These handles cover the Courant and Precedent columns across every row of the upper
            // section, including the placeholder items.
            var sectionHautCourant = Etat.GetCell(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Courant");
            var sectionHautPrecedent = Etat.GetCell(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Precedent");
            // The section's values are combined with Montant.Aggregate. For example, an opening
            // balance of 1000, contributions of 250 and five zero items give a sub-total of 1250.
            this.provider.SetCell("Main.Tableau.Sous total haut.Courant", new Value<Montant>(() => sectionHautCourant.GetValue<Montant>(Montant.Aggregate)));
            this.provider.SetCell("Main.Tableau.Sous total haut.Precedent", new Value<Montant>(() => sectionHautPrecedent.GetValue<Montant>(Montant.Aggregate)));

            this.provider.SetCell("Main.Tableau.Section bas.Dotation.Libelle", new Value<string>(() => "Dotation aux amortissements"));
            // Both columns come from Chiffrier formulas over the single account in
            // DotationAmortissement: the current year for Courant and the comparative year for
            // Precedent.
            this.provider.SetCell("Main.Tableau.Section bas.Dotation.Courant", new Value<Montant>(Chiffrier.CourantInverseFormula(DotationAmortissement)));
            this.provider.SetCell("Main.Tableau.Section bas.Dotation.Precedent", new Value<Montant>(Chiffrier.ComparatifInverseFormula(DotationAmortissement)));

            // Same five-row placeholder pattern as the upper section, driven by LignesSectionBas.
            this.provider.SetRow("Main.Tableau.Section bas.Item", new Items<int>(() => Enumerable.Range(0, LignesSectionBas)));
            this.provider.SetCell("Main.Tableau.Section bas.Item.Libelle", new Value<string>(() => "..."));
            this.provider.SetCell("Main.Tableau.Section bas.Item.Courant", new Value<Montant>(() => Montant.Zero));
            this.provider.SetCell("Main.Tableau.Section bas.Item.Precedent", new Value<Montant>(() => Montant.Zero));

            var sectionBasCourant = Etat.GetCell(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section bas", "Courant");
            var sectionBasPrecedent = Etat.GetCell(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section bas", "Precedent");
            // Built like the upper sub-total, but over the lower section's rows.
            this.provider.SetCell("Main.Tableau.Sous total bas.Courant", new Value<Montant>(() => sectionBasCourant.GetValue<Montant>(Montant.Aggregate)));
            this.provider.SetCell("Main.Tableau.Sous total bas.Precedent", new Value<Montant>(() => sectionBasPrecedent.GetValue<Montant>(Montant.Aggregate)));

            // The total reads the two sub-total cells rather than the section rows, so any change
            // to how a sub-total is computed carries into the total.
            var sousTotalHautCourant = Etat.GetCell(NoteTypes.NC_Apports_Reportes, "Main.Tableau", "Sous total haut", "Courant");
            var sousTotalHautPrecedent = Etat.GetCell(NoteTypes.NC_Apports_Reportes, "Main.Tableau", "Sous total haut", "Precedent");
            var sousTotalBasCourant = Etat.GetCell(NoteTypes.NC_Apports_Reportes, "Main.Tableau", "Sous total bas", "Courant");
            var sousTotalBasPrecedent = Etat.GetCell(NoteTypes.NC_Apports_Reportes, "Main.Tableau", "Sous total bas", "Precedent");
            // Adds the two sub-totals with the + operator. For example, 1250 above plus -300 below
            // gives 950.
            this.provider.SetCell("Main.Tableau.Total.Courant", new Value<Montant>(() => sousTotalHautCourant.GetValue<Montant>() + sousTotalBasCourant.GetValue<Montant>()));
            this.provider.SetCell("Main.Tableau.Total.Precedent", new Value<Montant>(() => sousTotalHautPrecedent.GetValue<Montant>() + sousTotalBasPrecedent.GetValue<Montant>()));

            // Shows the lower sub-total only when the upper-section check with 1 and the
            // lower-section check with 2 both report Visible. The dependency functions are
            // rebuilt, and the rows looked up again, on every evaluation.
            this.provider.SetRow("Main.Tableau.Sous total bas",
                new Visibility(r =>
                {
                    var _dependScopeHaut = Visibility.Visible(VisibleState.Visible, 1,
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Solde debut"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Apports recus"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Item"));
                    var _dependScopeBas = Visibility.Visible(VisibleState.Visible, 2,
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section bas", "Dotation"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section bas", "Item"));


                    if (_dependScopeHaut(r) == VisibleState.Visible && _dependScopeBas(r) == VisibleState.Visible)
                        return VisibleState.Visible;
                    return VisibleState.Collapsed;
                }));
            // Mirrors the lower sub-total rule with the counts swapped: 2 for the upper section
            // and 1 for the lower. The two rules must be changed together to stay consistent.
            this.provider.SetRow("Main.Tableau.Sous total haut",
                new Visibility(r =>
                {
                    var _dependScopeHaut = Visibility.Visible(VisibleState.Visible, 2,
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Solde debut"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Apports recus"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Item"));
                    var _dependScopeBas = Visibility.Visible(VisibleState.Visible, 1,
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section bas", "Dotation"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section bas", "Item"));


                    if (_dependScopeHaut(r) == VisibleState.Visible && _dependScopeBas(r) == VisibleState.Visible)
                        return VisibleState.Visible;
                    return VisibleState.Collapsed;
                }));
            // The spacer row collapses when the lower-section check with 1 is Collapsed. It also
            // collapses in one mixed case: upper with 2 is Collapsed, upper with 1 is Visible,
            // lower with 2 is Collapsed and lower with 1 is Visible. In every other case it is
            // shown.
            this.provider.SetRow("Main.Tableau.Espace milieu",
                new Visibility(r =>
                {
                    var _dependScopeHaut2 = Visibility.Visible(VisibleState.Visible, 2,
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Solde debut"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Apports recus"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Item"));
                    var _dependScopeHaut1 = Visibility.Visible(VisibleState.Visible, 1,
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Solde debut"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Apports recus"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Item"));
                    var _dependScopeBas2 = Visibility.Visible(VisibleState.Visible, 2,
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section bas", "Dotation"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section bas", "Item"));
                    var _dependScopeBas1 = Visibility.Visible(VisibleState.Visible, 1,
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section bas", "Dotation"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section bas", "Item"));


                    if (
                        _dependScopeBas1(r) == VisibleState.Collapsed
                        || (
                            _dependScopeHaut2(r) == VisibleState.Collapsed
                            && _dependScopeHaut1(r) == VisibleState.Visible
                            && _dependScopeBas2(r) == VisibleState.Collapsed
                            && _dependScopeBas1(r) == VisibleState.Visible
                            ))
                        return VisibleState.Collapsed;
                    return VisibleState.Visible;
                }));
            // Unlike the sub-totals, the total tests all five section rows together in a single
            // check with 2.
            this.provider.SetRow("Main.Tableau.Total",
                new Visibility(r =>
                {
                    var _dependScope = Visibility.Visible(
                        VisibleState.Visible, 2,
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Solde debut"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Apports recus"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Item"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section bas", "Dotation"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section bas", "Item")
                        );

                    return _dependScope(r) == VisibleState.Visible ? VisibleState.Visible : VisibleState.Collapsed;
                }));
            // Same five rows as the total row, but checked with 1, so the two rows can differ in
            // visibility.
            this.provider.SetRow("Main.Tableau.SousLigneTotal",
                new Visibility(r =>
                {
                    var _dependScope = Visibility.Visible(
                        VisibleState.Visible, 1,
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Solde debut"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Apports recus"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section haut", "Item"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section bas", "Dotation"),
                        Etat.GetRow(NoteTypes.NC_Apports_Reportes, "Main.Tableau.Section bas", "Item")
                        );

                    return _dependScope(r) == VisibleState.Visible ? VisibleState.Visible : VisibleState.Collapsed;
                }));
        }

        /// <summary>
        /// Also sets how many placeholder rows the upper section shows.
        /// </summary>
        private const int LignesSectionHaut = 5;
        private const int LignesSectionBas = 5;
        /// <summary>
        /// A range string passed to Chiffrier.GetLignes; both opening-balance and contributions
        /// cells read lines from it.
        /// </summary>
        private const string ApportsReportes = "287100-287200";
        /// <summary>
        /// Account for the lower row's current and comparative formulas.
        /// </summary>
        private const string DotationAmortissement = "605600";
    }
}
