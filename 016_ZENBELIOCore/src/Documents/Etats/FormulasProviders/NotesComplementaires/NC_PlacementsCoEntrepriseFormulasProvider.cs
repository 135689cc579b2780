/*
 * Builds the formula provider for the co-enterprise placements note. It supplies the note's
 * activation checkbox, its number and title, the period headers, one row per sub-line of Chiffrier
 * line _LIGNE_PLACEMENT, and current and prior totals. The rows are rebuilt when that line's lines
 * change, and each row's cells read their label and amounts from its sub-line. The totals follow
 * the Placements column cells.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_PlacementsCoEntrepriseFormulasProvider
    {
        /// <summary>
        /// Chiffrier line code shared by the title, the row source and its change subscription, so
        /// all three track the same line.
        /// </summary>
        const string _LIGNE_PLACEMENT = "157000";
        readonly FormulasProvider provider;

        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }
        public static VisibilityFormulas Visibility { get; set; }

        /// <summary>
        /// Etat, Chiffrier, Annees and Visibility are read during construction, so they must be
        /// assigned first. Orders is only read when the note number is evaluated.
        /// </summary>
        public NC_PlacementsCoEntrepriseFormulasProvider()
        {
            provider = new FormulasProvider();
            initialize();
        }

        public FormulasProvider FormulasProvider { get { return provider; } }

        private void initialize()
        {
            // The note's enabled state comes from its title checkbox. Register and Unregister let
            // the provider follow the checkbox's ValueChanged.
            ICell activated = Etat.GetCell(NoteTypes.NC_PlacementsCoEntreprise, "Main", "Titre", "CheckBox");

            provider.SetEtat(new Activated
            {
                Method = () => activated.GetValue<bool>(),
                Register = h => activated.ValueChanged += h,
                Unregister = h => activated.ValueChanged -= h
            });

            provider.SetCell("Main.Titre.NoNote", new Value<string>(new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_PlacementsCoEntreprise))));
            // The title is evaluated lazily and upper-cased on each evaluation.
            provider.SetCell("Main.Titre.Titre", new Value<string>(new AppliedValueFormula<string>(() => Chiffrier.Libelle(_LIGNE_PLACEMENT).ToUpper())));

            provider.SetCell("Main.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
            provider.SetCell("Main.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));

            // Every Chiffrier line under the code contributes all its sub-lines, flattened in
            // order. For example, two lines with two sub-lines each give four rows.
            provider.SetRow("Main.Placements", new Items<ISousLigne>
            {
                Method = () => Chiffrier.GetLignes(_LIGNE_PLACEMENT).SelectMany(l => l.SousLignes),
                Register = h => Chiffrier.Handler(_LIGNE_PLACEMENT).LignesChanged += h,
                Unregister = h => Chiffrier.Handler(_LIGNE_PLACEMENT).LignesChanged -= h
            });

            // These column cells are applied per row item, each reading from that row's
            // ISousLigne.
            provider.SetCell("Main.Placements.Libelle", new ValueApplicator<string, ISousLigne>(new ItemValueFormulaApplicator<string, ISousLigne>(Chiffrier.LibelleFormula)));
            provider.SetCell("Main.Placements.Courant", new ValueApplicator<Montant, ISousLigne>(new ItemValueFormulaApplicator<Montant, ISousLigne>(Chiffrier.CourantFormula)));
            provider.SetCell("Main.Placements.Precedent", new ValueApplicator<Montant, ISousLigne>(new ItemValueFormulaApplicator<Montant, ISousLigne>(Chiffrier.ComparatifFormula)));

            // These cells stand for the whole Placements column, so the totals below read them
            // rather than the sub-lines.
            ICell placementsCourant = Etat.GetCell(NoteTypes.NC_PlacementsCoEntreprise, "Main", "Placements", "Courant");
            ICell placementsPrecedent = Etat.GetCell(NoteTypes.NC_PlacementsCoEntreprise, "Main", "Placements", "Precedent");

            // Folds the column's values with addition and recomputes when any of them change.
            provider.SetCell("Main.Total.Courant", new Value<Montant>
            {
                Method = () => placementsCourant.GetValue<Montant>((m1, m2) => m1 + m2),
                Register = h => placementsCourant.ValueChanged += h,
                Unregister = h => placementsCourant.ValueChanged -= h
            });
            provider.SetCell("Main.Total.Precedent", new Value<Montant>
            {
                Method = () => placementsPrecedent.GetValue<Montant>((m1, m2) => m1 + m2),
                Register = h => placementsPrecedent.ValueChanged += h,
                Unregister = h => placementsPrecedent.ValueChanged -= h
            });

            // The three total rows take their visibility from the Placements row. The double-line
            // row passes 1 where the other two pass 2.
            provider.SetRow("Main.Total ligne", new Visibility(Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(NoteTypes.NC_PlacementsCoEntreprise, "Main", "Placements"))));
            provider.SetRow("Main.Total", new Visibility(Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(NoteTypes.NC_PlacementsCoEntreprise, "Main", "Placements"))));
            provider.SetRow("Main.Total double lignes", new Visibility(Visibility.Visible(VisibleState.Visible, 1, Etat.GetRow(NoteTypes.NC_PlacementsCoEntreprise, "Main", "Placements"))));
        }

        /// <summary>
        /// Returns the same flattened sub-line sequence as the Placements row source.
        /// </summary>
        private IEnumerable<ISousLigne> LignesCoEntreprise()
        {
            return Chiffrier.GetLignes(_LIGNE_PLACEMENT).SelectMany(l => l.SousLignes);
        }
    }
}
