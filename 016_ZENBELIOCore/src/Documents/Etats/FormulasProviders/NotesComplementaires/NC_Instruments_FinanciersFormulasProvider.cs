/*
 * Builds a FormulasProvider for the NC_Instruments_Financiers note. It ties the note's activation
 * to its title checkbox and fills in the note number and the section titles. Each of the six risk
 * sections gets an item in one Sequence built on LetterSequenceValueProvider. Each of the two
 * further sections gets an item in a separate Sequence built on RomanSequenceValueProvider. Each
 * item is driven by its section's checkbox, and the section title is a formatted string holding
 * the item's Text, re-evaluated when that Text changes. All of this wiring happens once in the
 * constructor, so the static Etat must be set beforehand.
 */
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Sequences;
using ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Instruments_FinanciersFormulasProvider
    {
        /// <summary>
        /// This is the instance handed out through the FormulasProvider property. It is created
        /// once and filled by initialize, and this class does not change it afterwards.
        /// </summary>
        private readonly FormulasProvider provider;

        #region static
        public static AnneesFormulas Annees { get; set; }
        /// <summary>
        /// Etat is static and shared across instances. initialize calls Etat.GetCell for every
        /// section, so Etat must be non-null before the constructor runs.
        /// </summary>
        public static EtatFormulas Etat { get; set; }
        /// <summary>
        /// Orders is read lazily inside the note-number lambda, so it must be set by the time that
        /// value is evaluated rather than at construction.
        /// </summary>
        public static OrderFormulas Orders { get; set; }
        public static VisibilityFormulas Visibility { get; set; }
        #endregion

        /// <summary>
        /// Because all setup happens in the constructor, each new instance queries Etat again and
        /// builds fresh Sequence objects, items and event wiring.
        /// </summary>
        public NC_Instruments_FinanciersFormulasProvider()
        {
            provider = new FormulasProvider();
            initialize();
        }

        public FormulasProvider FormulasProvider
        {
            get { return provider; }
        }

        private void initialize()
        {
            // Etats

            var cell_activated = Etat.GetCell(NoteTypes.NC_Instruments_Financiers, "Main", "Titre", "CheckBox");
            // The activation state reads the note-level checkbox on demand. The subscribe and
            // unsubscribe delegates let the provider react to its ValueChanged event.
            provider.SetEtat(new ZENBELIO.Documents.Etats.Formules.Activated()
                {
                    Method = () => cell_activated.GetValue<bool>(),
                    Register = h => cell_activated.ValueChanged += h,
                    Unregister = h => cell_activated.ValueChanged -= h
                });


            //====================================================================================================
            //
            // New Sequence list object
            //
            //====================================================================================================
            Sequence alphaSequence = new Sequence(new LetterSequenceValueProvider());

            // Value as string
            provider.SetCell<string>("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Instruments_Financiers)));

            #region Risque_Credit
            // Section paths add the section name after "Main.", while the remaining arguments stay
            // "Titre" and "CheckBox", mirroring the note-level checkbox lookup above.
            ICell cell_Risque_Credit = Etat.GetCell(NoteTypes.NC_Instruments_Financiers, "Main.Risque Credit", "Titre", "CheckBox");
            // The getter is passed as a method group bound to this cell, so the sequence reads the
            // current checkbox value whenever it evaluates, not a snapshot taken here. The two
            // lambdas let it follow ValueChanged.
            ISequenceItem sequenceItem_Risque_Credit = alphaSequence.CreateItem(cell_Risque_Credit.GetValue<bool>,
                    h => cell_Risque_Credit.ValueChanged += h,
                    h => cell_Risque_Credit.ValueChanged -= h
                );

            // Value as string
            provider.SetCell<string>("Main.Risque Credit.Titre.Titre", new Value<string>()
            {
                Method = () => string.Format("Instruments financiers - ({0}) Risque de crédit", sequenceItem_Risque_Credit.Text),
                Register = h => sequenceItem_Risque_Credit.TextChanged += h,
                Unregister = h => sequenceItem_Risque_Credit.TextChanged -= h
            });
            #endregion

            #region Risque_Marche
            // This block follows the credit section's pattern on the same alphaSequence. Its title
            // reads sequenceItem_Risque_Marche.Text, so copying a block without renaming both the
            // cell and item variables would show another section's label.
            ICell cell_Risque_Marche = Etat.GetCell(NoteTypes.NC_Instruments_Financiers, "Main.Risque Marche", "Titre", "CheckBox");
            ISequenceItem sequenceItem_Risque_Marche = alphaSequence.CreateItem(cell_Risque_Marche.GetValue<bool>,
                    h => cell_Risque_Marche.ValueChanged += h,
                    h => cell_Risque_Marche.ValueChanged -= h
                );

            // Value as string
            provider.SetCell<string>("Main.Risque Marche.Titre.Titre", new Value<string>()
            {
                Method = () => string.Format("Instruments financiers - ({0}) Risque de marché", sequenceItem_Risque_Marche.Text),
                Register = h => sequenceItem_Risque_Marche.TextChanged += h,
                Unregister = h => sequenceItem_Risque_Marche.TextChanged -= h
            });
            #endregion

            #region Risque_Change
            // This is the third item added to alphaSequence. Its title is written to the cell
            // whose path extends the section path "Main.Risque Change" with ".Titre.Titre".
            ICell cell_Risque_Change = Etat.GetCell(NoteTypes.NC_Instruments_Financiers, "Main.Risque Change", "Titre", "CheckBox");
            ISequenceItem sequenceItem_Risque_Change = alphaSequence.CreateItem(cell_Risque_Change.GetValue<bool>,
                    h => cell_Risque_Change.ValueChanged += h,
                    h => cell_Risque_Change.ValueChanged -= h
                );

            // Value as string
            provider.SetCell<string>("Main.Risque Change.Titre.Titre", new Value<string>()
            {
                Method = () => string.Format("Instruments financiers - ({0}) Risque de change", sequenceItem_Risque_Change.Text),
                Register = h => sequenceItem_Risque_Change.TextChanged += h,
                Unregister = h => sequenceItem_Risque_Change.TextChanged -= h
            });
            #endregion

            #region Risque_Interet
            // This is the fourth item on alphaSequence, following the same
            // checkbox-to-item-to-title chain. Apart from the paths, only the format string
            // differs from the other risk sections.
            ICell cell_Risque_Interet = Etat.GetCell(NoteTypes.NC_Instruments_Financiers, "Main.Risque Interet", "Titre", "CheckBox");
            ISequenceItem sequenceItem_Risque_Interet = alphaSequence.CreateItem(cell_Risque_Interet.GetValue<bool>,
                    h => cell_Risque_Interet.ValueChanged += h,
                    h => cell_Risque_Interet.ValueChanged -= h
                );

            // Value as string
            provider.SetCell<string>("Main.Risque Interet.Titre.Titre", new Value<string>()
            {
                Method = () => string.Format("Instruments financiers - ({0}) Risque de taux d'intérêt", sequenceItem_Risque_Interet.Text),
                Register = h => sequenceItem_Risque_Interet.TextChanged += h,
                Unregister = h => sequenceItem_Risque_Interet.TextChanged -= h
            });
            #endregion

            #region Risque_Liquidite
            // Each section uses its own local variables, so each lambda captures a distinct cell
            // and item. Reusing one variable across sections would make the earlier lambdas read
            // the later section's objects.
            ICell cell_Risque_Liquidite = Etat.GetCell(NoteTypes.NC_Instruments_Financiers, "Main.Risque Liquidite", "Titre", "CheckBox");
            ISequenceItem sequenceItem_Risque_Liquidite = alphaSequence.CreateItem(cell_Risque_Liquidite.GetValue<bool>,
                    h => cell_Risque_Liquidite.ValueChanged += h,
                    h => cell_Risque_Liquidite.ValueChanged -= h
                );

            // Value as string
            provider.SetCell<string>("Main.Risque Liquidite.Titre.Titre", new Value<string>()
            {
                Method = () => string.Format("Instruments financiers - ({0}) Risque de liquidité", sequenceItem_Risque_Liquidite.Text),
                Register = h => sequenceItem_Risque_Liquidite.TextChanged += h,
                Unregister = h => sequenceItem_Risque_Liquidite.TextChanged -= h
            });
            #endregion

            #region Risque_Prix_Autre
            // This is the sixth and last item on alphaSequence. The Roman-based Sequence created
            // after this block is a separate instance, so its items are not added to this one.
            ICell cell_Risque_Prix_Autre = Etat.GetCell(NoteTypes.NC_Instruments_Financiers, "Main.Risque Prix Autre", "Titre", "CheckBox");
            ISequenceItem sequenceItem_Risque_Prix_Autre = alphaSequence.CreateItem(cell_Risque_Prix_Autre.GetValue<bool>,
                    h => cell_Risque_Prix_Autre.ValueChanged += h,
                    h => cell_Risque_Prix_Autre.ValueChanged -= h
                );

            // Value as string
            provider.SetCell<string>("Main.Risque Prix Autre.Titre.Titre", new Value<string>()
            {
                Method = () => string.Format("Instruments financiers - ({0}) Risque de prix autre", sequenceItem_Risque_Prix_Autre.Text),
                Register = h => sequenceItem_Risque_Prix_Autre.TextChanged += h,
                Unregister = h => sequenceItem_Risque_Prix_Autre.TextChanged -= h
            });
            #endregion

            //====================================================================================================
            //
            // New Sequence list object
            //
            //====================================================================================================
            Sequence alphaprefixSequence = new Sequence(new RomanSequenceValueProvider());

            #region Autres
            // This is the first item on alphaprefixSequence, the RomanSequenceValueProvider-based
            // Sequence. Its title format has no hyphen or risk label, unlike the titles above.
            var cell_Autres = Etat.GetCell(NoteTypes.NC_Instruments_Financiers, "Main.i", "Titre", "CheckBox");
            ISequenceItem sequenceItem_Autres = alphaprefixSequence.CreateItem(cell_Autres.GetValue<bool>,
                    h => cell_Autres.ValueChanged += h,
                    h => cell_Autres.ValueChanged -= h
                );

            // Value as string
            provider.SetCell<string>("Main.i.Titre.Titre", new Value<string>()
            {
                Method = () => string.Format("Instruments financiers ({0})", sequenceItem_Autres.Text),
                Register = h => sequenceItem_Autres.TextChanged += h,
                Unregister = h => sequenceItem_Autres.TextChanged -= h
            });
            #endregion

            #region Autres_1_1
            // This is the second item on alphaprefixSequence, wired to section "Main.ii". Its
            // format string is identical to the one for "Main.i", so the two titles differ only by
            // their item Text.
            var cell_Autres_1_1 = Etat.GetCell(NoteTypes.NC_Instruments_Financiers, "Main.ii", "Titre", "CheckBox");
            ISequenceItem sequenceItem_Autres_1_1 = alphaprefixSequence.CreateItem(cell_Autres_1_1.GetValue<bool>,
                    h => cell_Autres_1_1.ValueChanged += h,
                    h => cell_Autres_1_1.ValueChanged -= h
                );

            // Value as string
            provider.SetCell<string>("Main.ii.Titre.Titre", new Value<string>()
            {
                Method = () => string.Format("Instruments financiers ({0})", sequenceItem_Autres_1_1.Text),
                Register = h => sequenceItem_Autres_1_1.TextChanged += h,
                Unregister = h => sequenceItem_Autres_1_1.TextChanged -= h
            });
            #endregion

        }
    }
}
