/*
 * Builds the formula set for the note on financial assets by maturity
 * (NC_Actifs_Financiers_Echeance). The constructor creates one FormulasProvider and fills it
 * immediately. The note's activation comes from its title checkbox, and its header cells come from
 * the note order and the years. It then adds one row per sub-line of chart section _SECTIONS and
 * two total cells that add up the item columns. All data comes from the four static formula
 * services, which every instance shares.
 */
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Actifs_Financiers_EcheanceFormulasProvider
    {
        /// <summary>
        /// The same section code is used to read the lines and to subscribe to their changes, so
        /// the item row is rebuilt when this section's lines change.
        /// </summary>
        private static readonly String _SECTIONS = "s151000";

        private readonly FormulasProvider provider;

        /// <summary>
        /// Annees, Chiffrier, Etat and Orders must be assigned before any instance is constructed,
        /// because initialize reads them during construction.
        /// </summary>
        public static ZENBELIO.Core.Documents.Etats.Formulas.AnneesFormulas Annees
        { get; set; }

        public static ZENBELIO.Core.Documents.Etats.Formulas.ChiffrierFormulas Chiffrier
        { get; set; }

        public static ZENBELIO.Core.Documents.Etats.Formulas.EtatFormulas Etat
        { get; set; }

        public static ZENBELIO.Core.Documents.Etats.Formulas.OrderFormulas Orders
        { get; set; }

        public NC_Actifs_Financiers_EcheanceFormulasProvider()
        {
            this.provider = new FormulasProvider();

            this.initialize();
        }

        public FormulasProvider FormulasProvider => this.provider;

        private void initialize()
        {
            // The note's activation state follows the title checkbox cell: Method reads its
            // current value, and Register/Unregister forward the cell's ValueChanged event.
            var activated = Etat.GetCell(NoteTypes.NC_Actifs_Financiers_Echeance, "Main", "Titre", "CheckBox");
            this.provider.SetEtat(new ZENBELIO.Documents.Etats.Formules.Activated()
            {
                Method = () => activated.GetValue<bool>(),
                Register = h => activated.ValueChanged += h,
                Unregister = h => activated.ValueChanged -= h
            }, (ZENBELIO.Documents.Etats.Formules.Titre)null);

            // The lambda looks up the note number each time it is evaluated rather than once at
            // setup.
            this.provider.SetCell("Main.Titre.NoNote", new Value<string>(new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Actifs_Financiers_Echeance))));

            this.provider.SetCell("Main.Actifs.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
            this.provider.SetCell("Main.Actifs.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));

            // Chiffrier.Handler(_SECTIONS) is resolved again on every subscribe and unsubscribe
            // rather than cached here.
            this.provider.SetRow("Main.Actifs.Item", new Items<ZENBELIO.Data.Chiffrier.ISousLigne>()
            {
                Method = this.GetActifs,
                Register = h => Chiffrier.Handler(_SECTIONS).LignesChanged += h,
                Unregister = h => Chiffrier.Handler(_SECTIONS).LignesChanged -= h
            });

            // Each item cell applies a chart formula to its own sub-line; the Precedent column
            // uses the comparative-year formula.
            this.provider.SetCell("Main.Actifs.Item.Libelle", new ValueApplicator<string, ZENBELIO.Data.Chiffrier.ISousLigne>(new ItemValueFormulaApplicator<string, ZENBELIO.Data.Chiffrier.ISousLigne>(Chiffrier.LibelleFormula)));
            this.provider.SetCell("Main.Actifs.Item.Courant", new ValueApplicator<ZENBELIO.Data.Types.Montant, ZENBELIO.Data.Chiffrier.ISousLigne>(new ItemValueFormulaApplicator<ZENBELIO.Data.Types.Montant, ZENBELIO.Data.Chiffrier.ISousLigne>(Chiffrier.CourantFormula)));
            this.provider.SetCell("Main.Actifs.Item.Precedent", new ValueApplicator<ZENBELIO.Data.Types.Montant, ZENBELIO.Data.Chiffrier.ISousLigne>(new ItemValueFormulaApplicator<ZENBELIO.Data.Types.Montant, ZENBELIO.Data.Chiffrier.ISousLigne>(Chiffrier.ComparatifFormula)));

            // The total folds the Courant values of all Item rows of this note with addition; for
            // example, items of 100 and 250 give 350.
            this.provider.SetCell("Main.Actifs.Total.Courant", new Value<ZENBELIO.Data.Types.Montant>(Etat.GetCellValue<ZENBELIO.Data.Types.Montant>(NoteTypes.NC_Actifs_Financiers_Echeance, "Main.Actifs", "Item", "Courant",
                (a, b) => (a + b))));

            this.provider.SetCell("Main.Actifs.Total.Precedent", new Value<ZENBELIO.Data.Types.Montant>(Etat.GetCellValue<ZENBELIO.Data.Types.Montant>(NoteTypes.NC_Actifs_Financiers_Echeance, "Main.Actifs", "Item", "Precedent",
                (a, b) => (a + b))));
        }

        /// <summary>
        /// Flattens the section: each line contributes its sub-lines in order, so a line with no
        /// sub-lines adds nothing and an empty section yields no rows.
        /// </summary>
        private IEnumerable<ZENBELIO.Data.Chiffrier.ISousLigne> GetActifs()
        {
            return Chiffrier.GetLignes(new string[] { _SECTIONS }).SelectMany(l => l.SousLignes);
        }

    }
}
