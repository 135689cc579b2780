/*
 * Defines the formula set of the cash flow statement: the constructor creates a FormulasProvider,
 * and Initialize registers label and amount formulas under dotted paths. It covers the operating,
 * investing and financing sections, then the increase, opening cash and closing cash rows. Amounts
 * come from account selectors evaluated by the Chiffrier, Immos, Dettes, Placements and Actions
 * helpers, and from cells of other statements and notes fetched with Etat.GetCell. Subtotals read
 * cells of this same statement, and several hook their ValueChanged events. The static helper
 * properties must be set before construction, because Initialize uses them at once.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using System;
using System.Linq;

using ZENBELIO.Documents.Etats;
using A = ZENBELIO.Core.Documents.Etats;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
    /// <summary>
    /// The only instance state is the FormulasProvider being filled. The layout and arithmetic of
    /// the statement sit in the lambdas that Initialize registers, and outside data arrives through
    /// the static formula accessors.
    /// </summary>
    public class FluxTresorerieFormulasProvider
    {
        /// <summary>
        /// Account selector strings handed unchanged to the Chiffrier, Immos, Dettes and Actions
        /// helpers, which parse their syntax (s prefixes, comma lists, hyphen ranges, a slash).
        /// Some accounts appear in more than one selector: 578000 and 769000 sit in
        /// PerteValeurEcartAcquisition, AcquisitionEntreprise and AutresElementsActifs. Editing one
        /// constant can therefore move amounts in several rows at once.
        /// </summary>
        private const string TroupeauReproducteur = "150200";

        /// <summary>
        /// Lists the lines shown one by one under the depreciation adjustment row. The items row in
        /// Initialize also subscribes to the LignesChanged event of this selector's handler, so it
        /// can react when lines covered by the selector change.
        /// </summary>
        private const string DotationAmortissements = "s560000, 748200-751000,627000,627200,829250, 706000-706500";

        /// <summary>
        /// Used only as the match test of the first special case. A line of DotationAmortissements
        /// that matches it becomes the item keyed DOTATION_IMMOBILISATION_CORPORELLES rather than
        /// an item keyed by its own line number.
        /// </summary>
        private const string Dotation_ImmoCorporelles_Spec = "750000, 627000, 706000";

        /// <summary>
        /// Amount list and second-argument list for that combined tangible item. 756000 belongs to
        /// the amount list but not to the match list above.
        /// </summary>
        private const string Dotation_ImmoCorporelles = "627000, 706000, 750000, 756000";
        private const string Dotation_ImmoCorporelles_Inv = "627000, 706000";

        /// <summary>
        /// Match list for the intangible special case. It is exactly the union of the amount list
        /// 751000 and the second-argument list 627200, 706200 below.
        /// </summary>
        private const string Dotation_ActifsIncorporels_Spec = "751000, 627200, 706200";

        private const string Dotation_ActifsIncorporels = "751000";
        private const string Dotation_ActifsIncorporels_Inv = "627200, 706200";

        /// <summary>
        /// First argument of the two-argument Courant and Comparatif calls for the 'Dotation autre
        /// elements actifs' row, paired with DotationAutresElementsActifsInverse. Two of its
        /// entries, s570000 and 752000, also supply that row's label.
        /// </summary>
        private const string DotationAutresElementsActifs =
            "s570000,575400,575450,752000,753000,762000,762100";
        private const string DotationAutresElementsActifsInverse = "627500, 706500";
        private const string DotationApportsReportes = "605600";

        /// <summary>
        /// Read with the plain Courant, Comparatif and Libelle formulas, while every Cession
        /// selector below is read through the inverse variants in the adjustments section.
        /// </summary>
        private const string PerteValeurEcartAcquisition = "578000, 769000";

        /// <summary>
        /// Each cession selector names two accounts. A cession row's label and both of its amounts
        /// are read from the same pair through CourantInverse and ComparatifInverse, so the Perte
        /// or Gain wording agrees with the signs displayed.
        /// </summary>
        private const string CessionPlacement = "581000, 774000";
        private const string CessionBiensLoues = "581600, 776000";
        private const string CessionImmoCorporelle = "581800, 777000";
        private const string CessionActifsIncorporrels = "582000, 778000";
        private const string CessionAutresActifs = "582200, 779000";
        private const string CessionMaterielLocation = "581400, 780000";
        private const string GainRadiationDette = "582400, 781000";
        private const string ValeurRachatAssuranceVie = "156400";
        private const string ImpotsFuturs = "794500";
        private const string QuotePartBeneficeNet = "s795000";
        private const string ExcedentContrepartie = "336000";
        /// <summary>
        /// Contains EcartAcquisition (186100) plus the two accounts of PerteValeurEcartAcquisition.
        /// Only its inverse variation is used, for the current acquisition-of-business row.
        /// </summary>
        private const string AcquisitionEntreprise = "186100, 578000,769000";
        private const string MaterielLocation = "s165000";
        private const string BiensLoues = "s170000";
        /// <summary>
        /// Tangible acquisitions read this list. Tangible dispositions read
        /// InvestissementCessionImmobilisationsCorporelles, which is the same list plus s178400,
        /// and acquisitions on s178400 alone also switch the acquisition row's label.
        /// </summary>
        private const string AcquisitionImmobilisationsCorporrelles = "s175000, s840000";
        private const string DetteAcquisitionImmobilisationsCorporrelles = "222000-22210";
        private const string ActifsIncorporels = "s185000";
        private const string DetteAcquisitionActifsIncorporels = "222200";
        private const string InvestissementCessionImmobilisationsCorporelles = "s175000, s840000, s178400";
        private const string RecevoirVenteImmobilisationsCorporelles = "127000";
        private const string EcartAcquisition = "186100";
        private const string RecevoirVenteActifsIncorporels = "127100";
        /// <summary>
        /// Intangible dispositions read this list. Its s185720 is also subtracted on its own in the
        /// intangible acquisition row and tested by that row's label.
        /// </summary>
        private const string InvestissementCessionActifsIncorporels = "s185000, s185720";
        private const string ExpropriationTerrain = "796250";
        private const string DispositionInvolontaire = "796500";
        private const string AutresElementsActifs = "s186000, s188000, 578000, 769000";
        private const string EmpruntBancaire = "s200000";
        private const string ObligationLocationAcquisition = "s249000/249900";
        /// <summary>
        /// Feeds both the new long-term borrowing row and the long-term repayment row. Each of them
        /// combines Dettes.NouvelEmprunt over the sub-lines of this selector with
        /// Chiffrier.Variation over the whole selector.
        /// </summary>
        private const string EmpruntsLongTerme = "250200-278800";
        private const string ApportsReportes = "287100-287200";
        private const string BilletsAPayer = "s205000, s210000, 280000-280600, 328000";
        private const string AvancesActionnaires = "219400-219800, 282000-282800/282500";
        private const string SubventionsReportees = "286000-286600";
        private const string ProvisionsPourGaranties = "288500";
        private const string ChargesRetraites = "289000";
        /// <summary>
        /// Passed to both Actions.EmisesFormula and Actions.RacheteesFormula, so the issuance row
        /// and the buy-back row read the same accounts.
        /// </summary>
        private const string EmissionActions = "284000-284400, 321000-327000";
        /// <summary>
        /// Its first entry, s235000, is the whole of DividendesAVerser. The dividends row takes the
        /// current amount of this full list and subtracts the comparative amount of s235000 alone.
        /// </summary>
        private const string DividendesVersees = "s235000, 333500-334500, 575200, 761000";
        private const string DividendesAVerser = "s235000";
        private const string RecouvrementImpotDividendes = "333000";
        private const string ImpotRemboursableDividendes = "335000";
        private const string InteretBillets = "337500";
        private const string PrimerRachatActions = "336500";
        private const string BeneficeNet = "302000, 312500, 332500";

        #region Accesseurs statiques

        /// <summary>
        /// Formula helpers shared by every instance through static properties. Initialize
        /// dereferences Etat, Annees, Chiffrier, Orders and Visibility while the constructor runs,
        /// so these must be assigned before any instance is created. Lambdas such as those testing
        /// Entreprise.EntiteJuridique read the property each time they run, so a later reassignment
        /// is seen by them. Formulas built during Initialize, such as Chiffrier.CourantFormula
        /// results, were produced by the helper present at that moment.
        /// </summary>
        public static OrderFormulas Orders { get; set; }

        public static AnneesFormulas Annees { get; set; }

        public static ChiffrierFormulas Chiffrier { get; set; }

        public static EtatFormulas Etat { get; set; }

        public static EntrepriseFormulas Entreprise { get; set; }

        public static ProprietairesFormulas Proprietaires { get; set; }

        public static PlacementsFormulas Placements { get; set; }

        public static ImmoFormulas Immos { get; set; }

        public static DettesFormulas Dettes { get; set; }

        public static ActionsFormulas Actions { get; set; }

        public static VisibilityFormulas Visibility { get; set; }

        #endregion

        /// <summary>
        /// Receives every cell, row, title and visibility registration made by Initialize, and is
        /// exposed through the FormulasProvider property.
        /// </summary>
        private readonly FormulasProvider provider;

        public FluxTresorerieFormulasProvider()
        {
            provider = new FormulasProvider();

            // Must run after the provider is assigned, because every registration in Initialize
            // goes through this field.
            Initialize();
        }

        public FormulasProvider FormulasProvider { get { return provider; } }

        /// <summary>
        /// Registers the whole statement in reading order. Many formulas point at rows of this same
        /// statement through Etat.GetCell, and those ICell references are fetched here, sometimes
        /// before the target row is registered further down. Their values are read only when the
        /// lambdas run, not during this method.
        /// </summary>
        private void Initialize()
        {
            #region Titre

            // The closing cash cells are fetched first because the statement's activation
            // subscribes to them.
            ICell totalCourant = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Insuffisance tresorerie fin", "Courant");
            ICell totalPrecedent = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Insuffisance tresorerie fin", "Precedent");

            // Activation follows Entreprise.ImprimerFlux. Register attaches the handler to both
            // closing cash cells and Unregister detaches it from the same two, so these lambdas
            // must stay symmetric. The title appends GetTypeDalteRioText(false) to the fixed
            // heading each time it is evaluated.
            provider.SetEtat(new Activated() { Method = () => { return Entreprise.ImprimerFlux; }, Register = h => { totalCourant.ValueChanged += h; totalPrecedent.ValueChanged += h; }, Unregister = h => { totalCourant.ValueChanged -= h; totalPrecedent.ValueChanged -= h; } }, new Titre(() => { return ("Flux de trésorerie") + Entreprise.GetTypeDalteRioText(false); }));

            // Header rows: the current and comparative year and month counts come from Annees, and
            // the three header rows are then marked fixed.
            provider.SetCell("main.Periode.Courant", new Value<string>(Annees.AnneeCourante));
            provider.SetCell("main.Periode.Precedent", new Value<string>(Annees.AnneePrecedente));
            provider.SetCell("main.PeriodeMois.Courant", new Value<string>(Annees.TotalMoisAnneeCourante));
            provider.SetCell("main.PeriodeMois.Precedent", new Value<string>(Annees.TotalMoisAnneePrecedente));
            provider.SetFixedRow("main.Periode");
            provider.SetFixedRow("main.PeriodeMois");
            provider.SetFixedRow("main.Dollars");
            #endregion

            #region Activites d'exploitation

            // Net income can come from the income statement or from the rental results statement.
            // All four cells are fetched here, and the amount lambdas pick between them at
            // evaluation time from Entreprise.NatureActivites.
            ICell beneficeNetResultatCourant = Etat.GetCell(A.EtatTypes.Resultat, "main", "Benefice net", "Courant");
            ICell beneficeNetResultatPrecedent = Etat.GetCell(A.EtatTypes.Resultat, "main", "Benefice net", "Precedent");
            ICell beneficeNetLocationCourant = Etat.GetCell(A.EtatTypes.ResultatsLocatifs, "main", "Benefice net de location", "Courant");
            ICell beneficeNetLocationPrecedent = Etat.GetCell(A.EtatTypes.ResultatsLocatifs, "main", "Benefice net de location", "Precedent");
            provider.SetCell("main.Benefice net.Libelle", new Value<string>(() =>
            {
                var courant = beneficeNetResultatCourant.GetValue<ZENBELIO.Data.Types.Montant>();
                var precedent = beneficeNetResultatPrecedent.GetValue<ZENBELIO.Data.Types.Montant>();
                // The wording depends on both years and on whether the entity is an OSBL. Both
                // amounts at or above zero give the surplus or profit wording, and both at or
                // below zero give the deficit or loss wording. Mixed signs give the combined
                // wording: with 500 current and -200 comparative, a non-OSBL reads "Bénéfice net
                // (perte nette)". Two zeros pass the first test. The test always uses the income
                // statement cells, even when the amounts below come from the rental statement.
                return Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? courant >= Data.Types.Montant.Zero && precedent >= Data.Types.Montant.Zero ? "Excédent des produits sur les charges" : courant <= Data.Types.Montant.Zero && precedent <= Data.Types.Montant.Zero ? "Insuffisance des produits sur les charges" : "Excédent (insuffisance) des produits sur les charges" : courant >= Data.Types.Montant.Zero && precedent >= Data.Types.Montant.Zero ? "Bénéfice net" : courant <= Data.Types.Montant.Zero && precedent <= Data.Types.Montant.Zero ? "Perte nette" : "Bénéfice net (perte nette)";
            }));

            // When NatureActivites is Location, the rental results cell replaces the income
            // statement cell. The comparative column on the next line follows the same rule.
            provider.SetCell("main.Benefice net.Courant", new Value<Data.Types.Montant>(() => { return Entreprise.NatureActivites == Data.Entreprises.Clients.NatureActivites.Location ? beneficeNetLocationCourant.GetValue<Data.Types.Montant>() : beneficeNetResultatCourant.GetValue<Data.Types.Montant>(); }));
            provider.SetCell("main.Benefice net.Precedent", new Value<Data.Types.Montant>(() => { return Entreprise.NatureActivites == Data.Entreprises.Clients.NatureActivites.Location ? beneficeNetLocationPrecedent.GetValue<Data.Types.Montant>() : beneficeNetResultatPrecedent.GetValue<Data.Types.Montant>(); }));

            // The current amount is the inverse variation of the breeding herd selector. The
            // comparative cell, like many Precedent cells below, is registered with its type only
            // and no formula.
            provider.SetCell("main.Ajustements.Troupeau reproducteur.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.VariationInverseFormula(TroupeauReproducteur)));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Ajustements.Troupeau reproducteur.Precedent");

            #region Dotation amortissement

            // Maps each line returned for DotationAmortissements to a three-column item keyed by
            // its line number. The item takes its label, current amount and comparative amount
            // straight from that line's Chiffrier formulas.
            ItemsMapper<ILigne, TroisColonnesFormulas> itemsMapper = new ItemsMapper<ILigne, TroisColonnesFormulas>(Chiffrier.GetLignesFormula(DotationAmortissements), l => new TroisColonnesFormulas(l.NoLigne) { Libelle = Chiffrier.LibelleFormula(l), Courant = Chiffrier.CourantFormula(l), Precedent = Chiffrier.ComparatifFormula(l) });

            // Special cases override the default mapping. A line matching a _Spec list becomes an
            // item with a fixed key, whose amounts are recomputed from the whole amount list
            // through the two-argument Courant and Comparatif calls, while the label still comes
            // from the matched line.
            itemsMapper.
                AddSpecialCase(Chiffrier.IsMatchFormula(Dotation_ImmoCorporelles_Spec), l => new TroisColonnesFormulas("DOTATION_IMMOBILISATION_CORPORELLES") { Libelle = Chiffrier.LibelleFormula(l), Courant = new AppliedValueFormula<ZENBELIO.Data.Types.Montant>(() => Chiffrier.Courant(Dotation_ImmoCorporelles, Dotation_ImmoCorporelles_Inv)), Precedent = new AppliedValueFormula<ZENBELIO.Data.Types.Montant>(() => Chiffrier.Comparatif(Dotation_ImmoCorporelles, Dotation_ImmoCorporelles_Inv)) }).
                AddSpecialCase(Chiffrier.IsMatchFormula(Dotation_ActifsIncorporels_Spec), l => new TroisColonnesFormulas("DOTATION_ACTIFS_INCORPORELS") { Libelle = Chiffrier.LibelleFormula(l), Courant = new AppliedValueFormula<ZENBELIO.Data.Types.Montant>(() => Chiffrier.Courant(Dotation_ActifsIncorporels, Dotation_ActifsIncorporels_Inv)), Precedent = new AppliedValueFormula<ZENBELIO.Data.Types.Montant>(() => Chiffrier.Comparatif(Dotation_ActifsIncorporels, Dotation_ActifsIncorporels_Inv)) });
            // The depreciation row expands into one entry per mapped item. Register and Unregister
            // attach to LignesChanged of the handler returned by Chiffrier.Handler for the same
            // selector, and that handler is fetched again on each call.
            provider.SetRow("main.Ajustements.Dotations amortissements", new Items<TroisColonnesFormulas>(new ItemsFormula<TroisColonnesFormulas>(itemsMapper.GetItems)) { Register = h=>Chiffrier.Handler(DotationAmortissements).LignesChanged += h, Unregister = h => Chiffrier.Handler(DotationAmortissements).LignesChanged -= h });

            // These three cells are applied per item of the row above, each projecting the
            // matching formula of the item. Their names must match the row path exactly for the
            // provider to pair them.
            provider.SetCell("main.Ajustements.Dotations amortissements.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(f => f.Libelle)));
            provider.SetCell("main.Ajustements.Dotations amortissements.Courant", new ValueApplicator<ZENBELIO.Data.Types.Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<ZENBELIO.Data.Types.Montant, TroisColonnesFormulas>(f => f.Courant)));
            provider.SetCell("main.Ajustements.Dotations amortissements.Precedent", new ValueApplicator<ZENBELIO.Data.Types.Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<ZENBELIO.Data.Types.Montant, TroisColonnesFormulas>(f => f.Precedent)));
            #endregion

            provider.SetCell("main.Ajustements.Dotation autre elements actifs.Libelle", new Value<string>(() =>
            {
                // A non-empty section title of s570000 takes precedence. Otherwise the label falls
                // back to the line label of 752000, even when that label is empty.
                string libelleSection = Chiffrier.LibelleSection("s570000");
                return !string.IsNullOrEmpty(libelleSection) ? libelleSection : (Chiffrier.Libelle("752000"));
            }));

            // Both the current and comparative calls pass the same two lists, so this row's
            // columns stay consistent with each other.
            provider.SetCell("main.Ajustements.Dotation autre elements actifs.Courant", new Value<ZENBELIO.Data.Types.Montant>(() => Chiffrier.Courant(DotationAutresElementsActifs, DotationAutresElementsActifsInverse)));
            provider.SetCell("main.Ajustements.Dotation autre elements actifs.Precedent", new Value<ZENBELIO.Data.Types.Montant>(() => Chiffrier.Comparatif(DotationAutresElementsActifs, DotationAutresElementsActifsInverse)));

            // The deferred contributions amortization is shown with its sign inverted in both
            // columns.
            provider.SetCell("main.Ajustements.Dotation apports reportes.Courant", new Value<ZENBELIO.Data.Types.Montant>(() => Chiffrier.CourantInverse(DotationApportsReportes)));
            provider.SetCell("main.Ajustements.Dotation apports reportes.Precedent", new Value<ZENBELIO.Data.Types.Montant>(() => Chiffrier.ComparatifInverse(DotationApportsReportes)));

            // Label and amounts come straight from the chart lines, with no sign-based wording and
            // no inversion.
            provider.SetCell("main.Ajustements.Perte valeur ecart acquisition.Libelle", new Value<string>(Chiffrier.LibelleFormula(PerteValeurEcartAcquisition)));
            provider.SetCell("main.Ajustements.Perte valeur ecart acquisition.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.CourantFormula(PerteValeurEcartAcquisition)));
            provider.SetCell("main.Ajustements.Perte valeur ecart acquisition.Precedent", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.ComparatifFormula(PerteValeurEcartAcquisition)));

            provider.SetCell("main.Ajustements.Cession placement.Libelle", new Value<string>(() =>
            {
                ZENBELIO.Data.Types.Montant courant = Chiffrier.CourantInverse(CessionPlacement);
                ZENBELIO.Data.Types.Montant precedent = Chiffrier.ComparatifInverse(CessionPlacement);
                // Both amounts at or above zero give "Perte", both at or below zero give "Gain",
                // and mixed signs give "Perte (gain)". For example, 1,200 current and 0
                // comparative reads "Perte". Two zeros also read "Perte", because the first test
                // wins.
                return string.Format("{0} sur cession de placements", courant >= ZENBELIO.Data.Types.Montant.Zero && precedent >= ZENBELIO.Data.Types.Montant.Zero ? "Perte" : courant <= ZENBELIO.Data.Types.Montant.Zero && precedent <= ZENBELIO.Data.Types.Montant.Zero ? "Gain" : "Perte (gain)");
            }));
            provider.SetCell("main.Ajustements.Cession placement.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.CourantInverseFormula(CessionPlacement)));
            provider.SetCell("main.Ajustements.Cession placement.Precedent", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.ComparatifInverseFormula(CessionPlacement)));

            provider.SetCell("main.Ajustements.Cession biens loues.Libelle", new Value<string>(() =>
            {
                ZENBELIO.Data.Types.Montant courant = Chiffrier.CourantInverse(CessionBiensLoues);
                ZENBELIO.Data.Types.Montant precedent = Chiffrier.ComparatifInverse(CessionBiensLoues);
                return string.Format("{0} sur cession de biens loués en vertu de contrats", courant >= ZENBELIO.Data.Types.Montant.Zero && precedent >= ZENBELIO.Data.Types.Montant.Zero ? "Perte" : courant <= ZENBELIO.Data.Types.Montant.Zero && precedent <= ZENBELIO.Data.Types.Montant.Zero ? "Gain" : "Perte (gain)");
            }));
            // Same inverse pair as the label above, so the displayed sign and the Perte or Gain
            // wording come from identical values.
            provider.SetCell("main.Ajustements.Cession biens loues.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.CourantInverseFormula(CessionBiensLoues)));
            provider.SetCell("main.Ajustements.Cession biens loues.Precedent", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.ComparatifInverseFormula(CessionBiensLoues)));

            provider.SetCell("main.Ajustements.Cession immobilisations corporelles.Libelle", new Value<string>(() =>
            {
                ZENBELIO.Data.Types.Montant courant = Chiffrier.CourantInverse(CessionImmoCorporelle);
                ZENBELIO.Data.Types.Montant precedent = Chiffrier.ComparatifInverse(CessionImmoCorporelle);
                return string.Format("{0} sur cession d'immobilisations corporelles", courant >= ZENBELIO.Data.Types.Montant.Zero && precedent >= ZENBELIO.Data.Types.Montant.Zero ? "Perte" : courant <= ZENBELIO.Data.Types.Montant.Zero && precedent <= ZENBELIO.Data.Types.Montant.Zero ? "Gain" : "Perte (gain)");
            }));
            // This row repeats the cession pattern for tangible assets. Its label calls
            // CourantInverse and ComparatifInverse again rather than reading the cells set on this
            // line.
            provider.SetCell("main.Ajustements.Cession immobilisations corporelles.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.CourantInverseFormula(CessionImmoCorporelle)));
            provider.SetCell("main.Ajustements.Cession immobilisations corporelles.Precedent", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.ComparatifInverseFormula(CessionImmoCorporelle)));

            provider.SetCell("main.Ajustements.Cession actifs incorporels.Libelle", new Value<string>(() =>
            {
                Data.Types.Montant courant = Chiffrier.CourantInverse(CessionActifsIncorporrels);
                Data.Types.Montant precedent = Chiffrier.ComparatifInverse(CessionActifsIncorporrels);
                return string.Format("{0} sur cession d'actifs incorporels", courant >= ZENBELIO.Data.Types.Montant.Zero && precedent >= ZENBELIO.Data.Types.Montant.Zero ? "Perte" : courant <= ZENBELIO.Data.Types.Montant.Zero && precedent <= ZENBELIO.Data.Types.Montant.Zero ? "Gain" : "Perte (gain)");
            }));
            provider.SetCell("main.Ajustements.Cession actifs incorporels.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.CourantInverseFormula(CessionActifsIncorporrels)));
            provider.SetCell("main.Ajustements.Cession actifs incorporels.Precedent", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.ComparatifInverseFormula(CessionActifsIncorporrels)));

            provider.SetCell("main.Ajustements.Cession autres actifs.Libelle", new Value<string>(() =>
            {
                ZENBELIO.Data.Types.Montant courant = Chiffrier.CourantInverse(CessionAutresActifs);
                ZENBELIO.Data.Types.Montant precedent = Chiffrier.ComparatifInverse(CessionAutresActifs);
                return string.Format("{0} sur cession d'autre éléments d'actifs", courant >= ZENBELIO.Data.Types.Montant.Zero && precedent >= ZENBELIO.Data.Types.Montant.Zero ? "Perte" : courant <= ZENBELIO.Data.Types.Montant.Zero && precedent <= ZENBELIO.Data.Types.Montant.Zero ? "Gain" : "Perte (gain)");
            }));
            provider.SetCell("main.Ajustements.Cession autres actifs.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.CourantInverseFormula(CessionAutresActifs)));
            provider.SetCell("main.Ajustements.Cession autres actifs.Precedent", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.ComparatifInverseFormula(CessionAutresActifs)));

            provider.SetCell("main.Ajustements.Cession materiel location.Libelle", new Value<string>(() =>
            {
                ZENBELIO.Data.Types.Montant courant = Chiffrier.CourantInverse(CessionMaterielLocation);
                ZENBELIO.Data.Types.Montant precedent = Chiffrier.ComparatifInverse(CessionMaterielLocation);
                return string.Format("{0} sur cession d'autre éléments d'actifs", courant >= ZENBELIO.Data.Types.Montant.Zero && precedent >= ZENBELIO.Data.Types.Montant.Zero ? "Perte" : courant <= ZENBELIO.Data.Types.Montant.Zero && precedent <= ZENBELIO.Data.Types.Montant.Zero ? "Gain" : "Perte (gain)");
            }));
            provider.SetCell("main.Ajustements.Cession materiel location.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.CourantInverseFormula(CessionMaterielLocation)));
            provider.SetCell("main.Ajustements.Cession materiel location.Precedent", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.ComparatifInverseFormula(CessionMaterielLocation)));

            // The debt write-off gain takes its label from the chart lines but its amounts through
            // the inverse formulas.
            provider.SetCell("main.Ajustements.Gain radiation dette.Libelle", new Value<string>(Chiffrier.LibelleFormula(GainRadiationDette)));
            provider.SetCell("main.Ajustements.Gain radiation dette.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.CourantInverseFormula(GainRadiationDette)));
            provider.SetCell("main.Ajustements.Gain radiation dette.Precedent", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.ComparatifInverseFormula(GainRadiationDette)));

            provider.SetCell("main.Ajustements.Valeur rachat assurance vie.Libelle", new Value<string>(() =>
            {
                ZENBELIO.Data.Types.Montant courant = Chiffrier.CourantInverse(ValeurRachatAssuranceVie);
                ZENBELIO.Data.Types.Montant precedent = Chiffrier.ComparatifInverse(ValeurRachatAssuranceVie);
                // The same sign rule is applied with Diminution and Augmentation. For example,
                // -300 current and 0 comparative fails the first test on the current amount and
                // passes the second, so it reads "Augmentation de la valeur de rachat des
                // assurance-vie".
                return string.Format("{0} de la valeur de rachat des assurance-vie", courant >= ZENBELIO.Data.Types.Montant.Zero && precedent >= ZENBELIO.Data.Types.Montant.Zero ? "Diminution" : courant <= ZENBELIO.Data.Types.Montant.Zero && precedent <= ZENBELIO.Data.Types.Montant.Zero ? "Augmentation" : "Diminution (augmentation)");
            }));
            provider.SetCell("main.Ajustements.Valeur rachat assurance vie.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.CourantInverseFormula(ValeurRachatAssuranceVie)));
            provider.SetCell("main.Ajustements.Valeur rachat assurance vie.Precedent", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.ComparatifInverseFormula(ValeurRachatAssuranceVie)));

            // The deferred taxes row is read without inversion in both columns.
            provider.SetCell("main.Ajustements.Impots futurs.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.CourantFormula(ImpotsFuturs)));
            provider.SetCell("main.Ajustements.Impots futurs.Precedent", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.ComparatifFormula(ImpotsFuturs)));

            provider.SetCell("main.Ajustements.Quote part benefice net.Libelle", new Value<string>(() =>
            {
                Data.Chiffrier.ISection section = Chiffrier.GetSection(QuotePartBeneficeNet);
                // A manually entered section title overrides the generated label whatever the
                // amounts are.
                if (section.IsTitreManual())
                    return section.Titre;

                ZENBELIO.Data.Types.Montant courant = Chiffrier.CourantInverse(QuotePartBeneficeNet);
                ZENBELIO.Data.Types.Montant precedent = Chiffrier.ComparatifInverse(QuotePartBeneficeNet);
                // The wording here runs the other way from the profit label: inverse amounts at or
                // above zero read "de la perte nette", and amounts at or below zero read "du
                // bénéfice net".
                return string.Format("Quote part {0}", courant >= ZENBELIO.Data.Types.Montant.Zero && precedent >= ZENBELIO.Data.Types.Montant.Zero ? "de la perte nette" : courant <= ZENBELIO.Data.Types.Montant.Zero && precedent <= ZENBELIO.Data.Types.Montant.Zero ? "du bénéfice net" : "du bénéfice net (de la perte nette)");
            }));
            // Only a Societe_Capital_Action shows an amount. Every other entity type gets zero in
            // both columns, while the label above is still computed from the inverse amounts.
            provider.SetCell("main.Ajustements.Quote part benefice net.Courant", new Value<ZENBELIO.Data.Types.Montant>(() => { return Entreprise.EntiteJuridique == EntiteJuridique.Societe_Capital_Action ? Chiffrier.CourantInverse(QuotePartBeneficeNet) : Data.Types.Montant.Zero; }));
            provider.SetCell("main.Ajustements.Quote part benefice net.Precedent", new Value<ZENBELIO.Data.Types.Montant>(() => { return Entreprise.EntiteJuridique == EntiteJuridique.Societe_Capital_Action ? Chiffrier.ComparatifInverse(QuotePartBeneficeNet) : Data.Types.Montant.Zero; }));

            provider.SetCell("main.Ajustements.Excedent contrepartie.Libelle", new Value<string>(Chiffrier.LibelleFormula(ExcedentContrepartie)));
            // The counterpart surplus row uses the plain chart label and the inverse amounts.
            provider.SetCell("main.Ajustements.Excedent contrepartie.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.CourantInverseFormula(ExcedentContrepartie)));
            provider.SetCell("main.Ajustements.Excedent contrepartie.Precedent", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.ComparatifInverseFormula(ExcedentContrepartie)));

            // The free "Autre" adjustment row always expands into four items, indices 0 to 3.
            provider.SetRow("main.Ajustements.Autre", new Items<int>(new ItemsFormula<int>(()=>Enumerable.Range(0, 4))));

            // The four Autre items get Courant and Precedent cells with no formula.
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Ajustements.Autre.Courant");
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Ajustements.Autre.Precedent");

            // Sous-Total ajustements
            ICell beneficeNetCourant = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Benefice net", "Courant");
            // The subtotal adds the net income row to the aggregate of every current-column cell
            // under main.Ajustements, combined with the supplied summing lambda.
            ICell beneficeNetPrecedent = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Benefice net", "Precedent");
            ICell ajustementsCourant = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main.Ajustements", "Courant");
            ICell ajustementsPrecedent = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main.Ajustements", "Precedent");
            // For example, net income 10,000 with adjustments of 2,500 and -700 gives 11,800.
            // Register hooks both source cells so the subtotal is signalled when either one
            // changes, and Unregister must remove the same handlers.
            provider.SetCell("main.Sous total ajustements.Courant", new Value<ZENBELIO.Data.Types.Montant>(() => { return beneficeNetCourant.GetValue<ZENBELIO.Data.Types.Montant>() + ajustementsCourant.GetValue<ZENBELIO.Data.Types.Montant>((m1, m2) => m1 + m2); }) { Register = h => { beneficeNetCourant.ValueChanged += h; ajustementsCourant.ValueChanged += h; }, Unregister = h => { beneficeNetCourant.ValueChanged -= h; ajustementsCourant.ValueChanged -= h; } });
            provider.SetCell("main.Sous total ajustements.Precedent", new Value<ZENBELIO.Data.Types.Montant>(() => { return beneficeNetPrecedent.GetValue<ZENBELIO.Data.Types.Montant>() + ajustementsPrecedent.GetValue<ZENBELIO.Data.Types.Montant>((m1, m2) => m1 + m2); }) { Register = h => { beneficeNetPrecedent.ValueChanged += h; ajustementsPrecedent.ValueChanged += h; }, Unregister = h => { beneficeNetPrecedent.ValueChanged -= h; ajustementsPrecedent.ValueChanged -= h; } });

            #region Variation actif circulant
            // The note's Total row is fetched by note type under the "Main" group.
            ICell c = Etat.GetCell(A.NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Total", "Courant");
            ICell d = Etat.GetCell(A.NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, "Main", "Total", "Precedent");
            // GetLibelleWithNote decorates the fixed wording with a reference to the working
            // capital note.
            provider.SetCell("main.Variation elements hors caisse.Libelle", new Value<string>(Orders.GetLibelleWithNote(() => "Variation nette des éléments hors caisse du fonds de roulement", A.NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement)));
            // The method group c.GetValue is wrapped, so the note's current total is read each
            // time the formula is applied, not copied here.
            provider.SetCell("main.Variation elements hors caisse.Courant", new Value<ZENBELIO.Data.Types.Montant>(new AppliedValueFormula<ZENBELIO.Data.Types.Montant>(c.GetValue<ZENBELIO.Data.Types.Montant>)));
            provider.SetCell("main.Variation elements hors caisse.Precedent", new Value<ZENBELIO.Data.Types.Montant>(new AppliedValueFormula<ZENBELIO.Data.Types.Montant>(d.GetValue<ZENBELIO.Data.Types.Montant>)));
            #endregion
            // Total activites exploitation
            ICell sousTotalAjustementsCourant = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Sous total ajustements", "Courant");
            ICell sousTotalAjustementsPrecedent = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Sous total ajustements", "Precedent");
            ICell variationElementsHorsCaisseCourant = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Variation elements hors caisse", "Courant");
            ICell variationElementsHorsCaissePrecedent = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Variation elements hors caisse", "Precedent");
            // Operating total = adjustments subtotal + non-cash working capital variation. For
            // example, 11,800 + (-1,300) gives 10,500.
            provider.SetCell("main.Total activites exploitation.Courant", new Value<ZENBELIO.Data.Types.Montant>(() => { return sousTotalAjustementsCourant.GetValue<ZENBELIO.Data.Types.Montant>() + variationElementsHorsCaisseCourant.GetValue<ZENBELIO.Data.Types.Montant>(); }));
            provider.SetCell("main.Total activites exploitation.Precedent", new Value<ZENBELIO.Data.Types.Montant>(() => { return sousTotalAjustementsPrecedent.GetValue<ZENBELIO.Data.Types.Montant>() + variationElementsHorsCaissePrecedent.GetValue<ZENBELIO.Data.Types.Montant>(); }));
            #endregion

            #region Activites d'investissement

            // Acquisition entreprise
            provider.SetCell("main.Investissement.Acquisition entreprise.Libelle", new Value<string>(Orders.GetLibelleWithNote(() => "Acquisition d'entreprise", A.NoteTypes.NC_Acquisition_Entreprise)));
            // Only the current column has a formula, the inverse variation of
            // AcquisitionEntreprise. The comparative cell follows with no formula.
            provider.SetCell("main.Investissement.Acquisition entreprise.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.VariationInverseFormula(AcquisitionEntreprise)));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Investissement.Acquisition entreprise.Precedent");

            // Acquisition placements
            provider.SetCell("main.Investissement.Acquisition placements.Courant", new Value<ZENBELIO.Data.Types.Montant>(() => { return Placements.CoutAcquisition() * -1; }));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Investissement.Acquisition placements.Precedent");

            // Encaissement placements
            provider.SetCell("main.Investissement.Encaissement placements.Courant", new Value<ZENBELIO.Data.Types.Montant>(() => { return Placements.Disposition() + Placements.Gain(); }));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Investissement.Encaissement placements.Precedent");

            // Acquisition materiel location
            provider.SetCell("main.Investissement.Acquisition materiel location.Courant", new Value<ZENBELIO.Data.Types.Montant>(() => { return Immos.Acquisition(MaterielLocation) * -1; }));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Investissement.Acquisition materiel location.Precedent");

            // Cession materiel location
            provider.SetCell("main.Investissement.Cession materiel location.Courant", new Value<ZENBELIO.Data.Types.Montant>(Immos.DispositionFormula(MaterielLocation)));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Investissement.Cession materiel location.Precedent");

            // Acquisition biens loues
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Investissement.Acquisition biens loues.Precedent");

            // Cession biens loues
            provider.SetCell("main.Investissement.Cession biens loues.Courant", new Value<ZENBELIO.Data.Types.Montant>(Immos.DispositionFormula(BiensLoues)));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Investissement.Cession biens loues.Precedent");

            // Acquisition ImmoCorporelles
            provider.SetCell("main.Investissement.Acquisition immobilisations corporelles.Libelle", new Value<string>(()=>string.Format("Acquisition d'immobilisations corporelles{0}", Immos.Acquisition("s178400")!=Data.Types.Montant.Zero ?" et disponibles à la vente":string.Empty)));

            // The subsidy total of the tangible assets note. It is subtracted in the tangible
            // acquisition row and added back in the subsidy row.
            ICell ncicSubventionsCourant = Etat.GetCell(A.NoteTypes.NC_Immobilisations_Corporelles, "Main.Subventions.Subventions", "Total", "Courant");
            provider.SetCell("main.Investissement.Acquisition immobilisations corporelles.Courant", new Value<ZENBELIO.Data.Types.Montant>(() =>
            {
                ZENBELIO.Data.Types.Montant acquisition = Immos.Acquisition(AcquisitionImmobilisationsCorporrelles);
                ZENBELIO.Data.Types.Montant dette = Chiffrier.Variation(DetteAcquisitionImmobilisationsCorporrelles);
                ZENBELIO.Data.Types.Montant subvention = ncicSubventionsCourant.GetValue<ZENBELIO.Data.Types.Montant>();
                // Acquisitions are negated, the debt variation is added and the subsidy
                // subtracted. For example, 50,000 acquired, a debt variation of 20,000 and a 5,000
                // subsidy give -50,000 + 20,000 - 5,000 = -35,000.
                return -1 * acquisition + dette - subvention;
            }));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Investissement.Acquisition immobilisations corporelles.Precedent");

            // Acquisition ActifsIncorporels
            provider.SetCell("main.Investissement.Acquisition actifs incorporels.Libelle", new Value<string>(() => string.Format("Acquisition d'actifs incorporels{0}", Immos.Acquisition("s185720") != Data.Types.Montant.Zero ? " et disponibles à la vente" : string.Empty)));

            ICell noteActifsIncorporelsCourant = Etat.GetCell(A.NoteTypes.NC_Actifs_Incorporels, "Main.Subventions.Subventions", "Total", "Courant");
            provider.SetCell("main.Investissement.Acquisition actifs incorporels.Courant", new Value<ZENBELIO.Data.Types.Montant>(() =>
            {
                // For example, 10,000 acquired, a debt variation of 2,000, a 1,000 note subsidy
                // and 500 acquired on s185720 give -(10,000 - 2,000) - 1,000 - 500 = -9,500.
                return -1 * (Immos.Acquisition(ActifsIncorporels) - Chiffrier.Variation(DetteAcquisitionActifsIncorporels)) - noteActifsIncorporelsCourant.GetValue<ZENBELIO.Data.Types.Montant>() - Immos.Acquisition("s185720");
            }));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Investissement.Acquisition actifs incorporels.Precedent");

            // Subvention ImmoCorporelles
            provider.SetCell("main.Investissement.Subvention acquisition immobilisations.Courant", new Value<ZENBELIO.Data.Types.Montant>(()=>ncicSubventionsCourant.GetValue<ZENBELIO.Data.Types.Montant>()+noteActifsIncorporelsCourant.GetValue<ZENBELIO.Data.Types.Montant>()));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Investissement.Subvention acquisition immobilisations.Precedent");

            // Cession ImmoCorporelles
            provider.SetCell("main.Investissement.Cession immobilisations corporelles.Courant", new Value<ZENBELIO.Data.Types.Montant>(() => { return Immos.Disposition(InvestissementCessionImmobilisationsCorporelles) + Chiffrier.VariationInverse(RecevoirVenteImmobilisationsCorporelles); }));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Investissement.Cession immobilisations corporelles.Precedent");

            // Cession ActifsIncorporels
            provider.SetCell("main.Investissement.Cession actifs incorporels.Libelle", new Value<string>(() => { return string.Format("Produit de la cession d'{0}", (Chiffrier.Courant(EcartAcquisition) != Data.Types.Montant.Zero || Chiffrier.Comparatif(EcartAcquisition) != Data.Types.Montant.Zero ? "autres actifs incorporels" : "autres actifs incorporels")); }));
            // Same arrangement as the tangible row: dispositions on the intangible list plus the
            // inverse variation of its receivable line.
            provider.SetCell("main.Investissement.Cession actifs incorporels.Courant", new Value<ZENBELIO.Data.Types.Montant>(() => { return Immos.Disposition(InvestissementCessionActifsIncorporels) + Chiffrier.VariationInverse(RecevoirVenteActifsIncorporels); }));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Investissement.Cession actifs incorporels.Precedent");

            // Expropriation de terrain
            provider.SetCell("main.Investissement.Expropriation terrain.Libelle", new Value<string>(() =>
            {
                ZENBELIO.Data.Types.Montant courant = Chiffrier.Courant(ExpropriationTerrain);
                ZENBELIO.Data.Types.Montant precedent = Chiffrier.Comparatif(ExpropriationTerrain);
                // The label tests the plain amounts while the cells below show the inverse ones.
                // For example, 2,000 current and 500 comparative read "Gains". The chart label is
                // lower-cased before it is inserted.
                return string.Format("{0} sur {1} moins impôts exigibles de XXX $", courant >= ZENBELIO.Data.Types.Montant.Zero && precedent >= ZENBELIO.Data.Types.Montant.Zero ? "Gains" : courant <= ZENBELIO.Data.Types.Montant.Zero && precedent <= ZENBELIO.Data.Types.Montant.Zero ? "Perte" : "Gains (perte)", Chiffrier.Libelle(ExpropriationTerrain).ToLower());
            }));
            provider.SetCell("main.Investissement.Expropriation terrain.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.CourantInverseFormula(ExpropriationTerrain)));
            provider.SetCell("main.Investissement.Expropriation terrain.Precedent", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.ComparatifInverseFormula(ExpropriationTerrain)));

            // Disposition involontaire
            provider.SetCell("main.Investissement.Disposition involontaire.Libelle", new Value<string>(() => { return string.Format("{0} sur {1} moins impôts exigibles de XXX $", Chiffrier.Courant(DispositionInvolontaire) <= Data.Types.Montant.Zero ? "Gains" : "Pertes", Chiffrier.Libelle(DispositionInvolontaire).ToLower()); }));
            provider.SetCell("main.Investissement.Disposition involontaire.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.CourantFormula(DispositionInvolontaire)));
            provider.SetCell("main.Investissement.Disposition involontaire.Precedent", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.ComparatifFormula(DispositionInvolontaire)));

            // Autres éléments d'actifs
            provider.SetCell("main.Investissement.Acquisition autres elements actifs.Courant", new Value<ZENBELIO.Data.Types.Montant>(() =>
            {
                // Flattens the selector's lines into sub-lines and drops every SousLigneAcImmo.
                // The inverse variation is then taken over the remaining sub-lines only.
                return Chiffrier.VariationInverse(Chiffrier.GetLignes(AutresElementsActifs).SelectMany(l=>l.SousLignes).Where(sl=>!(sl is SousLigneAcImmo)).ToArray());
            }));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Investissement.Acquisition autres elements actifs.Precedent");

            // The investing "Autre" row also expands into four items with no formulas.
            provider.SetRow("main.Investissement.Autre", new Items<int>(new ItemsFormula<int>(() => Enumerable.Range(0, 4))));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Investissement.Autre.Courant");
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Investissement.Autre.Precedent");

            // Total activites investissement
            ICell investissementCourant = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main.Investissement", "Courant");
            ICell investissementPrecedent = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main.Investissement", "Precedent");
            // The section total aggregates every current-column cell of main.Investissement,
            // including the Autre items. It is hooked to that aggregate cell so it can be
            // signalled when any of them changes.
            provider.SetCell("main.Total activites investissement.Courant", new Value<ZENBELIO.Data.Types.Montant>(() => { return investissementCourant.GetValue<ZENBELIO.Data.Types.Montant>((m1, m2) => m1 + m2); }) { Register = h => investissementCourant.ValueChanged += h, Unregister = h => investissementCourant.ValueChanged -= h });
            provider.SetCell("main.Total activites investissement.Precedent", new Value<ZENBELIO.Data.Types.Montant>(() => { return investissementPrecedent.GetValue<ZENBELIO.Data.Types.Montant>((m1, m2) => m1 + m2); }) { Register = h => investissementPrecedent.ValueChanged += h, Unregister = h => investissementPrecedent.ValueChanged -= h });
            #endregion

            #region Activites de financement

            // Emprunt bancaire
            provider.SetCell("main.Financement.Variation emprunt bancaire.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.VariationFormula(EmpruntBancaire)));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Financement.Variation emprunt bancaire.Precedent");

            // Remboursement location-acquisition
            provider.SetCell("main.Financement.Remboursement location-acquisition.Courant", new Value<ZENBELIO.Data.Types.Montant>(() =>
            {
                // Only sub-lines under obligation lines (long or short term) are counted, so other lines in
                // the range add nothing.
                return Chiffrier.GetLignes(ObligationLocationAcquisition).
                       Where(l => l.Model.LigneType == LigneType.Obligation || l.Model.LigneType == LigneType.CTObligationLocAcq).
                       SelectMany(l => l.SousLignes).
                       Select(sl =>
                       {
                           // Per sub-line: a positive capital repayment is returned negated, e.g.
                           // 3,000 gives -3,000.
                           ZENBELIO.Data.Types.Montant remboursement = Dettes.RemboursementCapital(sl);
                           if (remboursement <= Data.Types.Montant.Zero)
                           {
                               ZENBELIO.Data.Types.Montant nouvelEmprung = Chiffrier.Variation(sl);
                               // With no repayment, a positive variation is returned negated and
                               // anything else counts zero. For example, a variation of 8,000
                               // gives -8,000, and -200 gives 0. The per-sub-line results are then
                               // summed and accountant-rounded once.
                               return nouvelEmprung > Data.Types.Montant.Zero ? nouvelEmprung * -1 : ZENBELIO.Data.Types.Montant.Zero;
                           }
                           return remboursement * -1;
                       }).
                       Aggregate(Data.Types.Montant.Zero, (m1, m2) => { return m1 + m2; }).AccountantRound();
            }));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Financement.Remboursement location-acquisition.Precedent");

            // Emprunt long terme
            provider.SetCell("main.Financement.Emprunts long terme.Courant", new Value<ZENBELIO.Data.Types.Montant>(() =>
            {
                // New borrowing recorded on the sub-lines takes precedence. Otherwise a positive
                // variation is used, and anything else gives zero. For example, no new borrowing
                // and a variation of 12,000 give 12,000, while a variation of -4,000 gives 0.
                ZENBELIO.Data.Types.Montant nouvelEmprunt = Dettes.NouvelEmprunt(Chiffrier.GetLignes(EmpruntsLongTerme).SelectMany(l => l.SousLignes));
                ZENBELIO.Data.Types.Montant variation = Chiffrier.Variation(EmpruntsLongTerme);
                return nouvelEmprunt > Data.Types.Montant.Zero ? nouvelEmprunt : variation > Data.Types.Montant.Zero ? variation : Data.Types.Montant.Zero;
            }));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Financement.Emprunts long terme.Precedent");

            // Nouveau apports reportes
            provider.SetCell("main.Financement.Nouveaux apports.Courant", new Value<ZENBELIO.Data.Types.Montant>(() =>
            {
                // Keeps only sub-lines whose details implement IDetails<DetailApportReporte>, so
                // other sub-lines in the range add nothing.
                var lignes = Chiffrier.GetLignes(ApportsReportes).SelectMany(l => l.SousLignes).Where(sl => sl.Details is IDetails<DetailApportReporte>);
                // The early exit is required: Aggregate without a seed throws on an empty
                // sequence.
                if (lignes.Count() == 0)
                    return Data.Types.Montant.Zero;
                // Only the first detail of each kept sub-line is cast and read for its NewApport.
                ZENBELIO.Data.Types.Montant nouvelApport = lignes.Select(sl => ((DetailApportReporte)sl.Details.First()).NewApport).Aggregate(Data.Types.Montant.Aggregate);
                ZENBELIO.Data.Types.Montant variation = Chiffrier.Variation(ApportsReportes);
                // Same precedence as the borrowing row: positive new contributions, then a
                // positive variation, then zero.
                return nouvelApport > Data.Types.Montant.Zero ? nouvelApport : variation > Data.Types.Montant.Zero ? variation : Data.Types.Montant.Zero;
            }));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Financement.Nouveaux apports.Precedent");

            Etat.GetCell(A.EtatTypes.Resultat, "main", "Benefice net", "Courant");
            Etat.GetCell(A.NoteTypes.NC_Insuffisances_Tresorie_Equivalents, "Main.Tableau", "Total.Courant");

            provider.SetCell("main.Financement.Remboursement dette long terme.Courant", new Value<ZENBELIO.Data.Types.Montant>(() =>
            {
                // The raw repayment is the variation minus new borrowing, which with a zero
                // variation is just the negated borrowing. For example, a variation of -6,000 and
                // 4,000 borrowed give -10,000.
                ZENBELIO.Data.Types.Montant variation = Chiffrier.Variation(EmpruntsLongTerme);
                ZENBELIO.Data.Types.Montant remboursement = 0;
                if (variation < 0)
                    remboursement = variation - Dettes.NouvelEmprunt(Chiffrier.GetLignes(EmpruntsLongTerme).SelectMany(l => l.SousLignes));
                else if (variation > 0)
                    remboursement = variation - Dettes.NouvelEmprunt(Chiffrier.GetLignes(EmpruntsLongTerme).SelectMany(l => l.SousLignes));
                else
                    remboursement = -1 * Dettes.NouvelEmprunt(Chiffrier.GetLignes(EmpruntsLongTerme).SelectMany(l => l.SousLignes));

                // CalculerAjustementFlux returns a small residual or zero, and that value is added
                // to the raw repayment shown in this cell.
                ZENBELIO.Data.Types.Montant montant = CalculerAjustementFlux(remboursement);
                return remboursement + montant;
            }));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Financement.Remboursement dette long terme.Precedent");

            // Mise de fond proprietaire
            provider.SetCell("main.Financement.Mise de fond proprietaire.Libelle", new Value<string>(() => { return Entreprise.EntiteJuridique == Data.Entreprises.Clients.EntiteJuridique.Societe_Commandite || Entreprise.EntiteJuridique == Data.Entreprises.Clients.EntiteJuridique.Co_Exploitation ? "Mise de fonds des associés" : "Mise de fonds du propriétaire"; }));

            ICell miseDeFondsProprietaireAdditionnelCourant = Etat.GetCell(A.EtatTypes.CapitalProprietaire, "main.Ajouts", "Additionnel", "Courant");
            ICell miseDeFondsProprietaireCourant = Etat.GetCell(A.EtatTypes.CapitalProprietaire, "main.Ajouts", "Apport du proprietaire", "Courant");
            ICell miseDeFondsAssociesAdditionnelCourant = Etat.GetCell(A.EtatTypes.CapitalAssocies, "main.Ajouts", "Additionnel", "Courant");
            ICell miseDeFondsAssociesCourant = Etat.GetCell(A.EtatTypes.CapitalAssocies, "main.Ajouts", "Apport des associes", "Courant");
            provider.SetCell("main.Financement.Mise de fond proprietaire.Courant", new Value<Data.Types.Montant>(() =>
            {
                // A sole proprietor sums the owner capital statement's Additionnel cells plus the
                // owner's contribution. The four partnership types read the partners' capital
                // statement instead, and other entity types show zero.
                switch (Entreprise.EntiteJuridique)
                {
                    case EntiteJuridique.Particulier_En_Affaires: return miseDeFondsProprietaireAdditionnelCourant.GetValue<ZENBELIO.Data.Types.Montant>((m1, m2) => m1 + m2) + miseDeFondsProprietaireCourant.GetValue<ZENBELIO.Data.Types.Montant>();
                    case EntiteJuridique.Societe_Nom_Collectif:
                    case EntiteJuridique.Societe_Commandite:
                    case EntiteJuridique.Societe_Participation:
                    case EntiteJuridique.Co_Exploitation: return miseDeFondsAssociesAdditionnelCourant.GetValue<ZENBELIO.Data.Types.Montant>((m1, m2) => m1 + m2) + miseDeFondsAssociesCourant.GetValue<ZENBELIO.Data.Types.Montant>();
                    default: return Data.Types.Montant.Zero;
                }
            }));
            ICell miseDeFondsAdditionnelPrecedent = Etat.GetCell(A.EtatTypes.CapitalProprietaire, "main.Ajouts", "Additionnel", "Precedent");
            ICell miseDeFondsPrecedent = Etat.GetCell(A.EtatTypes.CapitalProprietaire, "main.Ajouts", "Apport du proprietaire", "Precedent");
            provider.SetCell("main.Financement.Mise de fond proprietaire.Precedent", new Value<Data.Types.Montant>(() =>
            {
                // The comparative column reads only the owner capital statement, so every entity
                // type except Particulier_En_Affaires gets zero here.
                if (Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires)
                    return Data.Types.Montant.Zero;
                return miseDeFondsAdditionnelPrecedent.GetValue<ZENBELIO.Data.Types.Montant>((m1, m2) => m1 + m2) + miseDeFondsPrecedent.GetValue<ZENBELIO.Data.Types.Montant>();
            }));

            // Retraits propriétaire
            provider.SetCell("main.Financement.Retraits proprietaire.Libelle", new Value<string>(() => { return Entreprise.EntiteJuridique == Data.Entreprises.Clients.EntiteJuridique.Societe_Commandite || Entreprise.EntiteJuridique == Data.Entreprises.Clients.EntiteJuridique.Co_Exploitation ? "Retraits des associés" : "Retraits du propriétaire"; }));
            // The whole Deductions group of each capital statement is fetched and aggregated in
            // the lambda.
            ICell retraitsProprietaireCourant = Etat.GetCell(A.EtatTypes.CapitalProprietaire, "main.Deductions", "Courant");
            ICell retraitsAssociesCourant = Etat.GetCell(A.EtatTypes.CapitalAssocies, "main.Deductions", "Courant");

            provider.SetCell("main.Financement.Retraits proprietaire.Courant", new Value<Data.Types.Montant>(() =>
            {
                switch (Entreprise.EntiteJuridique)
                {
                    // Withdrawals are negated to show outflows, so deductions of 15,000 appear as
                    // -15,000. Entity types outside the switch get zero.
                    case EntiteJuridique.Particulier_En_Affaires: return -1 * retraitsProprietaireCourant.GetValue<ZENBELIO.Data.Types.Montant>((m1, m2) => m1 + m2);
                    case EntiteJuridique.Societe_Nom_Collectif:
                    case EntiteJuridique.Societe_Commandite:
                    case EntiteJuridique.Societe_Participation:
                    case EntiteJuridique.Co_Exploitation: return -1 * retraitsAssociesCourant.GetValue<ZENBELIO.Data.Types.Montant>((m1, m2) => m1 + m2);
                    default: return Data.Types.Montant.Zero;
                }
            }));
            ICell retraitsProprietairePrecedent = Etat.GetCell(A.EtatTypes.CapitalProprietaire, "main.Deductions", "Precedent");
            ICell retraitsAssociesPrecedent = Etat.GetCell(A.EtatTypes.CapitalAssocies, "main.Deductions", "Precedent");
            provider.SetCell("main.Financement.Retraits proprietaire.Precedent", new Value<Data.Types.Montant>(() =>
            {
                switch (Entreprise.EntiteJuridique)
                {
                    case EntiteJuridique.Particulier_En_Affaires: return -1 * retraitsProprietairePrecedent.GetValue<ZENBELIO.Data.Types.Montant>((m1, m2) => m1 + m2);
                    case EntiteJuridique.Societe_Nom_Collectif:
                    case EntiteJuridique.Societe_Commandite:
                    case EntiteJuridique.Societe_Participation:
                    case EntiteJuridique.Co_Exploitation: return -1 * retraitsAssociesPrecedent.GetValue<ZENBELIO.Data.Types.Montant>((m1, m2) => m1 + m2);
                    default: return Data.Types.Montant.Zero;
                }
            }));

            // Billets a payer
            ICell billetsAPayerCourant = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main.Financement", "Billets a payer", "Courant");
            ICell billetsAPayerPrecedent = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main.Financement", "Billets a payer", "Precedent");

            provider.SetCell("main.Financement.Billets a payer.Libelle", new Value<string>(() =>
            {
                ZENBELIO.Data.Types.Montant courant = billetsAPayerCourant.GetValue<ZENBELIO.Data.Types.Montant>();
                ZENBELIO.Data.Types.Montant precedent = billetsAPayerPrecedent.GetValue<ZENBELIO.Data.Types.Montant>();
                // Both amounts at or above zero read "Billets à payer", both at or below zero read
                // the repayment wording, and mixed signs read the combined wording.
                return courant >= ZENBELIO.Data.Types.Montant.Zero && precedent >= ZENBELIO.Data.Types.Montant.Zero ? "Billets à payer" : courant <= ZENBELIO.Data.Types.Montant.Zero && precedent <= ZENBELIO.Data.Types.Montant.Zero ? "Remboursement des billets à payer" : "Augmentation (remboursement) des billets à payer";
            }));
            provider.SetCell("main.Financement.Billets a payer.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.VariationFormula(BilletsAPayer)));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Financement.Billets a payer.Precedent");

            // Variation avances actionnaire
            provider.SetCell("main.Financement.Variation avances actionnaire.Libelle", new Value<string>(() => { return string.Format("Variation des avances {0}", Proprietaires.GetActionnaires().Count() > 1 ? "des actionnaires" : "de l'actionnaire"); }));
            provider.SetCell("main.Financement.Variation avances actionnaire.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.VariationFormula(AvancesActionnaires)));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Financement.Variation avances actionnaire.Precedent");

            // Variation subvention reportee
            provider.SetCell("main.Financement.Variation subvention reportee.Libelle", new Value<string>(() => { return Chiffrier.NombreLignesAvecChiffres(SubventionsReportees) > 1 ? "Variation des subventions reportées" : "Variation de la subvention reportée"; }));
            // Deferred subsidies, warranty provisions and pension charges below all use the
            // inverse variation.
            provider.SetCell("main.Financement.Variation subvention reportee.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.VariationInverseFormula(SubventionsReportees)));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Financement.Variation subvention reportee.Precedent");

            // Variation provisions garanties
            provider.SetCell("main.Financement.Variation provisions garanties.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.VariationInverseFormula(ProvisionsPourGaranties)));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Financement.Variation provisions garanties.Precedent");

            // Variation charges retraites
            provider.SetCell("main.Financement.Variation charges retraites.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.VariationInverseFormula(ChargesRetraites)));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Financement.Variation charges retraites.Precedent");

            // Emission actions
            provider.SetCell("main.Financement.Emission actions.Courant", new Value<ZENBELIO.Data.Types.Montant>(Actions.EmisesFormula(EmissionActions)));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Financement.Emission actions.Precedent");

            // Rachat actions
            provider.SetCell("main.Financement.Rachat actions.Courant", new Value<ZENBELIO.Data.Types.Montant>(Actions.RacheteesFormula(EmissionActions)));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Financement.Rachat actions.Precedent");

            // Prime rachat actions
            provider.SetCell("main.Financement.Prime rachat actions.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.CourantFormula(PrimerRachatActions)));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Financement.Prime rachat actions.Precedent");

            // Dividendes versees
            provider.SetCell("main.Financement.Dividendes versees.Courant", new Value<ZENBELIO.Data.Types.Montant>(() => { return Chiffrier.Courant(DividendesVersees) - Chiffrier.Comparatif(DividendesAVerser); }));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Financement.Dividendes versees.Precedent");

            // Recouvrement impot dividendes
            provider.SetCell("main.Financement.Recouvrement impot dividendes.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.CourantFormula(RecouvrementImpotDividendes)));
            // These tax rows and the note interest row below have formulas in both columns.
            provider.SetCell("main.Financement.Recouvrement impot dividendes.Precedent", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.ComparatifFormula(RecouvrementImpotDividendes)));

            // Impot remboursable dividendes
            provider.SetCell("main.Financement.Impot remboursable dividendes.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.CourantFormula(ImpotRemboursableDividendes)));
            provider.SetCell("main.Financement.Impot remboursable dividendes.Precedent", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.ComparatifFormula(ImpotRemboursableDividendes)));

            // Interet billets
            provider.SetCell("main.Financement.Interet billets.Libelle", new Value<string>(Chiffrier.LibelleFormula(InteretBillets)));
            provider.SetCell("main.Financement.Interet billets.Courant", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.CourantFormula(InteretBillets)));
            provider.SetCell("main.Financement.Interet billets.Precedent", new Value<ZENBELIO.Data.Types.Montant>(Chiffrier.ComparatifFormula(InteretBillets)));

            // The financing "Autre" row expands into four items with no formulas, like its two
            // counterparts.
            provider.SetRow("main.Financement.Autre", new Items<int>(new ItemsFormula<int>(() => Enumerable.Range(0, 4))));
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Financement.Autre.Courant");
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Financement.Autre.Precedent");

            // Total activites financement
            provider.SetCell("main.Total activites financement spacer.Courant", new Value<string>(() => { return string.Empty; }));
            provider.SetCell("main.Total activites financement spacer.Precedent", new Value<string>(() => { return string.Empty; }));
            ICell financementCourant = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main.Financement", "Courant");
            ICell financementPrecedent = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main.Financement", "Precedent");
            // The financing total aggregates every current-column cell under main.Financement and
            // is hooked to that aggregate cell. It includes the long-term repayment cell and its
            // residual.
            provider.SetCell("main.Total activites financement.Courant", new Value<ZENBELIO.Data.Types.Montant>(() => { return financementCourant.GetValue<ZENBELIO.Data.Types.Montant>((m1, m2) => m1 + m2); }) { Register = h => financementCourant.ValueChanged += h, Unregister = h => financementCourant.ValueChanged -= h });
            provider.SetCell("main.Total activites financement.Precedent", new Value<ZENBELIO.Data.Types.Montant>(() => { return financementPrecedent.GetValue<ZENBELIO.Data.Types.Montant>((m1, m2) => m1 + m2); }) { Register = h => financementPrecedent.ValueChanged += h, Unregister = h => financementPrecedent.ValueChanged -= h });
            #endregion

            #region Augmentation tresorerie
            // The three section totals are fetched once and shared by the label and both amount
            // cells below.
            ICell totalActivitesExploitationCourant = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Total activites exploitation", "Courant");
            ICell totalActivitesExploitationPrecedent = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Total activites exploitation", "Precedent");
            ICell totalActivitesInvestissementCourant = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Total activites investissement", "Courant");
            ICell totalActivitesInvestissementPrecedent = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Total activites investissement", "Precedent");
            ICell totalActivitesFinancementCourant = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Total activites financement", "Courant");
            ICell totalActivitesFinancementPrecedent = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Total activites financement", "Precedent");

            provider.SetCell("main.Augmentation tresorerie.Libelle", new Value<string>(() =>
            {
                ZENBELIO.Data.Types.Montant courant = totalActivitesExploitationCourant.GetValue<ZENBELIO.Data.Types.Montant>() +
                                                 totalActivitesInvestissementCourant.GetValue<ZENBELIO.Data.Types.Montant>() +
                                                 totalActivitesFinancementCourant.GetValue<ZENBELIO.Data.Types.Montant>();

                ZENBELIO.Data.Types.Montant precedent = totalActivitesExploitationPrecedent.GetValue<ZENBELIO.Data.Types.Montant>() +
                                                   totalActivitesInvestissementPrecedent.GetValue<ZENBELIO.Data.Types.Montant>() +
                                                   totalActivitesFinancementPrecedent.GetValue<ZENBELIO.Data.Types.Montant>();
                // The wording follows the signs of both yearly sums. When they differ, the
                // combined label breaks before its last word with Environment.NewLine, unless
                // Entreprise.Periodes.AnneeFiscaleUnique is true, in which case a space is used.
                return courant >= ZENBELIO.Data.Types.Montant.Zero && precedent >= ZENBELIO.Data.Types.Montant.Zero ? "Augmentation de la trésorerie et équivalents de trésorerie" : courant <= ZENBELIO.Data.Types.Montant.Zero && precedent <= ZENBELIO.Data.Types.Montant.Zero ? "Diminution  de la trésorerie et équivalents de trésorerie" : "Augmentation (diminution) de la trésorerie et équivalents de" + (!Entreprise.Periodes.AnneeFiscaleUnique ? System.Environment.NewLine : " ") + "trésorerie";
            })
            { Register = h => { totalActivitesExploitationCourant.ValueChanged += h; totalActivitesInvestissementCourant.ValueChanged += h; totalActivitesFinancementCourant.ValueChanged += h; totalActivitesExploitationPrecedent.ValueChanged += h; totalActivitesInvestissementPrecedent.ValueChanged += h; totalActivitesFinancementPrecedent.ValueChanged += h; }, Unregister = h => { totalActivitesExploitationCourant.ValueChanged -= h; totalActivitesInvestissementCourant.ValueChanged -= h; totalActivitesFinancementCourant.ValueChanged -= h; totalActivitesExploitationPrecedent.ValueChanged -= h; totalActivitesInvestissementPrecedent.ValueChanged -= h; totalActivitesFinancementPrecedent.ValueChanged -= h; } });
            // The increase equals the three section totals added. Each column hooks only its own
            // three cells, while the label above hooks all six.
            provider.SetCell("main.Augmentation tresorerie.Courant", new Value<ZENBELIO.Data.Types.Montant>(() => { return totalActivitesExploitationCourant.GetValue<ZENBELIO.Data.Types.Montant>() + totalActivitesInvestissementCourant.GetValue<ZENBELIO.Data.Types.Montant>() + totalActivitesFinancementCourant.GetValue<ZENBELIO.Data.Types.Montant>(); }) { Register = h => { totalActivitesExploitationCourant.ValueChanged += h; totalActivitesInvestissementCourant.ValueChanged += h; totalActivitesFinancementCourant.ValueChanged += h; }, Unregister = h => { totalActivitesExploitationCourant.ValueChanged -= h; totalActivitesInvestissementCourant.ValueChanged -= h; totalActivitesFinancementCourant.ValueChanged -= h; } });
            provider.SetCell("main.Augmentation tresorerie.Precedent", new Value<ZENBELIO.Data.Types.Montant>(() => { return totalActivitesExploitationPrecedent.GetValue<ZENBELIO.Data.Types.Montant>() + totalActivitesInvestissementPrecedent.GetValue<ZENBELIO.Data.Types.Montant>() + totalActivitesFinancementPrecedent.GetValue<ZENBELIO.Data.Types.Montant>(); }) { Register = h => { totalActivitesExploitationPrecedent.ValueChanged += h; totalActivitesInvestissementPrecedent.ValueChanged += h; totalActivitesFinancementPrecedent.ValueChanged += h; }, Unregister = h => { totalActivitesExploitationPrecedent.ValueChanged -= h; totalActivitesInvestissementPrecedent.ValueChanged -= h; totalActivitesFinancementPrecedent.ValueChanged -= h; } });
            #endregion

            #region Insuffisance de tresorerie debut/fin

            // Opening cash cells, read by the label, by the current opening amount and by the
            // closing rows.
            ICell insuffisanceTresorerieCourant = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Insuffisance tresorerie debut", "Courant");
            ICell insuffisanceTresoreriePrecedent = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Insuffisance tresorerie debut", "Precedent");
            provider.SetCell("main.Insuffisance tresorerie debut.Libelle", new Value<string>(() =>
            {
                ZENBELIO.Data.Types.Montant courant = insuffisanceTresorerieCourant.GetValue<ZENBELIO.Data.Types.Montant>();
                ZENBELIO.Data.Types.Montant precedent = insuffisanceTresoreriePrecedent.GetValue<ZENBELIO.Data.Types.Montant>();
                // Encaisse, Découvert bancaire or the combined wording is chosen by the same sign
                // rule. The ending reads "la période" when Entreprise.IsDalteRioInterimaires is
                // true and "l'exercice" otherwise.
                return string.Format("{0} au début de"+(Entreprise.IsDalteRioInterimaires ? " la période" : " l'exercice"), courant >= ZENBELIO.Data.Types.Montant.Zero && precedent >= ZENBELIO.Data.Types.Montant.Zero ? "Encaisse" : courant <= ZENBELIO.Data.Types.Montant.Zero && precedent <= ZENBELIO.Data.Types.Montant.Zero ? "Découvert bancaire" : "Encaisse (découvert bancaire)");
            }) { Register = h => { insuffisanceTresorerieCourant.ValueChanged += h; insuffisanceTresoreriePrecedent.ValueChanged += h; }, Unregister = h => { insuffisanceTresorerieCourant.ValueChanged -= h; insuffisanceTresoreriePrecedent.ValueChanged -= h; } });

            ICell augmentationTresoreriePrecedent = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Augmentation tresorerie", "Precedent");
            // Current opening = comparative opening with its accountant rounding removed +
            // comparative increase. For example, 4,000 and 1,500 give 5,500. The comparative
            // opening on the next line has no formula.
            provider.SetCell("main.Insuffisance tresorerie debut.Courant", new Value<ZENBELIO.Data.Types.Montant>(() => { return insuffisanceTresoreriePrecedent.GetValue<ZENBELIO.Data.Types.Montant>().RemoveAccountantRound() + augmentationTresoreriePrecedent.GetValue<ZENBELIO.Data.Types.Montant>(); }) { Register = h => { insuffisanceTresoreriePrecedent.ValueChanged += h; augmentationTresoreriePrecedent.ValueChanged += h; }, Unregister = h => { insuffisanceTresoreriePrecedent.ValueChanged -= h; augmentationTresoreriePrecedent.ValueChanged -= h; } });
            provider.SetCell<ZENBELIO.Data.Types.Montant>("main.Insuffisance tresorerie debut.Precedent");

            ICell augmentationTresorerieCourant = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Augmentation tresorerie", "Courant");
            // The label sums the same pairs as the closing amount cells, so its wording reflects
            // the figures displayed.
            provider.SetCell("main.Insuffisance tresorerie fin.Libelle", new Value<string>(() =>
            {
                ZENBELIO.Data.Types.Montant courant = augmentationTresorerieCourant.GetValue<ZENBELIO.Data.Types.Montant>() + insuffisanceTresorerieCourant.GetValue<ZENBELIO.Data.Types.Montant>();
                ZENBELIO.Data.Types.Montant precedent = augmentationTresoreriePrecedent.GetValue<ZENBELIO.Data.Types.Montant>() + insuffisanceTresoreriePrecedent.GetValue<ZENBELIO.Data.Types.Montant>();
                var libelleFormula = new AppliedValueFormula<string>(() => { return string.Format("{0} à la fin de"+(Entreprise.IsDalteRioInterimaires ? " la période" : " l'exercice"), courant >= ZENBELIO.Data.Types.Montant.Zero && precedent >= ZENBELIO.Data.Types.Montant.Zero ? "Encaisse" : courant <= ZENBELIO.Data.Types.Montant.Zero && precedent <= ZENBELIO.Data.Types.Montant.Zero ? "Découvert bancaire" : "Encaisse (découvert bancaire)"); });
                // GetLibelleWithNote returns a delegate that is invoked at once, adding the cash
                // equivalents note reference to the computed wording.
                return Orders.GetLibelleWithNote(libelleFormula, A.NoteTypes.NC_Insuffisances_Tresorie_Equivalents)();
            }) { Register = h => { augmentationTresorerieCourant.ValueChanged += h; insuffisanceTresorerieCourant.ValueChanged += h; augmentationTresoreriePrecedent.ValueChanged += h; insuffisanceTresoreriePrecedent.ValueChanged += h; }, Unregister = h => { augmentationTresorerieCourant.ValueChanged -= h; insuffisanceTresorerieCourant.ValueChanged -= h; augmentationTresoreriePrecedent.ValueChanged -= h; insuffisanceTresoreriePrecedent.ValueChanged -= h; } });
            // Closing = increase + opening, per column. For example, 2,000 + 5,500 gives 7,500
            // current.
            provider.SetCell("main.Insuffisance tresorerie fin.Courant", new Value<ZENBELIO.Data.Types.Montant>(() => { return augmentationTresorerieCourant.GetValue<ZENBELIO.Data.Types.Montant>() + insuffisanceTresorerieCourant.GetValue<ZENBELIO.Data.Types.Montant>(); }) { Register = h => { augmentationTresorerieCourant.ValueChanged += h; insuffisanceTresorerieCourant.ValueChanged += h; }, Unregister = h => { augmentationTresorerieCourant.ValueChanged -= h; insuffisanceTresorerieCourant.ValueChanged -= h; } });
            provider.SetCell("main.Insuffisance tresorerie fin.Precedent", new Value<ZENBELIO.Data.Types.Montant>(() => { return augmentationTresoreriePrecedent.GetValue<ZENBELIO.Data.Types.Montant>() + insuffisanceTresoreriePrecedent.GetValue<ZENBELIO.Data.Types.Montant>(); }) { Register = h => { augmentationTresoreriePrecedent.ValueChanged += h; insuffisanceTresoreriePrecedent.ValueChanged += h; }, Unregister = h => { augmentationTresoreriePrecedent.ValueChanged -= h; insuffisanceTresoreriePrecedent.ValueChanged -= h; } });
            #endregion

            // The operating title passes 1 and the operating total passes 2 to Visibility.Visible
            // under PackingVisible. Both depend on the same three rows: the Ajustements group, the
            // non-cash variation row and the net income row.
            provider.SetRow("main.Titre activites exploitation", new Visibility(Visibility.Visible(ZENBELIO.Documents.Etats.Formules.VisibleState.PackingVisible, 1, Etat.GetRow(A.EtatTypes.FluxTresorerie, "main.Ajustements"), Etat.GetRow(A.EtatTypes.FluxTresorerie, "main", "Variation elements hors caisse"), Etat.GetRow(A.EtatTypes.FluxTresorerie, "main", "Benefice net"))));

            provider.SetRow("main.Total activites exploitation", new Visibility(Visibility.Visible(ZENBELIO.Documents.Etats.Formules.VisibleState.PackingVisible, 2, Etat.GetRow(A.EtatTypes.FluxTresorerie, "main.Ajustements"), Etat.GetRow(A.EtatTypes.FluxTresorerie, "main", "Variation elements hors caisse"), Etat.GetRow(A.EtatTypes.FluxTresorerie, "main", "Benefice net"))));

            // The adjustments title and subtotal depend only on the Ajustements group, again
            // passing 1 for the title and 2 for the total.
            provider.SetRow("main.Titre Ajustements", new Visibility(Visibility.Visible(ZENBELIO.Documents.Etats.Formules.VisibleState.PackingVisible, 1, Etat.GetRow(A.EtatTypes.FluxTresorerie, "main.Ajustements"))));

            provider.SetRow("main.Sous total ajustements", new Visibility(Visibility.Visible(ZENBELIO.Documents.Etats.Formules.VisibleState.PackingVisible, 2, Etat.GetRow(A.EtatTypes.FluxTresorerie, "main.Ajustements"))));

            // The financing and investing title and total rows below follow the same pattern, each
            // depending on its own group.
            provider.SetRow("main.Titre Activites Financement", new Visibility(Visibility.Visible(ZENBELIO.Documents.Etats.Formules.VisibleState.PackingVisible, 1, Etat.GetRow(A.EtatTypes.FluxTresorerie, "main.Financement"))));

            provider.SetRow("main.Total activites financement", new Visibility(Visibility.Visible(ZENBELIO.Documents.Etats.Formules.VisibleState.PackingVisible, 2, Etat.GetRow(A.EtatTypes.FluxTresorerie, "main.Financement"))));

            provider.SetRow("main.Titre activites investissement", new Visibility(Visibility.Visible(ZENBELIO.Documents.Etats.Formules.VisibleState.PackingVisible, 1, Etat.GetRow(A.EtatTypes.FluxTresorerie, "main.Investissement"))));

            provider.SetRow("main.Total activites investissement", new Visibility(Visibility.Visible(ZENBELIO.Documents.Etats.Formules.VisibleState.PackingVisible, 2, Etat.GetRow(A.EtatTypes.FluxTresorerie, "main.Investissement"))));

            // The three cash rows get a fixed PackingVisible state instead of depending on other
            // rows.
            provider.SetRow(new[] { "main.Augmentation tresorerie", "main.Insuffisance tresorerie debut", "main.Insuffisance tresorerie fin" }, new Visibility(Visibility.FixedState(ZENBELIO.Documents.Etats.Formules.VisibleState.PackingVisible)));
        }

        #region Methodes priver

        /// <summary>
        /// Returns the gap between Chiffrier.Courant("s100000") and the sum of the financing flows
        /// (with the proposed repayment), the operating total, the investing total and the current
        /// opening cash. The gap is returned only when it lies strictly between -5 and 5, and zero
        /// otherwise. It reads cells of this statement, so it must only run from a formula
        /// evaluated after Initialize has registered them.
        /// </summary>
        private Data.Types.Montant CalculerAjustementFlux(Data.Types.Montant remboursementDette)
        {
            ICell insuffisanceTrésorerieCourant = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Insuffisance tresorerie debut", "Courant");
            ICell totalActivitesExploitationCourant = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Total activites exploitation", "Courant");
            ICell totalActivitesInvestissementCourant = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main", "Total activites investissement", "Courant");
            // Aggregates the current financing flows other than the long-term debt repayment and adds
            // the repayment passed in. The total then stands for the financing flow that the residual
            // test uses.
            ZENBELIO.Data.Types.Montant modeTheoriqueFlux = Etat.GetCell(A.EtatTypes.FluxTresorerie, "main.Financement", "Courant", new[] { "Remboursement dette long terme" }).GetValue<ZENBELIO.Data.Types.Montant>(ZENBELIO.Data.Types.Montant.Aggregate) + remboursementDette;
            ZENBELIO.Data.Types.Montant totalAxctivitesExploitationCourant = totalActivitesExploitationCourant.GetValue<ZENBELIO.Data.Types.Montant>(ZENBELIO.Data.Types.Montant.Aggregate);
            ZENBELIO.Data.Types.Montant totalAxctivitesInvestissementCourant = totalActivitesInvestissementCourant.GetValue<ZENBELIO.Data.Types.Montant>(ZENBELIO.Data.Types.Montant.Aggregate);
            // For example, a repayment of -1,000 with other financing of 200, operating 5,000 and
            // investing -3,000 gives 1,200.
            ZENBELIO.Data.Types.Montant ajustementFluxCourant = modeTheoriqueFlux + totalAxctivitesExploitationCourant + totalAxctivitesInvestissementCourant;

            ZENBELIO.Data.Types.Montant insuffisanceTresorinerieCourant = insuffisanceTrésorerieCourant.GetValue<ZENBELIO.Data.Types.Montant>();
            // Continuing the example, an opening of 800 brings the sum to 2,000. If the s100000
            // amount is 2,003, the gap is 3.
            ZENBELIO.Data.Types.Montant insuffisanceTresorinerieCourantEtudie = Chiffrier.Courant("s100000") - (ajustementFluxCourant + insuffisanceTresorinerieCourant);

            // A gap of 3 is returned, so the repayment row shows -997. A gap of 10, or exactly 5,
            // returns zero and leaves the row at -1,000.
            return insuffisanceTresorinerieCourantEtudie > -5 && insuffisanceTresorinerieCourantEtudie < 5 ? insuffisanceTresorinerieCourantEtudie : ZENBELIO.Data.Types.Montant.Zero;
        }

        #endregion
    }
}
