/*
 * Builds every formula for the revenue and cost-of-sales annex of the ChiffreAffaire state on one
 * FormulasProvider. It sets the annex activation rule and title, the period header cells, and
 * repeating rows filled from chiffrier sections through ItemsMapper instances. It then adds totals
 * that chain from the product, merchandise and overhead totals through work-in-progress and
 * finished-goods amounts up to a grand total, plus visibility rules for detail rows, section
 * titles and totals. Each derived cell reads other cells through handles from the static Etat and
 * re-evaluates through Register/Unregister hooks on ValueChanged, LignesChanged or company option
 * events. The static properties must be assigned before construction, because the constructor runs
 * Initialize at once.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
    public class ChiffreAffaireFormulasProvider
    {
        #region Constants

        /// <summary>
        /// The account selectors in this region are passed unchanged to Chiffrier calls such as
        /// GetLignes, GetLignesFormula, Handler, IsMatchFormula, CourantFormula and LibelleSection.
        /// This class never parses them itself, so editing one of these strings changes which
        /// chiffrier lines feed a row or a special case. ChiffreAffaireAgricole feeds the
        /// agricultural revenue row and its change notifications. ChiffreAffaireEntreprise feeds
        /// the business revenue row and also supplies the revenue section title when the activity
        /// is not Global.
        /// </summary>
        private const string ChiffreAffaireAgricole = "s400100-462000/468000-468500/470000-470600";
        private const string ChiffreAffaireEntreprise = "s600000";

        /// <summary>
        /// Used only as a special case of the agricultural revenue mapper, with the fixed label
        /// "Poussins". POUSSIN_CHARGES, declared further down, gets the same label in the same
        /// mapper, so both groups print under identical text.
        /// </summary>
        private const string POUSSIN_VENTES = "408400,408420";

        /// <summary>
        /// AssuranceStabilisationAnimaux, POMMES, Autres_fruits, SEMENCES_ANIMALES_VENTE and
        /// Fraises are referenced only by special cases in GetChiffreAffaireAgricoleMapper.
        /// AssuranceStabilisationAnimaux takes its label from LibelleSectionFormula, and Fraises
        /// takes it from LibelleFormula. The other three use fixed French labels.
        /// </summary>
        private const string AssuranceStabilisationAnimaux = "s418000";
        private const string POMMES = "420100,420110";
        private const string Autres_fruits = "423900,423910";
        private const string SEMENCES_ANIMALES_VENTE = "415500,415510";
        private const string Fraises = "420290-420350";

        private const string AgriStabilite = "461100-461110";
        private const string AgriStabiliteLibelle = "461110";
        /// <summary>
        /// VariationAnimauxReproducteurs becomes a special case of the agricultural revenue mapper,
        /// labelled from the chiffrier through LibelleFormula.
        /// </summary>
        private const string VariationAnimauxReproducteurs = "469000-469100";
        private const string VariationStocksAgricoles = "469500-469800";
        /// <summary>
        /// IndemniteProduction and IndemnitePcc are used only as match tests for the
        /// ItemsSorter.MoveAfter call in GetChiffreAffaireAgricoleMapper. They affect the order of
        /// lines handed to the mapper, not which lines are included.
        /// </summary>
        private const string IndemniteProduction = "461150";
        private const string IndemnitePcc = "461500";

        /// <summary>
        /// Special case of the business revenue mapper, printed as one item with the fixed label
        /// "Variation des stocks".
        /// </summary>
        private const string VariationStocks = "604500-605500";

        /// <summary>
        /// CoutProduitsVendusAgricole feeds two rows at once: products sold and merchandise sold.
        /// The TransformationFabrication flag decides which of the two actually receives its lines.
        /// CoutProduitsVendusEntreprise feeds the business products-sold row and also supplies the
        /// cost section title when the activity is not Global.
        /// </summary>
        private const string CoutProduitsVendusAgricole = "s500000";
        private const string CoutProduitsVendusEntreprise = "s610000-620000";

        /// <summary>
        /// SEMENCES_ET_PLANTS and ACHAT_ANIMAUX appear as special cases in the agricultural
        /// revenue, business revenue and agricultural cost mappers. SEMENCES_ANIMALES_FRAIS and
        /// SOJA appear only in the agricultural revenue mapper. StocksFinAgricole appears only in
        /// the agricultural cost mapper.
        /// </summary>
        private const string SEMENCES_ET_PLANTS = "500600,500610";
        private const string ACHAT_ANIMAUX = "501200,501250";
        private const string SEMENCES_ANIMALES_FRAIS = "521500,521510";
        private const string SOJA = "453500";
        private const string StocksFinAgricole = "505000-505200";

        private const string POUSSIN_CHARGES = "518600,518610";

        /// <summary>
        /// The only special case of the business products-sold mapper; its label comes from
        /// LibelleSectionFormula rather than from a single line.
        /// </summary>
        private const string FraisMainOeuvreDirecte = "s620000/621400";

        /// <summary>
        /// Used only to build the merchandise section title through LibelleSectionFormula.
        /// </summary>
        private const string TitreCoutMarchandisesVendues = "s500000, s700000";
        /// <summary>
        /// CoutMarchandisesVenduesEntreprise supplies the business merchandise lines and their
        /// change notifications. StocksFinEntreprise is that mapper's only special case.
        /// </summary>
        private const string CoutMarchandisesVenduesEntreprise = "s700000-707000";
        private const string StocksFinEntreprise = "709500-709900";

        /// <summary>
        /// The same selector provides both the overhead detail lines and, when the activity is not
        /// Global, the overhead section title.
        /// </summary>
        private const string FraisGenerauxFabrication = "s623000/628000-629500";

        /// <summary>
        /// These four single selectors each drive one fixed row of the manufacturing cost chain.
        /// That row has a label, a current amount and a comparative amount read directly from the
        /// chiffrier.
        /// </summary>
        private const string ProduitsEnCoursDebut = "628000";
        private const string ProduitsEnCoursFin = "628500";
        private const string ProduitsFinisDebut = "629000";
        private const string ProduitsFinisFin = "629500";

        #endregion

        #region Comptes

        /// <summary>
        /// The formula sources below are static, so every instance of this class shares them. Etat,
        /// Entreprise, Chiffrier, Annees and Visibility are used while Initialize runs, and Orders
        /// only when the annex title is evaluated. All of them must be assigned before the first
        /// instance is constructed, or Initialize fails on the first access.
        /// </summary>
        public static OrderFormulas Orders { get; set; }

        public static AnneesFormulas Annees { get; set; }

        public static ChiffrierFormulas Chiffrier { get; set; }

        public static EtatFormulas Etat { get; set; }

        public static EntrepriseFormulas Entreprise { get; set; }

        public static VisibilityFormulas Visibility { get; set; }

        #endregion

        /// <summary>
        /// The provider this instance fills in; it is created once and configured entirely by
        /// Initialize.
        /// </summary>
        private readonly FormulasProvider _provider;

        /// <summary>
        /// The provider must exist before Initialize runs, because every SetCell, SetRow and
        /// SetEtat call in Initialize goes through it.
        /// </summary>
        public ChiffreAffaireFormulasProvider()
        {
            _provider = new FormulasProvider();
            Initialize();
        }

        /// <summary>
        /// Exposes the provider after construction, already holding every formula registered by
        /// Initialize.
        /// </summary>
        public FormulasProvider FormulasProvider => _provider;

        /// <summary>
        /// Registers the formulas in a fixed order: activation and title, period headers, revenue
        /// rows and totals, then cost rows and totals, the manufacturing chain, and finally
        /// visibility. Cell and row handles are often fetched from Etat before their own formulas
        /// are set. They are read only inside lambdas, so values are taken when a formula is
        /// evaluated, not when it is registered.
        /// </summary>
        private void Initialize()
        {
            #region Main

            // These totals and detail rows are read only inside the activation rule passed to
            // SetEtat below, so fetching them now takes no values yet. PA, PE, MA and ME are the
            // same rows as IPA, IPE, IMA and IME in the visibility section.
            ICell totalChiffreCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Total chiffre d'affaire", "Courant");
            ICell totalChiffrePrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Total chiffre d'affaire", "Precedent");
            ICell totalProduitsCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Total produits vendus", "Courant");
            ICell totalProduitsPrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Total produits vendus", "Precedent");
            ICell totalMarchandisesCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Total marchandises vendues", "Courant");
            ICell totalMarchandisesPrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Total marchandises vendues", "Precedent");
            ICell totalGrandCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Grand total", "Courant");
            ICell totalGrandPrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Grand total", "Precedent");
            ICell titreCell = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Titre annexe", "Libelle");
            IRow PA = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Produits vendus agricole");
            IRow PE = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Produits vendus entreprise");
            IRow MA = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Marchandises vendues agricole");
            IRow ME = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Marchandises vendues entreprise");

            // The annex is active only when the company option asks for it and at least one total
            // is nonzero or at least one detail row is visible. For example, with the option on
            // and every amount zero and every row hidden, the annex is not produced. The revenue
            // total counts only when revenue is printed in the annex (its rows are hidden
            // otherwise). The handlers only re-evaluate on that option and on changes to the totals
            // listed in Register.
            _ = _provider.SetEtat(new Activated() { Method = () => Entreprise.ImprimerAnnexeChiffreAffaire && (Entreprise.ImprimerChiffreAffaireDansAnnexeChiffreAffaire && (totalChiffreCourant.GetValue<Montant>() != Montant.Zero || totalChiffrePrecedent.GetValue<Montant>() != Montant.Zero) || totalProduitsCourant.GetValue<Montant>() != Montant.Zero || totalProduitsPrecedent.GetValue<Montant>() != Montant.Zero || totalMarchandisesCourant.GetValue<Montant>() != Montant.Zero || totalMarchandisesPrecedent.GetValue<Montant>() != Montant.Zero || totalGrandCourant.GetValue<Montant>() != Montant.Zero || totalGrandPrecedent.GetValue<Montant>() != Montant.Zero || PA.IsVisible(VisibleState.Visible) || PE.IsVisible(VisibleState.Visible) || MA.IsVisible(VisibleState.Visible) || ME.IsVisible(VisibleState.Visible)), Register = h => { Entreprise.ImprimerChiffreAffaireDansAnnexeChiffreAffaireChanged += h; totalChiffreCourant.ValueChanged += h; totalChiffrePrecedent.ValueChanged += h; totalMarchandisesCourant.ValueChanged += h; totalMarchandisesPrecedent.ValueChanged += h; totalGrandCourant.ValueChanged += h; totalGrandPrecedent.ValueChanged += h; }, Unregister = h => { Entreprise.ImprimerChiffreAffaireDansAnnexeChiffreAffaireChanged -= h; totalChiffreCourant.ValueChanged -= h; totalChiffrePrecedent.ValueChanged -= h; totalMarchandisesCourant.ValueChanged -= h; totalMarchandisesPrecedent.ValueChanged -= h; totalGrandCourant.ValueChanged -= h; totalGrandPrecedent.ValueChanged -= h; } }, new Titre() { Method = () => titreCell.GetValue<string>(), Register = h => titreCell.ValueChanged += h, Unregister = h => titreCell.ValueChanged -= h });

            // Fills the annex title cell from GetTitreAnnexe. The Titre handed to SetEtat reads
            // this same cell and listens to its ValueChanged event, so the state title follows
            // whatever text this formula produces.
            _provider.SetCell("main.Titre annexe.Libelle", new Value<string>(GetTitreAnnexe()));


            // Period labels come straight from the Annees formulas: the year texts for the current
            // and previous periods, and the month counts for each period.
            _provider.SetCell("main.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
            _provider.SetCell("main.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));
            _provider.SetCell("main.PeriodeMois.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneeCourante)));
            _provider.SetCell("main.PeriodeMois.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneePrecedente)));

            // The three header rows are registered with SetFixedRow. Unlike the rows below, they
            // are not given an Items source.
            _provider.SetFixedRow("main.Periode");
            _provider.SetFixedRow("main.PeriodeMois");
            _provider.SetFixedRow("main.Dollars");

            #region Chiffre d'affaire

            #region Agricole

            // The mapper is built once, and its GetItems is used as the row's item source. It
            // turns every sub-line of the agricultural revenue lines into a three-column item,
            // with some code groups handled as special cases.
            ItemsMapper<ILigne, TroisColonnesFormulas> chiffreAffaireAgricoleMapper = GetChiffreAffaireAgricoleMapper();

            // The section title depends on the company. A Global activity prints "Chiffre
            // d'affaires". Otherwise, a Particulier_En_Affaires entity prints "Produits", and any
            // other entity prints the chiffrier label of the ChiffreAffaireEntreprise section. For
            // example, a non-Global corporation gets the chiffrier section text. The same call
            // chain then sets the agricultural revenue row, with a visibility rule and an items
            // source tied to that section's LignesChanged.
            _ = _provider.SetCell("main.Titre chiffre d'affaires.Libelle", new Value<string>(() => Entreprise.NatureActivites == NatureActivites.Global ? "Chiffre d'affaires" : (Entreprise.EntiteJuridique == EntiteJuridique.Particulier_En_Affaires ? "Produits" : Chiffrier.LibelleSection(ChiffreAffaireEntreprise))))
                                   .SetRow("main.Chiffre d'affaire agricole", new Visibility<TroisColonnesFormulas>(
                                                                                    new VisibilityFormula<TroisColonnesFormulas>
                                                                                    (
                                                                                        (r, i) =>
                                                                                        {
                                                                                            // Revenue rows are only ever shown when the company
                                                                                            // prints revenue in this annex; with the option off,
                                                                                            // this row is always hidden.
                                                                                            if (Entreprise.ImprimerChiffreAffaireDansAnnexeChiffreAffaire)
                                                                                            {
                                                                                                // The prior-year amount counts only when the company
                                                                                                // has more than one fiscal period. For example, with
                                                                                                // a single fiscal year, current 0 and previous 500,
                                                                                                // the row stays hidden. With two periods, the same
                                                                                                // amounts make it visible. The business revenue row
                                                                                                // below does not apply this single-year check.
                                                                                                if (i.Courant() != Montant.Zero || (i.Precedent() != Montant.Zero && !Entreprise.Periodes.AnneeFiscaleUnique))
                                                                                                {
                                                                                                    return VisibleState.Visible;
                                                                                                }
                                                                                            }

                                                                                            return VisibleState.Hidden;
                                                                                        }
                                                                                    )
                                                                                ),
                                                new Items<TroisColonnesFormulas>
                                                {
                                                    Method = chiffreAffaireAgricoleMapper.GetItems,
                                                    Register = h => Chiffrier.Handler(ChiffreAffaireAgricole).LignesChanged += h,
                                                    Unregister = h => Chiffrier.Handler(ChiffreAffaireAgricole).LignesChanged -= h,
                                                }
                                   );

            // Each cell of the repeating row reads the matching formula of the item it is applied
            // to, so there is one label, current and previous value per mapped item.
            _ = _provider.SetCell("main.Chiffre d'affaire agricole.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(f => f.Libelle)));
            _ = _provider.SetCell("main.Chiffre d'affaire agricole.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Courant)));
            _ = _provider.SetCell("main.Chiffre d'affaire agricole.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Precedent)));

            #endregion

            #region Entreprise

            // Same pattern as the agricultural row, but the source lines come unsorted from the
            // business revenue section, and the mapper has its own special cases.
            ItemsMapper<ILigne, TroisColonnesFormulas> chiffreAffaireEntrepriseMapper = GetChiffreAffaireEntrepriseMapper();

            _ = _provider.SetRow("main.Chiffre d'affaire entreprise", new Visibility<TroisColonnesFormulas>(
                                                                            new VisibilityFormula<TroisColonnesFormulas>
                                                                            (
                                                                                (r, i) =>
                                                                                {
                                                                                    // Shown only when revenue is printed in the annex
                                                                                    // and either column is nonzero, whatever the number
                                                                                    // of fiscal periods. For example, current 0 and
                                                                                    // previous 120 shows the row even with a single
                                                                                    // fiscal year.
                                                                                    if (Entreprise.ImprimerChiffreAffaireDansAnnexeChiffreAffaire)
                                                                                    {
                                                                                        if (i.Courant() != Montant.Zero || i.Precedent() != Montant.Zero)
                                                                                        {
                                                                                            return VisibleState.Visible;
                                                                                        }
                                                                                    }

                                                                                    return VisibleState.Hidden;
                                                                                }
                                                                            )
                                                                        ),
                                                new Items<TroisColonnesFormulas>
                                                {
                                                    Method = chiffreAffaireEntrepriseMapper.GetItems,
                                                    Register = h => Chiffrier.Handler(ChiffreAffaireEntreprise).LignesChanged += h,
                                                    Unregister = h => Chiffrier.Handler(ChiffreAffaireEntreprise).LignesChanged -= h,
                                                }
                                   );

            // The item formulas supply the label and both amounts for each business revenue item.
            _ = _provider.SetCell("main.Chiffre d'affaire entreprise.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(f => f.Libelle)));
            _ = _provider.SetCell("main.Chiffre d'affaire entreprise.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Courant)));
            _ = _provider.SetCell("main.Chiffre d'affaire entreprise.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Precedent)));

            #endregion

            #region Total

            // These handles address the repeating revenue rows. GetValue with an aggregator folds
            // all item values of the cell into one Montant.
            ICell chiffreAffaireAgricoleCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Chiffre d'affaire agricole", "Courant");
            ICell chiffreAffaireAgricolePrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Chiffre d'affaire agricole", "Precedent");

            ICell chiffreAffaireEntrepriseCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Chiffre d'affaire entreprise", "Courant");
            ICell chiffreAffaireEntreprisePrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Chiffre d'affaire entreprise", "Precedent");


            // The current revenue total is the sum over all agricultural items plus the sum over
            // all business items. For example, agricultural items of 100 and 250 and one business
            // item of 50 give 400. The cell re-evaluates when either repeating cell raises
            // ValueChanged.
            _ = _provider.SetCell("main.Total chiffre d'affaire.Courant",
                                    new Value<Montant>
                                    { Method = 
                                        () => chiffreAffaireAgricoleCourant.GetValue<Montant>((m1, m2) => m1 + m2) + chiffreAffaireEntrepriseCourant.GetValue<Montant>((m1, m2) => m1 + m2), Register = 
                                        h =>
                                        {
                                            chiffreAffaireAgricoleCourant.ValueChanged += h;
                                            chiffreAffaireEntrepriseCourant.ValueChanged += h;
                                        }, Unregister = 
                                        h =>
                                        {
                                            chiffreAffaireAgricoleCourant.ValueChanged -= h;
                                            chiffreAffaireEntrepriseCourant.ValueChanged -= h;
                                        }
                                    }
                          );

            // Same sum as the current total, using the comparative column of both revenue rows.
            _ = _provider.SetCell("main.Total chiffre d'affaire.Precedent",
                                    new Value<Montant>
                                    { Method = 
                                        () => chiffreAffaireAgricolePrecedent.GetValue<Montant>((m1, m2) => m1 + m2) + chiffreAffaireEntreprisePrecedent.GetValue<Montant>((m1, m2) => m1 + m2), Register = 
                                        h =>
                                        {
                                            chiffreAffaireAgricolePrecedent.ValueChanged += h;
                                            chiffreAffaireEntreprisePrecedent.ValueChanged += h;
                                        }, Unregister = 
                                        h =>
                                        {
                                            chiffreAffaireAgricolePrecedent.ValueChanged -= h;
                                            chiffreAffaireEntreprisePrecedent.ValueChanged -= h;
                                        }
                                    }
                          );

            #endregion

            #endregion

            #region Cout

            #region Produits vendus

            // Titre

            _ = _provider.SetCell("main.Titre cout produits vendus.Libelle", new Value<string>(() => Entreprise.NatureActivites == NatureActivites.Global ? "Coût des produits vendus" : Chiffrier.LibelleSection(CoutProduitsVendusEntreprise)));

            #region Agricole

            // The predicate is evaluated each time items are requested. When
            // TransformationFabrication is true, this row gets no lines. The merchandise row below
            // passes the negated flag, so the CoutProduitsVendusAgricole lines appear under
            // exactly one of the two rows. For example, with the flag off, products sold agricole
            // is empty and merchandise sold agricole shows those lines.
            ItemsMapper<ILigne, TroisColonnesFormulas> coutProduitsVendusAgricoleMapper = GetCoutProduitsVendusAgricoleMapper(() => Entreprise.TransformationFabrication);

            // Besides the section's LignesChanged, the row also listens to
            // TransformationFabricationChanged. Toggling the flag must refetch items so the lines
            // move between the products and merchandise rows.
            _ = _provider.SetRow("main.Produits vendus agricole", new Items<TroisColonnesFormulas>
            {
                Method = coutProduitsVendusAgricoleMapper.GetItems,
                Register = h => { Chiffrier.Handler(CoutProduitsVendusAgricole).LignesChanged += h; Entreprise.TransformationFabricationChanged += h; },
                Unregister = h => { Chiffrier.Handler(CoutProduitsVendusAgricole).LignesChanged -= h; Entreprise.TransformationFabricationChanged -= h; },
            });

            // Per-item label and amounts for the agricultural products-sold row.
            _ = _provider.SetCell("main.Produits vendus agricole.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(f => f.Libelle)));
            _ = _provider.SetCell("main.Produits vendus agricole.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Courant)));
            _ = _provider.SetCell("main.Produits vendus agricole.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Precedent)));

            #endregion

            #region Entreprise

            // Business products sold come from the CoutProduitsVendusEntreprise section, with
            // direct labour handled as a special case.
            ItemsMapper<ILigne, TroisColonnesFormulas> coutProduitsVendusEntrepriseMapper = GetCoutProduitsVendusEntrepriseMapper();

            _ = _provider.SetRow("main.Produits vendus entreprise", new Items<TroisColonnesFormulas>
            {
                Method = coutProduitsVendusEntrepriseMapper.GetItems,
                Register = h => Chiffrier.Handler(CoutProduitsVendusEntreprise).LignesChanged += h,
                Unregister = h => Chiffrier.Handler(CoutProduitsVendusEntreprise).LignesChanged -= h,
            });

            // Per-item label and amounts for the business products-sold row.
            _ = _provider.SetCell("main.Produits vendus entreprise.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(f => f.Libelle)));
            _ = _provider.SetCell("main.Produits vendus entreprise.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Courant)));
            _ = _provider.SetCell("main.Produits vendus entreprise.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Precedent)));

            #endregion

            #region Total

            // Handles on the two products-sold repeating rows. They feed the products-sold total,
            // which in turn feeds the work-in-progress subtotal.
            ICell coutProduitsVendusAgricoleCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Produits vendus agricole", "Courant");
            ICell coutProduitsVendusAgricolePrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Produits vendus agricole", "Precedent");

            ICell coutProduitsVendusEntrepriseCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Produits vendus entreprise", "Courant");
            ICell coutProduitsVendusEntreprisePrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Produits vendus entreprise", "Precedent");


            // The total of products sold is the item sum of the agricultural row plus that of the
            // business row. For example, 3,000 and 2,000 give 5,000.
            _ = _provider.SetCell("main.Total produits vendus.Courant",
                                    new Value<Montant>
                                    { Method = 
                                        () => coutProduitsVendusAgricoleCourant.GetValue<Montant>((m1, m2) => m1 + m2) + coutProduitsVendusEntrepriseCourant.GetValue<Montant>((m1, m2) => m1 + m2), Register = 
                                        h =>
                                        {
                                            coutProduitsVendusAgricoleCourant.ValueChanged += h;
                                            coutProduitsVendusEntrepriseCourant.ValueChanged += h;
                                        }, Unregister = 
                                        h =>
                                        {
                                            coutProduitsVendusAgricoleCourant.ValueChanged -= h;
                                            coutProduitsVendusEntrepriseCourant.ValueChanged -= h;
                                        }
                                    }
                          );

            // Same sum as the current total, over the comparative column.
            _ = _provider.SetCell("main.Total produits vendus.Precedent",
                                    new Value<Montant>
                                    { Method = 
                                        () => coutProduitsVendusAgricolePrecedent.GetValue<Montant>((m1, m2) => m1 + m2) + coutProduitsVendusEntreprisePrecedent.GetValue<Montant>((m1, m2) => m1 + m2), Register = 
                                        h =>
                                        {
                                            coutProduitsVendusAgricolePrecedent.ValueChanged += h;
                                            coutProduitsVendusEntreprisePrecedent.ValueChanged += h;
                                        }, Unregister = 
                                        h =>
                                        {
                                            coutProduitsVendusAgricolePrecedent.ValueChanged -= h;
                                            coutProduitsVendusEntreprisePrecedent.ValueChanged -= h;
                                        }
                                    }
                          );

            // Handles on the products-sold totals set just above. The merchandise totals and the
            // work-in-progress subtotal read or listen to them.
            ICell totalProduitsVendusCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Total produits vendus", "Courant");
            ICell totalProduitsVendusPrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Total produits vendus", "Precedent");

            #endregion

            #endregion

            #region Marchandises vendus

            // Unlike the other section titles, this one does not check NatureActivites; it always
            // comes from the chiffrier section label of TitreCoutMarchandisesVendues.
            _ = _provider.SetCell("main.Titre cout marchandises vendues.Libelle", new Value<string>(Chiffrier.LibelleSectionFormula(TitreCoutMarchandisesVendues)));

            #region Agricole

            // Reuses the agricultural cost mapper with the flag negated, so this row shows the
            // CoutProduitsVendusAgricole lines only when TransformationFabrication is false.
            ItemsMapper<ILigne, TroisColonnesFormulas> coutMarchandisesVenduesAgricoleMapper = GetCoutProduitsVendusAgricoleMapper(() => !Entreprise.TransformationFabrication);

            // Listens to the same two sources as the agricultural products-sold row, so both rows
            // refresh together when the flag flips.
            _ = _provider.SetRow("main.Marchandises vendues agricole", new Items<TroisColonnesFormulas>
            {
                Method = coutMarchandisesVenduesAgricoleMapper.GetItems,
                Register = h => { Chiffrier.Handler(CoutProduitsVendusAgricole).LignesChanged += h; Entreprise.TransformationFabricationChanged += h; },
                Unregister = h => { Chiffrier.Handler(CoutProduitsVendusAgricole).LignesChanged -= h; Entreprise.TransformationFabricationChanged -= h; },
            });

            // Per-item label and amounts for the agricultural merchandise row.
            _ = _provider.SetCell("main.Marchandises vendues agricole.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(f => f.Libelle)));
            _ = _provider.SetCell("main.Marchandises vendues agricole.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Courant)));
            _ = _provider.SetCell("main.Marchandises vendues agricole.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Precedent)));

            #endregion

            #region Entreprise

            // The business merchandise row takes the CoutMarchandisesVenduesEntreprise lines, with
            // closing stock as a special case.
            ItemsMapper<ILigne, TroisColonnesFormulas> coutMarchandisesVenduesEntrepriseMapper = GetCoutMarchandisesVenduesEntrepriseMapper();

            // Also refreshes on the company's CoutMarchandisesVenduesChanged event, not only on
            // chiffrier line changes.
            _ = _provider.SetRow("main.Marchandises vendues entreprise", new Items<TroisColonnesFormulas>
            {
                Method = coutMarchandisesVenduesEntrepriseMapper.GetItems,
                Register = h => { Chiffrier.Handler(CoutMarchandisesVenduesEntreprise).LignesChanged += h; Entreprise.CoutMarchandisesVenduesChanged += h; },
                Unregister = h => { Chiffrier.Handler(CoutMarchandisesVenduesEntreprise).LignesChanged -= h; Entreprise.CoutMarchandisesVenduesChanged -= h; },
            });

            // Per-item label and amounts for the business merchandise row.
            _ = _provider.SetCell("main.Marchandises vendues entreprise.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(f => f.Libelle)));
            _ = _provider.SetCell("main.Marchandises vendues entreprise.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Courant)));
            _ = _provider.SetCell("main.Marchandises vendues entreprise.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Precedent)));

            #endregion

            #region Total

            // Handles on the two merchandise repeating rows, read by the merchandise totals below.
            ICell coutMarchandisesVenduesAgricoleCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Marchandises vendues agricole", "Courant");
            ICell coutMarchandisesVenduesAgricolePrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Marchandises vendues agricole", "Precedent");

            ICell coutMarchandisesVenduesEntrepriseCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Marchandises vendues entreprise", "Courant");
            ICell coutMarchandisesVenduesEntreprisePrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Marchandises vendues entreprise", "Precedent");


            // The merchandise total is the agricultural item sum plus the business item sum. For
            // example, 1,200 and 1,800 give 3,000.
            _ = _provider.SetCell("main.Total marchandises vendues.Courant",
                                    new Value<Montant>
                                    { Method = 
                                        () => coutMarchandisesVenduesAgricoleCourant.GetValue<Montant>((m1, m2) => m1 + m2) + coutMarchandisesVenduesEntrepriseCourant.GetValue<Montant>((m1, m2) => m1 + m2), Register = 
                                        h =>
                                        {
                                            coutMarchandisesVenduesAgricoleCourant.ValueChanged += h;
                                            coutMarchandisesVenduesEntrepriseCourant.ValueChanged += h;
                                            totalProduitsVendusCourant.ValueChanged += h;
                                        }, Unregister = 
                                        h =>
                                        {
                                            coutMarchandisesVenduesAgricoleCourant.ValueChanged -= h;
                                            coutMarchandisesVenduesEntrepriseCourant.ValueChanged -= h;
                                            totalProduitsVendusCourant.ValueChanged -= h;
                                        }
                                    }
                          );

            // Same sum as the current total, over the comparative column.
            _ = _provider.SetCell("main.Total marchandises vendues.Precedent",
                                    new Value<Montant>
                                    { Method = 
                                        () => coutMarchandisesVenduesAgricolePrecedent.GetValue<Montant>((m1, m2) => m1 + m2) + coutMarchandisesVenduesEntreprisePrecedent.GetValue<Montant>((m1, m2) => m1 + m2), Register = 
                                        h =>
                                        {
                                            coutMarchandisesVenduesAgricolePrecedent.ValueChanged += h;
                                            coutMarchandisesVenduesEntreprisePrecedent.ValueChanged += h;
                                            totalProduitsVendusPrecedent.ValueChanged += h;
                                        }, Unregister = 
                                        h =>
                                        {
                                            coutMarchandisesVenduesAgricolePrecedent.ValueChanged -= h;
                                            coutMarchandisesVenduesEntreprisePrecedent.ValueChanged -= h;
                                            totalProduitsVendusPrecedent.ValueChanged -= h;
                                        }
                                    }
                          );

            // Handles on the merchandise totals, consumed by the work-in-progress subtotal.
            ICell totalMarchandisesVenduesCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Total marchandises vendues", "Courant");
            ICell totalMarchandisesVenduesPrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Total marchandises vendues", "Precedent");

            #endregion

            #endregion

            #region Frais généraux de fabrication

            // Titre

            _ = _provider.SetCell("main.Titre frais generaux de fabrication.Libelle", new Value<string>(() => Entreprise.NatureActivites == NatureActivites.Global ? "Frais généraux de fabrication" : Chiffrier.LibelleSection(FraisGenerauxFabrication)));

            #region Fab

            // Overhead items are the raw sub-lines of every line in the section, flattened with
            // SelectMany. Unlike the mapped rows, there are no special cases and no
            // TroisColonnesFormulas wrapper. The label and amount cells apply
            // Chiffrier.LibelleFormula, CourantFormula and ComparatifFormula to each sub-line, and
            // the comparative formula fills the Precedent column.
            _ = _provider.SetRow("main.Frais generaux de fabrication",
                                   new Items<ISousLigne>()
                                   {
                                       Method = () => Chiffrier.GetLignes(FraisGenerauxFabrication).SelectMany(l => l.SousLignes),
                                       Register = h => Chiffrier.Handler(FraisGenerauxFabrication).LignesChanged += h,
                                       Unregister = h => Chiffrier.Handler(FraisGenerauxFabrication).LignesChanged -= h,
                                   }
                   )
                   .SetCell("main.Frais generaux de fabrication.Libelle", new ValueApplicator<string, ISousLigne>(Chiffrier.LibelleFormula))
                   .SetCell("main.Frais generaux de fabrication.Courant", new ValueApplicator<Montant, ISousLigne>(Chiffrier.CourantFormula))
                   .SetCell("main.Frais generaux de fabrication.Precedent", new ValueApplicator<Montant, ISousLigne>(Chiffrier.ComparatifFormula));

            #endregion

            #region Total

            // Handles on the overhead repeating row, summed into the overhead total.
            ICell fraisGenerauxFabricationCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Frais generaux de fabrication", "Courant");
            ICell fraisGenerauxFabricationPrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Frais generaux de fabrication", "Precedent");

            // The overhead total is the sum of every overhead sub-line in the current column. For
            // example, sub-lines of 200 and 300 give 500.
            _ = _provider.SetCell("main.Total frais generaux de fabrication.Courant",
                                    new Value<Montant>
                                    { Method = 
                                        () => fraisGenerauxFabricationCourant.GetValue<Montant>((m1, m2) => m1 + m2), Register = 
                                        h => fraisGenerauxFabricationCourant.ValueChanged += h, Unregister = 
                                        h => fraisGenerauxFabricationCourant.ValueChanged -= h
                                    }
                          );

            // Same sum as the current total, over the comparative column.
            _ = _provider.SetCell("main.Total frais generaux de fabrication.Precedent",
                                    new Value<Montant>
                                    { Method = 
                                        () => fraisGenerauxFabricationPrecedent.GetValue<Montant>((m1, m2) => m1 + m2), Register = 
                                        h => fraisGenerauxFabricationPrecedent.ValueChanged += h, Unregister = 
                                        h => fraisGenerauxFabricationPrecedent.ValueChanged -= h
                                    }
                          );

            // Handles on the overhead totals, read by the work-in-progress subtotal.
            ICell totalFraisGenerauxFabricationCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Total frais generaux de fabrication", "Courant");
            ICell totalFraisGenerauxFabricationPrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Total frais generaux de fabrication", "Precedent");

            #endregion

            #endregion

            #region Cout de fabrication

            #region Produits en cours debut

            // Single-code rows read label and amounts directly from the chiffrier for their
            // selector, without any item mapping.
            _ = _provider.SetCell("main.Produits en cours debut.Libelle", new Value<string>(Chiffrier.LibelleFormula(ProduitsEnCoursDebut)));
            _ = _provider.SetCell("main.Produits en cours debut.Courant", new Value<Montant>(Chiffrier.CourantFormula(ProduitsEnCoursDebut)));
            _ = _provider.SetCell("main.Produits en cours debut.Precedent", new Value<Montant>(Chiffrier.ComparatifFormula(ProduitsEnCoursDebut)));

            // These cells are single-valued, so GetValue without an aggregator is used when they
            // are read.
            ICell produitsEnCoursDebutCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Produits en cours debut", "Courant");
            ICell produitsEnCoursDebutPrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Produits en cours debut", "Precedent");

            // The first link of the manufacturing chain adds opening work in progress to the
            // merchandise, products-sold and overhead totals. For example, 1,000 + 3,000 + 5,000 +
            // 500 = 9,500. It re-evaluates when any of the four inputs changes.
            _ = _provider.SetCell("main.Soustotal produits en cours debut.Courant",
                                             new Value<Montant>
                                             { Method = 
                                                 () => produitsEnCoursDebutCourant.GetValue<Montant>() + totalMarchandisesVenduesCourant.GetValue<Montant>() + totalProduitsVendusCourant.GetValue<Montant>() + totalFraisGenerauxFabricationCourant.GetValue<Montant>(), Register = 
                                                 h =>
                                                 {
                                                     produitsEnCoursDebutCourant.ValueChanged += h;
                                                     totalMarchandisesVenduesCourant.ValueChanged += h;
                                                     totalProduitsVendusCourant.ValueChanged += h;
                                                     totalFraisGenerauxFabricationCourant.ValueChanged += h;
                                                 }, Unregister = 
                                                 h =>
                                                 {
                                                     produitsEnCoursDebutCourant.ValueChanged -= h;
                                                     totalMarchandisesVenduesCourant.ValueChanged -= h;
                                                     totalProduitsVendusCourant.ValueChanged -= h;
                                                     totalFraisGenerauxFabricationCourant.ValueChanged -= h;
                                                 }
                                             }
                                 );

            // Same four-way sum over the previous-period cells.
            _ = _provider.SetCell("main.Soustotal produits en cours debut.Precedent",
                                              new Value<Montant>
                                              { Method = 
                                                  () => produitsEnCoursDebutPrecedent.GetValue<Montant>() + totalMarchandisesVenduesPrecedent.GetValue<Montant>() + totalProduitsVendusPrecedent.GetValue<Montant>() + totalFraisGenerauxFabricationPrecedent.GetValue<Montant>(), Register = 
                                                  h =>
                                                  {
                                                      produitsEnCoursDebutPrecedent.ValueChanged += h;
                                                      totalMarchandisesVenduesPrecedent.ValueChanged += h;
                                                      totalProduitsVendusPrecedent.ValueChanged += h;
                                                      totalFraisGenerauxFabricationPrecedent.ValueChanged += h;
                                                  }, Unregister = 
                                                  h =>
                                                  {
                                                      produitsEnCoursDebutPrecedent.ValueChanged -= h;
                                                      totalMarchandisesVenduesPrecedent.ValueChanged -= h;
                                                      totalProduitsVendusPrecedent.ValueChanged -= h;
                                                      totalFraisGenerauxFabricationPrecedent.ValueChanged -= h;
                                                  }
                                              }
                                  );

            #endregion

            #region Produits en cours fin

            // The closing work-in-progress row, read directly from its chiffrier code.
            _ = _provider.SetCell("main.Produits en cours fin.Libelle", new Value<string>(Chiffrier.LibelleFormula(ProduitsEnCoursFin)));
            _ = _provider.SetCell("main.Produits en cours fin.Courant", new Value<Montant>(Chiffrier.CourantFormula(ProduitsEnCoursFin)));
            _ = _provider.SetCell("main.Produits en cours fin.Precedent", new Value<Montant>(Chiffrier.ComparatifFormula(ProduitsEnCoursFin)));

            ICell produitsEnCoursFinCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Produits en cours fin", "Courant");
            ICell produitsEnCoursFinPrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Produits en cours fin", "Precedent");

            // Handles on the subtotal computed above, one for each period.
            ICell sousTotalProduitsEnCoursDebutCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Soustotal produits en cours debut", "Courant");
            ICell sousTotalProduitsEnCoursDebutPrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Soustotal produits en cours debut", "Precedent");

            // The manufacturing cost adds the closing work-in-progress amount to the opening
            // subtotal. It is added as it comes from the chiffrier, so only a negative value
            // lowers the cost. For example, 9,500 + (-800) = 8,700.
            _ = _provider.SetCell("main.Cout de fabrication.Courant",
                                    new Value<Montant>
                                    { Method = 
                                        () => produitsEnCoursFinCourant.GetValue<Montant>() + sousTotalProduitsEnCoursDebutCourant.GetValue<Montant>(), Register = 
                                        h =>
                                        {
                                            produitsEnCoursFinCourant.ValueChanged += h;
                                            sousTotalProduitsEnCoursDebutCourant.ValueChanged += h;
                                        }, Unregister = 
                                        h =>
                                        {
                                            produitsEnCoursFinCourant.ValueChanged -= h;
                                            sousTotalProduitsEnCoursDebutCourant.ValueChanged -= h;
                                        }
                                    }
                          );

            // Same sum over the previous-period cells.
            _ = _provider.SetCell("main.Cout de fabrication.Precedent",
                                     new Value<Montant>
                                     { Method = 
                                         () => produitsEnCoursFinPrecedent.GetValue<Montant>() + sousTotalProduitsEnCoursDebutPrecedent.GetValue<Montant>(), Register = 
                                         h =>
                                         {
                                             produitsEnCoursFinPrecedent.ValueChanged += h;
                                             sousTotalProduitsEnCoursDebutPrecedent.ValueChanged += h;
                                         }, Unregister = 
                                         h =>
                                         {
                                             produitsEnCoursFinPrecedent.ValueChanged -= h;
                                             sousTotalProduitsEnCoursDebutPrecedent.ValueChanged -= h;
                                         }
                                     }
            );

            #endregion

            #region Produits finis debut

            // The opening finished-goods row, read directly from its chiffrier code.
            _ = _provider.SetCell("main.Produits finis debut.Libelle", new Value<string>(Chiffrier.LibelleFormula(ProduitsFinisDebut)));
            _ = _provider.SetCell("main.Produits finis debut.Courant", new Value<Montant>(Chiffrier.CourantFormula(ProduitsFinisDebut)));
            _ = _provider.SetCell("main.Produits finis debut.Precedent", new Value<Montant>(Chiffrier.ComparatifFormula(ProduitsFinisDebut)));

            // The opening finished-goods handles and the manufacturing cost handles feed the next
            // subtotal.
            ICell produitsFinisDebutCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Produits finis debut", "Courant");
            ICell produitsFinisDebutPrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Produits finis debut", "Precedent");

            ICell coutFabricationCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Cout de fabrication", "Courant");
            ICell coutFabricationPrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Cout de fabrication", "Precedent");

            // The finished-goods subtotal adds opening finished goods to the manufacturing cost.
            // For example, 600 + 8,700 = 9,300.
            _ = _provider.SetCell("main.Soustotal produits finis debut.Courant",
                                    new Value<Montant>
                                    { Method = 
                                        () => produitsFinisDebutCourant.GetValue<Montant>() + coutFabricationCourant.GetValue<Montant>(), Register = 
                                        h =>
                                        {
                                            produitsFinisDebutCourant.ValueChanged += h;
                                            coutFabricationCourant.ValueChanged += h;
                                        }, Unregister = 
                                        h =>
                                        {
                                            produitsFinisDebutCourant.ValueChanged -= h;
                                            coutFabricationCourant.ValueChanged -= h;
                                        }
                                    }
                          );

            // Same sum over the previous-period cells.
            _ = _provider.SetCell("main.Soustotal produits finis debut.Precedent",
                                     new Value<Montant>
                                     { Method = 
                                         () => produitsFinisDebutPrecedent.GetValue<Montant>() + coutFabricationPrecedent.GetValue<Montant>(), Register = 
                                         h =>
                                         {
                                             produitsFinisDebutPrecedent.ValueChanged += h;
                                             coutFabricationPrecedent.ValueChanged += h;
                                         }, Unregister = 
                                         h =>
                                         {
                                             produitsFinisDebutPrecedent.ValueChanged -= h;
                                             coutFabricationPrecedent.ValueChanged -= h;
                                         }
                                     }
            );

            #endregion

            #region Produits finis fin

            // The closing finished-goods row, read directly from its chiffrier code.
            _ = _provider.SetCell("main.Produits finis fin.Libelle", new Value<string>(Chiffrier.LibelleFormula(ProduitsFinisFin)));
            _ = _provider.SetCell("main.Produits finis fin.Courant", new Value<Montant>(Chiffrier.CourantFormula(ProduitsFinisFin)));
            _ = _provider.SetCell("main.Produits finis fin.Precedent", new Value<Montant>(Chiffrier.ComparatifFormula(ProduitsFinisFin)));

            ICell produitsFinisFinCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Produits finis fin", "Courant");
            ICell produitsFinisFinPrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Produits finis fin", "Precedent");

            // Handles on the finished-goods subtotal, the last input of the grand total.
            ICell sousTotalProduitsFinisDebutCourant = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Soustotal produits finis debut", "Courant");
            ICell sousTotalProduitsFinisDebutPrecedent = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Soustotal produits finis debut", "Precedent");

            // The grand total adds closing finished goods to the finished-goods subtotal. For
            // example, 9,300 + (-400) = 8,900. The activation rule and TotalVisible both read this
            // cell.
            _ = _provider.SetCell("main.Grand total.Courant",
                                    new Value<Montant>
                                    { Method = 
                                        () => produitsFinisFinCourant.GetValue<Montant>() + sousTotalProduitsFinisDebutCourant.GetValue<Montant>(), Register = 
                                        h =>
                                        {
                                            produitsFinisFinCourant.ValueChanged += h;
                                            sousTotalProduitsFinisDebutCourant.ValueChanged += h;
                                        }, Unregister = 
                                        h =>
                                        {
                                            produitsFinisFinCourant.ValueChanged -= h;
                                            sousTotalProduitsFinisDebutCourant.ValueChanged -= h;
                                        }
                                    }
                          );

            // Same sum over the previous-period cells.
            _ = _provider.SetCell("main.Grand total.Precedent",
                                     new Value<Montant>
                                     { Method = 
                                         () => produitsFinisFinPrecedent.GetValue<Montant>() + sousTotalProduitsFinisDebutPrecedent.GetValue<Montant>(), Register = 
                                         h =>
                                         {
                                             produitsFinisFinPrecedent.ValueChanged += h;
                                             sousTotalProduitsFinisDebutPrecedent.ValueChanged += h;
                                         }, Unregister = 
                                         h =>
                                         {
                                             produitsFinisFinPrecedent.ValueChanged -= h;
                                             sousTotalProduitsFinisDebutPrecedent.ValueChanged -= h;
                                         }
                                     }
            );

            #endregion

            #endregion

            #region Visibility

            // Row handles used by the section title rules below; GetTitreAnnexe fetches the same
            // rows separately.
            IRow ICA = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Chiffre d'affaire agricole");
            IRow ICE = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Chiffre d'affaire entreprise");
            IRow IPA = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Produits vendus agricole");
            IRow IPE = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Produits vendus entreprise");
            IRow IMA = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Marchandises vendues agricole");
            IRow IME = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Marchandises vendues entreprise");
            IRow IFF = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Frais generaux de fabrication");

            // A section title is shown only when one of its own rows is visible and at least one
            // other section is visible. The revenue title also requires the print-revenue option.
            // The cost titles accept the option being off as a substitute for another visible
            // section. For example, with the option on and only the business products row visible,
            // the products title is hidden. With the option off, it is shown.
            _ = _provider.SetRow("main.Titre chiffre d'affaires", new Visibility
                                    (
                                        new AppliedVisibilityFormula
                                        (
                                            r => (ICA.IsVisible(VisibleState.Visible) || ICE.IsVisible(VisibleState.Visible)) &&
                                                     (IPA.IsVisible(VisibleState.Visible) || IPE.IsVisible(VisibleState.Visible) || IMA.IsVisible(VisibleState.Visible) || IME.IsVisible(VisibleState.Visible) || IFF.IsVisible(VisibleState.Visible)) &&
                                                     Entreprise.ImprimerChiffreAffaireDansAnnexeChiffreAffaire ? VisibleState.Visible : VisibleState.Hidden
                                        )
                                    )
                        )
                         .SetRow("main.Titre cout produits vendus", new Visibility
                                    (
                                         new AppliedVisibilityFormula
                                         (
                                             r => (IPA.IsVisible(VisibleState.Visible) || IPE.IsVisible(VisibleState.Visible)) &&
                                                      (ICA.IsVisible(VisibleState.Visible) || ICE.IsVisible(VisibleState.Visible) || IMA.IsVisible(VisibleState.Visible) || IME.IsVisible(VisibleState.Visible) || IFF.IsVisible(VisibleState.Visible) || !Entreprise.ImprimerChiffreAffaireDansAnnexeChiffreAffaire) ? VisibleState.Visible : VisibleState.Hidden
                                         )
                                     )
                         )
                         .SetRow("main.Titre cout marchandises vendues", new Visibility
                                    (
                                        new AppliedVisibilityFormula
                                        (
                                            r => (IMA.IsVisible(VisibleState.Visible) || IME.IsVisible(VisibleState.Visible)) &&
                                                     (ICA.IsVisible(VisibleState.Visible) || ICE.IsVisible(VisibleState.Visible) || IPA.IsVisible(VisibleState.Visible) || IPE.IsVisible(VisibleState.Visible) || IFF.IsVisible(VisibleState.Visible) || !Entreprise.ImprimerChiffreAffaireDansAnnexeChiffreAffaire) ? VisibleState.Visible : VisibleState.Hidden
                                        )
                                    )
                         )
                         .SetRow("main.Titre frais generaux de fabrication", new Visibility
                                    (
                                        new AppliedVisibilityFormula
                                        (
                                            r => IFF.IsVisible(VisibleState.Visible) &&
                                                     (ICA.IsVisible(VisibleState.Visible) || ICE.IsVisible(VisibleState.Visible) || IPA.IsVisible(VisibleState.Visible) || IPE.IsVisible(VisibleState.Visible) || IMA.IsVisible(VisibleState.Visible) || IME.IsVisible(VisibleState.Visible) || !Entreprise.ImprimerChiffreAffaireDansAnnexeChiffreAffaire) ? VisibleState.Visible : VisibleState.Hidden
                                        )
                                    )
                        );

            #region Cout de fabrication

            // Each manufacturing subtotal row gets its visibility from Visibility.Visible applied
            // to the amount row that opens its step, not to its own total.
            IRow produitsEnCoursDebut = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Produits en cours debut");
            _ = _provider.SetRow("main.Soustotal produits en cours debut", new Visibility(Visibility.Visible(VisibleState.Visible, produitsEnCoursDebut)));

            IRow produitsEnCoursFin = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Produits en cours fin");
            _ = _provider.SetRow("main.Cout de fabrication", new Visibility(Visibility.Visible(VisibleState.Visible, produitsEnCoursFin)));

            IRow produitsFinisDebut = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Produits finis debut");
            _ = _provider.SetRow("main.Soustotal produits finis debut", new Visibility(Visibility.Visible(VisibleState.Visible, produitsFinisDebut)));

            #endregion

            // Each total row uses TotalVisible with the detail rows it sums. Overheads pass a
            // single row.
            _ = _provider.SetRow("main.Total chiffre d'affaire", new Visibility(TotalVisible("Chiffre d'affaire agricole", "Chiffre d'affaire entreprise")));

            _ = _provider.SetRow("main.Total produits vendus", new Visibility(TotalVisible("Produits vendus agricole", "Produits vendus entreprise")));

            _ = _provider.SetRow("main.Total marchandises vendues", new Visibility(TotalVisible("Marchandises vendues agricole", "Marchandises vendues entreprise")));

            _ = _provider.SetRow("main.Total frais generaux de fabrication", new Visibility(TotalVisible("Frais generaux de fabrication")));

            #endregion

            #endregion

            #endregion
        }

        /// <summary>
        /// Builds a visibility rule for a total row. The rule hides the total when
        /// Visibility.Visible over the given detail rows yields Hidden, or when the total would
        /// only repeat the Grand total. The Grand total and detail rows are fetched once here, and
        /// the returned lambda captures them.
        /// </summary>
        private static AppliedVisibilityFormula TotalVisible(params string[] _RowIDs)
        {
            IRow total = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Grand total");
            List<IRow> liste = new List<IRow>();
            foreach (string rowid in _RowIDs)
            {
                liste.Add(Etat.GetRow(EtatTypes.ChiffreAffaire, "main", rowid));
            }

            IRow[] array = liste.ToArray();

            return new AppliedVisibilityFormula
            (
                row =>
                {
                    // This first check uses the detail rows captured in array. A Hidden result
                    // ends evaluation before any amount is read.
                    VisibleState state = Visibility.Visible(VisibleState.Visible, 2, array)(row);
                    if (state == VisibleState.Hidden)
                    {
                        return VisibleState.Hidden;
                    }

                    // The row's own Courant and Precedent cells are compared with those of the
                    // Grand total row.
                    Montant totalCourant = total.GetCell("Courant").GetValue<Montant>();
                    Montant totalPrecedent = total.GetCell("Precedent").GetValue<Montant>();
                    Montant montantCourant = row.GetCell("Courant").GetValue<Montant>();
                    Montant montantPrecedent = row.GetCell("Precedent").GetValue<Montant>();
                    // With a single fiscal year, only the current column matters. The total shows
                    // when it is nonzero and differs from the grand total. For example, 5,000
                    // against a grand total of 8,900 is visible, while 8,900 against 8,900 is
                    // hidden as a duplicate.
                    if (Entreprise.Periodes.AnneeFiscaleUnique)
                    {
                        if (montantCourant != Montant.Zero)
                        {
                            return montantCourant != totalCourant ? VisibleState.Visible : VisibleState.Hidden;
                        }

                        return VisibleState.Hidden;
                    }
                    else
                    {
                        // With several periods, the total shows when either column is nonzero and
                        // either column differs from the grand total. For example, current 400
                        // equal to 400 but previous 300 against 350 is visible. A zero total in
                        // both columns is always hidden.
                        if (montantCourant != Montant.Zero || montantPrecedent != Montant.Zero)
                        {
                            return (montantCourant != totalCourant || montantPrecedent != totalPrecedent) ? VisibleState.Visible : VisibleState.Hidden;
                        }

                        return VisibleState.Hidden;
                    }
                }
            );
        }

        /// <summary>
        /// The agricultural revenue lines are first reordered by MoveAfter, using the
        /// IndemniteProduction and IndemnitePcc match tests. By default, each sub-line becomes an
        /// item keyed by its NoLigneUnique, with chiffrier label, current and comparative formulas.
        /// Each AddSpecialCase pairs a match test with a prebuilt item keyed by a fixed id, whose
        /// amounts cover the whole code group. Some special items carry fixed French labels instead
        /// of chiffrier text.
        /// </summary>
        private static ItemsMapper<ILigne, TroisColonnesFormulas> GetChiffreAffaireAgricoleMapper()
        {
            return new ItemsMapper<ILigne, TroisColonnesFormulas>(new ItemsSorter<ILigne>(Chiffrier.GetLignesFormula(ChiffreAffaireAgricole)).MoveAfter(Chiffrier.IsMatchFormula(IndemniteProduction), Chiffrier.IsMatchFormula(IndemnitePcc)).GetItems, l => l.SousLignes.Select(sl => new TroisColonnesFormulas(sl.NoLigneUnique) { Libelle = Chiffrier.LibelleFormula(sl), Courant = Chiffrier.CourantFormula(sl), Precedent = Chiffrier.ComparatifFormula(sl) }))
                         .AddSpecialCase(Chiffrier.IsMatchFormula(SEMENCES_ET_PLANTS), new TroisColonnesFormulas("SEMENCES_ET_PLANTS") { Libelle = new AppliedValueFormula<string>(() => "Semences et plants"), Courant = Chiffrier.CourantFormula(SEMENCES_ET_PLANTS), Precedent = Chiffrier.ComparatifFormula(SEMENCES_ET_PLANTS) })
                         .AddSpecialCase(Chiffrier.IsMatchFormula(ACHAT_ANIMAUX), new TroisColonnesFormulas("ACHAT_ANIMAUX") { Libelle = Chiffrier.LibelleFormula(ACHAT_ANIMAUX), Courant = Chiffrier.CourantFormula(ACHAT_ANIMAUX), Precedent = Chiffrier.ComparatifFormula(ACHAT_ANIMAUX) })
                         .AddSpecialCase(Chiffrier.IsMatchFormula(SOJA), new TroisColonnesFormulas("SOJA") { Libelle = new AppliedValueFormula<string>(() => "Soja"), Courant = Chiffrier.CourantFormula(SOJA), Precedent = Chiffrier.ComparatifFormula(SOJA) })
                         .AddSpecialCase(Chiffrier.IsMatchFormula(AssuranceStabilisationAnimaux), new TroisColonnesFormulas("ASSURANCE_STABILISATION") { Libelle = Chiffrier.LibelleSectionFormula(AssuranceStabilisationAnimaux), Courant = Chiffrier.CourantFormula(AssuranceStabilisationAnimaux), Precedent = Chiffrier.ComparatifFormula(AssuranceStabilisationAnimaux) })
                         .AddSpecialCase(Chiffrier.IsMatchFormula(POMMES), new TroisColonnesFormulas("POMMES") { Libelle = new AppliedValueFormula<string>(() => "Pommes"), Courant = Chiffrier.CourantFormula(POMMES), Precedent = Chiffrier.ComparatifFormula(POMMES) })
                         .AddSpecialCase(Chiffrier.IsMatchFormula(Fraises), new TroisColonnesFormulas("FRAISES") { Libelle = Chiffrier.LibelleFormula(Fraises), Courant = Chiffrier.CourantFormula(Fraises), Precedent = Chiffrier.ComparatifFormula(Fraises) })
                         .AddSpecialCase(Chiffrier.IsMatchFormula(VariationAnimauxReproducteurs), new TroisColonnesFormulas("VARIATION_ANIMAUX_REPRODUCTEURS") { Libelle = Chiffrier.LibelleFormula(VariationAnimauxReproducteurs), Courant = Chiffrier.CourantFormula(VariationAnimauxReproducteurs), Precedent = Chiffrier.ComparatifFormula(VariationAnimauxReproducteurs) })
                         .AddSpecialCase(Chiffrier.IsMatchFormula(POUSSIN_VENTES), new TroisColonnesFormulas("POUSSIN_VENTES") { Libelle = new AppliedValueFormula<string>(() => "Poussins"), Courant = Chiffrier.CourantFormula(POUSSIN_VENTES), Precedent = Chiffrier.ComparatifFormula(POUSSIN_VENTES) })
                         .AddSpecialCase(Chiffrier.IsMatchFormula(POUSSIN_CHARGES), new TroisColonnesFormulas("POUSSIN_CHARGES") { Libelle = new AppliedValueFormula<string>(() => "Poussins"), Courant = Chiffrier.CourantFormula(POUSSIN_CHARGES), Precedent = Chiffrier.ComparatifFormula(POUSSIN_CHARGES) })
                         .AddSpecialCase(Chiffrier.IsMatchFormula(Autres_fruits), new TroisColonnesFormulas("Autres_fruits") { Libelle = new AppliedValueFormula<string>(() => "Autres fruits"), Courant = Chiffrier.CourantFormula(Autres_fruits), Precedent = Chiffrier.ComparatifFormula(Autres_fruits) })
                         .AddSpecialCase(Chiffrier.IsMatchFormula(SEMENCES_ANIMALES_FRAIS), new TroisColonnesFormulas("SEMENCES_ANIMALES_FRAIS") { Libelle = new AppliedValueFormula<string>(() => "Semences animales et embryons"), Courant = Chiffrier.CourantFormula(SEMENCES_ANIMALES_FRAIS), Precedent = Chiffrier.ComparatifFormula(SEMENCES_ANIMALES_FRAIS) })
                         .AddSpecialCase(Chiffrier.IsMatchFormula(SEMENCES_ANIMALES_VENTE), new TroisColonnesFormulas("SEMENCES_ANIMALES_VENTE") { Libelle = new AppliedValueFormula<string>(() => "Semences animales et embryons"), Courant = Chiffrier.CourantFormula(SEMENCES_ANIMALES_VENTE), Precedent = Chiffrier.ComparatifFormula(SEMENCES_ANIMALES_VENTE) });
        }

        /// <summary>
        /// The business revenue lines are not reordered. Sub-lines map one-to-one to items, and
        /// three special cases are registered: stock variation, seeds and plants, and animal
        /// purchases.
        /// </summary>
        private static ItemsMapper<ILigne, TroisColonnesFormulas> GetChiffreAffaireEntrepriseMapper()
        {
            return new ItemsMapper<ILigne, TroisColonnesFormulas>(Chiffrier.GetLignesFormula(ChiffreAffaireEntreprise), l => l.SousLignes.Select(sl => new TroisColonnesFormulas(sl.NoLigneUnique) { Libelle = Chiffrier.LibelleFormula(sl), Courant = Chiffrier.CourantFormula(sl), Precedent = Chiffrier.ComparatifFormula(sl) }))
                         .AddSpecialCase(Chiffrier.IsMatchFormula(VariationStocks), new TroisColonnesFormulas("VARIATION_STOCKS") { Libelle = new AppliedValueFormula<string>(() => "Variation des stocks"), Courant = Chiffrier.CourantFormula(VariationStocks), Precedent = Chiffrier.ComparatifFormula(VariationStocks) })
                         .AddSpecialCase(Chiffrier.IsMatchFormula(SEMENCES_ET_PLANTS), new TroisColonnesFormulas("SEMENCES_ET_PLANTS") { Libelle = new AppliedValueFormula<string>(() => "Semences et plants"), Courant = Chiffrier.CourantFormula(SEMENCES_ET_PLANTS), Precedent = Chiffrier.ComparatifFormula(SEMENCES_ET_PLANTS) })
                         .AddSpecialCase(Chiffrier.IsMatchFormula(ACHAT_ANIMAUX), new TroisColonnesFormulas("ACHAT_ANIMAUX") { Libelle = Chiffrier.LibelleFormula(ACHAT_ANIMAUX), Courant = Chiffrier.CourantFormula(ACHAT_ANIMAUX), Precedent = Chiffrier.ComparatifFormula(ACHAT_ANIMAUX) });
        }

        /// <summary>
        /// The predicate is invoked on every item request, not once. When it returns true, the
        /// source is an empty array and the row has no items; otherwise it is all
        /// CoutProduitsVendusAgricole lines. The caller's closure over Entreprise decides which of
        /// the two cost rows gets the lines.
        /// </summary>
        private static ItemsMapper<ILigne, TroisColonnesFormulas> GetCoutProduitsVendusAgricoleMapper(System.Func<bool> transformationFabrication)
        {
            return new ItemsMapper<ILigne, TroisColonnesFormulas>(() => transformationFabrication() ? new ILigne[] { } : Chiffrier.GetLignes(CoutProduitsVendusAgricole), i => i.SousLignes.Select(sl => new TroisColonnesFormulas(sl.NoLigneUnique) { Libelle = Chiffrier.LibelleFormula(sl), Courant = Chiffrier.CourantFormula(sl), Precedent = Chiffrier.ComparatifFormula(sl) }))
                         .AddSpecialCase(Chiffrier.IsMatchFormula(StocksFinAgricole), new TroisColonnesFormulas("STOCKS_FIN_AGRICOLE") { Libelle = Chiffrier.LibelleFormula(StocksFinAgricole), Courant = Chiffrier.CourantFormula(StocksFinAgricole), Precedent = Chiffrier.ComparatifFormula(StocksFinAgricole) })
                         .AddSpecialCase(Chiffrier.IsMatchFormula(SEMENCES_ET_PLANTS), new TroisColonnesFormulas("SEMENCES_ET_PLANTS") { Libelle = new AppliedValueFormula<string>(() => "Semences et plants"), Courant = Chiffrier.CourantFormula(SEMENCES_ET_PLANTS), Precedent = Chiffrier.ComparatifFormula(SEMENCES_ET_PLANTS) })
                         .AddSpecialCase(Chiffrier.IsMatchFormula(ACHAT_ANIMAUX), new TroisColonnesFormulas("ACHAT_ANIMAUX") { Libelle = Chiffrier.LibelleFormula(ACHAT_ANIMAUX), Courant = Chiffrier.CourantFormula(ACHAT_ANIMAUX), Precedent = Chiffrier.ComparatifFormula(ACHAT_ANIMAUX) });
        }

        /// <summary>
        /// Business products sold map sub-lines one-to-one to items, with direct labour as the
        /// single special case, labelled by LibelleSectionFormula.
        /// </summary>
        private static ItemsMapper<ILigne, TroisColonnesFormulas> GetCoutProduitsVendusEntrepriseMapper()
        {
            return new ItemsMapper<ILigne, TroisColonnesFormulas>(Chiffrier.GetLignesFormula(CoutProduitsVendusEntreprise), i => i.SousLignes.Select(sl => new TroisColonnesFormulas(sl.NoLigneUnique) { Libelle = Chiffrier.LibelleFormula(sl), Courant = Chiffrier.CourantFormula(sl), Precedent = Chiffrier.ComparatifFormula(sl) }))
                         .AddSpecialCase(Chiffrier.IsMatchFormula(FraisMainOeuvreDirecte), new TroisColonnesFormulas("FRAIS_MAIN_OEUVRE_DIRECTE") { Libelle = Chiffrier.LibelleSectionFormula(FraisMainOeuvreDirecte), Courant = Chiffrier.CourantFormula(FraisMainOeuvreDirecte), Precedent = Chiffrier.ComparatifFormula(FraisMainOeuvreDirecte) });
        }

        /// <summary>
        /// Business merchandise sold maps sub-lines one-to-one to items. Closing stock is the only
        /// special case.
        /// </summary>
        private static ItemsMapper<ILigne, TroisColonnesFormulas> GetCoutMarchandisesVenduesEntrepriseMapper()
        {
            // The special item's label is read from the single code "709500", while its amounts
            // cover the whole StocksFinEntreprise group.
            return new ItemsMapper<ILigne, TroisColonnesFormulas>(Chiffrier.GetLignesFormula(CoutMarchandisesVenduesEntreprise), i => i.SousLignes.Select(sl => new TroisColonnesFormulas(sl.NoLigneUnique) { Libelle = Chiffrier.LibelleFormula(sl), Courant = Chiffrier.CourantFormula(sl), Precedent = Chiffrier.ComparatifFormula(sl) }))
                         .AddSpecialCase(Chiffrier.IsMatchFormula(StocksFinEntreprise), new TroisColonnesFormulas("STOCKS_FIN_ENTREPRISE") { Libelle = Chiffrier.LibelleFormula("709500"), Courant = Chiffrier.CourantFormula(StocksFinEntreprise), Precedent = Chiffrier.ComparatifFormula(StocksFinEntreprise) });
        }

        /// <summary>
        /// Builds the annex title formula. The text starts with "Annexe", the order from Orders,
        /// and a dash, followed by the titles of every section with a visible row, joined in
        /// French. Row and title cell handles are fetched once here, and each evaluation reads
        /// their current visibility and text.
        /// </summary>
        private static AppliedValueFormula<string> GetTitreAnnexe()
        {
            IRow ICA = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Chiffre d'affaire agricole");
            IRow ICE = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Chiffre d'affaire entreprise");
            IRow IPA = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Produits vendus agricole");
            IRow IPE = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Produits vendus entreprise");
            IRow IMA = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Marchandises vendues agricole");
            IRow IME = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Marchandises vendues entreprise");
            IRow IFF = Etat.GetRow(EtatTypes.ChiffreAffaire, "main", "Frais generaux de fabrication");

            ICell titreChiffreAffaire = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Titre chiffre d'affaires", "Libelle");
            ICell titreCoutProduitsVendus = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Titre cout produits vendus", "Libelle");
            ICell titreCoutMarchandisesVendues = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Titre cout marchandises vendues", "Libelle");
            ICell titreFraisGenerauxFabrication = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Titre frais generaux de fabrication", "Libelle");

            return new AppliedValueFormula<string>
            (
                () =>
                {
                    // The dictionary is rebuilt on every evaluation and is only enumerated, never
                    // looked up by key. Each key groups the rows of one section with that
                    // section's title cell, and titles are appended in enumeration order.
                    Dictionary<IRow[], ICell> mapper = new Dictionary<IRow[], ICell>
                                                       {
                                                           { new[] { ICA, ICE }, titreChiffreAffaire },
                                                           { new[] { IPA, IPE }, titreCoutProduitsVendus },
                                                           { new[] { IMA, IME }, titreCoutMarchandisesVendues },
                                                           { new[] { IFF }, titreFraisGenerauxFabrication }
                                                       };

                    // Counts the sections with at least one visible row; the separator logic
                    // depends on this count. With no visible section, the result is only the
                    // prefix, ending in a dash and a space.
                    int totalLignesAvecCellule = mapper.Where(k => k.Key.Where(j => j.IsVisible(VisibleState.Visible)).Count() > 0).Count();
                    bool first = false;
                    int count = 0;
                    // For example, if the order is 3, the prefix is "Annexe 3 - ".
                    string titre = $"Annexe {Orders.GetAnnexeOrder(EtatTypes.ChiffreAffaire)} - ";
                    foreach (KeyValuePair<IRow[], ICell> kvp in mapper)
                    {
                        // A section counts as visible as soon as any one of its rows is visible.
                        bool visible = false;
                        foreach (IRow row in kvp.Key)
                        {
                            if (row.IsVisible(VisibleState.Visible))
                            {
                                visible = true;
                            }
                        }

                        if (visible)
                        {
                            // Only the first visible section's title keeps its case; the titles
                            // that follow are lowercased so they read as one sentence.
                            if (!first)
                            {
                                titre += kvp.Value.GetValue<string>();
                                first = true;
                            }
                            else
                            {
                                titre += kvp.Value.GetValue<string>().ToLower();
                            }

                            count++;

                            // The separators depend on how many visible sections have been
                            // appended so far. With three visible sections A, B and C, a comma
                            // follows A (1 < 2), " et " follows B (2 is not below 2, but 2 differs
                            // from 3), and nothing follows C, giving "A, b et c". With two
                            // sections only " et " is used. With one, no separator is added.
                            if (totalLignesAvecCellule >= 2 && count < totalLignesAvecCellule - 1)
                            {
                                titre += ", ";
                            }
                            else if (totalLignesAvecCellule > 1 && count != totalLignesAvecCellule)
                            {
                                titre += " et ";
                            }
                        }
                    }

                    return titre;
                }
            );
        }
    }
}
