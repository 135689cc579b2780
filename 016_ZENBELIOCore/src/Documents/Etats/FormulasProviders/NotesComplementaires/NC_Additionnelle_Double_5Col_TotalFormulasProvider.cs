/*
 * Sets up a FormulasProvider for a note that has two identical tables. Each table has 40
 * placeholder rows with a label, three amounts and a total, plus a total row that adds up each
 * column. The constructor stores the note document, creates the provider and then runs initialize,
 * which fills it. initialize reads cells through the static Etat property and the note number
 * through the static Orders property, so both must be assigned before an instance is built. Row
 * cells return fixed values, while each total cell combines its item column by addition and
 * listens to that column's ValueChanged event.
 */
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas;
using System;
using System.Linq;


namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Additionnelle_Double_5Col_TotalFormulasProvider
    {
        /// <summary>
        /// Every Etat.GetCell and Orders call receives this document, so all lookups stay inside
        /// this one note.
        /// </summary>
        private readonly Document noteType;

        public static AnneesFormulas Annees { get; set; }
        /// <summary>
        /// Shared by all instances, and initialize dereferences it right away.
        /// </summary>
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }

        /// <summary>
        /// Row count for both tables: Enumerable.Range(0, 40) gives indices 0 through 39, one per
        /// row.
        /// </summary>
        private const int _LIGNES_DESCRIPTION_COUNT = 40;

        private readonly FormulasProvider provider;



        public NC_Additionnelle_Double_5Col_TotalFormulasProvider(Document noteType)
        {
            this.noteType = noteType;
            // Created before initialize runs, because initialize registers every formula on this
            // instance.
            provider = new FormulasProvider();
            initialize();
        }



        public FormulasProvider FormulasProvider => provider;



        private void initialize()
        {
            // The title checkbox decides the note's activation state. The Activated entry reads it
            // as a bool and attaches its handlers to the checkbox's ValueChanged event.
            ICell activated = Etat.GetCell(noteType, "Main", "Titre", "CheckBox");
            provider.SetEtat(new Activated
            {
                Method = () => activated.GetValue<bool>(),
                Register = h => activated.ValueChanged += h,
                Unregister = h => activated.ValueChanged -= h,
            }, (Titre)null);

            // Read through a lambda, so the number comes from Orders each time the cell is
            // evaluated.
            provider.SetCell<string>("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(noteType)));

            // Item rows are keyed by the int indices from this range.
            provider.SetRow<int>("Main.Tableau1.Item", new Items<int>(() => Enumerable.Range(0, _LIGNES_DESCRIPTION_COUNT)));
            // Row cells return fixed values: "..." for labels and Montant.Zero for every amount.
            provider.SetCell<string>("Main.Tableau1.Item.Libelle", new Value<string>(() => "..."));
            provider.SetCell<Montant>("Main.Tableau1.Item.Montant 1", new Value<Montant>(() => Montant.Zero));
            provider.SetCell<Montant>("Main.Tableau1.Item.Montant 2", new Value<Montant>(() => Montant.Zero));
            provider.SetCell<Montant>("Main.Tableau1.Item.Montant 3", new Value<Montant>(() => Montant.Zero));
            provider.SetCell<Montant>("Main.Tableau1.Item.Total", new Value<Montant>(() => Montant.Zero));

            // The column cell spanning every Item row is read with an addition combiner.
            // Subscribing to its ValueChanged event lets the total follow edits to any row.
            ICell ItemMontant1 = Etat.GetCell(noteType, "Main.Tableau1", "Item", "Montant 1");
            provider.SetCell<Montant>("Main.Tableau1.Total.Montant 1", new Value<Montant>
            {
                Method = () => ItemMontant1.GetValue<Montant>((a, b) => a + b),
                Register = h => ItemMontant1.ValueChanged += h,
                Unregister = h => ItemMontant1.ValueChanged -= h,
            });

            ICell ItemMontant2 = Etat.GetCell(noteType, "Main.Tableau1", "Item", "Montant 2");
            provider.SetCell<Montant>("Main.Tableau1.Total.Montant 2", new Value<Montant>
            {
                Method = () => ItemMontant2.GetValue<Montant>((a, b) => a + b),
                Register = h => ItemMontant2.ValueChanged += h,
                Unregister = h => ItemMontant2.ValueChanged -= h,
            });

            ICell ItemMontant3 = Etat.GetCell(noteType, "Main.Tableau1", "Item", "Montant 3");
            provider.SetCell<Montant>("Main.Tableau1.Total.Montant 3", new Value<Montant>
            {
                Method = () => ItemMontant3.GetValue<Montant>((a, b) => a + b),
                Register = h => ItemMontant3.ValueChanged += h,
                Unregister = h => ItemMontant3.ValueChanged -= h,
            });

            // The item Total cells have their own fixed value and are not derived from Montant 1
            // to 3. This total therefore adds up that column directly instead of adding the three
            // column totals.
            ICell ItemTotal = Etat.GetCell(noteType, "Main.Tableau1", "Item", "Total");
            provider.SetCell<Montant>("Main.Tableau1.Total.Total", new Value<Montant>
            {
                Method = () => ItemTotal.GetValue<Montant>((a, b) => a + b),
                Register = h => ItemTotal.ValueChanged += h,
                Unregister = h => ItemTotal.ValueChanged -= h,
            });


            // The second table repeats the first. Its cells are looked up under Main.Tableau2, so
            // its totals never include rows from Tableau1.
            provider.SetRow<int>("Main.Tableau2.Item", new Items<int>(() => Enumerable.Range(0, _LIGNES_DESCRIPTION_COUNT)));
            provider.SetCell<string>("Main.Tableau2.Item.Libelle", new Value<string>(() => "..."));
            provider.SetCell<Montant>("Main.Tableau2.Item.Montant 1", new Value<Montant>(() => Montant.Zero));
            provider.SetCell<Montant>("Main.Tableau2.Item.Montant 2", new Value<Montant>(() => Montant.Zero));
            provider.SetCell<Montant>("Main.Tableau2.Item.Montant 3", new Value<Montant>(() => Montant.Zero));
            provider.SetCell<Montant>("Main.Tableau2.Item.Total", new Value<Montant>(() => Montant.Zero));

            // Each lambda captures its own local variable, so each of these totals stays bound to
            // its own column.
            ICell ItemMontant11 = Etat.GetCell(noteType, "Main.Tableau2", "Item", "Montant 1");
            provider.SetCell<Montant>("Main.Tableau2.Total.Montant 1", new Value<Montant>
            {
                Method = () => ItemMontant11.GetValue<Montant>((a, b) => a + b),
                Register = h => ItemMontant11.ValueChanged += h,
                Unregister = h => ItemMontant11.ValueChanged -= h,
            });

            ICell ItemMontant22 = Etat.GetCell(noteType, "Main.Tableau2", "Item", "Montant 2");
            provider.SetCell<Montant>("Main.Tableau2.Total.Montant 2", new Value<Montant>
            {
                Method = () => ItemMontant22.GetValue<Montant>((a, b) => a + b),
                Register = h => ItemMontant22.ValueChanged += h,
                Unregister = h => ItemMontant22.ValueChanged -= h,
            });

            ICell ItemMontant33 = Etat.GetCell(noteType, "Main.Tableau2", "Item", "Montant 3");
            provider.SetCell<Montant>("Main.Tableau2.Total.Montant 3", new Value<Montant>
            {
                Method = () => ItemMontant33.GetValue<Montant>((a, b) => a + b),
                Register = h => ItemMontant33.ValueChanged += h,
                Unregister = h => ItemMontant33.ValueChanged -= h,
            });

            // Last total: it adds up Tableau2's Total column the same way as the totals above.
            ICell ItemTotal2 = Etat.GetCell(noteType, "Main.Tableau2", "Item", "Total");
            provider.SetCell<Montant>("Main.Tableau2.Total.Total", new Value<Montant>
            {
                Method = () => ItemTotal2.GetValue<Montant>((a, b) => a + b),
                Register = h => ItemTotal2.ValueChanged += h,
                Unregister = h => ItemTotal2.ValueChanged -= h,
            });
        }
    }
}
