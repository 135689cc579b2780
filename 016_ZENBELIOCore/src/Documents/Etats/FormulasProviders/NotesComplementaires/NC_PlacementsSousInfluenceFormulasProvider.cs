/*
 * Builds the formulas for a complementary note on placements: a FormulasProvider filled once, in
 * the constructor, with title, period, detail rows, totals and visibility rules. The static
 * helpers (Annees, Chiffrier, Etat, Orders, Visibility) must be assigned before any instance is
 * created, because the constructor reads them at once. Detail rows are the sub-lines of the
 * chiffrier lines under one line code. The totals add up the detail cells and are re-evaluated
 * through ValueChanged subscriptions.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_PlacementsSousInfluenceFormulasProvider
    {
        /// <summary>
        /// One line code feeds the title label, the row source and the handler whose LignesChanged
        /// event refreshes the rows.
        /// </summary>
        private const String _LIGNE_PLACEMENT = "157200";

        /// <summary>
        /// These static properties are shared by every instance; if one is still null when the
        /// constructor runs, initialize throws a NullReferenceException.
        /// </summary>
        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }
        public static VisibilityFormulas Visibility { get; set; }

        private readonly FormulasProvider provider;

        public NC_PlacementsSousInfluenceFormulasProvider()
        {
            provider = new FormulasProvider();
            // Runs during construction, so the provider returned by FormulasProvider is fully set
            // up as soon as the object exists.
            initialize();
        }

        public FormulasProvider FormulasProvider
        {
            get { return provider; }
        }

        private void initialize()
        {
            // The note is active when its title checkbox is checked; subscribing to ValueChanged
            // makes the state be read again whenever the box toggles.
            var activated = Etat.GetCell(NoteTypes.NC_PlacementsSousInfluence, "Main", "Titre", "CheckBox");
            provider.SetEtat(new ZENBELIO.Documents.Etats.Formules.Activated()
            {
                Method = () => activated.GetValue<Boolean>(),
                Register = (h) => activated.ValueChanged += h,
                Unregister = (h) => activated.ValueChanged -= h
            }, null);

            provider.SetCell("Main.Titre.NoNote", new Value<String>((AppliedValueFormula<String>)(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_PlacementsSousInfluence))));
            // ToUpper uses the current culture.
            provider.SetCell("Main.Titre.Titre", new Value<String>((AppliedValueFormula<String>)(() => Chiffrier.Libelle(_LIGNE_PLACEMENT).ToUpper())));
            provider.SetCell("Main.Periode.Courant", new Value<String>((AppliedValueFormula<String>)Annees.AnneeCourante));
            provider.SetCell("Main.Periode.Precedent", new Value<String>((AppliedValueFormula<String>)Annees.AnneePrecedente));

            // Rows flatten the sub-lines of every line found for the code, so lines without
            // sub-lines add no rows and an empty result gives no rows; the set is queried again on
            // LignesChanged.
            provider.SetRow<ISousLigne>("Main.Placements", new Items<ISousLigne>()
            {
                Method = () => Chiffrier.GetLignes(_LIGNE_PLACEMENT).SelectMany((l) => l.SousLignes),
                Register = (h) => Chiffrier.Handler(_LIGNE_PLACEMENT).LignesChanged += h,
                Unregister = (h) => Chiffrier.Handler(_LIGNE_PLACEMENT).LignesChanged -= h,
            });

            // Each column is computed per sub-line by a chiffrier formula; Precedent takes the
            // comparative amount.
            provider.SetCell("Main.Placements.Libelle", new ValueApplicator<String, ISousLigne>((ItemValueFormulaApplicator<String, ISousLigne>)Chiffrier.LibelleFormula));
            provider.SetCell("Main.Placements.Courant", new ValueApplicator<Montant, ISousLigne>((ItemValueFormulaApplicator<Montant, ISousLigne>)Chiffrier.CourantFormula));
            provider.SetCell("Main.Placements.Precedent", new ValueApplicator<Montant, ISousLigne>((ItemValueFormulaApplicator<Montant, ISousLigne>)Chiffrier.ComparatifFormula));

            var placementsCourant = Etat.GetCell(NoteTypes.NC_PlacementsSousInfluence, "Main", "Placements", "Courant");
            var placementsPrecedent = Etat.GetCell(NoteTypes.NC_PlacementsSousInfluence, "Main", "Placements", "Precedent");

            // The combining function adds two amounts, so detail values 100 and 250 give a total
            // of 350.
            provider.SetCell("Main.Total.Courant", new Value<Montant>()
            {
                Method = () => placementsCourant.GetValue<Montant>((m1, m2) => (m1 + m2)),
                Register = (h) => placementsCourant.ValueChanged += h,
                Unregister = (h) => placementsCourant.ValueChanged -= h
            });
            provider.SetCell("Main.Total.Precedent", new Value<Montant>()
            {
                Method = () => placementsPrecedent.GetValue<Montant>((m1, m2) => (m1 + m2)),
                Register = (h) => placementsPrecedent.ValueChanged += h,
                Unregister = (h) => placementsPrecedent.ValueChanged -= h
            });

            // All three total rows take their visibility from the Placements row; the single total
            // rows pass 2, where the double-line row passes 1.
            provider.SetRow("Main.Total ligne", new ZENBELIO.Documents.Etats.Formules.Visibility(Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(NoteTypes.NC_PlacementsSousInfluence, "Main", "Placements"))));
            provider.SetRow("Main.Total", new ZENBELIO.Documents.Etats.Formules.Visibility(Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(NoteTypes.NC_PlacementsSousInfluence, "Main", "Placements"))));
            provider.SetRow("Main.Total double lignes", new ZENBELIO.Documents.Etats.Formules.Visibility(Visibility.Visible(VisibleState.Visible, 1, Etat.GetRow(NoteTypes.NC_PlacementsSousInfluence, "Main", "Placements"))));
        }

        /// <summary>
        /// Yields the same flattened sub-lines as the Placements row source, computed afresh each
        /// time the result is enumerated.
        /// </summary>
        private IEnumerable<ISousLigne> LignesCoEntreprise()
        {
            return Chiffrier.GetLignes(_LIGNE_PLACEMENT).SelectMany((l) => l.SousLignes);
        }
    }
}
