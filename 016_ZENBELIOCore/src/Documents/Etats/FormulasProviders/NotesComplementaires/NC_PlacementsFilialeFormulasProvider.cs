/*
 * Builds the formulas for the NC_PlacementsFiliale note, whose rows come from the Chiffrier lines
 * under code "156800". initialize runs once from the constructor and wires the title, the period
 * labels, one row per sub-line of those lines, and each row's label and amounts through
 * Chiffrier's formulas. It also sets current and comparative column totals and the visibility of
 * the total rows, which depends on the Placements row set. initialize reads Etat, Chiffrier,
 * Annees and Visibility directly, so these static properties must be set before construction, and
 * Orders must be set before the note number is evaluated.
 */
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;


namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_PlacementsFilialeFormulasProvider
    {
        private readonly FormulasProvider provider;
        /// <summary>
        /// Chiffrier line code shared by the title, the row source and the change handler, so
        /// changing it moves all three together.
        /// </summary>
        private const string _LIGNE_PLACEMENT = "156800";

        public NC_PlacementsFilialeFormulasProvider()
        {
            provider = new FormulasProvider();
            initialize();
        }
        public FormulasProvider FormulasProvider
        {
            get { return provider; }
        }

        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }
        public static VisibilityFormulas Visibility { get; set; }

        private void initialize()
        {
            var activated = Etat.GetCell(
                NoteTypes.NC_PlacementsFiliale,
                "Main",
                "Titre",
                "CheckBox");

            // Activation mirrors the title checkbox, and handlers are attached to that cell's
            // ValueChanged event.
            provider.SetEtat(new Activated{
                Method = new ActivatedFormula(() => activated.GetValue<bool>()),
                Register = h => activated.ValueChanged += h,
                Unregister = h => activated.ValueChanged -= h
            });

            provider.SetCell<string>("Main.Titre.NoNote", 
                new Value<string>(new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_PlacementsFiliale))));

            // The label is fetched from Chiffrier and upper-cased each time the formula runs.
            provider.SetCell<string>("Main.Titre.Titre",
                new Value<string>(new AppliedValueFormula<string>(() => Chiffrier.Libelle(_LIGNE_PLACEMENT).ToUpper())));

            // AnneeCourante is passed as a method group, so the Annees instance is bound when
            // initialize runs while the year text is produced at evaluation.
            provider.SetCell<string>("Main.Periode.Courant",
                new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));

            provider.SetCell<string>("Main.Periode.Precedent",
                new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));

            // Each Chiffrier line contributes all of its sub-lines, flattened by SelectMany, so
            // two lines with 3 and 2 sub-lines give 5 rows. The row set follows the LignesChanged
            // event of the handler for the same line code.
            provider.SetRow(
                "Main.Placements",
                new Items<ISousLigne>
                {
                    Method = () => Chiffrier.GetLignes(_LIGNE_PLACEMENT).SelectMany(l => l.SousLignes),
                    Register = h => Chiffrier.Handler(_LIGNE_PLACEMENT).LignesChanged += h,
                    Unregister = h => Chiffrier.Handler(_LIGNE_PLACEMENT).LignesChanged -= h,
                });
            
            // ValueApplicator applies Chiffrier's formula to each row's ISousLigne, so every row
            // gets its own label and amounts.
            provider.SetCell("Main.Placements.Libelle",
                new ValueApplicator<string, ISousLigne>(Chiffrier.LibelleFormula));

            provider.SetCell("Main.Placements.Courant",
                new ValueApplicator<Montant, ISousLigne>(Chiffrier.CourantFormula));

            provider.SetCell("Main.Placements.Precedent",
                new ValueApplicator<Montant, ISousLigne>(Chiffrier.ComparatifFormula));

            // Column references over all Placements rows, used by the two totals below.
            var placementsCourant = Etat.GetCell(NoteTypes.NC_PlacementsFiliale, "Main", "Placements", "Courant");
            var placementsPrecedent = Etat.GetCell(NoteTypes.NC_PlacementsFiliale, "Main", "Placements", "Precedent");

            // Sums the current column with a + combiner and follows any Courant cell's
            // ValueChanged, so row amounts 100 and 50 would give 150.
            provider.SetCell("Main.Total.Courant", new Value<Montant>
            {
                Method = () => placementsCourant.GetValue<Montant>((m1, m2) => m1 + m2),
                Register = h => placementsCourant.ValueChanged += h,
                Unregister = h => placementsCourant.ValueChanged -= h
            });

            // Same combination for the comparative column.
            provider.SetCell("Main.Total.Precedent", new Value<Montant>
            {
                Method = () => placementsPrecedent.GetValue<Montant>((m1, m2) => m1 + m2),
                Register = h => placementsPrecedent.ValueChanged += h,
                Unregister = h => placementsPrecedent.ValueChanged -= h
            });

            // "Total ligne" and "Total" get identical visibility rules tied to the Placements row
            // set, while "Total double lignes" below passes 1 instead of 2 with the same rows.
            provider.SetRow("Main.Total ligne",
                new Visibility(Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(NoteTypes.NC_PlacementsFiliale, "Main", "Placements"))));

            provider.SetRow("Main.Total",
                new Visibility(Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(NoteTypes.NC_PlacementsFiliale, "Main", "Placements"))));

            provider.SetRow("Main.Total double lignes",
                new Visibility(Visibility.Visible(VisibleState.Visible, 1, Etat.GetRow(NoteTypes.NC_PlacementsFiliale, "Main", "Placements"))));
        }

        /// <summary>
        /// Returns the same flattened sub-lines as the Placements row source.
        /// </summary>
        private IEnumerable<ISousLigne> LignesFiliale()
        {
            return Chiffrier.GetLignes(_LIGNE_PLACEMENT).SelectMany(l => l.SousLignes);
        }
    }
}
