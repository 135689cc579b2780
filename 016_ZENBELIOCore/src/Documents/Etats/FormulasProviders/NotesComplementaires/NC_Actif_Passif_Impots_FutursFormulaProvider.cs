/*
 * Builds the formula set for a supplementary note on future tax assets and liabilities. Each
 * computed cell is registered in a FormulasProvider together with a value function and
 * Register/Unregister callbacks that attach a change handler to the cells that function reads. The
 * constructor runs initialize at once, which reads the static Etat and Annees, so these must be
 * set before construction. The note is enabled by its own title checkbox. Twenty row pairs are
 * plain input cells totalled per period, and a ventilation block sums short- and long-term
 * balance-sheet figures and then adds assets to liabilities.
 */
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Actif_Passif_Impots_FutursFormulaProvider
    {
        private readonly FormulasProvider provider;

        /// <summary>
        /// Static and shared by every instance; initialize reads it eagerly when building the
        /// period labels.
        /// </summary>
        public static AnneesFormulas Annees { get; set; }

        public static Core.Documents.Etats.Formulas.ChiffrierFormulas Chiffrier { get; set; }

        /// <summary>
        /// Used eagerly to fetch the checkbox, Bilan and ventilation cells during initialize, and
        /// lazily inside the row totals, which look up the twenty rows again on each evaluation or
        /// registration.
        /// </summary>
        public static Core.Documents.Etats.Formulas.EtatFormulas Etat { get; set; }

        /// <summary>
        /// Read only inside the note-number lambda, so it has to be set by the time that cell is
        /// evaluated.
        /// </summary>
        public static Core.Documents.Etats.Formulas.OrderFormulas Orders { get; set; }

        public FormulasProvider FormulasProvider
        {
            get { return provider; }
        }

        /// <summary>
        /// Creates a separate FormulasProvider per instance, while the sources it reads are static.
        /// </summary>
        public NC_Actif_Passif_Impots_FutursFormulaProvider()
        {
            provider = new FormulasProvider();
            initialize();
        }

        private void initialize()
        {
            // Activée/Désactivée
            ICell checkBoxActiveCell = Etat.GetCell(NoteTypes.NC_Actif_Passif_Impots_Futurs, "Main", "Titre", "CheckBox");
            // The note counts as active while its title checkbox holds true. Register and
            // Unregister let the owner follow that checkbox through ValueChanged.
            provider.SetEtat(new Activated()
            {
                Method = () => { return checkBoxActiveCell.GetValue<bool>(); },
                Register = (h) => { checkBoxActiveCell.ValueChanged += h; },
                Unregister = (h) => { checkBoxActiveCell.ValueChanged -= h; }
            });

            //---------------------------------- Main ----------------------------------

            provider.SetCell<string>("Main.Titre.NoNote", new Value<string>(
                new AppliedValueFormula<string>(() => { return Orders.GetNoteNumberWithDot(NoteTypes.NC_Actif_Passif_Impots_Futurs); })
            ));

            // Periodes
            provider.SetCell<string>("Main.Periode.Courant", new Value<string>(
                new AppliedValueFormula<string>(Annees.AnneeCourante)
            ));
            provider.SetCell<string>("Main.Periode.Precedent", new Value<string>(
                new AppliedValueFormula<string>(Annees.AnneePrecedente)
            ));
            // The ventilation block repeats the same two period labels as the main table, fed by
            // the same Annees values.
            provider.SetCell<string>("Main.Ventilation.Periode.Courant", new Value<string>(
                new AppliedValueFormula<string>(Annees.AnneeCourante)
            ));
            provider.SetCell<string>("Main.Ventilation.Periode.Precedent", new Value<string>(
                new AppliedValueFormula<string>(Annees.AnneePrecedente)
            ));

            // Lignes
            for (int i = 1; i <= 20; ++i)
            {
                // Ligne1 to Ligne20 each get a Courant and a Precedent Montant cell with no
                // formula, so they hold only entered values; both totals below loop over exactly
                // this range.
                provider.SetCell<Montant>(string.Format("Main.Ligne{0}.Courant", i));
                provider.SetCell<Montant>(string.Format("Main.Ligne{0}.Precedent", i));
            }

            // Total
            provider.SetCell<Montant>("Main.Total.Courant", new Value<Montant> // Main.Total.Courant
            {
                Method = () =>
                {
                    // Sums the Courant column of Ligne1 to Ligne20, skipping any row whose lookup
                    // returns null. For example, 100, -40 and eighteen zeros give 60. Register
                    // re-fetches the same twenty cells, so a change in any row notifies the
                    // handler.
                    Montant total = Montant.Zero;
                    for (int i = 1; i <= 20; ++i)
                    {
                        var cell = Etat.GetCell(NoteTypes.NC_Actif_Passif_Impots_Futurs, "Main", string.Format("Ligne{0}", i), "Courant");
                        if (cell != null)
                        {
                            total += cell.GetValue<Montant>();
                        }
                    }
                    return total;
                },
                Register = (h) =>
                {
                    for (int i = 1; i <= 20; ++i)
                    {
                        Etat.GetCell(NoteTypes.NC_Actif_Passif_Impots_Futurs, "Main", string.Format("Ligne{0}", i), "Courant").ValueChanged += h;
                    }
                },
                Unregister = (h) =>
                {
                    for (int i = 1; i <= 20; ++i)
                    {
                        Etat.GetCell(NoteTypes.NC_Actif_Passif_Impots_Futurs, "Main", string.Format("Ligne{0}", i), "Courant").ValueChanged -= h;
                    }
                }
            });

            provider.SetCell<Montant>("Main.Total.Precedent", new Value<Montant> // Main.Total.Precedent
            {
                Method = () =>
                {
                    Montant total = Montant.Zero;
                    for (int i = 1; i <= 20; ++i)
                    {
                        // GetCellValue returns a getter that the trailing call invokes at once, so
                        // each previous-period row is read without holding its ICell.
                        Montant montant = Etat.GetCellValue<Montant>(NoteTypes.NC_Actif_Passif_Impots_Futurs, "Main", string.Format("Ligne{0}", i), "Precedent")();
                        total += montant;
                    }
                    return total;
                },
                Register = (h) =>
                {
                    // Subscribes to all twenty Precedent cells so any edit refreshes this total;
                    // Unregister walks the same range to detach.
                    for (int i = 1; i <= 20; ++i)
                    {
                        Etat.GetCell(NoteTypes.NC_Actif_Passif_Impots_Futurs, "Main", string.Format("Ligne{0}", i), "Precedent").ValueChanged += h;
                    }
                },
                Unregister = (h) =>
                {
                    for (int i = 1; i <= 20; ++i)
                    {
                        Etat.GetCell(NoteTypes.NC_Actif_Passif_Impots_Futurs, "Main", string.Format("Ligne{0}", i), "Precedent").ValueChanged -= h;
                    }
                }
            });

            //---------------------------------- Main/Ventilation ----------------------------------
            ICell bilanActifImpotsFutursCTCourant = Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Impots futurs actif CT", "Courant");
            ICell bilanActifImpotsFutursCTPrecedent = Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Impots futurs actif CT", "Precedent");
            ICell bilanActifImpotsFutursLTCourant = Etat.GetCell(EtatTypes.Bilan, "main.Autres actifs", "Impots futurs actif LT", "Courant");
            ICell bilanActifImpotsFutursLTPrecedent = Etat.GetCell(EtatTypes.Bilan, "main.Autres actifs", "Impots futurs actif LT", "Precedent");
            ICell bilanPassifImpotsFutursCTCourant = Etat.GetCell(EtatTypes.Bilan, "main.Passif", "Impots futurs passif CT", "Courant");
            ICell bilanPassifImpotsFutursCTPrecedent = Etat.GetCell(EtatTypes.Bilan, "main.Passif", "Impots futurs passif CT", "Precedent");
            ICell bilanPassifImpotsFutursLTCourant = Etat.GetCell(EtatTypes.Bilan, "main.Autres passifs", "Impots futurs passif LT", "Courant");
            ICell bilanPassifImpotsFutursLTPrecedent = Etat.GetCell(EtatTypes.Bilan, "main.Autres passifs", "Impots futurs passif LT", "Precedent");

            // The eight Bilan cells above are fetched once and captured by these closures. Each
            // ventilation amount adds the short-term and long-term figures for one side and
            // period; for example, CT 1 200 plus LT 800 gives 2 000. Both sources are subscribed,
            // so a change in either refreshes the amount.
            provider.SetCell<Montant>("Main.Ventilation.ActifImpotsFuturs.Courant", new Value<Montant>()
            {
                Method = () => { return bilanActifImpotsFutursCTCourant.GetValue<Montant>() + bilanActifImpotsFutursLTCourant.GetValue<Montant>(); },
                Register = (h) => { bilanActifImpotsFutursCTCourant.ValueChanged += h; bilanActifImpotsFutursLTCourant.ValueChanged += h; },
                Unregister = (h) => { bilanActifImpotsFutursCTCourant.ValueChanged -= h; bilanActifImpotsFutursLTCourant.ValueChanged -= h; },
            });
            provider.SetCell<Montant>("Main.Ventilation.PassifImpotsFuturs.Courant", new Value<Montant>()
            {
                Method = () => { return bilanPassifImpotsFutursCTCourant.GetValue<Montant>() + bilanPassifImpotsFutursLTCourant.GetValue<Montant>(); },
                Register = (h) => { bilanPassifImpotsFutursCTCourant.ValueChanged += h; bilanPassifImpotsFutursLTCourant.ValueChanged += h; },
                Unregister = (h) => { bilanPassifImpotsFutursCTCourant.ValueChanged -= h; bilanPassifImpotsFutursLTCourant.ValueChanged -= h; },
            });
            // The previous-period pair mirrors the current one, using the Precedent column of the
            // same Bilan lines.
            provider.SetCell<Montant>("Main.Ventilation.ActifImpotsFuturs.Precedent", new Value<Montant>()
            {
                Method = () => { return bilanActifImpotsFutursCTPrecedent.GetValue<Montant>() + bilanActifImpotsFutursLTPrecedent.GetValue<Montant>(); },
                Register = (h) => { bilanActifImpotsFutursCTPrecedent.ValueChanged += h; bilanActifImpotsFutursLTPrecedent.ValueChanged += h; },
                Unregister = (h) => { bilanActifImpotsFutursCTPrecedent.ValueChanged -= h; bilanActifImpotsFutursLTPrecedent.ValueChanged -= h; },
            });
            provider.SetCell<Montant>("Main.Ventilation.PassifImpotsFuturs.Precedent", new Value<Montant>()
            {
                Method = () => { return bilanPassifImpotsFutursCTPrecedent.GetValue<Montant>() + bilanPassifImpotsFutursLTPrecedent.GetValue<Montant>(); },
                Register = (h) => { bilanPassifImpotsFutursCTPrecedent.ValueChanged += h; bilanPassifImpotsFutursLTPrecedent.ValueChanged += h; },
                Unregister = (h) => { bilanPassifImpotsFutursCTPrecedent.ValueChanged -= h; bilanPassifImpotsFutursLTPrecedent.ValueChanged -= h; },
            });

            // Total
            ICell ventilationActifImpotsFutursCourant = Etat.GetCell(NoteTypes.NC_Actif_Passif_Impots_Futurs, "Main.Ventilation", "ActifImpotsFuturs", "Courant");
            ICell ventilationPassifImpotsFutursCourant = Etat.GetCell(NoteTypes.NC_Actif_Passif_Impots_Futurs, "Main.Ventilation", "PassifImpotsFuturs", "Courant");
            // The ventilation total adds the asset and liability amounts rather than netting them,
            // so 2 000 and 500 give 2 500. Its inputs are this note's own ventilation cells,
            // fetched through Etat just after they were set above.
            provider.SetCell<Montant>("Main.Ventilation.Total.Courant", new Value<Montant>
            {
                Method = () => { return ventilationActifImpotsFutursCourant.GetValue<Montant>() + ventilationPassifImpotsFutursCourant.GetValue<Montant>(); },
                Register = (h) => { ventilationActifImpotsFutursCourant.ValueChanged += h; ventilationPassifImpotsFutursCourant.ValueChanged += h; },
                Unregister = (h) => { ventilationActifImpotsFutursCourant.ValueChanged -= h; ventilationPassifImpotsFutursCourant.ValueChanged -= h; }
            });

            ICell ventilationActifImpotsFutursPrecedent = Etat.GetCell(NoteTypes.NC_Actif_Passif_Impots_Futurs, "Main.Ventilation", "ActifImpotsFuturs", "Precedent");
            ICell ventilationPassifImpotsFutursPrecedent = Etat.GetCell(NoteTypes.NC_Actif_Passif_Impots_Futurs, "Main.Ventilation", "PassifImpotsFuturs", "Precedent");
            // Same sum for the previous period, built from the Precedent ventilation cells.
            provider.SetCell<Montant>("Main.Ventilation.Total.Precedent", new Value<Montant>
            {
                Method = () => { return ventilationActifImpotsFutursPrecedent.GetValue<Montant>() + ventilationPassifImpotsFutursPrecedent.GetValue<Montant>(); },
                Register = (h) => { ventilationActifImpotsFutursPrecedent.ValueChanged += h; ventilationPassifImpotsFutursPrecedent.ValueChanged += h; },
                Unregister = (h) => { ventilationActifImpotsFutursPrecedent.ValueChanged -= h; ventilationPassifImpotsFutursPrecedent.ValueChanged -= h; }
            });
        }
    }
}
