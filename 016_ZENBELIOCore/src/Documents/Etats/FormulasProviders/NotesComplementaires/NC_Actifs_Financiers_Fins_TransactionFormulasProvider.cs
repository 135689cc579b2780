/*
 * Builds the formula set for the note on financial assets held for trading
 * (NC_Actifs_Financiers_Fins_Transaction). Its structure matches the other asset notes: the
 * activation comes from the title checkbox, the header shows the note number and years, there is
 * one item row per sub-line of section _SECTIONS, and the Courant and Precedent columns are
 * totalled. Unlike a direct sub-line row, each item here is a TroisColonnesFormulas object. That
 * object holds the label and amount formulas already bound to its sub-line, so the row's cells
 * only read its properties. The static services must be set before construction.
 */
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Actifs_Financiers_Fins_TransactionFormulasProvider
    {
        /// <summary>
        /// Used both as the source section for the lines and as the key of the handler whose
        /// LignesChanged event refreshes the item row.
        /// </summary>
        private static readonly string _SECTIONS = "s118000";

        private readonly FormulasProvider provider;

        /// <summary>
        /// These static services are shared by every instance and are read inside the constructor
        /// through initialize, so they must be assigned first.
        /// </summary>
        public static AnneesFormulas Annees { get; set; }

        public static ZENBELIO.Core.Documents.Etats.Formulas.ChiffrierFormulas Chiffrier { get; set; }

        public static ZENBELIO.Core.Documents.Etats.Formulas.EtatFormulas Etat { get; set; }

        public static ZENBELIO.Core.Documents.Etats.Formulas.OrderFormulas Orders { get; set; }

        public NC_Actifs_Financiers_Fins_TransactionFormulasProvider()
        {
            this.provider = new FormulasProvider();

            this.initialize();
        }

        public FormulasProvider FormulasProvider => this.provider;

        private void initialize()
        {
            // Activation reads the title checkbox value and subscribes to its ValueChanged event,
            // so toggling the box updates the note's state.
            var activated = Etat.GetCell(NoteTypes.NC_Actifs_Financiers_Fins_Transaction, "Main", "Titre", "CheckBox");
            this.provider.SetEtat(new ZENBELIO.Documents.Etats.Formules.Activated()
            {
                Method = () => activated.GetValue<bool>(),
                Register = h => activated.ValueChanged += h,
                Unregister = h => activated.ValueChanged -= h
            }, (ZENBELIO.Documents.Etats.Formules.Titre)null);

            this.provider.SetCell("Main.Titre.NoNote", new Value<string>(new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Actifs_Financiers_Fins_Transaction))));

            this.provider.SetCell("Main.Actifs.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
            this.provider.SetCell("Main.Actifs.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));

            // The mapper is built once here; its GetItems method becomes the row source and is
            // called again on every refresh.
            var items = GetItems();

            // The row is rebuilt when the section's lines change; the handler is looked up again
            // on each subscribe and unsubscribe.
            this.provider.SetRow("Main.Actifs.Item"
                , new Items<ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier.TroisColonnesFormulas>
                {
                    Method = items.GetItems,
                    Register = h => Chiffrier.Handler(_SECTIONS).LignesChanged += h,
                    Unregister = h => Chiffrier.Handler(_SECTIONS).LignesChanged -= h,
                });

            // The cells only read properties whose formulas were bound per sub-line when the
            // mapper produced the item.
            this.provider.SetCell("Main.Actifs.Item.Libelle", new ValueApplicator<string, ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier.TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier.TroisColonnesFormulas>(f => f.Libelle)));
            this.provider.SetCell("Main.Actifs.Item.Courant", new ValueApplicator<ZENBELIO.Data.Types.Montant, ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier.TroisColonnesFormulas>(new ItemValueFormulaApplicator<ZENBELIO.Data.Types.Montant, ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier.TroisColonnesFormulas>(f => f.Courant)));
            this.provider.SetCell("Main.Actifs.Item.Precedent", new ValueApplicator<ZENBELIO.Data.Types.Montant, ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier.TroisColonnesFormulas>(new ItemValueFormulaApplicator<ZENBELIO.Data.Types.Montant, ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier.TroisColonnesFormulas>(f => f.Precedent)));

            // Both totals fold the matching item column of this note with addition, e.g. 40 + 60
            // gives 100.
            this.provider.SetCell("Main.Actifs.Total.Courant", new Value<ZENBELIO.Data.Types.Montant>(Etat.GetCellValue<ZENBELIO.Data.Types.Montant>(NoteTypes.NC_Actifs_Financiers_Fins_Transaction, "Main.Actifs", "Item",
                "Courant", (a, b) => (a + b))));

            this.provider.SetCell("Main.Actifs.Total.Precedent", new Value<ZENBELIO.Data.Types.Montant>(Etat.GetCellValue<ZENBELIO.Data.Types.Montant>(NoteTypes.NC_Actifs_Financiers_Fins_Transaction, "Main.Actifs", "Item",
                "Precedent", (a, b) => (a + b))));
        }

        /// <summary>
        /// Chains two steps: an ItemsSorter over the section's line formula supplies the lines.
        /// Then each line expands into one TroisColonnesFormulas per sub-line, keyed by
        /// NoLigneUnique, carrying its label, current amount and comparative amount formulas.
        /// </summary>
        private ZENBELIO.Core.Documents.Etats.Formulas.Utilities.ItemsMapper<ZENBELIO.Data.Chiffrier.ILigne, ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier.TroisColonnesFormulas> GetItems()
        {
            // A line without sub-lines produces no items, and an empty section produces an empty
            // row set.
            return new ZENBELIO.Core.Documents.Etats.Formulas.Utilities.ItemsMapper<ZENBELIO.Data.Chiffrier.ILigne, ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier.TroisColonnesFormulas>(
                new ZENBELIO.Core.Documents.Etats.Formulas.Utilities.ItemsSorter<ZENBELIO.Data.Chiffrier.ILigne>(
                        Chiffrier.GetLignesFormula(new string[] { _SECTIONS })).GetItems,
                i => i.SousLignes.Select(
                       sl => new ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier.TroisColonnesFormulas(sl.NoLigneUnique)
                   {
                       Libelle = Chiffrier.LibelleFormula(sl),
                       Courant = Chiffrier.CourantFormula(sl),
                       Precedent = Chiffrier.ComparatifFormula(sl),
                   }));
        }
    }

}
