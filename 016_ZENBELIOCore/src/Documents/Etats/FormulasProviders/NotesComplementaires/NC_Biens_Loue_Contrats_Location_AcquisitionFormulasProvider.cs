/*
 * Builds the formula set for the note on assets leased under lease-acquisition contracts. The
 * constructor creates a FormulasProvider, and initialize fills it with formulas keyed by dotted
 * cell paths: the activation checkbox, the note number, the year headers, a five-column list of
 * the sub-lines of chiffrier line "s170000" with summed totals, and a three-column methods list
 * with singular or plural wording. The static properties are shared by every instance. Immos,
 * Annees, Etat and Visibility are read during construction, so they must be assigned before the
 * constructor runs. Chiffrier and Orders are only read later, when their lambdas run.
 */
using System;
using System.Linq;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    /// <summary>
    /// La formule générale pour <see cref="NC_Biens_Loue_Contrats_Location_AcquisitionFormulasProvider"/>.
    /// </summary>
    public class NC_Biens_Loue_Contrats_Location_AcquisitionFormulasProvider
    {
        /// <summary>
        /// Created in the constructor before initialize writes into it; exposed unchanged by the
        /// FormulasProvider property.
        /// </summary>
        private readonly FormulasProvider provider;

        /// <summary>
        /// Obtient ou définit les <see cref="ImmoFormulas"/> pour
        /// <see cref="NC_Biens_Loue_Contrats_Location_AcquisitionFormulasProvider"/>.
        /// </summary>
        public static ImmoFormulas Immos
        {
            // Must be set before construction, because both item mappers call GetSousLignesFormula
            // on it while initialize runs.
            get;
            set;
        }

        /// <summary>
        /// Obtient ou définit les <see cref="AnneesFormulas"/> pour
        /// <see cref="NC_Biens_Loue_Contrats_Location_AcquisitionFormulasProvider"/>.
        /// </summary>
        public static AnneesFormulas Annees
        {
            // Read once during construction to supply the current and previous year headers.
            get;
            set;
        }

        /// <summary>
        /// Obtient ou définit les <see cref="ChiffrierFormulas"/> pour
        /// <see cref="NC_Biens_Loue_Contrats_Location_AcquisitionFormulasProvider"/>.
        /// </summary>
        public static ChiffrierFormulas Chiffrier
        {
            // Read only inside the Register and Unregister lambdas, so the value at subscription
            // time is the one whose LignesChanged event is used.
            get;
            set;
        }

        /// <summary>
        /// Obtient ou définit les <see cref="EtatFormulas"/> pour
        /// <see cref="NC_Biens_Loue_Contrats_Location_AcquisitionFormulasProvider"/>.
        /// </summary>
        public static EtatFormulas Etat
        {
            // Used during construction to look up the checkbox cell, the item rows and the methods
            // title row of this note.
            get;
            set;
        }

        /// <summary>
        /// Obtient ou définit les <see cref="OrderFormulas"/> pour
        /// <see cref="NC_Biens_Loue_Contrats_Location_AcquisitionFormulasProvider"/>.
        /// </summary>
        public static OrderFormulas Orders
        {
            // Read only when the note number formula is evaluated, so a later change of order is
            // picked up.
            get;
            set;
        }

        /// <summary>
        /// Obtient ou définit les <see cref="VisibilityFormulas"/> pour
        /// <see cref="NC_Biens_Loue_Contrats_Location_AcquisitionFormulasProvider"/>.
        /// </summary>
        public static VisibilityFormulas Visibility
        {
            // Read during construction to build the methods title visibility.
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of
        /// <see cref="NC_Biens_Loue_Contrats_Location_AcquisitionFormulasProvider"/>.
        /// </summary>
        public NC_Biens_Loue_Contrats_Location_AcquisitionFormulasProvider()
        {
            provider = new FormulasProvider();
            // Must follow the assignment of provider, since initialize registers every formula on
            // it.
            initialize();
        }

        /// <summary>
        /// Obtient le fournisseur de formules pour
        /// <see cref="NC_Biens_Loue_Contrats_Location_AcquisitionFormulasProvider"/>.
        /// </summary>
        public FormulasProvider FormulasProvider
        {
            get { return provider; }
        }

        /// <summary>
        /// Each Register and Unregister pair hands the provider a way to subscribe to a change
        /// event, so dependent cells can refresh when their source changes.
        /// </summary>
        private void initialize()
        {
            // La note est-elle activée ?
            var activated = Etat
                .GetCell(NoteTypes.NC_Biens_Loue_Contrats_Location_Acquisition, "Main", "Titre", "CheckBox");
            // The checkbox value is read each time the formula is evaluated, not once, and its
            // ValueChanged event reports toggles.
            provider.SetEtat(new Activated
            {
                Method = () => activated.GetValue<bool>(),
                Register = (handler) => activated.ValueChanged += handler,
                Unregister = (handler) => activated.ValueChanged -= handler
            });

            // Le numéro de la note
            provider.SetCell<string>("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Biens_Loue_Contrats_Location_Acquisition)));

            // Les années
            provider.SetCell<string>("Main.Biens.Periode.Courant", new Value<string>(Annees.AnneeCourante));
            // The year formulas are passed through as they are; this class does no formatting.
            provider.SetCell<string>("Main.Biens.Periode.Precedent", new Value<string>(Annees.AnneePrecedente));

            // Les immobilisations de la sous-catégorie "Immobilisations louées"
            var immoItems = getImmoItems();

            // Les cellules du détail des biens loués
            provider.SetRow<CinqColonnesImmoFormulas>("Main.Biens.Item", new Items<CinqColonnesImmoFormulas>
            {
                Method = immoItems.GetItems,
                Register = (handler) => Chiffrier.Handler("s170000").LignesChanged += handler,
                Unregister = (handler) => Chiffrier.Handler("s170000").LignesChanged -= handler
            });
            // Each row item comes from getImmoItems, and each column cell reads the matching
            // formula stored on that item.
            provider.SetCell<string, CinqColonnesImmoFormulas>("Main.Biens.Item.Libelle",
                new ValueApplicator<string, CinqColonnesImmoFormulas>((CinqColonnesImmoFormulas f) => f.Libelle));
            provider.SetCell<Montant, CinqColonnesImmoFormulas>("Main.Biens.Item.Cout",
                new ValueApplicator<Montant, CinqColonnesImmoFormulas>((CinqColonnesImmoFormulas f) => f.Cout));
            provider.SetCell<Montant, CinqColonnesImmoFormulas>("Main.Biens.Item.Cumule",
                new ValueApplicator<Montant, CinqColonnesImmoFormulas>((CinqColonnesImmoFormulas f) => f.Cumule));
            provider.SetCell<Montant, CinqColonnesImmoFormulas>("Main.Biens.Item.Valeur Courant",
                new ValueApplicator<Montant, CinqColonnesImmoFormulas>((CinqColonnesImmoFormulas f) => f.ValeurCourante));
            provider.SetCell<Montant, CinqColonnesImmoFormulas>("Main.Biens.Item.Valeur Precedent",
                new ValueApplicator<Montant, CinqColonnesImmoFormulas>((CinqColonnesImmoFormulas f) => f.ValeurPrecedente));

            // Les totaux des cellules du détail des biens loués
            provider.SetCell<Montant>("Main.Biens.Total.Cout",
                new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Biens_Loue_Contrats_Location_Acquisition,
                    "Main.Biens", "Item", "Cout", (a, b) => a + b)));
            // Like the cost total above, each total folds one column over all Item rows of
            // "Main.Biens" with addition; for example, two rows with cumulative amounts 1 000 and
            // 2 500 give 3 500.
            provider.SetCell<Montant>("Main.Biens.Total.Cumule",
                new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Biens_Loue_Contrats_Location_Acquisition,
                    "Main.Biens", "Item", "Cumule", (a, b) => a + b)));
            provider.SetCell<Montant>("Main.Biens.Total.Valeur Courant",
                new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Biens_Loue_Contrats_Location_Acquisition,
                    "Main.Biens", "Item", "Valeur Courant", (a, b) => a + b)));
            provider.SetCell<Montant>("Main.Biens.Total.Valeur Precedent",
                new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Biens_Loue_Contrats_Location_Acquisition,
                    "Main.Biens", "Item", "Valeur Precedent", (a, b) => a + b)));

            // Les immobilisations de la sous-catégorie "Immobilisations louées"
            var immoMethodesItems = getImmoMethodesItems();

            // Le titre de la section des méthodes
            var methodesSection = Etat.GetRow(NoteTypes.NC_Biens_Loue_Contrats_Location_Acquisition,
                "Main.Methodes", "Titre");

            // A methods row is Visible only when the methods title row is activated and the item's
            // rate text does not start with "0". For example, a rate of "20 %" is shown and "0 %"
            // is hidden.
            var methodesVisibleFormula = new Visibility<TroisColonnesImmoMethodesFormulas>(
                new VisibilityFormula<TroisColonnesImmoMethodesFormulas>(
                    (Row r, TroisColonnesImmoMethodesFormulas i) =>
                        methodesSection.IsActivated && !i.Taux().StartsWith("0") ? VisibleState.Visible : VisibleState.Hidden));

            // The list heading is shown when at least one Item row of the methods list is Visible,
            // so it disappears when every row is hidden by the formula above.
            provider.SetRow("Main.Methodes.Methodes.Titre",
                new Visibility(Visibility.AnyVisible(VisibleState.Visible, Etat
                    .GetRow(NoteTypes.NC_Biens_Loue_Contrats_Location_Acquisition,
                    "Main.Methodes.Methodes", "Item"))));

            // Uses the same source line and the same LignesChanged event as the leased-assets
            // list, but with a second, separate mapper, plus the per-row visibility formula.
            provider.SetRow<TroisColonnesImmoMethodesFormulas>("Main.Methodes.Methodes.Item",
                methodesVisibleFormula, new Items<TroisColonnesImmoMethodesFormulas>
                {
                    Method = immoMethodesItems.GetItems,
                    Register = (handler) => Chiffrier.Handler("s170000").LignesChanged += handler,
                    Unregister = (handler) => Chiffrier.Handler("s170000").LignesChanged -= handler
                });
            provider.SetCell<string, TroisColonnesImmoMethodesFormulas>("Main.Methodes.Methodes.Item.Libelle",
                new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>((TroisColonnesImmoMethodesFormulas f) => f.Libelle));
            provider.SetCell<string, TroisColonnesImmoMethodesFormulas>("Main.Methodes.Methodes.Item.Type",
                new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>((TroisColonnesImmoMethodesFormulas f) => f.Type));
            provider.SetCell<string, TroisColonnesImmoMethodesFormulas>("Main.Methodes.Methodes.Item.Taux",
                new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>((TroisColonnesImmoMethodesFormulas f) => f.Taux));

            // Le texte d'introduction des méthodes
            provider.SetCell<string>("Main.Methodes.Texte.Libelle", new Value<string>
            {
                Method = () =>
                {
                    // Plural wording, used when zero or several methods remain.
                    string s = "Les biens loués en vertu de tels contrats sont comptabilisés au coût et ils sont amortis " +
                               "en fonction de leur durée de vie utile respective selon les méthodes et les taux indiqués ci-dessous.";
                    // Singular variant built by text replacement; if the searched phrase were not
                    // in s, t would equal s.
                    string t = s.Replace("les méthodes et les taux indiqués", "la méthode et le taux indiqué");
                    // Counts items whose rate does not start with "0", the same test as the row
                    // visibility but without the section activation check. Exactly one such item
                    // gives the singular text; for example, rates "0 %" and "20 %" count 1. Zero,
                    // or two or more, give the plural.
                    return immoMethodesItems.GetItems().Where(i => !i.Taux().StartsWith("0")).Count() != 1 ? s : t;
                }
            });

            // Le titre de la liste des méthodes
            provider.SetCell<string>("Main.Methodes.Methodes.Titre.Type", new Value<string>
            {
                Method = () =>
                {
                    // Same count as the introduction text, so the heading and the sentence agree
                    // on singular "Méthode" versus plural "Méthodes".
                    return immoMethodesItems.GetItems().Where(i => !i.Taux().StartsWith("0")).Count() != 1 ? "Méthodes" : "Méthode";
                }
            });
        }

        /// <summary>
        /// Maps each sub-line of "s170000" to a five-column item keyed by its NoLigneUnique. The
        /// per-column formulas are built from Immos when an item is mapped, not here.
        /// </summary>
        private ItemsMapper<ISousLigne, CinqColonnesImmoFormulas> getImmoItems()
        {
            return new ItemsMapper<ISousLigne, CinqColonnesImmoFormulas>(
                Immos.GetSousLignesFormula("s170000"), (ISousLigne sl) => new CinqColonnesImmoFormulas(sl.NoLigneUnique)
                {
                    Libelle = Immos.LibelleFormula(sl),
                    Cout = Immos.CoutFormula(sl),
                    Cumule = Immos.CumuleFormula(sl),
                    ValeurCourante = Immos.CourantFormula(sl),
                    ValeurPrecedente = Immos.PrecedentFormula(sl),
                });
        }

        private ItemsMapper<ISousLigne, TroisColonnesImmoMethodesFormulas> getImmoMethodesItems()
        {
            // Reads the same sub-lines as getImmoItems, but keeps only the label, the type text
            // and the rate text. The rate text is what the visibility and wording formulas test.
            return new ItemsMapper<ISousLigne, TroisColonnesImmoMethodesFormulas>(
                Immos.GetSousLignesFormula("s170000"), (ISousLigne sl) => new TroisColonnesImmoMethodesFormulas(sl.NoLigneUnique)
                {
                    Libelle = Immos.LibelleFormula(sl),
                    Type = Immos.TypeTexteFormula(sl),
                    Taux = Immos.TauxTexteFormula(sl),
                });
        }
    }
}
