/*
 * Builds the formulas for the complementary note on investments ("placements") and exposes them
 * through one FormulasProvider. The constructor creates that provider and fills it at once. The
 * formulas cover the note's activation checkbox, the note number, a title that depends on the
 * participation notes' totals, and item rows drawn from a range of worksheet ("chiffrier") lines.
 * They also cover a subtotal of those rows, the worksheet line for investments realisable next
 * year, and a grand total. Every formula reads the static Annees, Chiffrier, Etat, Orders and
 * Visibility objects, which are shared by all instances.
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
    /// Représente le fournisseur de formules de la note complémentaire des placements.
    /// </summary>
    public class NC_PlacementsFormulasProvider
    {
        #region Constantes

        /// <summary>
        /// Worksheet line numbers of the subsidiary, joint-venture and significant-influence
        /// participations; they are appended to the other-lines range below.
        /// </summary>
        private const string _LIGNE_FILIALE = "156800";
        private const string _LIGNE_COENTREPRISE = "157000";
        private const string _LIGNE_SATELLITE = "157200";
        /// <summary>
        /// Concatenation gives "155100-159500 /156800/157000/157200", the range plus the three
        /// participation line numbers separated by slashes, which Chiffrier receives as a single
        /// line specification.
        /// </summary>
        private const string _LIGNES_AUTRES = "155100-159500 /" + _LIGNE_FILIALE + "/" + _LIGNE_COENTREPRISE + "/" + _LIGNE_SATELLITE;
        /// <summary>
        /// Agricultural investment lines; LignesAutres shows any match inside 155100-159500 as one
        /// item labelled by _LIGNES_AGRI_LIBELLE.
        /// </summary>
        private const string _LIGNES_AGRI = "158900-158950";
        private const string _LIGNES_AGRI_LIBELLE = "Agri-investissement";
        private const string _LIGNE_PLACEMENTS_REALISABLES_LIBELLE = "Placements réalisables au cours du prochain exercice";
        private const string _LIGNE_PLACEMENTS_REALISABLES = "160000";

        #endregion Constantes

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
        /// Obtient ou définit les formules de visibilité basées sur des critères booléens.
        /// </summary>
        public static VisibilityFormulas Visibility { get; set; }

        #endregion Propriétés

        #region Constructeurs

        /// <summary>
        /// Annees, Chiffrier, Etat and Orders must be assigned before construction, because
        /// initialize dereferences them immediately; Visibility is read later, when the Total
        /// Autres row's visibility is evaluated.
        /// </summary>
        public NC_PlacementsFormulasProvider()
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

            // The note is active while this checkbox cell holds true, and the provider is notified
            // through the cell's ValueChanged event whenever it is toggled.
            var activated = Etat.GetCell(NoteTypes.NC_Placements, "Main", "Titre", "CheckBox");

            this.provider.SetEtat(new Activated()
            {
                Method = () => activated.GetValue<bool>(),
                Register = h => activated.ValueChanged += h,
                Unregister = h => activated.ValueChanged -= h,
            });

            #endregion IsActive

            #region Cellule

            // Note number with its trailing dot, taken from the note ordering each time the cell
            // is evaluated.
            this.provider.SetCell("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Placements)));

            // One mapper instance is shared by the title formula, which counts its items, and by
            // the Main.Autres.Item row, which lists them.
            var AutreItems = this.LignesAutres();

            // Totals of the three participation notes for both periods; they are captured once
            // here and reused by the title's Method, Register and Unregister.
            var ParticipationsFilialeCourant = Etat.GetCell(NoteTypes.NC_PlacementsFiliale, "Main", "Total", "Courant");
            var ParticipationsCoentrepriseCourant = Etat.GetCell(NoteTypes.NC_PlacementsCoEntreprise, "Main", "Total", "Courant");
            var ParticipationsSousInfluenceCourant = Etat.GetCell(NoteTypes.NC_PlacementsSousInfluence, "Main", "Total", "Courant");

            var ParticipationsFilialePrecedent = Etat.GetCell(NoteTypes.NC_PlacementsFiliale, "Main", "Total", "Precedent");
            var ParticipationsCoentreprisePrecedent = Etat.GetCell(NoteTypes.NC_PlacementsCoEntreprise, "Main", "Total", "Precedent");
            var ParticipationsSousInfluencePrecedent = Etat.GetCell(NoteTypes.NC_PlacementsSousInfluence, "Main", "Total", "Precedent");

            this.provider.SetCell("Main.Titre.Titre", new Value<string>()
            {
                Method = () =>
                {
                    // The title switches as soon as any participation total is non-zero in either
                    // period: for example, a subsidiary total of 1,000 with the two others at zero
                    // gives "AUTRES PLACEMENTS", while all six at zero gives the upper-cased label
                    // of section s155000.
                    bool AvecParticipations_Courant = ParticipationsFilialeCourant.GetValue<Montant>() +
                                                      ParticipationsCoentrepriseCourant.GetValue<Montant>() +
                                                      ParticipationsSousInfluenceCourant.GetValue<Montant>() != Montant.Zero;

                    bool AvecParticipations_Precedent = ParticipationsFilialePrecedent.GetValue<Montant>() +
                                                        ParticipationsCoentreprisePrecedent.GetValue<Montant>() +
                                                        ParticipationsSousInfluencePrecedent.GetValue<Montant>() != Montant.Zero;

                    bool AvecAutresLignes = AutreItems.GetItems().Count() > 0;

                    return AvecParticipations_Courant || AvecParticipations_Precedent ? "AUTRES PLACEMENTS" : Chiffrier.LibelleSection("s155000").ToUpper();
                },
                Register = h =>
                {
                    // Subscribes the same handler to all six totals, so the title is recomputed
                    // whenever any of them changes.
                    ParticipationsFilialeCourant.ValueChanged += h;
                    ParticipationsCoentrepriseCourant.ValueChanged += h;
                    ParticipationsSousInfluenceCourant.ValueChanged += h;

                    ParticipationsFilialePrecedent.ValueChanged += h;
                    ParticipationsCoentreprisePrecedent.ValueChanged += h;
                    ParticipationsSousInfluencePrecedent.ValueChanged += h;
                },
                Unregister = h =>
                {
                    // Must detach exactly the six events attached in Register, otherwise the
                    // handler stays subscribed.
                    ParticipationsFilialeCourant.ValueChanged -= h;
                    ParticipationsCoentrepriseCourant.ValueChanged -= h;
                    ParticipationsSousInfluenceCourant.ValueChanged -= h;

                    ParticipationsFilialePrecedent.ValueChanged -= h;
                    ParticipationsCoentreprisePrecedent.ValueChanged -= h;
                    ParticipationsSousInfluencePrecedent.ValueChanged -= h;
                }
            });

            // The period headers take the current and previous year from Annees.
            this.provider.SetCell("Main.Periode.Courant", new Value<string>(Annees.AnneeCourante));
            this.provider.SetCell("Main.Periode.Precedent", new Value<string>(Annees.AnneePrecedente));

            #endregion Cellule

            #region Lignes

            // The item list is re-read from the mapper whenever Chiffrier signals a line change in
            // the other-lines specification.
            this.provider.SetRow("Main.Autres.Item", new Items<TroisColonnesFormulas>()
            {
                Method = AutreItems.GetItems,
                Register = h => Chiffrier.Handler(_LIGNES_AUTRES).LignesChanged += h,
                Unregister = h => Chiffrier.Handler(_LIGNES_AUTRES).LignesChanged -= h
            });

            // Each column cell of an item row evaluates the matching formula (label, current or
            // comparative amount) of that row's TroisColonnesFormulas.
            this.provider.SetCell("Main.Autres.Item.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(c => c.Libelle)));
            this.provider.SetCell("Main.Autres.Item.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(c => c.Courant)));
            this.provider.SetCell("Main.Autres.Item.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(c => c.Precedent)));

            #endregion Lignes

            #region Total

            // The subtotal row is hidden only when both the other-items row and the
            // realisable-investments row are hidden; if either is visible, it stays visible.
            this.provider.SetRow("Main.Total Autres", new Visibility(new AppliedVisibilityFormula(r =>
            {
                var visibilityAutres = Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(NoteTypes.NC_Placements, "Main.Autres", "Item")).Invoke(r);
                var visibilityPlacementsRealisables = Visibility.Visible(VisibleState.Visible, 1, Etat.GetRow(NoteTypes.NC_Placements, "Main", "Placements realisables")).Invoke(r);

                return visibilityAutres == VisibleState.Hidden && visibilityPlacementsRealisables == VisibleState.Hidden ? VisibleState.Hidden : VisibleState.Visible;
            })));

            // Sums the Courant cells of every Main.Autres item with a + b; for example, items of
            // 500 and 300 give 800.
            this.provider.SetCell("Main.Total Autres.Courant", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Placements, "Main.Autres", "Courant", (a, b) => a + b)));
            this.provider.SetCell("Main.Total Autres.Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Placements, "Main.Autres", "Precedent", (a, b) => a + b)));

            #endregion Total

            #region Placements Réalisables

            this.provider.SetCell("Main.Placements realisables.Libelle", new Value<string>(() => _LIGNE_PLACEMENTS_REALISABLES_LIBELLE));
            this.provider.SetCell("Main.Placements realisables.Courant", new Value<Montant>(() => Chiffrier.Courant(_LIGNE_PLACEMENTS_REALISABLES)));
            this.provider.SetCell("Main.Placements realisables.Precedent", new Value<Montant>(() => Chiffrier.Comparatif(_LIGNE_PLACEMENTS_REALISABLES)));

            #endregion Placements Réalisables

            #region Résumé

            // Grand total per period as subtotal plus realisable investments, both read back from
            // this note's own cells; for example, 800 + 200 gives 1,000.
            this.provider.SetCell("Main.Total.Courant", new Value<Montant>(() => Etat.GetCell(NoteTypes.NC_Placements, "Main", "Total Autres", "Courant").GetValue<Montant>() + Etat.GetCell(NoteTypes.NC_Placements, "Main", "Placements realisables", "Courant").GetValue<Montant>()));
            this.provider.SetCell("Main.Total.Precedent", new Value<Montant>(() => Etat.GetCell(NoteTypes.NC_Placements, "Main", "Total Autres", "Precedent").GetValue<Montant>() + Etat.GetCell(NoteTypes.NC_Placements, "Main", "Placements realisables", "Precedent").GetValue<Montant>()));

            #endregion Résumé
        }

        /// <summary>
        /// Builds the item source for Main.Autres from the worksheet lines of the other-lines
        /// specification, sorted by ItemsSorter.
        /// </summary>
        private ItemsMapper<ILigne, TroisColonnesFormulas> LignesAutres()
        {
            // Each line expands into one TroisColonnesFormulas per sub-line, keyed by
            // NoLigneUnique, with label, current and comparative formulas. AddSpecialCase pairs
            // the match formula for 158900-158950 with one item whose label is fixed and whose
            // amounts come from that whole range.
            return new ItemsMapper<ILigne, TroisColonnesFormulas>(new ItemsSorter<ILigne>(Chiffrier.GetLignesFormula(_LIGNES_AUTRES)).GetItems, i => i.SousLignes.Select(sl => new TroisColonnesFormulas(sl.NoLigneUnique)
            {
                Libelle = Chiffrier.LibelleFormula(sl),
                Courant = Chiffrier.CourantFormula(sl),
                Precedent = Chiffrier.ComparatifFormula(sl)
            }))
            .AddSpecialCase(
                Chiffrier.IsMatchFormula(_LIGNES_AGRI), new TroisColonnesFormulas("_LIGNES_AGRI")
                {
                    Libelle = () => _LIGNES_AGRI_LIBELLE,
                    Courant = Chiffrier.CourantFormula(_LIGNES_AGRI),
                    Precedent = Chiffrier.ComparatifFormula(_LIGNES_AGRI)
                });
        }

        #endregion Méthodes
    }
}
