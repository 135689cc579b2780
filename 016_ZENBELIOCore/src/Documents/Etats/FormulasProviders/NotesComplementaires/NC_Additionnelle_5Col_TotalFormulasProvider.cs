/*
 * Builds the formula set for a table of 40 fixed description rows with three amount columns and a
 * total column, plus a totals row. The constructor stores the note document and fills a new
 * FormulasProvider through initialize. Because initialize reads cells from the static Etat, Etat
 * must be assigned before any instance is created, and Orders must be set before the note number
 * is evaluated. Activation follows the title checkbox and the item cells get constant defaults.
 * Each total cell combines its item column with addition and follows that column's ValueChanged
 * event.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Additionnelle_5Col_TotalFormulasProvider
    {
        private readonly FormulasProvider provider = null;
        private readonly Document noteType;

        /// <summary>
        /// Fixed row count: Enumerable.Range(0, 40) yields indexes 0 through 39, so the table has
        /// 40 rows whatever the data.
        /// </summary>
        private const int _LIGNES_DESCRIPTION_COUNT = 40;

        public static AnneesFormulas Annees { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }

        /// <summary>
        /// noteType is kept for the lifetime of the instance, and every cell lookup and the note
        /// number below use it, so one instance serves one note document.
        /// </summary>
        public NC_Additionnelle_5Col_TotalFormulasProvider(Document noteType)
        {
            this.noteType = noteType;
            provider = new FormulasProvider();
            initialize();
        }
        public FormulasProvider FormulasProvider
        {
            get { return provider; }
        }
        private void initialize()
        {
            // The checkbox cell is fetched once and captured by the lambdas. Activated reads its
            // bool on demand, and Register and Unregister attach handlers to its ValueChanged
            // event.
            var activated = Etat.GetCell(noteType, "Main", "Titre", "CheckBox");

            provider.SetEtat(new Activated
            {
                Method = new ActivatedFormula(() => activated.GetValue<bool>()),
                Register = h => activated.ValueChanged += h,
                Unregister = h => activated.ValueChanged -= h
            });

            // The note number is computed from Orders each time the formula is evaluated, not at
            // construction.
            provider.SetCell("Main.Titre.NoNote", new Value<string>(new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(noteType))));

            provider.SetRow(
                "Main.Tableau.Item",
                new Items<int> { Method = () => Enumerable.Range(0, _LIGNES_DESCRIPTION_COUNT) });

            // Every row starts with the text "..." and zero amounts, and these values are
            // constants that are not linked to any data source.
            provider.SetCell("Main.Tableau.Item.Libelle", new Value<string>(new AppliedValueFormula<string>(() => "...")));
            provider.SetCell("Main.Tableau.Item.Montant 1", new Value<Montant>(new AppliedValueFormula<Montant>(() => Montant.Zero)));
            provider.SetCell("Main.Tableau.Item.Montant 2", new Value<Montant>(new AppliedValueFormula<Montant>(() => Montant.Zero)));
            provider.SetCell("Main.Tableau.Item.Montant 3", new Value<Montant>(new AppliedValueFormula<Montant>(() => Montant.Zero)));
            provider.SetCell("Main.Tableau.Item.Total", new Value<Montant>(new AppliedValueFormula<Montant>(() => Montant.Zero)));

            // Refers to the whole "Montant 1" column of the item rows. GetValue receives a +
            // combiner, so the values 10, 20 and 5 would combine to 35.
            var ItemMontant1 = Etat.GetCell(noteType, "Main.Tableau", "Item", "Montant 1");
            provider.SetCell("Main.Tableau.Total.Montant 1",
              new Value<Montant>
              {
                  Method = () => ItemMontant1.GetValue<Montant>((a, b) => a + b),
                  Register = h => ItemMontant1.ValueChanged += h,
                  Unregister = h => ItemMontant1.ValueChanged -= h
              });

            // Same pattern as Montant 1: subscribing to the column's ValueChanged lets the total
            // follow changes to any item amount.
            var ItemMontant2 = Etat.GetCell(noteType, "Main.Tableau", "Item", "Montant 2");
            provider.SetCell("Main.Tableau.Total.Montant 2",
              new Value<Montant>
              {
                  Method = () => ItemMontant2.GetValue<Montant>((a, b) => a + b),
                  Register = h => ItemMontant2.ValueChanged += h,
                  Unregister = h => ItemMontant2.ValueChanged -= h
              });

            var ItemMontant3 = Etat.GetCell(noteType, "Main.Tableau", "Item", "Montant 3");
            provider.SetCell("Main.Tableau.Total.Montant 3",
             new Value<Montant>
             {
                 Method = () => ItemMontant3.GetValue<Montant>((a, b) => a + b),
                 Register = h => ItemMontant3.ValueChanged += h,
                 Unregister = h => ItemMontant3.ValueChanged -= h
             });

            // The Total column is summed from the item Total cells rather than from the three
            // amount totals, so it reflects whatever each row's Total cell holds.
            var ItemTotal = Etat.GetCell(noteType, "Main.Tableau", "Item", "Total");

            provider.SetCell("Main.Tableau.Total.Total",
             new Value<Montant>
             {
                 Method = () => ItemTotal.GetValue<Montant>((a, b) => a + b),
                 Register = h => ItemTotal.ValueChanged += h,
                 Unregister = h => ItemTotal.ValueChanged -= h
             });
        }
    }
    
}
