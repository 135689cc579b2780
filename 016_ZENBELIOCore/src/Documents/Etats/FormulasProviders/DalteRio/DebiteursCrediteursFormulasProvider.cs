/*
 * Builds the formulas for the debtors-creditors report: the constructor creates a FormulasProvider
 * and fills it with cell and row formulas keyed by "section.row.column" paths. Detail rows take
 * ledger lines from Chiffrier through filter strings and flatten them into sub-lines, and each
 * sub-line gets a label, a current amount and a comparative amount. Total cells add up those
 * detail columns. The report's activation flag and each section title's visibility then depend on
 * those totals. The static providers are shared by every instance and must be assigned before the
 * constructor runs, because Initialize reads Etat, Annees, Chiffrier and Visibility at once.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
    public class DebiteursCrediteursFormulasProvider
    {
        /// <summary>
        /// Filter strings are passed unchanged to Chiffrier.GetLignes, GetLignesFormula and
        /// Handler, which interpret their format.
        /// </summary>
        private const string Creances = "s120000/125500/127500/127600/127700/127800";
        private const string Crediteurs = "s215000/217910/221100-221200";
        private const string FraisCourus = "s230000";
        /// <summary>
        /// Used only with IsMatchFormula, to move matching creditor lines to the end of the
        /// creditors list, not as a row source of its own.
        /// </summary>
        private const string Divers = "222300";        

        #region ProvidersDonnees

        private readonly FormulasProvider _provider;

        /// <summary>
        /// Static and shared by all instances; Orders is read only when the title formula is
        /// evaluated, not during construction.
        /// </summary>
        public static OrderFormulas Orders
        { get; set; }

        public static AnneesFormulas Annees
        { get; set; }

        public static ChiffrierFormulas Chiffrier
        { get; set; }

        public static EtatFormulas Etat
        { get; set; }

        public static VisibilityFormulas Visibility
        { get; set; }

        #endregion ProvidersDonnees

        /// <summary>
        /// Initialize runs immediately, so a null Etat, Annees, Chiffrier or Visibility fails here
        /// rather than later.
        /// </summary>
        public DebiteursCrediteursFormulasProvider()
        {
            _provider = new FormulasProvider();
            Initialize();
        }

        /// <summary>
        /// Returns the same provider instance that Initialize filled, ready for the report to
        /// consume.
        /// </summary>
        public FormulasProvider FormulasProvider
        {
            get { return _provider; }
        }

        /// <summary>
        /// The cells and rows fetched from Etat are captured by the lambdas below, so each formula
        /// reads live report values each time it is evaluated.
        /// </summary>
        private void Initialize()
        {
            //L ensemble
            ICell totalCreancesCourant = Etat.GetCell(EtatTypes.DebiteursCrediteurs, "main", "Total creances", "Courant");
            // "Precedent" columns hold the comparative period, "Courant" the current one; all six
            // totals are fetched up front for the activation test.
            ICell totalCreancesPrecedent = Etat.GetCell(EtatTypes.DebiteursCrediteurs, "main", "Total creances", "Precedent");   
            ICell totalCrediteursCourant = Etat.GetCell(EtatTypes.DebiteursCrediteurs, "main", "Total crediteurs", "Courant");
            ICell totalCrediteursPrecedent = Etat.GetCell(EtatTypes.DebiteursCrediteurs, "main", "Total crediteurs", "Precedent");
            ICell totalFraisCourant = Etat.GetCell(EtatTypes.DebiteursCrediteurs, "main", "Total frais courus", "Courant");
            ICell totalFraisPrecedent = Etat.GetCell(EtatTypes.DebiteursCrediteurs, "main", "Total frais courus", "Precedent");

            // Rapport titre
            ICell titreCell = Etat.GetCell(EtatTypes.DebiteursCrediteurs, "main", "Titre annexe", "Libelle");

            // The report is active when any of the six totals is non-zero, and inactive only when
            // every one is zero. For example, creances 0/0, crediteurs 0/500 and frais 0/0 make it
            // active. Register subscribes the handler to all six cells so the test re-runs on any
            // change, and Unregister must detach from exactly the same six cells.
            _provider.SetEtat(new Activated
                {
                    Method = () => totalCreancesCourant.GetValue<Montant>() != Montant.Zero || totalCreancesPrecedent.GetValue<Montant>() != Montant.Zero ||
                        totalCrediteursCourant.GetValue<Montant>() != Montant.Zero || totalCrediteursPrecedent.GetValue<Montant>() != Montant.Zero ||
                        totalFraisCourant.GetValue<Montant>() != Montant.Zero || totalFraisPrecedent.GetValue<Montant>() != Montant.Zero,
                    Register = h => 
                    { 
                        totalCreancesCourant.ValueChanged += h; 
                        totalCreancesPrecedent.ValueChanged += h; 
                        totalCrediteursCourant.ValueChanged += h; 
                        totalCrediteursPrecedent.ValueChanged += h;
                        totalFraisCourant.ValueChanged += h; 
                        totalFraisPrecedent.ValueChanged += h;
                    },
                    Unregister = h => 
                    { 
                        totalCreancesCourant.ValueChanged -= h; 
                        totalCreancesPrecedent.ValueChanged -= h; 
                        totalCrediteursCourant.ValueChanged -= h; 
                        totalCrediteursPrecedent.ValueChanged -= h;
                        totalFraisCourant.ValueChanged -= h; 
                        totalFraisPrecedent.ValueChanged -= h;
                    }},

                new Titre
                {
                    Method = () => titreCell.GetValue<string>(),
                    Register = h => titreCell.ValueChanged += h,
                    Unregister = h => titreCell.ValueChanged -= h,
                });

            // TitreAnnexe supplies the value of the same cell that the Titre entry above reads and
            // watches.
            _provider.SetCell("main.Titre annexe.Libelle", new Value<string>(new AppliedValueFormula<string>(TitreAnnexe)));

            // En-tête
            _provider.SetCell("main.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
            // Header cells get year labels from Annees, and the "PeriodeMois" row below gets the
            // month counts of each year.
            _provider.SetCell("main.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));

            // En-tête mois
            _provider.SetCell("main.PeriodeMois.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneeCourante)));
            _provider.SetCell("main.PeriodeMois.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneePrecedente)));

            // These header rows are marked fixed, unlike the item-driven rows registered next.
            _provider.SetFixedRow("main.Periode");
            _provider.SetFixedRow("main.PeriodeMois");
            _provider.SetFixedRow("main.Dollars");

            // The row expands to every sub-line of every ledger line matching Creances. It is
            // re-evaluated when the Chiffrier handler for the same filter raises LignesChanged.
            _provider.SetRow("main.Creances", new Items<ISousLigne>
                {
                    Method = () => Chiffrier.GetLignes(Creances).SelectMany(l => l.SousLignes),
                    Register = h => Chiffrier.Handler(Creances).LignesChanged += h,
                    Unregister = h => Chiffrier.Handler(Creances).LignesChanged -= h
                });

            // Each applicator runs its Chiffrier formula once per sub-line item, giving that
            // item's label, current amount and comparative amount.
            _provider.SetCell("main.Creances.Libelle", new ValueApplicator<string, ISousLigne>(new ItemValueFormulaApplicator<string, ISousLigne>(Chiffrier.LibelleFormula)));
            _provider.SetCell("main.Creances.Courant", new ValueApplicator<Montant, ISousLigne>(new ItemValueFormulaApplicator<Montant, ISousLigne>(Chiffrier.CourantFormula)));
            _provider.SetCell("main.Creances.Precedent", new ValueApplicator<Montant, ISousLigne>(new ItemValueFormulaApplicator<Montant, ISousLigne>(Chiffrier.ComparatifFormula)));

            // These cells refer to the repeated detail column, so the totals below can aggregate
            // over all of its items.
            ICell creancesCourant = Etat.GetCell(EtatTypes.DebiteursCrediteurs, "main", "Creances", "Courant");
            ICell creancesPrecedent = Etat.GetCell(EtatTypes.DebiteursCrediteurs, "main", "Creances", "Precedent");

            // Total des Créances
            _provider.SetCell("main.Total creances.Courant", new Value<Montant>
            {
                Method = () => creancesCourant.GetValue<Montant>((m1, m2) => m1 + m2),
                Register = h => creancesCourant.ValueChanged += h,
                Unregister = h => creancesCourant.ValueChanged -= h
            });
            // The comparative total folds the detail values pairwise with addition; for example,
            // items of 100, 250 and 50 give 400. It subscribes to the detail cell so it updates
            // when any item changes.
            _provider.SetCell("main.Total creances.Precedent", new Value<Montant>
                {
                    Method = () => creancesPrecedent.GetValue<Montant>((m1, m2) => m1 + m2),
                    Register = h => creancesPrecedent.ValueChanged += h,
                    Unregister = h => creancesPrecedent.ValueChanged -= h
                });

            //  Remplir les créditeurs & frais courus

            // Créditeurs + Frais courus
            ItemsSorter<ILigne> sorter = new ItemsSorter<ILigne>(Chiffrier.GetLignesFormula(Crediteurs))
                .MoveLast(Chiffrier.IsMatchFormula(Divers));

            // Lines come from a sorter built on the Crediteurs filter that moves lines matching
            // Divers last, so the order becomes the other creditors first and then the Divers
            // ones. Change notification comes only from the Crediteurs handler.
            _provider.SetRow("main.Crediteurs", new Items<ISousLigne>
                {
                    Method = () => sorter.GetItems().SelectMany(l => l.SousLignes),
                    Register = h => Chiffrier.Handler(Crediteurs).LignesChanged += h,
                    Unregister = h => Chiffrier.Handler(Crediteurs).LignesChanged -= h
                });

            // Creditor items use the same label, current and comparative formulas as the
            // receivables.
            _provider.SetCell("main.Crediteurs.Libelle", new ValueApplicator<string, ISousLigne>(new ItemValueFormulaApplicator<string, ISousLigne>(Chiffrier.LibelleFormula)));
            _provider.SetCell("main.Crediteurs.Courant", new ValueApplicator<Montant, ISousLigne>(new ItemValueFormulaApplicator<Montant, ISousLigne>(Chiffrier.CourantFormula)));
            _provider.SetCell("main.Crediteurs.Precedent", new ValueApplicator<Montant, ISousLigne>(new ItemValueFormulaApplicator<Montant, ISousLigne>(Chiffrier.ComparatifFormula)));

            // These detail columns feed the creditor totals, which in turn feed the activation
            // test and the creditors title visibility.
            ICell crediteursCourant = Etat.GetCell(EtatTypes.DebiteursCrediteurs, "main", "Crediteurs", "Courant");
            ICell crediteursPrecedent = Etat.GetCell(EtatTypes.DebiteursCrediteurs, "main", "Crediteurs", "Precedent");

            // Total des Créditeurs
            _provider.SetCell("main.Total crediteurs.Courant", new Value<Montant>
                {
                    Method = () => crediteursCourant.GetValue<Montant>((m1, m2) => m1 + m2),
                    Register = h => crediteursCourant.ValueChanged += h,
                    Unregister = h => crediteursCourant.ValueChanged -= h
                });
            // Same pairwise addition as the receivables comparative total, applied to creditor
            // items.
            _provider.SetCell("main.Total crediteurs.Precedent", new Value<Montant>
                {
                    Method = () => crediteursPrecedent.GetValue<Montant>((m1, m2) => m1 + m2),
                    Register = h => crediteursPrecedent.ValueChanged += h,
                    Unregister = h => crediteursPrecedent.ValueChanged -= h
                });

            // Frais courus
            _provider.SetRow("main.Frais courus", new Items<ISousLigne>
                {
                    Method = () => Chiffrier.GetLignes(FraisCourus).SelectMany(l => l.SousLignes),
                    Register = h => Chiffrier.Handler(FraisCourus).LignesChanged += h,
                    Unregister = h => Chiffrier.Handler(FraisCourus).LignesChanged -= h
                });

            // Frais courus items are sourced from the FraisCourus filter with no reordering,
            // unlike creditors.
            _provider.SetCell("main.Frais courus.Libelle", new ValueApplicator<string, ISousLigne>(new ItemValueFormulaApplicator<string, ISousLigne>(Chiffrier.LibelleFormula)));
            _provider.SetCell("main.Frais courus.Courant", new ValueApplicator<Montant, ISousLigne>(new ItemValueFormulaApplicator<Montant, ISousLigne>(Chiffrier.CourantFormula)));
            _provider.SetCell("main.Frais courus.Precedent", new ValueApplicator<Montant, ISousLigne>(new ItemValueFormulaApplicator<Montant, ISousLigne>(Chiffrier.ComparatifFormula)));

            // These detail columns are the only inputs of the two totals below.
            ICell fraisCourusCourant = Etat.GetCell(EtatTypes.DebiteursCrediteurs, "main", "Frais courus", "Courant");
            ICell fraisCourusPrecedent = Etat.GetCell(EtatTypes.DebiteursCrediteurs, "main", "Frais courus", "Precedent");

            // Total des Frais courus
            _provider.SetCell("main.Total frais courus.Courant", new Value<Montant>
                {
                    Method = () => fraisCourusCourant.GetValue<Montant>((m1, m2) => m1 + m2),
                    Register = h => fraisCourusCourant.ValueChanged += h,
                    Unregister = h => fraisCourusCourant.ValueChanged -= h
                });
            // The comparative total of frais courus is also one of the six cells in the activation
            // test.
            _provider.SetCell("main.Total frais courus.Precedent", new Value<Montant>
                {
                    Method = () => fraisCourusPrecedent.GetValue<Montant>((m1, m2) => m1 + m2),
                    Register = h => fraisCourusPrecedent.ValueChanged += h,
                    Unregister = h => fraisCourusPrecedent.ValueChanged -= h
                });

            // Each section title row gets a Visibility formula tied to its section's total row, so
            // a title follows the state of the totals it heads.
            IRow totalCreance = Etat.GetRow(EtatTypes.DebiteursCrediteurs, "main", "Total creances");
            _provider.SetRow("main.Titre creances", new ZENBELIO.Documents.Etats.Formules.Visibility(Visibility.Visible(VisibleState.Visible, totalCreance)));

            IRow crediteur = Etat.GetRow(EtatTypes.DebiteursCrediteurs, "main", "Total crediteurs");
            _provider.SetRow("main.titre Crediteurs", new ZENBELIO.Documents.Etats.Formules.Visibility(Visibility.Visible(VisibleState.Visible, crediteur)));

            IRow fraisCourus = Etat.GetRow(EtatTypes.DebiteursCrediteurs, "main", "Total frais courus");
            _provider.SetRow("main.Titre frais courus", new ZENBELIO.Documents.Etats.Formules.Visibility(Visibility.Visible(VisibleState.Visible, fraisCourus)));
        }

        /// <summary>
        /// Formats the annex title with the order number that Orders assigns to this report type.
        /// For example, an order of 4 gives "Annexe 4 - Créances, créditeurs et frais courus".
        /// Orders must be set before the title cell is evaluated.
        /// </summary>
        private static string TitreAnnexe()
        {
            return string.Format("Annexe {0} - Créances, créditeurs et frais courus", Orders.GetAnnexeOrder(EtatTypes.DebiteursCrediteurs));
        }
    }
}
