/*
 * Builds the formulas for the note on equipment held for rental, turning each sub-line of
 * trial-balance section s165000 into one table row. The row list comes from an items mapper over
 * that section's sub-lines and is refreshed when the section's lines change. Each column cell of a
 * row reads the matching per-item formula: label, cost, accumulated amount, and the current and
 * prior values. Each column total then folds the item cells of that column with addition.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Materiel_Destine_LocationFormulasProvider
    {
        /// <summary>
        /// These must be assigned before construction: Etat and Immos are used during initialize,
        /// while Chiffrier is used only when the row list registers or unregisters its change
        /// handler.
        /// </summary>
        public static ImmoFormulas Immos { get; set; }
        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }

        private readonly FormulasProvider provider;

        public NC_Materiel_Destine_LocationFormulasProvider()
        {
            provider = new FormulasProvider();

            initialize();
        }
        public FormulasProvider FormulasProvider { get { return provider; } }

        private void initialize()
        {
            // The title checkbox cell activates the note, and its ValueChanged event is forwarded
            // through the provider's handler.
            var activated = Etat.GetCell(NoteTypes.NC_Materiel_Destine_Location, "Main", "Titre", "CheckBox");

            provider.SetEtat(new Activated
            {
                Method = () => activated.GetValue<bool>(),
                Register = h => activated.ValueChanged+=h,
                Unregister = h => activated.ValueChanged-=h
            });
    
            provider.SetCell("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Materiel_Destine_Location)));
            provider.SetCell("Main.Materiel.Periode.Courant", new Value<string>(Annees.AnneeCourante));
            provider.SetCell("Main.Materiel.Periode.Precedent", new Value<string>(Annees.AnneePrecedente));

            //Items
            var immosMapper = getImmoItems();

            // The row list reads its items from the mapper and listens to LignesChanged on section
            // s165000, the same section the mapper reads, so adding or removing a sub-line changes
            // the rows.
            provider.SetRow("Main.Materiel.Item", new Items<CinqColonnesImmoFormulas>
            {
                Method = immosMapper.GetItems,
                Register = h => Chiffrier.Handler("s165000").LignesChanged += h,
                Unregister = h => Chiffrier.Handler("s165000").LignesChanged -= h
            });

            // Each column cell is an applicator that picks one formula out of the row's
            // CinqColonnesImmoFormulas object, so every row shows its own sub-line's values.
            provider.SetCell("Main.Materiel.Item.Libelle", new ValueApplicator<string, CinqColonnesImmoFormulas>(new ItemValueFormulaApplicator<string, CinqColonnesImmoFormulas>(f => f.Libelle)));
            provider.SetCell("Main.Materiel.Item.Cout", new ValueApplicator<Montant, CinqColonnesImmoFormulas>(new ItemValueFormulaApplicator<Montant, CinqColonnesImmoFormulas>(f => f.Cout)));
            provider.SetCell("Main.Materiel.Item.Cumule", new ValueApplicator<Montant, CinqColonnesImmoFormulas>(new ItemValueFormulaApplicator<Montant, CinqColonnesImmoFormulas>(f => f.Cumule)));
            // The value column keys contain a space ("Valeur Courant", "Valeur Precedent") and
            // must be spelled the same way in the total lines below.
            provider.SetCell("Main.Materiel.Item.Valeur Courant", new ValueApplicator<Montant, CinqColonnesImmoFormulas>(new ItemValueFormulaApplicator<Montant, CinqColonnesImmoFormulas>(f => f.ValeurCourante)));
            provider.SetCell("Main.Materiel.Item.Valeur Precedent", new ValueApplicator<Montant, CinqColonnesImmoFormulas>(new ItemValueFormulaApplicator<Montant, CinqColonnesImmoFormulas>(f => f.ValeurPrecedente)));

            //Totaux
            provider.SetCell("Main.Materiel.Total.Cout", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Materiel_Destine_Location, "Main.Materiel", "Item", "Cout", (a, b) => a + b)));
            provider.SetCell("Main.Materiel.Total.Cumule", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Materiel_Destine_Location, "Main.Materiel", "Item", "Cumule", (a, b) => a + b)));
            provider.SetCell("Main.Materiel.Total.Valeur Courant", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Materiel_Destine_Location, "Main.Materiel", "Item", "Valeur Courant", (a, b) => a + b)));
            provider.SetCell("Main.Materiel.Total.Valeur Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Materiel_Destine_Location, "Main.Materiel", "Item", "Valeur Precedent", (a, b) => a + b)));

        }

        /// <summary>
        /// Each sub-line becomes one item keyed by its NoLigneUnique, and its five formulas are
        /// taken from Immos for that same sub-line.
        /// </summary>
        private ItemsMapper<ISousLigne, CinqColonnesImmoFormulas> getImmoItems()
        {
            return new ItemsMapper<ISousLigne, CinqColonnesImmoFormulas>(Immos.GetSousLignesFormula("s165000"), sl => new CinqColonnesImmoFormulas(sl.NoLigneUnique)
            {
                Libelle = Immos.LibelleFormula(sl),
                Cout = Immos.CoutFormula(sl),
                Cumule = Immos.CumuleFormula(sl),
                ValeurCourante = Immos.CourantFormula(sl),
                ValeurPrecedente = Immos.PrecedentFormula(sl)
            });
        }
    }
}
