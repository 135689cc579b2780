/*
 * Builds the formula set for the business-acquisition complementary note. The constructor creates
 * a FormulasProvider and fills it with activation, entry, computed and visibility entries, then
 * exposes it through the FormulasProvider property. Etat, Orders and Visibility are static, so one
 * assignment serves every instance, and they must be set before construction because initialize
 * reads them at once. Computed cells chain: the asset and liability totals feed Sous Total, Sous
 * Total and the price total feed Ecart acquisition, and Ecart with Sous Total feeds Actif net.
 * Each computed cell pairs a Method with Register and Unregister lambdas that attach the same
 * handler to the ValueChanged event of the cells that Method reads.
 */
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Acquisition_EntrepriseFormulasProvider
    {
        /// <summary>
        /// Number of repeated rows given to each of the three Additionnel sections (Actif, Passif
        /// and Prix); Enumerable.Range(0, 10) yields item indices 0 through 9.
        /// </summary>
        private const int _LIGNES_ADDITIONEL_COUNT = 10;
        /// <summary>
        /// Created once in the constructor and filled by initialize; callers reach it through the
        /// FormulasProvider property.
        /// </summary>
        private readonly FormulasProvider provider;
        /// <summary>
        /// Static and shared by all instances; if it is still null when the constructor runs, the
        /// first GetCell call in initialize throws.
        /// </summary>
        public static Formulas.EtatFormulas Etat { get; set; }
        public static Formulas.OrderFormulas Orders { get; set; }
        public static Formulas.VisibilityFormulas Visibility { get; set; }
        public NC_Acquisition_EntrepriseFormulasProvider()
        {
            this.provider = new FormulasProvider();
            // Runs every registration during construction, so the provider is fully populated
            // before anyone can read the FormulasProvider property.
            initialize();
        }

        public FormulasProvider FormulasProvider => provider;
        private void initialize()
        {
            // The note's title check box gates the whole note. Method reads it as a bool, and
            // Register/Unregister attach to its ValueChanged so the activation state is re-read
            // when the box changes.
            ICell activated = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main", "Titre", "CheckBox");
            provider.SetEtat(new Activated
            {
                Method = () =>
                {
                    return activated.GetValue<bool>();
                },
                Register = handler =>
                {
                    activated.ValueChanged += handler;
                },
                Unregister = handler =>
                {
                    activated.ValueChanged -= handler;
                }
            });
            // The number is fetched from Orders each time the value is evaluated rather than
            // stored once.
            provider.SetCell("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Acquisition_Entreprise)));

            // Plain entry cells with no formula; these four are the fixed asset lines summed into
            // Main.Actif.Total.Courant.
            provider.SetCell<Montant>("Main.Actif.Tresorie.Courant");
            provider.SetCell<Montant>("Main.Actif.Stocks.Courant");
            provider.SetCell<Montant>("Main.Actif.Immobilisations.Courant");
            provider.SetCell<Montant>("Main.Actif.Autres.Courant");

            // Turns Additionnel into a repeated row with ten items; the Libelle, Courant and
            // Precedent cells below give each item the defaults "..." and Montant.Zero.
            provider.SetRow("Main.Actif.Additionnel", new Items<int>(() => Enumerable.Range(0, _LIGNES_ADDITIONEL_COUNT)));
            provider.SetCell("Main.Actif.Additionnel.Libelle", new Value<string>(
                    () => "..."));
            provider.SetCell<Montant>("Main.Actif.Additionnel.Courant", new Value<Montant>(
                    () => Montant.Zero));
            provider.SetCell<Montant>("Main.Actif.Additionnel.Precedent", new Value<Montant>(
                    () => Montant.Zero));

            // Cells are fetched once here and captured by the lambdas below, so every evaluation
            // reads these same cell objects.
            ICell Tresorie = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main.Actif", "Tresorie", "Courant");
            ICell Stocks = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main.Actif", "Stocks", "Courant");
            ICell Immobilisations = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main.Actif", "Immobilisations", "Courant");
            ICell Autres = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main.Actif", "Autres", "Courant");
            ICell AdditionnelActif = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main.Actif", "Additionnel", "Courant");
            // Asset total. For example, Tresorie 100, Stocks 200, Immobilisations 150, Autres 0
            // and additional rows of 30 and 20 give 100+200+150+0+50 = 500. The Additionnel cell
            // spans the ten repeated items, so it is read through the overload taking a combiner,
            // which adds them with a + b.
            provider.SetCell("Main.Actif.Total.Courant", new Value<Montant>()
            {
                Method = () =>
                {
                    return Tresorie.GetValue<Montant>()
                        + Stocks.GetValue<Montant>()
                        + Immobilisations.GetValue<Montant>()
                        + Autres.GetValue<Montant>()
                        + AdditionnelActif.GetValue<Montant>((a, b) => a + b);
                },
                Register = handler =>
                {
                    // The handler goes on all five inputs, matching the five terms in Method, so a
                    // change to any of them triggers a recompute.
                    Tresorie.ValueChanged += handler;
                    Stocks.ValueChanged += handler;
                    Immobilisations.ValueChanged += handler;
                    Autres.ValueChanged += handler;
                    AdditionnelActif.ValueChanged += handler;
                },
                Unregister = handler =>
                {
                    // Mirrors Register one for one; an input left out here would keep calling the
                    // handler after unregistration.
                    Tresorie.ValueChanged -= handler;
                    Stocks.ValueChanged -= handler;
                    Immobilisations.ValueChanged -= handler;
                    Autres.ValueChanged -= handler;
                    AdditionnelActif.ValueChanged -= handler;
                }
            });

            // The five asset rows, shared by the heading and total visibility rules below.
            IRow[] ActifRows = new IRow[] {
                Etat.GetRow(NoteTypes.NC_Acquisition_Entreprise, "Main.Actif", "Tresorie"),
                Etat.GetRow(NoteTypes.NC_Acquisition_Entreprise, "Main.Actif", "Stocks"),
                Etat.GetRow(NoteTypes.NC_Acquisition_Entreprise, "Main.Actif", "Immobilisations"),
                Etat.GetRow(NoteTypes.NC_Acquisition_Entreprise, "Main.Actif", "Autres"),
                Etat.GetRow(NoteTypes.NC_Acquisition_Entreprise, "Main.Actif", "Additionnel")
            };
            // The heading and total rows use the same AnyVisible rule over ActifRows, so they
            // appear or disappear together.
            provider.SetRow("Main.Actif.Libelle", new Visibility(
                Visibility.AnyVisible(VisibleState.Visible, ActifRows)));

            provider.SetRow("Main.Actif.Total", new Visibility(
                Visibility.AnyVisible(VisibleState.Visible, ActifRows)));

            // Liability entry cells, summed into Main.Passif.Total.Courant together with the
            // Additionnel rows.
            provider.SetCell<Montant>("Main.Passif.Crediteurs.Courant");
            provider.SetCell<Montant>("Main.Passif.Dette.Courant");

            provider.SetRow("Main.Passif.Additionnel", new Items<int>(() => Enumerable.Range(0, _LIGNES_ADDITIONEL_COUNT)));
            provider.SetCell("Main.Passif.Additionnel.Libelle", new Value<string>(
                    () => "..."));
            provider.SetCell<Montant>("Main.Passif.Additionnel.Courant", new Value<Montant>(
                    () => Montant.Zero));
            provider.SetCell<Montant>("Main.Passif.Additionnel.Precedent", new Value<Montant>(
                    () => Montant.Zero));

            ICell Crediteurs = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main.Passif", "Crediteurs", "Courant");
            ICell Dette = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main.Passif", "Dette", "Courant");
            ICell AdditionnelPassif = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main.Passif", "Additionnel", "Courant");
            // Liability total. For example, Crediteurs 250, Dette 50 and no additional amounts
            // give 300, the figure subtracted in the Sous Total example.
            provider.SetCell("Main.Passif.Total.Courant", new Value<Montant>()
            {
                Method = () =>
                {
                    return Crediteurs.GetValue<Montant>()
                        + Dette.GetValue<Montant>()
                        + AdditionnelPassif.GetValue<Montant>((a, b) => a + b);
                },
                Register = handler =>
                {
                    Crediteurs.ValueChanged += handler;
                    Dette.ValueChanged += handler;
                    AdditionnelPassif.ValueChanged += handler;
                },
                Unregister = handler =>
                {
                    Crediteurs.ValueChanged -= handler;
                    Dette.ValueChanged -= handler;
                    AdditionnelPassif.ValueChanged -= handler;
                }
            });
            // The same three liability rows are passed to all three visibility rules below.
            IRow Crediteurs_Row = Etat.GetRow(NoteTypes.NC_Acquisition_Entreprise, "Main.Passif", "Crediteurs");
            IRow Dette_Row = Etat.GetRow(NoteTypes.NC_Acquisition_Entreprise, "Main.Passif", "Dette");
            IRow Additionnel_Row = Etat.GetRow(NoteTypes.NC_Acquisition_Entreprise, "Main.Passif", "Additionnel");
            provider.SetRow("Main.Passif.Libelle", new Visibility(
                Visibility.AnyVisible(VisibleState.Visible, Crediteurs_Row, Dette_Row, Additionnel_Row)));

            provider.SetRow("Main.Passif.Total", new Visibility(
                Visibility.AnyVisible(VisibleState.Visible, Crediteurs_Row, Dette_Row, Additionnel_Row)));

            // The Sous Total row's visibility follows the liability rows only, not ActifRows.
            provider.SetRow("Main.Misc.Sous Total", new Visibility(
                Visibility.AnyVisible(VisibleState.Visible, Crediteurs_Row, Dette_Row, Additionnel_Row)));

            // Free-entry amount subtracted from the sub-total below; empty means it removes nothing
            // beyond Montant.Zero.
            provider.SetCell<Montant>("Main.Misc.Part actionnaires.Courant");
            // The totals registered above are fetched back as cells, so Sous Total can read them
            // and subscribe to their ValueChanged.
            ICell TotalActif = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main.Actif", "Total", "Courant");
            ICell TotalPassif = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main.Passif", "Total", "Courant");
            ICell Part = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main.Misc", "Part actionnaires", "Courant");
            provider.SetCell("Main.Misc.Sous Total.Courant", new Value<Montant>()
            {
                Method = () =>
                {
                    // Net assets acquired: assets less liabilities, less the "Part actionnaires"
                    // amount. E.g. 500 - 300 - 0 gives 200. The summing overload on Part folds its
                    // values together with a + b.
                    return TotalActif.GetValue<Montant>()
                        - TotalPassif.GetValue<Montant>()
                        - Part.GetValue<Montant>((a, b) => a + b);
                },
                Register = handler =>
                {
                    // Subscribes exactly to the three cells Method reads, and to nothing beneath
                    // them.
                    TotalActif.ValueChanged += handler;
                    TotalPassif.ValueChanged += handler;
                    Part.ValueChanged += handler;
                },
                Unregister = handler =>
                {
                    TotalActif.ValueChanged -= handler;
                    TotalPassif.ValueChanged -= handler;
                    Part.ValueChanged -= handler;
                }
            });

            // Price components: cash, bonds and shares entry cells, plus the same ten-item
            // Additionnel block used in the other sections.
            provider.SetCell<Montant>("Main.Prix.Especes.Courant");
            provider.SetCell<Montant>("Main.Prix.Obligations.Courant");
            provider.SetCell<Montant>("Main.Prix.Actions.Courant");
            provider.SetRow("Main.Prix.Additionnel", new Items<int>(() => Enumerable.Range(0, _LIGNES_ADDITIONEL_COUNT)));
            provider.SetCell("Main.Prix.Additionnel.Libelle", new Value<string>(
                    () => "..."));
            provider.SetCell<Montant>("Main.Prix.Additionnel.Courant", new Value<Montant>(
                    () => Montant.Zero));
            provider.SetCell<Montant>("Main.Prix.Additionnel.Precedent", new Value<Montant>(
                    () => Montant.Zero));
            // The price rows that drive the Prix heading and total visibility.
            IRow[] PrixRows = new IRow[] {
                Etat.GetRow(NoteTypes.NC_Acquisition_Entreprise, "Main.Prix", "Especes"),
                Etat.GetRow(NoteTypes.NC_Acquisition_Entreprise, "Main.Prix", "Obligations"),
                Etat.GetRow(NoteTypes.NC_Acquisition_Entreprise, "Main.Prix", "Actions"),
                Etat.GetRow(NoteTypes.NC_Acquisition_Entreprise, "Main.Prix", "Additionnel")
            };
            provider.SetRow("Main.Prix.Libelle", new Visibility(
                Visibility.AnyVisible(VisibleState.Visible, PrixRows)));

            provider.SetRow("Main.Prix.Total", new Visibility(
                Visibility.AnyVisible(VisibleState.Visible, PrixRows)));

            ICell Especes = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main.Prix", "Especes", "Courant");
            ICell Obligations = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main.Prix", "Obligations", "Courant");
            ICell Actions = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main.Prix", "Actions", "Courant");
            ICell AdditionnelPrix = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main.Prix", "Additionnel", "Courant");
            // Price total. For example, Especes 200, Obligations 0, Actions 50 and no additional
            // amounts give 250.
            provider.SetCell("Main.Prix.Total.Courant", new Value<Montant>()
            {
                Method = () =>
                {
                    return Especes.GetValue<Montant>()
                        + Obligations.GetValue<Montant>()
                        + Actions.GetValue<Montant>()
                        + AdditionnelPrix.GetValue<Montant>((a, b) => a + b);
                },
                Register = handler =>
                {
                    Especes.ValueChanged += handler;
                    Obligations.ValueChanged += handler;
                    Actions.ValueChanged += handler;
                    AdditionnelPrix.ValueChanged += handler;
                },
                Unregister = handler =>
                {
                    Especes.ValueChanged -= handler;
                    Obligations.ValueChanged -= handler;
                    Actions.ValueChanged -= handler;
                    AdditionnelPrix.ValueChanged -= handler;
                }
            });
            // SousTotal is captured by both Ecart acquisition and Actif net below.
            ICell TotalPrix = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main.Prix", "Total", "Courant");
            ICell SousTotal = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main.Misc", "Sous Total", "Courant");
            // Acquisition difference: the price paid less Sous Total. With the examples above, 250
            // - 200 = 50.
            provider.SetCell("Main.Misc.Ecart acquisition.Courant", new Value<Montant>()
            {
                Method = () =>
                {
                    return TotalPrix.GetValue<Montant>() - SousTotal.GetValue<Montant>();
                },
                Register = handler =>
                {
                    TotalPrix.ValueChanged += handler;
                    SousTotal.ValueChanged += handler;
                },
                Unregister = handler =>
                {
                    TotalPrix.ValueChanged -= handler;
                    SousTotal.ValueChanged -= handler;
                }
            });
            ICell Ecart = Etat.GetCell(NoteTypes.NC_Acquisition_Entreprise, "Main.Misc", "Ecart acquisition", "Courant");
            // Adds Ecart back to Sous Total, so the result works out to TotalPrix: 50 + 200 = 250.
            // Register listens to Ecart and SousTotal, the two cells Method reads, not to
            // TotalPrix directly.
            provider.SetCell("Main.Misc.Actif net.Courant", new Value<Montant>()
            {
                Method = () =>
                {
                    return Ecart.GetValue<Montant>() + SousTotal.GetValue<Montant>();
                },
                Register = handler =>
                {
                    Ecart.ValueChanged += handler;
                    SousTotal.ValueChanged += handler;
                },
                Unregister = handler =>
                {
                    Ecart.ValueChanged -= handler;
                    SousTotal.ValueChanged -= handler;
                }
            });
        }
    }
}
