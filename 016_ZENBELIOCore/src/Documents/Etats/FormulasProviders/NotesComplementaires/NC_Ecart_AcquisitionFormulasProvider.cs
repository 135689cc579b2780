/*
 * Builds the formula bindings for the acquisition-difference supplementary note table and exposes
 * them through one FormulasProvider. The bindings cover activation from the title checkbox, the
 * note number, the period headers, twelve amount cells over three rows and four columns, five
 * repeated additional lines, and four computed totals. The constructor creates the provider and
 * fills it in one pass, so callers only read FormulasProvider afterwards. Etat and Annees are read
 * during construction and must be assigned first, while Orders is read only when the note number
 * is evaluated.
 */
namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    using ZENBELIO.Core.Documents.Etats.Formulas;
    using ZENBELIO.Data.Types;
    using ZENBELIO.Documents;
    using ZENBELIO.Documents.Etats;
    using ZENBELIO.Documents.Etats.Formules;

    using System;
    using System.Linq;

    using Zenbelio = ZENBELIO.Documents.Etats.Formules;

    public class NC_Ecart_AcquisitionFormulasProvider
    {
        /// <summary>
        /// Number of repeated additional lines; Enumerable.Range(0, 5) yields row indexes 0 to 4.
        /// </summary>
        private const int _LIGNES_ADDITIONNEL_COUNT = 5;
        private const string _ECART_ACQUISITION_LIGNE = "186100";

        /// <summary>
        /// The static formula sources are shared by every instance, so assigning one affects all
        /// providers built afterwards.
        /// </summary>
        public static ZENBELIO.Core.Documents.Etats.Formulas.AnneesFormulas Annees { get; set; }

        public static ZENBELIO.Core.Documents.Etats.Formulas.ChiffrierFormulas Chiffrier { get; set; }

        public static ZENBELIO.Core.Documents.Etats.Formulas.EtatFormulas Etat { get; set; }

        public static ZENBELIO.Core.Documents.Etats.Formulas.OrderFormulas Orders { get; set; }
        /// <summary>
        /// Owned by this instance and filled once by initialize; FormulasProvider returns this same
        /// object.
        /// </summary>
        readonly Zenbelio.FormulasProvider provider;

        public NC_Ecart_AcquisitionFormulasProvider()
        {
            provider = new Zenbelio.FormulasProvider();
            // Has to run after provider is assigned, because every binding is registered on it.
            initialize();
        }

        public Zenbelio.FormulasProvider FormulasProvider => provider;

        private void initialize()
        {
            {
                // The note's title checkbox cell decides whether the note is active. Activated
                // reads its bool value and hooks ValueChanged so the activation state can follow
                // the checkbox.
                var activated = Etat.GetCell(NoteTypes.NC_Ecart_Acquisition, "Main", "Titre", "CheckBox");

                provider.SetEtat(new Zenbelio.Activated
                {
                    Method = () => activated.GetValue<bool>(),
                    Register = h => activated.ValueChanged += h,
                    Unregister = h => activated.ValueChanged -= h
                });
            }

            // Wrapped in a lambda so the number comes from Orders at evaluation time rather than
            // when the provider is built.
            provider.SetCell("Main.Titre.NoNote", new Zenbelio.Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Ecart_Acquisition)));
            // The two period headers take the current and previous year labels from Annees.
            provider.SetCell("Main.Tableau.Periode.Courant", new Zenbelio.Value<string>(Annees.AnneeCourante));
            provider.SetCell("Main.Tableau.Periode.Precedent", new Zenbelio.Value<string>(Annees.AnneePrecedente));

            // These twelve amount cells, Solde, Nouvel and Perte across X, Y, Courant and
            // Precedent, are declared with only their Montant type, so no formula is attached to
            // them here. They are the inputs that the totals below read.
            provider.SetCell<Montant>("Main.Tableau.Solde.X");
            provider.SetCell<Montant>("Main.Tableau.Solde.Y");
            provider.SetCell<Montant>("Main.Tableau.Solde.Courant");
            provider.SetCell<Montant>("Main.Tableau.Solde.Precedent");

            provider.SetCell<Montant>("Main.Tableau.Nouvel.X");
            provider.SetCell<Montant>("Main.Tableau.Nouvel.Y");
            provider.SetCell<Montant>("Main.Tableau.Nouvel.Courant");
            provider.SetCell<Montant>("Main.Tableau.Nouvel.Precedent");

            provider.SetCell<Montant>("Main.Tableau.Perte.X");
            provider.SetCell<Montant>("Main.Tableau.Perte.Y");
            provider.SetCell<Montant>("Main.Tableau.Perte.Courant");
            provider.SetCell<Montant>("Main.Tableau.Perte.Precedent");

            // Makes Main.Tableau.Additionnel a repeated row with one instance per integer item,
            // five in all.
            provider.SetRow("Main.Tableau.Additionnel", new Zenbelio.Items<int>(() => Enumerable.Range(0, _LIGNES_ADDITIONNEL_COUNT)));

            // Every additional line shows the label "..." and zero in each amount column. With
            // these values an additional line adds nothing to the totals.
            provider.SetCell("Main.Tableau.Additionnel.Libelle",
                new Zenbelio.Value<string>(() => "..."));
            provider.SetCell("Main.Tableau.Additionnel.X",
                new Zenbelio.Value<Montant>(() => Montant.Zero));
            provider.SetCell("Main.Tableau.Additionnel.Y",
                new Zenbelio.Value<Montant>(() => Montant.Zero));
            provider.SetCell("Main.Tableau.Additionnel.Courant",
                new Zenbelio.Value<Montant>(() => Montant.Zero));
            provider.SetCell("Main.Tableau.Additionnel.Precedent",
                new Zenbelio.Value<Montant>(() => Montant.Zero));

            {
                // Each cell is fetched once, outside the formula, so Method and
                // Register/Unregister all work on the same cell objects. The arguments
                // Main.Tableau, Solde, X address the cell declared as Main.Tableau.Solde.X.
                var SoldeX = Etat.GetCell(NoteTypes.NC_Ecart_Acquisition, "Main.Tableau", "Solde", "X");
                var NouvelX = Etat.GetCell(NoteTypes.NC_Ecart_Acquisition, "Main.Tableau", "Nouvel", "X");
                var PerteX = Etat.GetCell(NoteTypes.NC_Ecart_Acquisition, "Main.Tableau", "Perte", "X");
                var AdditionnelX = Etat.GetCell(NoteTypes.NC_Ecart_Acquisition, "Main.Tableau", "Additionnel", "X");

                // Total X is Solde + Nouvel + Perte + the sum over all additional lines, with
                // Perte added as entered. The (a, b) => a + b reducer folds the repeated
                // Additionnel X values into one Montant. For example, 100 + 20 + (-5) + five zero
                // lines gives 115.
                provider.SetCell("Main.Tableau.Total.X", new Zenbelio.Value<Montant>
                {
                    Method = () => SoldeX.GetValue<Montant>() +
                        NouvelX.GetValue<Montant>() +
                        PerteX.GetValue<Montant>() +
                        AdditionnelX.GetValue<Montant>((a, b) => a + b),

                    Register = h =>
                    {
                        // Subscribing the same handler to all four sources makes the total
                        // re-evaluate when any of them changes. A source left out would leave the
                        // total stale after that input is edited.
                        SoldeX.ValueChanged += h;
                        NouvelX.ValueChanged += h;
                        PerteX.ValueChanged += h;
                        AdditionnelX.ValueChanged += h;
                    },
                    Unregister = h =>
                    {
                        // Must mirror Register exactly; otherwise the handler stays attached to a
                        // source cell after the total is released.
                        SoldeX.ValueChanged -= h;
                        NouvelX.ValueChanged -= h;
                        PerteX.ValueChanged -= h;
                        AdditionnelX.ValueChanged -= h;
                    }
                });
            }

            {
                // Same four sources as the X total, taken from column Y.
                var SoldeY = Etat.GetCell(NoteTypes.NC_Ecart_Acquisition, "Main.Tableau", "Solde", "Y");
                var NouvelY = Etat.GetCell(NoteTypes.NC_Ecart_Acquisition, "Main.Tableau", "Nouvel", "Y");
                var PerteY = Etat.GetCell(NoteTypes.NC_Ecart_Acquisition, "Main.Tableau", "Perte", "Y");
                var AdditionnelY = Etat.GetCell(NoteTypes.NC_Ecart_Acquisition, "Main.Tableau", "Additionnel", "Y");

                // Total Y uses the same formula as total X: Solde, Nouvel, Perte and the folded
                // Additionnel Y values.
                provider.SetCell("Main.Tableau.Total.Y", new Zenbelio.Value<Montant>
                {
                    Method = () => SoldeY.GetValue<Montant>() +
                        NouvelY.GetValue<Montant>() +
                        PerteY.GetValue<Montant>() +
                        AdditionnelY.GetValue<Montant>((a, b) => a + b),

                    Register = h =>
                    {
                        // Any change among the four Y sources re-triggers the total.
                        SoldeY.ValueChanged += h;
                        NouvelY.ValueChanged += h;
                        PerteY.ValueChanged += h;
                        AdditionnelY.ValueChanged += h;
                    },
                    Unregister = h =>
                    {
                        // Detaches the handler from the same four Y cells that Register attached
                        // it to.
                        SoldeY.ValueChanged -= h;
                        NouvelY.ValueChanged -= h;
                        PerteY.ValueChanged -= h;
                        AdditionnelY.ValueChanged -= h;
                    }
                });
            }

            {
                // Column Courant, the current-period amounts.
                var SoldeCourant = Etat.GetCell(NoteTypes.NC_Ecart_Acquisition, "Main.Tableau", "Solde", "Courant");
                var NouvelCourant = Etat.GetCell(NoteTypes.NC_Ecart_Acquisition, "Main.Tableau", "Nouvel", "Courant");
                var PerteCourant = Etat.GetCell(NoteTypes.NC_Ecart_Acquisition, "Main.Tableau", "Perte", "Courant");
                var AdditionnelCourant = Etat.GetCell(NoteTypes.NC_Ecart_Acquisition, "Main.Tableau", "Additionnel", "Courant");

                // Current-period total: Solde + Nouvel + Perte + the sum of the Courant values of
                // all additional lines.
                provider.SetCell("Main.Tableau.Total.Courant", new Zenbelio.Value<Montant>
                {
                    Method = () => SoldeCourant.GetValue<Montant>() +
                        NouvelCourant.GetValue<Montant>() +
                        PerteCourant.GetValue<Montant>() +
                        AdditionnelCourant.GetValue<Montant>((a, b) => a + b),

                    Register = h =>
                    {
                        // The current-period total listens to its four sources, including the
                        // repeated Additionnel cell.
                        SoldeCourant.ValueChanged += h;
                        NouvelCourant.ValueChanged += h;
                        PerteCourant.ValueChanged += h;
                        AdditionnelCourant.ValueChanged += h;
                    },
                    Unregister = h =>
                    {
                        // Mirrors the Register block above, one source for one source.
                        SoldeCourant.ValueChanged -= h;
                        NouvelCourant.ValueChanged -= h;
                        PerteCourant.ValueChanged -= h;
                        AdditionnelCourant.ValueChanged -= h;
                    }
                });
            }

            {
                // Column Precedent, the previous-period amounts.
                var SoldePrecedent = Etat.GetCell(NoteTypes.NC_Ecart_Acquisition, "Main.Tableau", "Solde", "Precedent");
                var NouvelPrecedent = Etat.GetCell(NoteTypes.NC_Ecart_Acquisition, "Main.Tableau", "Nouvel", "Precedent");
                var PertePrecedent = Etat.GetCell(NoteTypes.NC_Ecart_Acquisition, "Main.Tableau", "Perte", "Precedent");
                var AdditionnelPrecedent = Etat.GetCell(NoteTypes.NC_Ecart_Acquisition, "Main.Tableau", "Additionnel", "Precedent");

                // Previous-period total, built exactly like the other three so that each column's
                // total depends only on its own column.
                provider.SetCell("Main.Tableau.Total.Precedent", new Zenbelio.Value<Montant>
                {
                    Method = () => SoldePrecedent.GetValue<Montant>() +
                        NouvelPrecedent.GetValue<Montant>() +
                        PertePrecedent.GetValue<Montant>() +
                        AdditionnelPrecedent.GetValue<Montant>((a, b) => a + b),

                    Register = h =>
                    {
                        // Changes to any previous-period source re-run the Precedent total.
                        SoldePrecedent.ValueChanged += h;
                        NouvelPrecedent.ValueChanged += h;
                        PertePrecedent.ValueChanged += h;
                        AdditionnelPrecedent.ValueChanged += h;
                    },
                    Unregister = h =>
                    {
                        // Removes the handler from the same four Precedent cells.
                        SoldePrecedent.ValueChanged -= h;
                        NouvelPrecedent.ValueChanged -= h;
                        PertePrecedent.ValueChanged -= h;
                        AdditionnelPrecedent.ValueChanged -= h;
                    }
                });
            }
        }
    }
}
