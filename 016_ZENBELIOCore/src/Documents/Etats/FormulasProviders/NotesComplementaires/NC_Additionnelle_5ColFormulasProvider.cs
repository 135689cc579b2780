/*
 * Wires formula definitions into a FormulasProvider for the Document passed to the constructor,
 * which calls initialize straight away. The note is marked active from its "Main.Titre.CheckBox"
 * cell and gets its number from Orders. It also gets the two period headers from Annees and a
 * table of 40 rows, each with a label and four amount columns. Each column has a total that sums
 * that column's item cells. Annees, Etat and Orders are static and shared by every instance, so
 * they must be assigned before any instance is built, or initialize throws a
 * NullReferenceException.
 */
using System;
using System.Linq;

using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires {
    public class NC_Additionnelle_5ColFormulasProvider {
        /// <summary>
        /// The document passed in is the key for every cell lookup and for the note number, so one
        /// class serves any document type handed to it.
        /// </summary>
        private readonly Document noteType;		
        /// <summary>
        /// Fixed number of table rows; the range 0..39 built from it gives 40 items.
        /// </summary>
        private const int _LIGNES_DESCRIPTION_COUNT = 40;
      	private readonly FormulasProvider provider;


        /// <summary>
        /// Static, so one assignment is shared by all instances; initialize reads it once, when it
        /// builds the period formulas.
        /// </summary>
        public static AnneesFormulas Annees { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }


        /// <summary>
        /// The provider is fully populated when the constructor returns, so the static formula
        /// sources must already be set.
        /// </summary>
        public NC_Additionnelle_5ColFormulasProvider(Document noteType) {
            this.noteType = noteType;
            provider = new FormulasProvider();
            initialize();
        }


        /* Properties */
        public FormulasProvider FormulasProvider { 
            get { 
                return provider; 
            } 
        }


        /* Local methods */
        private void initialize() {
	        // Activation follows the title's checkbox cell: Method reads its bool, and Register
	        // and Unregister attach or detach a handler on that cell's ValueChanged.
	        var activated = Etat.GetCell(noteType, "Main", "Titre", "CheckBox");
			// The null is cast to Titre so the compiler picks the SetEtat overload that takes a
			// Titre.
			provider.SetEtat(
				new Activated {
					Method = () => activated.GetValue<bool>(),
					Register = h => activated.ValueChanged += h,
					Unregister = h => activated.ValueChanged -= h
				},
				(Titre)null
			);

	        // Orders is read inside the lambda each time it runs, so the number reflects the
	        // current note order rather than the order at construction.
	        provider.SetCell<string>(
		        "Main.Titre.NoNote",
		        new Value<string>(
			        new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(noteType))
		        )
	        );

            // The Annees expression is evaluated here, during initialize, so the instance bound to
            // the formula is whichever Annees held at construction.
            provider.SetCell<string>(
                "Main.Tableau.Periode.Courant",
                new Value<string>(
                    new AppliedValueFormula<string>(Annees.AnneeCourante)
                )
            );

            provider.SetCell<string>(
                "Main.Tableau.Periode.Precedent",
                new Value<string>(
                    new AppliedValueFormula<string>(Annees.AnneePrecedente)
                )
            );

			// Rows come from a formula, not a fixed list; the item indexes 0 to 39 define the rows
			// that the "Item" cells below repeat over.
			provider.SetRow<int>(
                "Main.Tableau.Item",
                new Items<int>(
                    new ItemsFormula<int>(() =>Enumerable.Range(0, _LIGNES_DESCRIPTION_COUNT))
                )
            );

			// Every row's label defaults to "...", whatever its index.
			provider.SetCell<string>(
				"Main.Tableau.Item.Libelle",
				new Value<string>(
					new AppliedValueFormula<string>(() => "...")
				)
			);

            // Each of the four amount columns starts at Montant.Zero on every row.
            provider.SetCell<Montant>(
                "Main.Tableau.Item.Courant 1",
                new Value<Montant>(
                    new AppliedValueFormula<Montant>(() => Montant.Zero)
                )
            );

            provider.SetCell<Montant>(
                "Main.Tableau.Item.Courant 2",
                new Value<Montant>(
                    new AppliedValueFormula<Montant>(() => Montant.Zero)
                )
            );

            provider.SetCell<Montant>(
                "Main.Tableau.Item.Precedent 1",
                new Value<Montant>(
                    new AppliedValueFormula<Montant>(() => Montant.Zero)
                )
            );

            provider.SetCell<Montant>(
                "Main.Tableau.Item.Precedent 2",
                new Value<Montant>(
                    new AppliedValueFormula<Montant>(() => Montant.Zero)
                )
            );

            {
                // The total needs the item column's cell object, not its value, so it can both
                // fold the values and subscribe to their changes.
                var ItemCourant1 = Etat.GetCell(noteType, "Main.Tableau", "Item", "Courant 1");

                // GetValue folds the column's item amounts with a + b, so rows of 10, 0 and 5 give
                // 15. Register hooks ValueChanged so the total can be refreshed when any item
                // changes.
                provider.SetCell<Montant>(
                    "Main.Tableau.Total.Courant 1",
                    new Value<Montant> {
                        Method = () =>
                            ItemCourant1.GetValue((Montant a, Montant b) => a + b),
                        Register = h =>
                            ItemCourant1.ValueChanged += h,
                        Unregister = h =>
                            ItemCourant1.ValueChanged -= h
                    }
                );
            }
                              		
			{
                // Same pattern as the first total, for the second current-period column.
                var ItemCourant2 = Etat.GetCell(noteType, "Main.Tableau", "Item", "Courant 2");

                provider.SetCell<Montant>(
                    "Main.Tableau.Total.Courant 2",
                    new Value<Montant> {
                        Method = () =>
                            ItemCourant2.GetValue((Montant a, Montant b) => a + b),
                        Register = h =>
                            ItemCourant2.ValueChanged += h,
                        Unregister = h =>
                            ItemCourant2.ValueChanged -= h
                    }
                );
            }
				
			{
                // Same pattern, summing the first previous-period column.
                var ItemPrecedent1 = Etat.GetCell(noteType, "Main.Tableau", "Item", "Precedent 1");

                provider.SetCell<Montant>(
                    "Main.Tableau.Total.Precedent 1",
                    new Value<Montant> {
                        Method = () =>
                            ItemPrecedent1.GetValue((Montant a, Montant b) => a + b),
                        Register = h =>
                            ItemPrecedent1.ValueChanged += h,
                        Unregister = h =>
                            ItemPrecedent1.ValueChanged -= h
                    }
                );
            }
				
			{
                // Same pattern for the last column, closing the set of four totals.
                var ItemPrecedent2 = Etat.GetCell(noteType, "Main.Tableau", "Item", "Precedent 2");

                provider.SetCell<Montant>(
                    "Main.Tableau.Total.Precedent 2",
                    new Value<Montant> {
                        Method = () =>
                            ItemPrecedent2.GetValue((Montant a, Montant b) => a + b),
                        Register = h =>
                            ItemPrecedent2.ValueChanged += h,
                        Unregister = h =>
                            ItemPrecedent2.ValueChanged -= h
                    }
                );
            }
        }
    }
}
