/*
 * Holds the account-selector strings and shared formula groups that a balance-sheet formula
 * provider draws on. Each selector constant is text built from account numbers: single values,
 * hyphenated ranges, slash-separated groups and an "s" prefix on some entries. Keeping them as
 * constants lets the other members of this partial class refer to them by name. Static properties
 * expose formula groups shared by every instance, while each instance owns its own
 * FormulasProvider. Construction creates that provider first and then calls Initialize, and the
 * provider is read back through the FormulasProvider property.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using AnneesFormulas = ZENBELIO.Core.Documents.Etats.Formulas.AnneesFormulas;
using FormulasProvider = ZENBELIO.Documents.Etats.Formules.FormulasProvider;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
    public partial class BilanFormulasProvider
    {
        /// <summary>
        /// The selectors are plain text, so the same account numbers appear in several constants;
        /// Creances and TaxeDeVente share the 127500-127800 range, and an edit to one usually means
        /// checking the other.
        /// </summary>
        private const string Encaisse = @"s100000";
        private const string PlacementsTemporaires = @"s110000-115000";
        private const string Creances = @"s120000/127500-127800";
        private const string ActifsTransaction = "s118000";
        private const string TaxeDeVente = "127500-127800";
        private const string AvancesActionnaires = @"s130000";
        private const string ImpotRecevoir = @"s135000";
        private const string Stocks = @"s140000/144000";
        private const string EffetsRecevoir = @"s144500";
        private const string PlacementsRealisablesCT = "144100";
        private const string FraisPayesAvance = @"s145000";
        private const string ImpotsFutursActifsCT = @"s149000";
        private const string TroupeauReproducteur = @"s150000";
        /// <summary>
        /// Placements lists 156800, 157000 and 157200 after its section, the same values held alone
        /// by PlacementsFiliale, PlacementsCoentreprise and PlacementsSousInfluence.
        /// </summary>
        private const string Placements = @"s155000/156800/157000/157200";
        private const string PlacementsFiliale = "156800";
        private const string PlacementsCoentreprise = "157000";
        private const string PlacementsSousInfluence = "157200";
        private const string EffetRecevoir  = "150600";
        private const string ActifsFinanciersEcheance = @"s151000";
        private const string ActifsFinanciersVente = @"s152000";
        private const string MaterielLocation = @"s165000";
        private const string BiensLoues = @"s170000";
        private const string EcartAcquisition = "186100";
        private const string SectionEcartAcquisition = @"s186000";
        private const string ImpotsFutursActifsLt = @"187100";
        private const string AutresElementsActifs = @"s188000";
        private const string EmpruntBancaire = @"s200000";
        private const string Billets = @"s205000";
        private const string Avances = @"s210000";
        private const string CrediteursAvanceActionnaire = "219400";
        /// <summary>
        /// This selector embeds the values of CrediteursAvanceActionnaire (219400) and
        /// CrediteursTaxeDeVente (220000-221200), and FraisCourus joins its two parts with a comma
        /// rather than a slash.
        /// </summary>
        private const string CrediteursFraisCourus = @"s215000-230000/219400/220000-221200";
        private const string CrediteursTaxeDeVente = "220000-221200";
        private const string FraisCourus = @"219400, s230000";
        private const string Dividendes = @"s235000";
        private const string ImpotBenefices = @"s240000";
        private const string ProduitsReportes = @"s245000";
        private const string ObligationsLocAcqCT = "245400";
        private const string DetteLtEcheant = @"245500";
        private const string ApportsReportesEcheant = @"246100";
        private const string DetteLtRenegociable = @"250200-282800";
        private const string ApportsReportes = @"287100-287300";
        private const string DetteLtRenegociableProchainExercice = @"245600";
        private const string ImpotsFutursPassifCT = @"248100";
        private const string ObligationLocAcq = @"s249000";
        private const string ActionsRachetablesLT = @"284000-284400";
        private const string ActionsRachetablesCT = @"284600";
        private const string SubventionsReportees = @"286000-286600";
        private const string ProvisionsPourGaranties = @"288500";
        private const string PassifPrestation = @"289000";
        private const string ImpotsFutursPassifLt = @"289500";
        private const string ActifsIncorporelsLibelle = @"s185000";
        private const string CapitalActions = @"s320000";
        private const string ActionsA = @"321000";
        private const string ActionsAA = @"321010";
        private const string ActionsB = @"322000";
        private const string ActionsC = @"323000";
        private const string ActionsD = @"324000";
        private const string ActionsE = @"325000";
        private const string ActionsF = @"326000";
        private const string ActionsG = @"326100";
        private const string ActionsH = @"326200";
        private const string ActionsI = @"326300";
        private const string ActionsJ = @"326310";
        private const string ActionsK = @"326320";
        private const string ActionsL = @"326330";
        private const string ActionsM = @"326340";
        private const string ActionsN = @"326350";
        private const string ActionsO = @"326360";
        private const string ActionsAutre =  @"327000";
        private const string BilletsActionnaires =  @"328000";
        /// <summary>
        /// Benefices carries the 337000-337500 range, which starts at the 337000 held by
        /// SurplusApport.
        /// </summary>
        private const string Benefices = @"s330000/337000-337500";
        private const string SurplusApport =  @"337000";
        private const string AjustementEmission = @"337100";
        /// <summary>
        /// These formula groups are static with public setters, so one assignment is seen by every
        /// instance and any caller can replace them.
        /// </summary>
        public static OrderFormulas Orders { get; set; }
        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static EntrepriseFormulas Entreprise { get; set; }
        public static ProprietairesFormulas Proprietaires { get; set; }
        public static VisibilityFormulas Visibility { get; set; }

        /// <summary>
        /// Readonly and assigned only in the constructor, so each instance keeps one provider for
        /// its whole life.
        /// </summary>
        private readonly FormulasProvider _provider;

        public BilanFormulasProvider()
        {
            _provider = new FormulasProvider();
            // Runs after _provider is assigned, so anything Initialize does with the provider
            // finds an instance rather than null.
            Initialize();
        }

        /// <summary>
        /// Returns the same instance on every read, carrying whatever state Initialize and later
        /// calls left on it.
        /// </summary>
        public FormulasProvider FormulasProvider { get { return _provider; } }
    }
}
