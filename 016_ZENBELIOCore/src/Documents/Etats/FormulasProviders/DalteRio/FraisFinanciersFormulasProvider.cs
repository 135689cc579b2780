/*
 * Builds the formulas for the financial charges and other income statement
 * (EtatTypes.FraisFinanciers). The constructor creates a FormulasProvider, and Initialize fills it
 * with state, cell and row formulas addressed by paths such as "main.Total frais
 * financiers.Courant". Item rows are fed by ItemsMapper instances that read ledger lines from
 * Chiffrier sections and turn each sub-line into a TroisColonnesFormulas holding label, current
 * and comparative formulas. Totals add up the item-row cells, and the activation, visibility and
 * titles read those totals back. The static Orders, Annees, Chiffrier, Etat and Visibility
 * properties are shared by all instances and must be set before construction, because Initialize
 * and the title methods dereference them.
 */
using System.Linq;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;


namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
    /// <summary>
    /// Exposes the finished formulas through FormulasProvider; each instance builds its own
    /// provider but reads the shared static sources.
    /// </summary>
    public class FraisFinanciersFormulasProvider
    {
        #region Constantes

        /// <summary>
        /// Section keys are passed both to Chiffrier.GetLignesFormula, which supplies a mapper's
        /// lines, and to Chiffrier.Handler(...).LignesChanged in that row's Register and
        /// Unregister, so a row must use the same constant in all three places or it would listen
        /// to a different section than the one it reads.
        /// </summary>
        private const string SectionFraisFinanciersAgricole = "s575000/578000";
        private const string SectionFraisFinanciersEntreprise = "s760000/769000";
        private const string SectionAutresProduitsAgricole = "s580000";
        private const string SectionAutresProduitsEntreprise = "s770000";

        /// <summary>
        /// Line codes are passed as written to Chiffrier.IsMatchFormula to steer the agricultural
        /// sort; the dividends code is both a moved line and the anchor for the next move.
        /// </summary>
        private const string DividentesAgricole = "575200";
        private const string InteretLocationAcquisitionAgricole = "575650";
        /// <summary>
        /// One string carrying two codes, handed unchanged to IsMatchFormula for the MoveLast step
        /// of the agricultural sorter.
        /// </summary>
        private const string DotationAmortissementAgricole = "575400,575450";

        /// <summary>
        /// Business counterparts of the sort codes; the business mapper has no MoveLast step, so
        /// there is no amortisation constant for it.
        /// </summary>
        private const string DividentesEntreprise = "761000";
        private const string InteretLocationAcquisitionEntreprise = "763650";

        private const string DetteLongTermeAgricoleLibelle = "575600";
        private const string DetteLongTermeAgricoleCourantPrecedent = "575400-575600";

        /// <summary>
        /// Pairs of a label code and an amount code: the ...Libelle constant feeds LibelleFormula
        /// of a special-case item, while the ...CourantPrecedent constant feeds IsMatchFormula,
        /// CourantFormula and ComparatifFormula of that same item.
        /// </summary>
        private const string DetteLongTermeEntrepriseLibelle = "763000";
        private const string DetteLongTermeEntrepriseCourantPrecedent = "762000-763000";

        /// <summary>
        /// Used by the agricultural special case and as the anchor after which agricultural
        /// dividends are moved, so changing it affects both the ordering and the interest item.
        /// </summary>
        private const string InteretsAgricoleLibelle = "576000";
        private const string InteretsAgricoleCourantPrecedent = "575800-576600";

        private const string InteretsEntrepriseLibelle = "765000";
        private const string InteretsEntrepriseCourantPrecedent = "764000-767000";

        #endregion

        #region Champs

        /// <summary>
        /// Receives every formula; this class adds to it only from Initialize, which runs once per
        /// instance in the constructor.
        /// </summary>
        private readonly FormulasProvider _provider;

        #endregion

        #region Constructeur(s)

        public FraisFinanciersFormulasProvider()
        {
            _provider = new FormulasProvider();
            // Must come after _provider is assigned, because every SetEtat, SetCell and SetRow
            // call in Initialize writes into it.
            Initialize();
        }

        #endregion

        #region Propriétés

        /// <summary>
        /// Static and settable, so one assignment serves every instance; Orders is read only when
        /// TitreAnnexe evaluates, while the other four are already used while Initialize runs, so a
        /// null one makes construction throw.
        /// </summary>
        public static OrderFormulas Orders { get; set; }

        public static AnneesFormulas Annees { get; set; }

        public static ChiffrierFormulas Chiffrier { get; set; }

        public static EtatFormulas Etat { get; set; }

        public static VisibilityFormulas Visibility { get; set; }

        public FormulasProvider FormulasProvider => _provider;

        #endregion

        #region Méthodes privées

        private void Initialize()
        {
            #region FraisFinanciers

            // Cells are fetched once and captured by the closures below, so the activation test
            // and its handlers always work on these same cell objects.
            ICell totalFinancierCourant = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Total frais financiers", "Courant");
            ICell totalFinancierPrecedent = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Total frais financiers", "Precedent");

            ICell totalAutresCourant = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Total autres produits", "Courant");
            ICell totalAutresPrecedent = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Total autres produits", "Precedent");

            ICell titreCell = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Titre annexe", "Libelle");

            // The state is active when any of the four totals differs from Montant.Zero: totals of
            // 0, 0, 0 and 125 make it active, while four zeros leave it inactive. Register and
            // Unregister attach and detach the handler on exactly the four cells that Method
            // reads, and must stay mirrored or a handler would remain attached.
            _provider.SetEtat(
                new ZENBELIO.Documents.Etats.Formules.Activated
                {
                    Method = () => totalFinancierCourant.GetValue<Montant>() != Montant.Zero || totalFinancierPrecedent.GetValue<Montant>() != Montant.Zero || totalAutresCourant.GetValue<Montant>() != Montant.Zero || totalAutresPrecedent.GetValue<Montant>() != Montant.Zero,
                    Register = h =>
                    {
                        totalFinancierCourant.ValueChanged += h;
                        totalFinancierPrecedent.ValueChanged += h;
                        totalAutresCourant.ValueChanged += h;
                        totalAutresPrecedent.ValueChanged += h;
                    },
                    Unregister = h =>
                    {
                        totalFinancierCourant.ValueChanged -= h;
                        totalFinancierPrecedent.ValueChanged -= h;
                        totalAutresCourant.ValueChanged -= h;
                        totalAutresPrecedent.ValueChanged -= h;
                    }
                },
                new ZENBELIO.Documents.Etats.Formules.Titre
                {
                    Method = () => titreCell.GetValue<string>(),
                    Register = h => titreCell.ValueChanged += h,
                    Unregister = h => titreCell.ValueChanged -= h
                }
            );

            // The annex title computed by TitreAnnexe lands in the same cell that titreCell reads
            // for the state's Titre, so the statement's title follows this formula.
            _provider.SetCell("main.Titre annexe.Libelle", new ZENBELIO.Documents.Etats.Formules.Value<string> { Method = new AppliedValueFormula<string>(TitreAnnexe) });

            // Period headers come from Annees method groups, which is why Annees must be set
            // before an instance is created.
            _provider.SetCell("main.Periode.Courant", new ZENBELIO.Documents.Etats.Formules.Value<string> { Method = new AppliedValueFormula<string>(Annees.AnneeCourante) });
            _provider.SetCell("main.Periode.Precedent", new ZENBELIO.Documents.Etats.Formules.Value<string> { Method = new AppliedValueFormula<string>(Annees.AnneePrecedente) });

            _provider.SetCell("main.PeriodeMois.Courant", new ZENBELIO.Documents.Etats.Formules.Value<string> { Method = new AppliedValueFormula<string>(Annees.TotalMoisAnneeCourante) });
            _provider.SetCell("main.PeriodeMois.Precedent", new ZENBELIO.Documents.Etats.Formules.Value<string> { Method = new AppliedValueFormula<string>(Annees.TotalMoisAnneePrecedente) });

            // The header rows Periode, PeriodeMois and Dollars go through SetFixedRow, unlike the
            // item rows, which get Items formulas.
            _provider.SetFixedRow("main.Periode");
            _provider.SetFixedRow("main.PeriodeMois");
            _provider.SetFixedRow("main.Dollars");

            // The mapper is built once; its GetItems becomes the row's item source, and
            // LignesChanged on the same section key is the signal hooked for refreshing it.
            ItemsMapper<ILigne, TroisColonnesFormulas> mapperAgricole = GetFraisFinanciersAgricoleMapper();

            _provider.SetRow("main.Frais financiers agricole", new Items<TroisColonnesFormulas>
            {
                Method = mapperAgricole.GetItems,
                Register = h => Chiffrier.Handler(SectionFraisFinanciersAgricole).LignesChanged += h,
                Unregister = h => Chiffrier.Handler(SectionFraisFinanciersAgricole).LignesChanged -= h
            });

            ItemsMapper<ILigne, TroisColonnesFormulas> mapperEntreprise = GetFraisFinanciersEntrepriseMapper();

            _provider.SetRow("main.Frais financiers entreprise", new Items<TroisColonnesFormulas>
            {
                Method = mapperEntreprise.GetItems,
                Register = h => Chiffrier.Handler(SectionFraisFinanciersEntreprise).LignesChanged += h,
                Unregister = h => Chiffrier.Handler(SectionFraisFinanciersEntreprise).LignesChanged -= h
            });

            // Each column cell takes the matching formula from the row's TroisColonnesFormulas
            // items through ItemValueFormulaApplicator, so the Libelle, Courant and Precedent
            // columns all come from the mapper output.
            _provider.SetCell("main.Frais financiers agricole.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(f => f.Libelle)));
            _provider.SetCell("main.Frais financiers agricole.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Courant)));
            _provider.SetCell("main.Frais financiers agricole.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Precedent)));

            _provider.SetCell("main.Frais financiers entreprise.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(f => f.Libelle)));
            _provider.SetCell("main.Frais financiers entreprise.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Courant)));
            _provider.SetCell("main.Frais financiers entreprise.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Precedent)));

            ICell fraisFinanciersAgricoleCourant = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Frais financiers agricole", "Courant");
            ICell fraisFinanciersEntrepriseCourant = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Frais financiers entreprise", "Courant");

            // Reads each item-row cell with an addition lambda as its combiner, then adds the
            // agricultural and business results. If the combiner folds each row's items,
            // agricultural items of 100 and 50 plus a business item of 30 give 180. The handlers
            // go on the same two cells.
            _provider.SetCell("main.Total frais financiers.Courant", new ZENBELIO.Documents.Etats.Formules.Value<Montant>
            {
                Method = () => fraisFinanciersAgricoleCourant.GetValue<Montant>(( m1, m2) => m1 + m2) + fraisFinanciersEntrepriseCourant.GetValue<Montant>((m1, m2) => m1 + m2),
                Register = h =>
                {
                    fraisFinanciersAgricoleCourant.ValueChanged += h;
                    fraisFinanciersEntrepriseCourant.ValueChanged += h;
                },
                Unregister = h =>
                {
                    fraisFinanciersAgricoleCourant.ValueChanged -= h;
                    fraisFinanciersEntrepriseCourant.ValueChanged -= h;
                }
            });

            ICell fraisFinanciersAgricolePrecedent = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Frais financiers agricole", "Precedent");
            ICell fraisFinanciersEntreprisePrecedent = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Frais financiers entreprise", "Precedent");

            // Same pattern for the comparative column; every cell read and hooked here is a
            // Precedent cell, which keeps this total independent of current-year values.
            _provider.SetCell("main.Total frais financiers.Precedent", new ZENBELIO.Documents.Etats.Formules.Value<Montant>
            {
                Method = () => fraisFinanciersAgricolePrecedent.GetValue<Montant>((m1, m2) => m1 + m2) + fraisFinanciersEntreprisePrecedent.GetValue<Montant>((m1, m2) => m1 + m2),
                Register = h =>
                {
                    fraisFinanciersAgricolePrecedent.ValueChanged += h;
                    fraisFinanciersEntreprisePrecedent.ValueChanged += h;
                },
                Unregister = h =>
                {
                    fraisFinanciersAgricolePrecedent.ValueChanged -= h;
                    fraisFinanciersEntreprisePrecedent.ValueChanged -= h;
                }
            });

            // Both rows are looked up again each time the lambda runs; courantVisible holds the
            // agricultural row's state and precedentVisible the business row's state.
            _provider.SetRow("main.Titre frais financiers", new ZENBELIO.Documents.Etats.Formules.Visibility
            {
                Method = new AppliedVisibilityFormula(r =>
                {
                    bool courantVisible = Etat.GetRow(EtatTypes.FraisFinanciers, "main", "Frais financiers agricole").IsVisible(VisibleState.VisibleAndActive);
                    bool precedentVisible = Etat.GetRow(EtatTypes.FraisFinanciers, "main", "Frais financiers entreprise").IsVisible(VisibleState.VisibleAndActive);

                    // The title of financial charges shows only when at least one of the two
                    // financial-charge item rows is visible and active; otherwise it gets
                    // VisibleState.None.
                    if (!(courantVisible | precedentVisible))
                        return VisibleState.None;

                    return VisibleState.VisibleAndActive;
                })
            });

            // The total line and the total row pass the count 2 to Visibility.Visible with both
            // item rows. The double line below passes 1 instead, so its rule can differ from
            // theirs.
            _provider.SetRow("main.Total frais financiers ligne", new ZENBELIO.Documents.Etats.Formules.Visibility
            {
                Method = Visibility.Visible(VisibleState.VisibleAndActive, 2, Etat.GetRow(EtatTypes.FraisFinanciers, "main", "Frais financiers agricole"), Etat.GetRow(EtatTypes.FraisFinanciers, "main", "Frais financiers entreprise"))
            });

            _provider.SetRow("main.Total frais financiers", new ZENBELIO.Documents.Etats.Formules.Visibility
            {
                Method = Visibility.Visible(VisibleState.VisibleAndActive, 2, Etat.GetRow(EtatTypes.FraisFinanciers, "main", "Frais financiers agricole"), Etat.GetRow(EtatTypes.FraisFinanciers, "main", "Frais financiers entreprise"))
            });

            // Visibility.Visible is called inside the lambda, so a new formula and fresh row
            // lookups are made each time this row's visibility is evaluated, and that formula is
            // then invoked with r.
            _provider.SetRow("main.Total frais financiers double ligne", new ZENBELIO.Documents.Etats.Formules.Visibility
            {
                Method = new AppliedVisibilityFormula(
                    (r) => Visibility.Visible(VisibleState.VisibleAndActive, 1, Etat.GetRow(EtatTypes.FraisFinanciers, "main", "Frais financiers agricole"), Etat.GetRow(EtatTypes.FraisFinanciers, "main", "Frais financiers entreprise")).Invoke(r))
            });
            #endregion

            #region Autres produits

            // The wording follows the sign of the other-income totals through TitreAutresFrais,
            // and TitreAnnexe reads this cell back when both sections have amounts.
            _provider.SetCell("main.Titre autres produits.Libelle", new ZENBELIO.Documents.Etats.Formules.Value<string> { Method = new AppliedValueFormula<string>(TitreAutresFrais) });

            // The other-income mappers read their sections directly, with no reordering and no
            // special cases.
            ItemsMapper<ILigne, TroisColonnesFormulas> produitsAgricoleMapper = GetAutresProduitsAgricoleMapper();
            _provider.SetRow("main.Autres produits agricole", new Items<TroisColonnesFormulas>
            {
                Method = produitsAgricoleMapper.GetItems,
                Register = h => Chiffrier.Handler(SectionAutresProduitsAgricole).LignesChanged += h,
                Unregister = h => Chiffrier.Handler(SectionAutresProduitsAgricole).LignesChanged -= h
            });

            ItemsMapper<ILigne, TroisColonnesFormulas> produitsEntrepriseMapper = GetAutresProduitsEntrepriseMapper();
            _provider.SetRow("main.Autres produits entreprise", new Items<TroisColonnesFormulas>
            {
                Method = produitsEntrepriseMapper.GetItems,
                Register = h => Chiffrier.Handler(SectionAutresProduitsEntreprise).LignesChanged += h,
                Unregister = h => Chiffrier.Handler(SectionAutresProduitsEntreprise).LignesChanged -= h
            });

            // The column cells map onto the items' formulas in the same way as for the
            // financial-charge rows.
            _provider.SetCell("main.Autres produits agricole.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(f => f.Libelle)));
            _provider.SetCell("main.Autres produits agricole.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Courant)));
            _provider.SetCell("main.Autres produits agricole.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Precedent)));

            _provider.SetCell("main.Autres produits entreprise.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(f => f.Libelle)));
            _provider.SetCell("main.Autres produits entreprise.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Courant)));
            _provider.SetCell("main.Autres produits entreprise.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Precedent)));

            ICell autresProduitsAgricoleCourant = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Autres produits agricole", "Courant");
            ICell autresProduitsEntrepriseCourant = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Autres produits entreprise", "Courant");

            // Mirrors the financial-charge totals. These totals are read by the activation test,
            // TitreAnnexe and TitreAutresFrais, so their values decide both whether the statement
            // is active and how its titles read.
            _provider.SetCell("main.Total autres produits.Courant", new ZENBELIO.Documents.Etats.Formules.Value<Montant>
            {
                Method = () => autresProduitsAgricoleCourant.GetValue<Montant>((m1, m2) => m1 + m2) + autresProduitsEntrepriseCourant.GetValue<Montant>((m1, m2) => m1 + m2),
                Register = h =>
                {
                    autresProduitsAgricoleCourant.ValueChanged += h;
                    autresProduitsEntrepriseCourant.ValueChanged += h;
                },
                Unregister = h =>
                {
                    autresProduitsAgricoleCourant.ValueChanged -= h;
                    autresProduitsEntrepriseCourant.ValueChanged -= h;
                }
            });

            ICell autresProduitsAgricolePrecedent = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Autres produits agricole", "Precedent");
            ICell autresProduitsEntreprisePrecedent = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Autres produits entreprise", "Precedent");

            _provider.SetCell("main.Total autres produits.Precedent", new ZENBELIO.Documents.Etats.Formules.Value<Montant>
            {
                Method = () => autresProduitsAgricolePrecedent.GetValue<Montant>((m1, m2) => m1 + m2) + autresProduitsEntreprisePrecedent.GetValue<Montant>((m1, m2) => m1 + m2),
                Register = h =>
                {
                    autresProduitsAgricolePrecedent.ValueChanged += h;
                    autresProduitsEntreprisePrecedent.ValueChanged += h;
                },
                Unregister = h =>
                {
                    autresProduitsAgricolePrecedent.ValueChanged -= h;
                    autresProduitsEntreprisePrecedent.ValueChanged -= h;
                }
            });

            // Uses Visibility.AnyVisible over the two item rows, where the financial-charge title
            // uses an explicit lambda over the same kind of check.
            _provider.SetRow("main.Titre autres produits", new ZENBELIO.Documents.Etats.Formules.Visibility
            {
                Method = Visibility.AnyVisible(VisibleState.VisibleAndActive, Etat.GetRow(EtatTypes.FraisFinanciers, "main", "Autres produits agricole"), Etat.GetRow(EtatTypes.FraisFinanciers, "main", "Autres produits entreprise"))
            });

            _provider.SetRow("main.Total autres produits ligne", new ZENBELIO.Documents.Etats.Formules.Visibility
            {
                Method = Visibility.Visible(VisibleState.VisibleAndActive, 2, Etat.GetRow(EtatTypes.FraisFinanciers, "main", "Autres produits agricole"), Etat.GetRow(EtatTypes.FraisFinanciers, "main", "Autres produits entreprise"))
            });

            _provider.SetRow("main.Total autres produits", new ZENBELIO.Documents.Etats.Formules.Visibility
            {
                Method = Visibility.Visible(VisibleState.VisibleAndActive, 2, Etat.GetRow(EtatTypes.FraisFinanciers, "main", "Autres produits agricole"), Etat.GetRow(EtatTypes.FraisFinanciers, "main", "Autres produits entreprise"))
            });

            // Passes the count 1 directly, without the per-evaluation wrapper used for the
            // financial-charge double line.
            _provider.SetRow("main.Total autres produits double ligne", new ZENBELIO.Documents.Etats.Formules.Visibility
            {
                Method = Visibility.Visible(VisibleState.VisibleAndActive, 1, Etat.GetRow(EtatTypes.FraisFinanciers, "main", "Autres produits agricole"), Etat.GetRow(EtatTypes.FraisFinanciers, "main", "Autres produits entreprise"))
            });

            #endregion
        }

        /// <summary>
        /// Builds the agricultural financial-charge mapper from a sorted line source, a
        /// per-sub-line mapping and one special case. The sorter chain runs in order: dividends
        /// after interest, lease-acquisition interest after dividends, then the amortisation codes
        /// last. The second MoveAfter anchors on the dividends code moved by the first, so the two
        /// calls depend on their order.
        /// </summary>
        private static ItemsMapper<ILigne, TroisColonnesFormulas> GetFraisFinanciersAgricoleMapper()
        {
            // The mapping yields one TroisColonnesFormulas per sub-line, keyed by its
            // NoLigneUnique; Precedent uses ComparatifFormula. The special case is a single item
            // keyed "INTERETS_AGRICOLE" whose label comes from InteretsAgricoleLibelle, while its
            // amounts and its match come from InteretsAgricoleCourantPrecedent.
            return new ItemsMapper<ILigne, TroisColonnesFormulas>(
                new GetItemsFunction<ILigne>(
                    new ItemsSorter<ILigne>(Chiffrier.GetLignesFormula(SectionFraisFinanciersAgricole))
                        .MoveAfter(Chiffrier.IsMatchFormula(DividentesAgricole), Chiffrier.IsMatchFormula(InteretsAgricoleCourantPrecedent))
                        .MoveAfter(Chiffrier.IsMatchFormula(InteretLocationAcquisitionAgricole), Chiffrier.IsMatchFormula(DividentesAgricole))
                        .MoveLast(Chiffrier.IsMatchFormula(DotationAmortissementAgricole))
                    .GetItems
                ),
                new GetMappedItemListFunction<ILigne, TroisColonnesFormulas>(
                    l => l.SousLignes.Select<ISousLigne, TroisColonnesFormulas>(sl => new TroisColonnesFormulas(sl.NoLigneUnique) { Libelle = Chiffrier.LibelleFormula(sl), Courant = Chiffrier.CourantFormula(sl), Precedent = Chiffrier.ComparatifFormula(sl) })
                )
            ).AddSpecialCase(
                Chiffrier.IsMatchFormula(InteretsAgricoleCourantPrecedent),
                new TroisColonnesFormulas("INTERETS_AGRICOLE")
                {
                    Libelle = Chiffrier.LibelleFormula(InteretsAgricoleLibelle),
                    Courant = Chiffrier.CourantFormula(InteretsAgricoleCourantPrecedent),
                    Precedent = Chiffrier.ComparatifFormula(InteretsAgricoleCourantPrecedent)
                }
            );
        }

        /// <summary>
        /// Same structure for business lines, but without a MoveLast step and with two special
        /// cases added in sequence, for long-term debt and for interest. Each is keyed by its own
        /// string and labelled from a code separate from its amount code.
        /// </summary>
        private static ItemsMapper<ILigne, TroisColonnesFormulas> GetFraisFinanciersEntrepriseMapper()
        {
            // AddSpecialCase returns the mapper, so the two calls chain; within each one, the
            // match code and the amount code are the same constant.
            return new ItemsMapper<ILigne, TroisColonnesFormulas>(
                new GetItemsFunction<ILigne>(
                    new ItemsSorter<ILigne>(Chiffrier.GetLignesFormula(SectionFraisFinanciersEntreprise))
                        .MoveAfter(Chiffrier.IsMatchFormula(DividentesEntreprise), Chiffrier.IsMatchFormula(InteretsEntrepriseCourantPrecedent))
                        .MoveAfter(Chiffrier.IsMatchFormula(InteretLocationAcquisitionEntreprise), Chiffrier.IsMatchFormula(DividentesEntreprise))
                    .GetItems),
                new GetMappedItemListFunction<ILigne, TroisColonnesFormulas>(l =>
                    l.SousLignes.Select<ISousLigne, TroisColonnesFormulas>(sl => new TroisColonnesFormulas(sl.NoLigneUnique)
                    { Libelle = Chiffrier.LibelleFormula(sl), Courant = Chiffrier.CourantFormula(sl), Precedent = Chiffrier.ComparatifFormula(sl) })
                )
            )
                .AddSpecialCase(
                    Chiffrier.IsMatchFormula(DetteLongTermeEntrepriseCourantPrecedent),
                    new TroisColonnesFormulas("DETTE_LONG_TERME_ENTREPRISE")
                    {
                        Libelle = Chiffrier.LibelleFormula(DetteLongTermeEntrepriseLibelle),
                        Courant = Chiffrier.CourantFormula(DetteLongTermeEntrepriseCourantPrecedent),
                        Precedent = Chiffrier.ComparatifFormula(DetteLongTermeEntrepriseCourantPrecedent)
                    })
                .AddSpecialCase(
                    Chiffrier.IsMatchFormula(InteretsEntrepriseCourantPrecedent),
                    new TroisColonnesFormulas("INTERETS_ENTREPRISE")
                    {
                        Libelle = Chiffrier.LibelleFormula(InteretsEntrepriseLibelle),
                        Courant = Chiffrier.CourantFormula(InteretsEntrepriseCourantPrecedent),
                        Precedent = Chiffrier.ComparatifFormula(InteretsEntrepriseCourantPrecedent)
                    });
        }

        /// <summary>
        /// Builds a mapper straight from the section's lines, one item per sub-line with label,
        /// current and comparative formulas. Unlike the financial-charge mappers, the line source
        /// is not wrapped in an ItemsSorter.
        /// </summary>
        private static ItemsMapper<ILigne, TroisColonnesFormulas> GetAutresProduitsAgricoleMapper()
        {
            return new ItemsMapper<ILigne, TroisColonnesFormulas>(
                Chiffrier.GetLignesFormula(SectionAutresProduitsAgricole),
                new GetMappedItemListFunction<ILigne, TroisColonnesFormulas>(
                    l => l.SousLignes.Select<ISousLigne, TroisColonnesFormulas>(sl =>
                        new TroisColonnesFormulas(sl.NoLigneUnique)
                        {
                            Libelle = Chiffrier.LibelleFormula(sl),
                            Courant = Chiffrier.CourantFormula(sl),
                            Precedent = Chiffrier.ComparatifFormula(sl)
                        }
                    )
                )
            );
        }

        /// <summary>
        /// Identical to the agricultural version except for the section key, which must match the
        /// one hooked by the row's LignesChanged handlers.
        /// </summary>
        private static ItemsMapper<ILigne, TroisColonnesFormulas> GetAutresProduitsEntrepriseMapper()
        {
            return new ItemsMapper<ILigne, TroisColonnesFormulas>(
                Chiffrier.GetLignesFormula(SectionAutresProduitsEntreprise),
                new GetMappedItemListFunction<ILigne, TroisColonnesFormulas>(
                    l => l.SousLignes.Select<ISousLigne, TroisColonnesFormulas>(sl =>
                        new TroisColonnesFormulas(sl.NoLigneUnique)
                        {
                            Libelle = Chiffrier.LibelleFormula(sl),
                            Courant = Chiffrier.CourantFormula(sl),
                            Precedent = Chiffrier.ComparatifFormula(sl)
                        }
                    )
                )
            );
        }

        /// <summary>
        /// Composes "Annexe &lt;order&gt; - " followed by a title chosen by which totals are
        /// nonzero. With both sections, it joins the financial-charge title and the lower-cased
        /// other-income title with "et": order 3 with titles "Frais financiers" and "Autres
        /// produits" gives "Annexe 3 - Frais financiers et autres produits". With one section, that
        /// title is used alone; with neither, the text ends after the dash.
        /// </summary>
        private static string TitreAnnexe()
        {
            // A section counts as present when its current or previous total is nonzero, so a
            // negative total counts as well as a positive one.
            bool hasFraisFinanciers = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Total frais financiers", "Courant").GetValue<Montant>() != Montant.Zero
                                      || Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Total frais financiers", "Precedent").GetValue<Montant>() != Montant.Zero;

            bool hasAutresProduits = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Total autres produits", "Courant").GetValue<Montant>() != Montant.Zero
                                     || Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Total autres produits", "Precedent").GetValue<Montant>() != Montant.Zero;

            // The titles are read from their cells rather than rebuilt here, so the sign-based
            // wording produced by TitreAutresFrais carries over into the annex title.
            string titreFraisFinanciers = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Titre frais financiers", "Libelle").GetValue<string>();
            string titreAutresProduits = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Titre autres produits", "Libelle").GetValue<string>();

            // ToLower runs on the other-income title only when both sections are present; it uses
            // the current culture and throws if that cell yields null.
            return $"Annexe {Orders.GetAnnexeOrder(EtatTypes.FraisFinanciers)} - " +
                (hasFraisFinanciers && hasAutresProduits ?
                string.Format("{0} et {1}",
                        titreFraisFinanciers, titreAutresProduits.ToLower()) :
                 hasFraisFinanciers ? titreFraisFinanciers :
                 hasAutresProduits ? titreAutresProduits :
                string.Empty);
        }

        /// <summary>
        /// Chooses the wording from the signs of both totals: both zero or more give "Autres
        /// produits", both negative give "Autres charges", and mixed signs give "Autres produits
        /// (charges)". A current total of 100 with a previous total of -40 takes the mixed branch,
        /// and zero in both columns counts as products because the tests use &gt;=.
        /// </summary>
        private static string TitreAutresFrais()
        {
            Montant courant = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Total autres produits", "Courant").GetValue<Montant>();
            Montant precedent = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Total autres produits", "Precedent").GetValue<Montant>();
            return "Autres " +
                (courant >= Montant.Zero && precedent >= Montant.Zero ? "produits" :
                 courant < Montant.Zero && precedent < Montant.Zero ? "charges" :
                 "produits (charges)");
        }
        #endregion
    }
}
