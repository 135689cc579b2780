/*
 * Sets up a FormulasProvider for the NC_Operations_Entre_Apparentes note. The note's active state
 * is tied to its title checkbox. The provider also holds a note-number cell and a block of 15
 * editable operation rows, each with a label and three amounts (Cout, Cumule, Valeur). Each amount
 * column has a total that is computed by combining the row cells, and the total refreshes when
 * those cells report a change.
 */
using System.Linq;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Operations_Entre_ApparentesFormulasProvider
    {
        #region Propriétes statiques
        /// <summary>
        /// Static, so every instance of this provider reads the same EtatFormulas.
        /// </summary>
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }
        
        #endregion

        private FormulasProvider provider;
        /// <summary>
        /// Fixed row count; the row formula below yields the indices 0 through 14.
        /// </summary>
        private const int _LIGNE_DESCRIPTION_COUNT = 15;

        public NC_Operations_Entre_ApparentesFormulasProvider()
        {
            provider = new FormulasProvider();
            // initialize runs inside the constructor and calls Etat.GetCell straight away, so Etat
            // must be assigned before any instance is created. Orders is only read when the
            // note-number formula is evaluated.
            initialize();
        }

        public FormulasProvider FormulasProvider { get { return provider; } }

        private void initialize()
        {
            // Titre
            {
                var etatChecked = Etat.GetCell(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Operations_Entre_Apparentes, Sections.Main, "Titre", "CheckBox");
                // Method reads the checkbox as a bool. Register and Unregister attach and detach
                // the caller's handler on that same checkbox's ValueChanged, so toggling it
                // re-evaluates the note's active state.
                provider.SetEtat(new Activated()
                {
                    Method = () => { return etatChecked.GetValue<bool>(); },
                    Register = h => { etatChecked.ValueChanged += h; },
                    Unregister = h => { etatChecked.ValueChanged -= h; }
                });
            }
            // Cell keys are dot-joined paths of section and item names. This cell asks Orders for
            // the note number each time it is evaluated, not once at setup.
            provider.SetCell(Sections.Main + "." + Sections.Titre + "." + Items.NoNote, new Value<string> { Method = () => { return Orders.GetNoteNumberWithDot(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Operations_Entre_Apparentes); } });

            provider.SetRow(Sections.Main + "." + Sections.Operations + "." + Items.Item, new Items<int> { Method = () => Enumerable.Range(0, _LIGNE_DESCRIPTION_COUNT) });
            // Per-row defaults: every row starts with a placeholder label and zero amounts. These
            // formulas have no Register, so they raise no change notifications of their own.
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Items.Item + "." + Items.Libelle, new Value<string> { Method = () => "..." });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Items.Item + "." + "Cout", new Value<Montant> { Method = () => Montant.Zero });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Items.Item + "." + "Cumule", new Value<Montant> { Method = () => Montant.Zero });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Items.Item + "." + "Valeur", new Value<Montant> { Method = () => Montant.Zero });

            // TOTAUX
            // Coût
            {
                // Looks up the row-level Cout cell across the Item rows and gives GetValue a + b
                // as its combiner. For example, rows of 100, 250 and 0 combine to 350. Subscribing
                // to that cell's ValueChanged keeps the total in step with edits.
                var itemsCout = Etat.GetCell(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Operations_Entre_Apparentes, Sections.Main + "." + Sections.Operations, Items.Item, "Cout");
                provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Total + "." + "Cout", new Value<Montant>
                {
                    Method = () => itemsCout.GetValue<Montant>((a, b) => a + b),
                    Register = h => { itemsCout.ValueChanged += h; },
                    Unregister = h => { itemsCout.ValueChanged -= h; }
                });
            }
            // Cumulé
            {
                // Same pattern for the Cumule column, with its own lookup and its own
                // subscription.
                var itemsCumule = Etat.GetCell(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Operations_Entre_Apparentes, Sections.Main + "." + Sections.Operations, Items.Item, "Cumule");
                provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Total + "." + "Cumule", new Value<Montant>
                {
                    Method = () => itemsCumule.GetValue<Montant>((a, b) => a + b),
                    Register = h => { itemsCumule.ValueChanged += h; },
                    Unregister = h => { itemsCumule.ValueChanged -= h; }
                });
            }
            // Valeur
            {
                // Same pattern for the Valeur column.
                var itemsValeur = Etat.GetCell(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Operations_Entre_Apparentes, Sections.Main + "." + Sections.Operations, Items.Item, "Valeur");
                provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Total + "." + "Valeur", new Value<Montant>
                {
                    Method = () => itemsValeur.GetValue<Montant>((a, b) => a + b),
                    Register = h => { itemsValeur.ValueChanged += h; },
                    Unregister = h => { itemsValeur.ValueChanged -= h; }
                });
            }

        }
    }
}
