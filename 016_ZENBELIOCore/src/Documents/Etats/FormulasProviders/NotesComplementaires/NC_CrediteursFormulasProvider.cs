/*
 * Builds the formulas behind the creditors note of a financial statement: its activation flag,
 * note number, title, period headers, one row per creditor item with current and prior amounts,
 * the two totals and the visibility of the total rows. The constructor creates a FormulasProvider
 * and initialize binds each named cell or row path in it to a formula, most of them lambdas
 * evaluated on demand. Item rows come from the ItemsMapper assembled in GetItems, which reads the
 * ledger lines selected by _SECTIONS, moves the _DIVERS line last, and routes lines that match
 * special account patterns to fixed consolidated rows. The static Etat, Annees and Chiffrier
 * properties are dereferenced while the constructor runs, so they must be assigned before any
 * instance is created.
 */
using System.Linq;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_CrediteursFormulasProvider
    {
        #region Constants

        /// <summary>
        /// Account numbers that each get their own consolidated row in GetItems, serving both as
        /// the match pattern and as the source of that row's label and amounts.
        /// </summary>
        const string SalairesNets     = "217100";
        const string DeductionsSource = "217200";
        const string ImpotsFonciers   = "218300";

        /// <summary>
        /// Account pattern that selects every ledger line feeding the item rows; the same pattern
        /// names the handler whose LignesChanged event triggers item refresh, so changing it
        /// affects both.
        /// </summary>
        static readonly string _SECTIONS                            = "s215000,s230000,130100/221100/221200";
        /// <summary>
        /// Fixed label for the advances row, used only when no ledger line exists for the liability
        /// account.
        /// </summary>
        static readonly string _AVANCES_AUX_ACTIONNAIRES            = "Avances de l'actionnaire, sans intérêt ni modalité de remboursement";
        /// <summary>
        /// The advances row nets two accounts, the asset account here and the liability account
        /// below, while the combined pattern is used only to match lines to that row.
        /// </summary>
        static readonly string _AVANCES_AUX_ACTIONNAIRES_ACTIF_PRECEDENT = "130100";
        static readonly string _AVANCES_AUX_ACTIONNAIRES_PASSIF_PRECEDENT = "219400";
        static readonly string _AVANCES_AUX_ACTIONNAIRES_PRECEDENT  = "130100,219400";
        static readonly string _FOURNISSEURS_LIBELLE                = "Fournisseurs";
        /// <summary>
        /// These numbers also appear in the standalone Salaires nets, Deductions source and Impots
        /// fonciers cases, so how Chiffrier reads this pattern decides which row those lines land
        /// in.
        /// </summary>
        static readonly string _FOURNISSEURS_COURANT_PRECEDENT      = "215100-219000/217100/217200/218300/218800";
        static readonly string _TAXES_VENTE_LIBELLE                 = "Taxes de vente à remettre à l'État";
        /// <summary>
        /// Sales taxes combine an asset range and a liability range; the combined pattern is for
        /// matching and the split ones feed the netting in the amount formulas.
        /// </summary>
        static readonly string _TAXES_VENTE_COURANT_PRECEDENT       = "127500-127800,220000-221200";
        static readonly string _TAXES_VENTE_COURANT_ACTIF_PRECEDENT = "127500-127800";
        static readonly string _TAXES_VENTE_COURANT_PASSIF_PRECEDENT= "220000-221200";
        /// <summary>
        /// Despite its name this holds an account number; the ledger line for it supplies the label
        /// of the fixed-asset purchase row.
        /// </summary>
        static readonly string _DU_ACHAT_IMMO_LIBELLE               = "222000";
        static readonly string _DU_ACHAT_IMMO_COURANT_PRECEDENT     = "222000-222200";
        /// <summary>
        /// Accrued liabilities pattern, used both for its own row and for choosing the wording of
        /// the note title.
        /// </summary>
        static readonly string _FRAIS_COURUS_COURANT_PRECEDENT      = "s230000/230400/230500";
        /// <summary>
        /// Line that GetItems moves to the end of the item list.
        /// </summary>
        static readonly string _DIVERS                              = "222300";

        #endregion

        #region Constructors

        /// <summary>
        /// The provider is created first because initialize writes every cell and row into it;
        /// being readonly, the field can only be set here.
        /// </summary>
        public NC_CrediteursFormulasProvider()
        {
            provider = new FormulasProvider();
            initialize();
        }

        #endregion

        #region Properties

        /// <summary>
        /// These formula services are static and shared by all instances; lambdas registered by
        /// initialize read the properties each time they run, so reassigning one also changes what
        /// existing providers compute.
        /// </summary>
        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static VisibilityFormulas Visibility { get; set; }
        public static OrderFormulas Orders { get; set; }

        /// <summary>
        /// Exposes the provider filled by initialize; it holds no state beyond the registrations
        /// made at construction.
        /// </summary>
        public FormulasProvider FormulasProvider
        {
            get { return provider; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Registers every cell and row of the note by dotted path (section.row.cell); the item
        /// cells and totals depend on the item row being registered under "Main.Crediteurs.Item".
        /// </summary>
        void initialize()
        {
            // The title checkbox decides whether the note is active; Register and Unregister hook
            // its ValueChanged event so consumers can re-evaluate the state when the box is
            // toggled.
            ICell activated = Etat.GetCell(NoteTypes.NC_Crediteurs, "Main", "Titre", "CheckBox");

            provider.SetEtat(new Activated { Method   = () => activated.GetValue<bool>(),
                                             Register = h => activated.ValueChanged += h,
                                             Unregister = h => activated.ValueChanged -= h }); // activated

            #region NoNote

            // The number is computed by Orders at evaluation time, so it follows any reordering of
            // the notes.
            provider.SetCell("Main.Titre.NoNote", new Value<string>(new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Crediteurs))));

            #endregion

            #region Titre

            // Uses the longer title when accrued liabilities are positive in either year; for
            // example current 0 and comparative 1500 gives "CRÉDITEURS ET FRAIS COURUS", while
            // zero or negative amounts in both years give "CRÉDITEURS".
            provider.SetCell("Main.Titre.Titre", new Value<string>(new AppliedValueFormula<string>(() => Chiffrier.Courant(_FRAIS_COURUS_COURANT_PRECEDENT) > Montant.Zero || Chiffrier.Comparatif(_FRAIS_COURUS_COURANT_PRECEDENT) > Montant.Zero
                                                                                                                ? "CRÉDITEURS ET FRAIS COURUS"
                                                                                                                : "CRÉDITEURS"))); // Titre

            #endregion

            #region Periode

            // The year methods are passed as delegates, so the headers are recomputed whenever the
            // cells are evaluated.
            provider.SetCell("Main.Crediteurs.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));     // Periode du courant
            provider.SetCell("Main.Crediteurs.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente))); // Periode du précédent

            #endregion

            #region Items

            // The mapper is built once; its GetItems runs again on each evaluation of the item
            // row, reading the current ledger each time.
            ItemsMapper<ILigne, TroisColonnesFormulas> itemsMapper = GetItems();

            // Item refresh is tied to LignesChanged of the handler for _SECTIONS, so edits to
            // lines outside those sections do not trigger it.
            provider.SetRow("Main.Crediteurs.Item", new Items<TroisColonnesFormulas>
            { Method   = itemsMapper.GetItems,
              Register = h => Chiffrier.Handler(_SECTIONS).LignesChanged += h,
              Unregister = h => Chiffrier.Handler(_SECTIONS).LignesChanged -= h }); // service.Items

            // Each item cell reads the matching formula from the TroisColonnesFormulas object of
            // its row, whether that object came from the default sub-line mapping or from a
            // special case.
            provider.SetCell("Main.Crediteurs.Item.Libelle", new ValueApplicator<string, TroisColonnesFormulas>
                (new ItemValueFormulaApplicator<string, TroisColonnesFormulas>
                    (formulas => formulas.Libelle)));   // service.Items.Item.Libelle

            provider.SetCell("Main.Crediteurs.Item.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>
                (new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>
                    (formulas => formulas.Courant)));   // service.Items.Item.Courant

            provider.SetCell("Main.Crediteurs.Item.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>
                (new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>
                    (formulas => formulas.Precedent))); // service.Items.Item.Precedent

            #endregion

            #region Totaux

            // Sums the Courant cells of all Item rows of this note with the supplied addition,
            // e.g. items of 1000, 250 and 75 give a total of 1325.
            provider.SetCell("Main.Crediteurs.Total.Courant", new Value<Montant>(Etat.GetCellValue<Montant>
                                                                                     (NoteTypes.NC_Crediteurs,          // service.Total.Courant
                                                                                      "Main.Crediteurs",
                                                                                      "Item",
                                                                                      "Courant",
                                                                                      (a, b) => a + b)));

            // Same aggregation over the Precedent column of the item rows.
            provider.SetCell("Main.Crediteurs.Total.Precedent", new Value<Montant>(Etat.GetCellValue<Montant>
                                                                                       (NoteTypes.NC_Crediteurs,          // service.Total.Precedent
                                                                                        "Main.Crediteurs",
                                                                                        "Item",
                                                                                        "Precedent",
                                                                                        (a, b) => a + b)));

            #endregion

            #region Total visible

            // The divider and the total row use the same call with 2 as the count argument,
            // evaluated against the item rows, so they are shown and hidden together.
            provider.SetRow("Main.Crediteurs.Total ligne", new Visibility(new AppliedVisibilityFormula(r => Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(NoteTypes.NC_Crediteurs, "Main.Crediteurs", "Item")).Invoke(r)))); // divider.Row
            provider.SetRow("Main.Crediteurs.Total", new Visibility(new AppliedVisibilityFormula(r => Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(NoteTypes.NC_Crediteurs, "Main.Crediteurs", "Item")).Invoke(r)))); // totaux
            provider.SetRow("Main.Crediteurs.Total double ligne", new Visibility(new AppliedVisibilityFormula(r =>
                                                                                                                 {
                                                                                                                     // The double underline is evaluated with argument 1
                                                                                                                     // over the same item rows.
                                                                                                                     VisibleState v     = Visibility.Visible(VisibleState.Visible, 1, Etat.GetRow(NoteTypes.NC_Crediteurs, "Main.Crediteurs", "Item")).Invoke(r);
                                                                                                                     VisibleState hidden2 = Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(NoteTypes.NC_Crediteurs, "Main.Crediteurs", "Item")).Invoke(r);
                                                                                                                     // Both branches of the conditional yield v, so the
                                                                                                                     // double line follows only the argument-1 evaluation
                                                                                                                     // regardless of hidden2.
                                                                                                                     return v == VisibleState.Visible && hidden2 == VisibleState.Hidden ? v : v;
                                                                                                                 }))); // divider.Row.Double

            #endregion
        }

        /// <summary>
        /// Builds the item source: lines from _SECTIONS pass through an ItemsSorter that moves the
        /// _DIVERS match last, and by default each line expands to one row per sub-line keyed by
        /// its NoLigneUnique, with label and both amounts bound to that sub-line. Each
        /// AddSpecialCase pairs a match formula with a prebuilt row keyed by a fixed string, so
        /// matching lines are represented by that consolidated row instead of the default
        /// expansion.
        /// </summary>
        ItemsMapper<ILigne, TroisColonnesFormulas> GetItems()
        {
            ItemsMapper<ILigne, TroisColonnesFormulas> itemsMapper = new ItemsMapper<ILigne, TroisColonnesFormulas>(new GetItemsFunction<ILigne>(new ItemsSorter<ILigne>(Chiffrier.GetLignesFormula(_SECTIONS)).MoveLast(Chiffrier.IsMatchFormula(_DIVERS)).GetItems),
                                                                                                                    i => i.SousLignes.Select(sl => new TroisColonnesFormulas(sl.NoLigneUnique)
                                                                                                                                                   { Libelle    = Chiffrier.LibelleFormula(sl),
                                                                                                                                                     Courant    = Chiffrier.CourantFormula(sl),
                                                                                                                                                     Precedent  = Chiffrier.ComparatifFormula(sl) }));
            #region Fournisseurs

            // Suppliers get a fixed label and amounts aggregated over the whole pattern rather
            // than per line.
            itemsMapper.AddSpecialCase(Chiffrier.IsMatchFormula(_FOURNISSEURS_COURANT_PRECEDENT),
                                       new TroisColonnesFormulas("_FOURNISSEURS")
                                       { Libelle   = new AppliedValueFormula<string>(() => _FOURNISSEURS_LIBELLE),
                                         Courant   = Chiffrier.CourantFormula(_FOURNISSEURS_COURANT_PRECEDENT),
                                         Precedent = Chiffrier.ComparatifFormula(_FOURNISSEURS_COURANT_PRECEDENT) }); // Fournisseur

            #endregion

            #region Avances de l'actionnaire

            // The pattern matches both the asset account and the liability account, and the
            // amounts below net the liability account against the asset account read through
            // its inverse, so a matching asset line is claimed by this row and counted in it.
            itemsMapper.AddSpecialCase(Chiffrier.IsMatchFormula(_AVANCES_AUX_ACTIONNAIRES_PRECEDENT),
                                       new TroisColonnesFormulas("AvancesAuxActionnaires")
                                       { Libelle = new AppliedValueFormula<string>(() =>
                                                                                   {
                                                                                       // Label resolution: the first liability line's first
                                                                                       // sub-line label, then that line's own label, and
                                                                                       // the fixed text only when no liability line exists.
                                                                                       ILigne avancesAuxActionnaires = Chiffrier.GetLignes(_AVANCES_AUX_ACTIONNAIRES_PASSIF_PRECEDENT)
                                                                                                                                .FirstOrDefault();

                                                                                       if (avancesAuxActionnaires != null)
                                                                                       {
                                                                                           ISousLigne sousLigne = avancesAuxActionnaires.SousLignes.FirstOrDefault();

                                                                                           if (sousLigne != null)
                                                                                               return sousLigne.Libelle;

                                                                                           return avancesAuxActionnaires.Libelle;
                                                                                       }
                                                                                       else
                                                                                       {
                                                                                           return _AVANCES_AUX_ACTIONNAIRES;
                                                                                       }
                                                                                   }),
                                         Courant = new AppliedValueFormula<Montant>(() =>
                                                                                    {
                                                                                        // Adds the liability amount to the inverse reading
                                                                                        // of the asset account and floors the result at
                                                                                        // zero; for example liability 5000 with an inverse
                                                                                        // asset reading of -1200 shows 3800, while -7000
                                                                                        // gives -2000 and the row shows 0.
                                                                                        Montant montant = Chiffrier.Courant(_AVANCES_AUX_ACTIONNAIRES_PASSIF_PRECEDENT) + Chiffrier.CourantInverse(_AVANCES_AUX_ACTIONNAIRES_ACTIF_PRECEDENT);
                                                                                              montant   = montant < Montant.Zero
                                                                                                              ? Montant.Zero
                                                                                                              : montant;

                                                                                        return montant;
                                                                                    }),
                                         Precedent = new AppliedValueFormula<Montant>(() =>
                                                                                      {
                                                                                          // Same netting and zero floor applied to the
                                                                                          // comparative year.
                                                                                          Montant montant = Chiffrier.Comparatif(_AVANCES_AUX_ACTIONNAIRES_PASSIF_PRECEDENT) + Chiffrier.ComparatifInverse(_AVANCES_AUX_ACTIONNAIRES_ACTIF_PRECEDENT);
                                                                                                montant   = montant < Montant.Zero
                                                                                                            ? Montant.Zero
                                                                                                            : montant;

                                                                                          return montant;
                                                                                      }) }); // AvancesAuxActionnaires

            #endregion

            #region Salaires nets

            // Net salaries keep the ledger label of their account instead of a fixed one.
            itemsMapper.AddSpecialCase(Chiffrier.IsMatchFormula(SalairesNets),
                                       new TroisColonnesFormulas("SalairesNets")
                                       { Libelle = new AppliedValueFormula<string>(() =>
                                                                                   {
                                                                                       // The label is read from Chiffrier at each
                                                                                       // evaluation, so renaming the account in the ledger
                                                                                       // changes the row.
                                                                                       Chiffrier.Libelle(SalairesNets);
                                                                                       return Chiffrier.Libelle(SalairesNets);
                                                                                   }),
                                         Courant   = Chiffrier.CourantFormula(SalairesNets),
                                         Precedent = Chiffrier.ComparatifFormula(SalairesNets) }); // SalairesNets

            #endregion

            #region Deductions source

            // Source deductions use their own account label and amounts, without netting.
            itemsMapper.AddSpecialCase(Chiffrier.IsMatchFormula(DeductionsSource),
                                       new TroisColonnesFormulas("DeductionsSource")
                                       { Libelle = new AppliedValueFormula<string>(() => Chiffrier.Libelle(DeductionsSource)),
                                         Courant = Chiffrier.CourantFormula(DeductionsSource),
                                         Precedent = Chiffrier.ComparatifFormula(DeductionsSource) }); // DeductionsSource

            #endregion

            #region Impots fonciers

            // Property taxes are handled the same way as source deductions, with the label and
            // both amounts read from their account.
            itemsMapper.AddSpecialCase(Chiffrier.IsMatchFormula(ImpotsFonciers),
                                       new TroisColonnesFormulas("ImpotsFonciers")
                                       { Libelle = new AppliedValueFormula<string>(() => Chiffrier.Libelle(ImpotsFonciers)),
                                         Courant = Chiffrier.CourantFormula(ImpotsFonciers),
                                         Precedent = Chiffrier.ComparatifFormula(ImpotsFonciers) }); // ImpotsFonciers

            #endregion

            #region Taxes de ventes

            // Sales taxes net the payable range against the receivable range so that a single row
            // shows the balance owed.
            itemsMapper.AddSpecialCase(Chiffrier.IsMatchFormula(_TAXES_VENTE_COURANT_PRECEDENT),
                                       new TroisColonnesFormulas("_TAXES_VENTE")
                                       { Libelle   = new AppliedValueFormula<string>(() => _TAXES_VENTE_LIBELLE),
                                         Courant   = new AppliedValueFormula<Montant>(() =>
                                                                                      {
                                                                                          // The payable range is read directly and the
                                                                                          // receivable range through its inverse reading; for
                                                                                          // example payable 800 and an inverse receivable
                                                                                          // reading of -300 give 500, and a sum below zero
                                                                                          // shows 0.
                                                                                          Montant passif = Chiffrier.Courant(_TAXES_VENTE_COURANT_PASSIF_PRECEDENT);
                                                                                          Montant actif  = Chiffrier.CourantInverse(_TAXES_VENTE_COURANT_ACTIF_PRECEDENT);
                                                                                          Montant montant = passif + actif;
                                                                                                montant = montant < Montant.Zero
                                                                                                          ? Montant.Zero
                                                                                                          : montant;

                                                                                          return montant;
                                                                                      }),
                                         Precedent = new AppliedValueFormula<Montant>(() =>
                                                                                      {
                                                                                          // Same netting and floor for the comparative year.
                                                                                          Montant passif = Chiffrier.Comparatif(_TAXES_VENTE_COURANT_PASSIF_PRECEDENT);
                                                                                          Montant actif  = Chiffrier.ComparatifInverse(_TAXES_VENTE_COURANT_ACTIF_PRECEDENT);
                                                                                          Montant montant = passif + actif;
                                                                                                montant = montant < Montant.Zero
                                                                                                          ? Montant.Zero
                                                                                                          : montant;

                                                                                          return montant;
                                                                                      }) }); // Taxes de ventes

            #endregion

            #region Financement - Du achat immo

            // The label prefers the line for the single account; failing that, it takes the first
            // line of the range, and First throws InvalidOperationException if the range has no
            // lines at evaluation time.
            itemsMapper.AddSpecialCase(Chiffrier.IsMatchFormula(_DU_ACHAT_IMMO_COURANT_PRECEDENT),
                                       new TroisColonnesFormulas("_DU_ACHAT_IMMO")
                                       { Libelle = new AppliedValueFormula<string>(() => (Chiffrier.GetLignes(_DU_ACHAT_IMMO_LIBELLE).FirstOrDefault() ?? Chiffrier.GetLignes(_DU_ACHAT_IMMO_COURANT_PRECEDENT).First()).Libelle),
                                         Courant = Chiffrier.CourantFormula(_DU_ACHAT_IMMO_COURANT_PRECEDENT),
                                         Precedent = Chiffrier.ComparatifFormula(_DU_ACHAT_IMMO_COURANT_PRECEDENT) }); // Financement - Du achat immo

            #endregion

            #region Frais courus

            // Accrued liabilities take the section label rather than a line label, and their
            // amounts aggregate the whole pattern.
            itemsMapper.AddSpecialCase(Chiffrier.IsMatchFormula(_FRAIS_COURUS_COURANT_PRECEDENT),
                                       new TroisColonnesFormulas("_FRAIS_COURUS")
                                       { Libelle = new AppliedValueFormula<string>(() => Chiffrier.LibelleSection(_FRAIS_COURUS_COURANT_PRECEDENT)),
                                         Courant = Chiffrier.CourantFormula(_FRAIS_COURUS_COURANT_PRECEDENT),
                                         Precedent = Chiffrier.ComparatifFormula(_FRAIS_COURUS_COURANT_PRECEDENT) }); // Frais courus

            #endregion

            // Special cases are registered before the mapper is returned, so they are in place
            // before the item row first evaluates it.
            return itemsMapper;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Holds the provider that initialize populates and the FormulasProvider property exposes.
        /// </summary>
        readonly FormulasProvider provider;

        #endregion
    }
}
