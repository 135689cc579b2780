/*
 * Builds the sub-note on placements in shares of listed companies for the note on the impact of a
 * change of accounting framework, by registering computed cells on a formulas provider. A numbered
 * sequence item follows a checkbox cell, and its text feeds the sub-note title and the reference
 * numbers shown next to the matching balance sheet row and retained earnings reconciliation row.
 * The amount cells take final as initial plus variation. The variation is copied into the balance
 * sheet asset row and into the reconciliation variation row, and each copy invalidates that
 * section's totals whenever it is evaluated. The class also holds account code selector constants
 * and a static ImmoFormulas property.
 */
using System;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public partial class NC_ImpactChangementReferentielComptable
    {
        /// <summary>
        /// These constants are strings of account codes: some carry an "s" prefix, some are hyphen
        /// ranges such as "s110000-115000", and some are lists joined by "/" or ", ".
        /// CreateSousNotePlacement reads none of them.
        /// </summary>
        private const string Encaisse = "s100000";
        private const string PlacementsTemporaires = "s110000-115000";
        private const string ActifsFinanciersFinsTransactions = "s118000";
        private const string Creances = "s120000";
        private const string PortionRealisableCourtTerme = "144600";
        private const string ActifsTransaction = "s118000";
        private const string AvancesActionnaires = "s130000";
        private const string ImpotRecevoir = "s135000";
        private const string Stocks = "s140000/144000";
        private const string EffetsRecevoir = "s144500";
        private const string FraisPayesAvance = "s145000";
        private const string ImpotsFutursActifsCT = "s149000";

        /// <summary>
        /// Selectors for long-term asset lines come first, followed by the selectors for current
        /// and long-term liability lines.
        /// </summary>
        private const string TroupeauReproducteur = "s150000";
        private const string Placements = "s155000";
        private const string EffetRecevoir = "150600";
        private const string ActifsFinanciersEcheance = "151000";
        private const string ActifsFinanciersVente = "152000";
        private const string MaterielLocation = "s165000";
        private const string BiensLoues = "s170000";
        private const string EcartAcquisition = "186100";
        private const string ImpotsFutursActifsLt = "s187000";
        private const string AutresElementsActifs = "s188000";
        private const string EmpruntBancaire = "s200000";
        private const string Billets = "s205000";
        private const string Avances = "s210000";
        private const string CrediteursFraisCourus = "s215000-230000";
        private const string FraisCourus = "219400, s230000";
        private const string Dividendes = "s235000";
        private const string ImpotBenefices = "s240000";
        private const string ProduitsReportes = "s245000";
        private const string ObligationsLocAcqCT = "245400";
        private const string DetteLtEcheant = "245500";
        private const string DetteLtRenegociable = "250200-282800";
        private const string DetteLtRenegociableProchainExercice = "245600";
        
        private const string ImpotsFutursPassifCT = "248100";
        private const string ObligationLocAcq = "s249000";
        private const string ActionsCategorie = "284000-284400";
        private const string SubventionsReportees = "286000-286600";
        private const string ProvisionsPourGaranties = "288500";
        private const string PassifPrestation = "289000";
        private const string ImpotsFutursPassifLt = "289500";

        /// <summary>
        /// Equity selectors: both the section and line forms of retained earnings, plus contributed
        /// surplus.
        /// </summary>
        private const string CapitalActionsSection = "s320000";
        private const string BeneficeNonRepartisSection = "s330000";
        private const string BeneficeNonRepartisLignes = "s330000/337000/332500";
        private const string SurplusApport = "337000";

        /// <summary>
        /// Income statement selectors for gains, impairment, income taxes, equity share and
        /// extraordinary items.
        /// </summary>
        private const string Gains = "s581300, s775500";
        private const string PerteValeurAcquisition = "578000, 769000";
        private const string ImpotsExigibles = "794250";
        private const string ImpotsFuturs = "794500";
        private const string QuotePart = "s795000";
        private const string ElementExtraordinaire = "s796000";

        /// <summary>
        /// Revenue selectors come in pairs: an agricultural variant whose codes sit in the 400000
        /// to 599999 span and an enterprise variant in the 600000 to 799999 span. The regions below
        /// keep the same split.
        /// </summary>
        private const string ChiffreAffaireAgricole = "s400100-462000/468000-468500/470000-470600";
        private const string ChiffreAffaireEntreprise = "s600000";

        #region Agricole

        private const string AssuranceStabilisationAnimaux = "s418000";
        private const string Fraises = "420290-420350";
        private const string PCSRA = "461100-461110";
        private const string VariationAnimauxReproducteurs = "469000-469100";
        private const string VariationStocksAgricoles = "469500-469800";
        private const string IndemniteProduction = "461150";
        private const string IndemnitePcc = "461500";

        #endregion

        #region Entreprise

        private const string VariationStocks = "604500-605500";

        #endregion

        /// <summary>
        /// Cost of goods sold follows the same agricultural and enterprise split as revenue. The
        /// manufacturing lines separate work in progress from finished goods at opening and
        /// closing.
        /// </summary>
        private const string CoutProduitsVendusAgricole = "s500000";
        private const string CoutProduitsVendusEntreprise = "s610000-620000";

        #region Agricole

        private const string StocksFinAgricole = "505000-505200";
        private const string FraisMainOeuvreDirecte = "s620000/621400";

        #endregion

        #region Entreprise

        private const string TitreCoutMarchandisesVendues = "s500000, s700000";
        private const string CoutMarchandisesVenduesEntreprise = "s700000-707000";
        private const string StocksFinEntreprise = "709500-709900";

        #endregion

        private const string FraisGenerauxFabrication = "s623000/628000-629500";
        private const string ProduitsEnCoursDebut = "628000";
        private const string ProduitsEnCoursFin = "628500";
        private const string ProduitsFinisDebut = "629000";
        private const string ProduitsFinisFin = "629500";

        /// <summary>
        /// Financial expense and other income sections, again split into agricultural and
        /// enterprise codes, with dividend, lease interest, long-term debt and interest lines for
        /// each side.
        /// </summary>
        private const string SectionFraisFinanciersAgricole = "s575000/578000";
        private const string SectionFraisFinanciersEntreprise = "s760000/769000";
        private const string SectionAutresProduitsAgricole = "s580000";
        private const string SectionAutresProduitsEntreprise = "s770000";

        #region Agricole

        private const string DividentesAgricole = "575200";
        private const string InteretLocationAcquisitionAgricole = "575650";

        #endregion

        #region Entreprise

        private const string DividentesEntreprise = "761000";
        private const string InteretLocationAcquisitionEntreprise = "763650";

        #endregion

        #region Agricole

        private const string DetteLongTermeAgricoleCourantPrecedent = "575400-575600";

        #endregion
        #region Entreprise

        private const string DetteLongTermeEntrepriseCourantPrecedent = "762000-763000";

        #endregion

        #region Agricole

        private const string InteretsAgricoleCourantPrecedent = "575800-576600";

        #endregion
        #region Entreprise

        private const string InteretsEntrepriseCourantPrecedent = "764000-768000";

        #endregion

        /// <summary>
        /// Operating expense groups and rental income and expense sections. They are written as
        /// single section codes or hyphen ranges.
        /// </summary>
        private const string FraisAdministratifs = "s710000-713000";
        private const string FraisVente = "s755000";
        private const string FraisFixes = "s545000-570000";
        private const string FraisVariables = "s510000-543000";

        private const string ProduitsLocation = "s800000";
        private const string ChargesLocation = "s820000";

        /// <summary>
        /// Static, so one ImmoFormulas instance is shared by every instance of this class. It stays
        /// null until something assigns it.
        /// </summary>
        public static Etats.Formulas.ImmoFormulas Immos { get; set; }

        /// <summary>
        /// Readonly, so the provider cannot be swapped after construction. FormulasProvider only
        /// exposes it for reading.
        /// </summary>
        private readonly ZENBELIO.Documents.Etats.Formules.FormulasProvider provider;
        public ZENBELIO.Documents.Etats.Formules.FormulasProvider FormulasProvider
        {
            get { return this.provider; }
        }

        /// <summary>
        /// Wires every cell of the placement sub-note into the given provider. Each Etat.GetCell
        /// call looks up a cell by note type, section path, row and column. The cells fetched here
        /// are captured by the lambdas below, so their formulas read live values at evaluation time
        /// rather than values copied at setup.
        /// </summary>
        private static void CreateSousNotePlacement(ZENBELIO.Documents.Etats.Formules.FormulasProvider provider,
            ZENBELIO.Documents.Sequences.Sequence sequence)
        {
            // The title row's checkbox decides whether this sub-note is shown and numbered.
            var displayCheck = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable,
                "Main.Sous note placement",
                "Titre",
                "CheckBox");

            // The item gets a getter for the checkbox's boolean plus add and remove delegates for
            // its ValueChanged event. This lets the sequence re-read the box whenever it changes.
            // The item.Text and item.IsActivated used below come from this item.
            var item = sequence.CreateItem(() => displayCheck.GetValue<bool>(),
                h => displayCheck.ValueChanged += h,
                h => displayCheck.ValueChanged -= h);

            // The title is the item's text followed by a fixed caption. For example, item text "4"
            // gives "4. PLACEMENTS EN ACTIONS DE SOCIÉTÉS COTÉES EN BOURSE". Register and
            // Unregister hook TextChanged so the title is recomputed when the numbering shifts.
            provider.SetCell("Main.Sous note placement.Titre.Titre", new ZENBELIO.Documents.Etats.Formules.Value<string>
            {
                Method = () => item.Text + ". PLACEMENTS EN ACTIONS DE SOCIÉTÉS COTÉES EN BOURSE",
                Register = h => item.TextChanged += h,
                Unregister = h => item.TextChanged -= h,
            });

            // The sentence embeds the start date of the previous period, formatted through
            // LongDateStringFormatter with the "LDO" format code.
            provider.SetCell("Main.Sous note placement.Explications.Texte", new ZENBELIO.Documents.Etats.Formules.Value<string>
            {
                Method = () => "Au " + String.Format(new Commons.LongDateStringFormatter(), "{0:LDO}", Entreprise.Periodes.Precedent.Debut) + ", la société a comptabilisé ses placements en actions de sociétés cotées en bourse à la juste valeur.",
                Register = h => item.TextChanged += h,
                Unregister = h => item.TextChanged -= h,
            });

            // Variation is registered as a plain Montant cell with no formula, so its amount is
            // entered rather than computed. It is registered before the lookup below fetches it.
            provider.SetCell<ZENBELIO.Data.Types.Montant>("Main.Sous note placement.Actions en bourse.Variation");
            var placementInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note placement", "Actions en bourse", "Initial");
            var placementVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note placement", "Actions en bourse", "Variation");

            // Final is the sum of the two amounts, for example 10 000 initial plus 2 500 variation
            // gives 12 500.
            provider.SetCell("Main.Sous note placement.Actions en bourse.Final", new ZENBELIO.Documents.Etats.Formules.Value<ZENBELIO.Data.Types.Montant>
            {
                Method = () => placementInitial.GetValue<ZENBELIO.Data.Types.Montant>() + placementVariation.GetValue<ZENBELIO.Data.Types.Montant>()
            });

            // The balance sheet row shows the sub-note's reference only while the item is
            // activated. For example, item text "4" gives "4.", and a deactivated item gives an
            // empty string.
            provider.SetCell("Main.Bilan.Actif.Placements actions societe cotees en bourse.RefNote", new ZENBELIO.Documents.Etats.Formules.Value<string>
                                                                                                      {
                                                                                                          Method = () => item.IsActivated ? item.Text + "." : String.Empty,
                                                                                                          Register = h => item.TextChanged += h,
                                                                                                          Unregister = h => item.TextChanged -= h
                                                                                                      });
            // Both asset totals are fetched once here so the variation formula below can
            // invalidate them.
            var bilanActifVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Variation");
            var bilanActifFinal = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Final");
            // The balance sheet asset row mirrors the sub-note's variation. Before returning it,
            // the formula invalidates the asset section's Variation and Final totals, so those
            // totals recompute with the amount this row now reports.
            provider.SetCell("Main.Bilan.Actif.Placements actions societe cotees en bourse.Variation", new ZENBELIO.Documents.Etats.Formules.Value<ZENBELIO.Data.Types.Montant>
                                                                                                       {
                                                                                                           Method = () =>
                                                                                                                    {
                                                                                                                        bilanActifVariation.Invalidate();
                                                                                                                        bilanActifFinal.Invalidate();

                                                                                                                        return placementVariation.GetValue<ZENBELIO.Data.Types.Montant>();
                                                                                                                    }
                                                                                                       });

            // Same activation-dependent reference as above, placed on the placement variation line
            // of the retained earnings reconciliation at the start of the previous period.
            provider.SetCell("Main.Sous note rapprochement bnr debut precedent.Variations.Variation placements.RefNote", new ZENBELIO.Documents.Etats.Formules.Value<string>
            {
                Method = () => item.IsActivated ? item.Text + "." : String.Empty,
                Register = h => item.TextChanged += h,
                Unregister = h => item.TextChanged -= h
            });
            // The reconciliation's Final total is captured so the formula below can invalidate it.
            var variations = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement bnr debut precedent.Variations", "Final");
            // The reconciliation line repeats the same variation amount. Invalidating the
            // Variations Final total first makes that total include the value returned here,
            // mirroring the asset row pattern above.
            provider.SetCell("Main.Sous note rapprochement bnr debut precedent.Variations.Variation placements.Final", new ZENBELIO.Documents.Etats.Formules.Value<ZENBELIO.Data.Types.Montant>
                                                                                                                       {
                                                                                                                           Method = () =>
                                                                                                                           {
                                                                                                                               variations.Invalidate();

                                                                                                                               return placementVariation.GetValue<ZENBELIO.Data.Types.Montant>();
                                                                                                                           }
                                                                                                                       });
        }
    }
}
