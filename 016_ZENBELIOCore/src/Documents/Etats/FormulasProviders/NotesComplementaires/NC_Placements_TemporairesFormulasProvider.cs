/*
 * Builds the formulas for the complementary note on temporary investments and exposes them through
 * one FormulasProvider filled by the constructor. It wires the activation checkbox, the note
 * number and the period headers. It also wires a list of item rows taken from worksheet sections
 * 110000 to 115000 and a total row that sums those items for each period. All formulas rely on the
 * static Annees, Chiffrier, Etat and Orders objects.
 */
namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    using ZENBELIO.Core.Documents.Etats.Formulas;
    using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
    using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
    using ZENBELIO.Data.Chiffrier;
    using ZENBELIO.Data.Types;
    using ZENBELIO.Documents.Etats;
    using ZENBELIO.Core.Documents.Etats.Formulas;
    using ZENBELIO.Documents.Etats.Formules;
    using System.Linq;

    /// <summary>
    /// Représente le fournisseur de formules de la note complémentaire des placements temporaires.
    /// </summary>
    public class NC_Placements_TemporairesFormulasProvider
    {
        #region Propriétés

        /// <summary>
        /// Représente le fournisseur de formules.
        /// </summary>
        private readonly FormulasProvider provider;

        /// <summary>
        /// Obtient ou définit les années sur lesquelles sont basées les formules.
        /// </summary>
        public static AnneesFormulas Annees { get; set; }

        /// <summary>
        /// Obtient ou définit les formules basées sur le chiffrier.
        /// </summary>
        public static ChiffrierFormulas Chiffrier { get; set; }

        /// <summary>
        /// Obtient ou définit les formules basées sur l'état.
        /// </summary>
        public static EtatFormulas Etat { get; set; }

        /// <summary>
        /// Obtient ou définit les formules basées sur les données de la note complémentaire.
        /// </summary>
        public static OrderFormulas Orders { get; set; }

        /// <summary>
        /// Section range read by GetPlacements and watched for line changes by the item row.
        /// </summary>
        private readonly string SECTIONS = "s110000-115000";
        /// <summary>
        /// Accrued-interest line, passed as a match formula to the sorter's MoveFirst.
        /// </summary>
        private readonly string LIGNE_INTERETS_COURUS = "114000";

        #endregion Propriétés

        #region Constructeurs

        /// <summary>
        /// The static Annees, Chiffrier, Etat and Orders must be assigned beforehand, because
        /// initialize uses them during construction.
        /// </summary>
        public NC_Placements_TemporairesFormulasProvider()
        {
            this.provider = new FormulasProvider();
            this.initialize();
        }

        #endregion Constructeurs

        #region Méthodes

        /// <summary>
        /// Obtient un fournisseur de formules.
        /// </summary>
        public FormulasProvider FormulasProvider
        {
            get
            {
                return this.provider;
            }
        }

        /// <summary>
        /// Initialise les formules pour les champs dynamiques.
        /// </summary>
        private void initialize()
        {
            #region IsActive

            // Activation follows this note's title checkbox and is re-evaluated on its
            // ValueChanged event.
            var activated = Etat.GetCell(NoteTypes.NC_Placements_Temporaires, "Main", "Titre", "CheckBox");

            this.provider.SetEtat(new Activated
            {
                Method = () => activated.GetValue<bool>(),
                Register = h => activated.ValueChanged += h,
                Unregister = h => activated.ValueChanged -= h,
            });

            #endregion IsActive

            #region Cellule

            // Note number with its dot and the two period headers, from Orders and Annees.
            this.provider.SetCell("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Placements_Temporaires)));
            this.provider.SetCell("Main.Placements.Periode.Courant", new Value<string>(Annees.AnneeCourante));
            this.provider.SetCell("Main.Placements.Periode.Precedent", new Value<string>(Annees.AnneePrecedente));

            #endregion Cellule

            #region Lignes

            // Mapper built once; the row formula below reads its items each time the row is
            // refreshed.
            var placements = this.GetPlacements();

            // The row is refreshed whenever Chiffrier reports a line change within SECTIONS.
            this.provider.SetRow("Main.Placements.Placements", new Items<TroisColonnesFormulas>
            {
                Method = placements.GetItems,
                Register = h => Chiffrier.Handler(this.SECTIONS).LignesChanged += h,
                Unregister = h => Chiffrier.Handler(this.SECTIONS).LignesChanged -= h
            });

            // Each column cell of an item row evaluates that row's label, current or comparative
            // formula.
            this.provider.SetCell("Main.Placements.Placements.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(c => c.Libelle)));
            this.provider.SetCell("Main.Placements.Placements.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(c => c.Courant)));
            this.provider.SetCell("Main.Placements.Placements.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(c => c.Precedent)));

            #endregion Lignes

            #region Total

            // Total per period: the Courant or Precedent cells of all Placements items are
            // combined with a + b; for example, items of 1,200 and 300 give 1,500.
            this.provider.SetCell("Main.Placements.Total.Courant", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Placements_Temporaires, "Main.Placements", "Placements", "Courant", (a, b) => a + b)));
            this.provider.SetCell("Main.Placements.Total.Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Placements_Temporaires, "Main.Placements", "Placements", "Precedent", (a, b) => a + b)));

            #endregion Total
        }

        /// <summary>
        /// Maps the section's worksheet lines to three-column items for the Placements row.
        /// </summary>
        private ItemsMapper<ILigne, TroisColonnesFormulas> GetPlacements()
        {
            return new ItemsMapper<ILigne, TroisColonnesFormulas>(new ItemsSorter<ILigne>(Chiffrier.GetLignesFormula(this.SECTIONS)).MoveFirst(Chiffrier.IsMatchFormula(this.LIGNE_INTERETS_COURUS)).GetItems, i => i.SousLignes.Select(sl => new TroisColonnesFormulas(sl.NoLigneUnique)
            {
                Libelle = Chiffrier.LibelleFormula(sl),
                Courant = Chiffrier.CourantFormula(sl),
                Precedent = Chiffrier.ComparatifFormula(sl)
            }));
        }

        #endregion Méthodes
    }
}
