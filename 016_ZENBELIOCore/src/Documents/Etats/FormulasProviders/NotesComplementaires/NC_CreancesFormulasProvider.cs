/*
 * Builds the formulas for the receivables note from ledger lines and from the note's own cells.
 * The constructor creates a FormulasProvider, and Initialize fills it with an activation flag,
 * header cells, two repeated rows (Clients and Divers), a provision cell, subtotal and total
 * cells, and visibility rules. Most entries pair a Method with Register/Unregister delegates tied
 * to change events, so the provider can recompute a value when its inputs change. Every formula
 * reads through the five static aliases, so those must be assigned before any instance is
 * constructed.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_CreancesFormulasProvider
    {
        #region Constants

        /// <summary>
        /// Account range strings passed to Chiffrier, which parses them. 123300 appears after the
        /// slash here and also at the head of DiversItems. Likewise 125000 appears after the slash
        /// in DiversItems and as CreancesDouteuses on its own.
        /// </summary>
        private const string ClientsItems = "120000-123400/123300";
        private const string CreancesDouteuses = "125000";
        private const string DiversItems = "123300,124000-129999/125000";

        /// <summary>
        /// The combined actif+passif string is used only to match Divers lines for the special
        /// case. The amounts themselves are read from the actif and passif strings separately.
        /// </summary>
        private const string TaxesVenteLibelle = "Taxes de vente à recevoir de l'État";
        private const string TaxesVenteCourantPrecedent = "127500-127800,220000-221200";
        private const string TaxesVenteCourantActifPrecedent = "127500-127800";
        private const string TaxesVenteCourantPassifPrecedent = "220000-221200";

        /// <summary>
        /// The {0} placeholder receives either "s" or an empty string, so one format covers both
        /// the singular and plural label.
        /// </summary>
        private const string SubventionsLibelle = "Subvention{0} gouvernementale{0}";
        private const string SubventionsCourantPrecedent = "126000, 126100";
        private const string Subvention1CourantPrecedent = "126000";
        private const string Subvention2CourantPrecedent = "126100";

        #endregion

        /// <summary>
        /// Created once in the constructor and exposed read-only, so callers always get the
        /// instance that Initialize filled.
        /// </summary>
        private readonly FormulasProvider provider;

        #region Aliases

        /// <summary>
        /// Shared by every instance and read both in Initialize and in the static helpers. If any
        /// alias is still null when the constructor runs, the first access throws
        /// NullReferenceException.
        /// </summary>
        public static AnneesFormulas     Annees     { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas       Etat       { get; set; }
        public static OrderFormulas      Orders     { get; set; }
        public static VisibilityFormulas Visibility { get; set; }

        #endregion

        public NC_CreancesFormulasProvider()
        {
            this.provider = new FormulasProvider();
            // Must stay after the field assignment, because Initialize writes into this.provider.
            this.Initialize();
        }

        public FormulasProvider FormulasProvider
        {
            get { return this.provider; }
        }

        private void Initialize()
        {
            // The note's on/off state comes from its title checkbox. The handlers are forwarded to
            // that cell's ValueChanged so that the state is re-read when the box is toggled.
            var activated = NC_CreancesFormulasProvider.Etat.GetCell(NoteTypes.NC_Creances, "Main", "Titre", "CheckBox");
            this.provider.SetEtat(new Activated()
            {
                Method     = () => activated.GetValue<bool>(),
                Register   = (h) => { activated.ValueChanged += h; },
                Unregister = (h) => { activated.ValueChanged -= h; }
            });

            // The note number is computed lazily by the lambda, so it reflects the note's current
            // position in the ordering each time it is read.
            this.provider.SetCell("Main.Titre.NoNote", new Value<string>(() => { return NC_CreancesFormulasProvider.Orders.GetNoteNumberWithDot(NoteTypes.NC_Creances); }));

            this.provider.SetCell("Main.Periode.Courant", new Value<string>(NC_CreancesFormulasProvider.Annees.AnneeCourante));
            this.provider.SetCell("Main.Periode.Precedent", new Value<string>(NC_CreancesFormulasProvider.Annees.AnneePrecedente));

            var clients = NC_CreancesFormulasProvider.GetClientsItems();
            // Each Register/Unregister call asks Chiffrier.Handler for the ClientsItems range and
            // attaches to its LignesChanged event. The list is rebuilt whenever the matching
            // ledger lines change.
            this.provider.SetRow("Main.Clients", new Items<TroisColonnesFormulas>()
            {
                Method     = clients.GetItems,
                Register   = (h) => { NC_CreancesFormulasProvider.Chiffrier.Handler(NC_CreancesFormulasProvider.ClientsItems).LignesChanged += h; },
                Unregister = (h) => { NC_CreancesFormulasProvider.Chiffrier.Handler(NC_CreancesFormulasProvider.ClientsItems).LignesChanged -= h; }
            });

            // These column cells take their value from each item's own formula. One row instance
            // is produced per item returned by clients.GetItems.
            this.provider.SetCell("Main.Clients.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>((f) => { return f.Libelle; })));
            this.provider.SetCell("Main.Clients.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>((f) => { return f.Courant; })));
            this.provider.SetCell("Main.Clients.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>((f) => { return f.Precedent; })));

            var divers = NC_CreancesFormulasProvider.GetDiversItems();
            this.provider.SetRow("Main.Divers", new Items<TroisColonnesFormulas>()
            {
                Method     = divers.GetItems,
                Register   = (h) => { NC_CreancesFormulasProvider.Chiffrier.Handler(NC_CreancesFormulasProvider.DiversItems).LignesChanged += h; },
                Unregister = (h) => { NC_CreancesFormulasProvider.Chiffrier.Handler(NC_CreancesFormulasProvider.DiversItems).LignesChanged -= h; }
            });

            this.provider.SetCell("Main.Divers.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>((f) => { return f.Libelle; })));
            this.provider.SetCell("Main.Divers.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>((f) => { return f.Courant; })));
            this.provider.SetCell("Main.Divers.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>((f) => { return f.Precedent; })));

            // This is a single value rather than an item list. It covers the whole 125000 range
            // for the current period and the comparative one.
            this.provider.SetCell("Main.Provision creances douteuses.Courant", new Value<Montant>(NC_CreancesFormulasProvider.Chiffrier.CourantFormula(NC_CreancesFormulasProvider.CreancesDouteuses)));
            this.provider.SetCell("Main.Provision creances douteuses.Precedent", new Value<Montant>(NC_CreancesFormulasProvider.Chiffrier.ComparatifFormula(NC_CreancesFormulasProvider.CreancesDouteuses)));

            {
                // Inner braces scope cl and pr, so each block captures its own cells under the
                // same short names.
                var cl = NC_CreancesFormulasProvider.Etat.GetCell(NoteTypes.NC_Creances, "Main", "Clients", "Courant");
                var pr = NC_CreancesFormulasProvider.Etat.GetCell(NoteTypes.NC_Creances, "Main", "Provision creances douteuses", "Courant");

                // Clients is a repeated row, so its cell is read with a combining function that
                // sums the values of all its items. The provision is a single value read directly.
                // For example, clients 1 000 and 2 500 with a provision of -300 give 3 200. Both
                // cells are subscribed so the subtotal follows either change.
                this.provider.SetCell("Main.Sous Total.Courant", new Value<Montant>()
                {
                    Method     = () => cl.GetValue<Montant>((a, b) => a + b) + pr.GetValue<Montant>(),
                    Register   = (h) => { cl.ValueChanged += h; pr.ValueChanged += h; },
                    Unregister = (h) => { cl.ValueChanged -= h; pr.ValueChanged -= h; }
                });
            }

            {
                var cl = NC_CreancesFormulasProvider.Etat.GetCell(NoteTypes.NC_Creances, "Main", "Clients", "Precedent");
                var pr = NC_CreancesFormulasProvider.Etat.GetCell(NoteTypes.NC_Creances, "Main", "Provision creances douteuses", "Precedent");

                this.provider.SetCell("Main.Sous Total.Precedent", new Value<Montant>()
                {
                    Method     = () => cl.GetValue<Montant>((a, b) => a + b) + pr.GetValue<Montant>(),
                    Register   = (h) => { cl.ValueChanged += h; pr.ValueChanged += h; },
                    Unregister = (h) => { cl.ValueChanged -= h; pr.ValueChanged -= h; }
                });
            }

            {
                // Same as the subtotal, but it also adds the summed Divers items and subscribes to
                // their changes as well.
                var cl = NC_CreancesFormulasProvider.Etat.GetCell(NoteTypes.NC_Creances, "Main", "Clients", "Courant");
                var pr = NC_CreancesFormulasProvider.Etat.GetCell(NoteTypes.NC_Creances, "Main", "Provision creances douteuses", "Courant");
                var dv = NC_CreancesFormulasProvider.Etat.GetCell(NoteTypes.NC_Creances, "Main", "Divers", "Courant");

                this.provider.SetCell("Main.Total.Courant", new Value<Montant>()
                {
                    Method     = () => cl.GetValue<Montant>((a, b) => a + b) + dv.GetValue<Montant>((a, b) => a + b) + pr.GetValue<Montant>(),
                    Register   = (h) => { cl.ValueChanged += h; pr.ValueChanged += h; dv.ValueChanged += h; },
                    Unregister = (h) => { cl.ValueChanged -= h; pr.ValueChanged -= h; dv.ValueChanged -= h; }
                });
            }

            {
                var cl = NC_CreancesFormulasProvider.Etat.GetCell(NoteTypes.NC_Creances, "Main", "Clients", "Precedent");
                var pr = NC_CreancesFormulasProvider.Etat.GetCell(NoteTypes.NC_Creances, "Main", "Provision creances douteuses", "Precedent");
                var dv = NC_CreancesFormulasProvider.Etat.GetCell(NoteTypes.NC_Creances, "Main", "Divers", "Precedent");

                this.provider.SetCell("Main.Total.Precedent", new Value<Montant>()
                {
                    Method     = () => cl.GetValue<Montant>((a, b) => a + b) + dv.GetValue<Montant>((a, b) => a + b) + pr.GetValue<Montant>(),
                    Register   = (h) => { cl.ValueChanged += h; pr.ValueChanged += h; dv.ValueChanged += h; },
                    Unregister = (h) => { cl.ValueChanged -= h; pr.ValueChanged -= h; dv.ValueChanged -= h; }
                });
            }

            this.provider.SetRow("Main.Sous Total", new Visibility(new AppliedVisibilityFormula(
                (r) =>
                {
                    // Despite the variable names, each result is the state returned by
                    // Visibility.Visible for the listed rows. It is not a hidden flag.
                    var isDiverHidden = NC_CreancesFormulasProvider.Visibility.Visible(VisibleState.Visible, NC_CreancesFormulasProvider.Etat.GetRow(NoteTypes.NC_Creances, "Main", "Divers")).Invoke(r);
                    var isClientsOrProvisionHidden = NC_CreancesFormulasProvider.Visibility.Visible(VisibleState.Visible, 2, NC_CreancesFormulasProvider.Etat.GetRow(NoteTypes.NC_Creances, "Main", "Clients"), NC_CreancesFormulasProvider.Etat.GetRow(NoteTypes.NC_Creances, "Main", "Provision creances douteuses")).Invoke(r);
                    var isProvisionShown = NC_CreancesFormulasProvider.Visibility.Visible(VisibleState.Visible, NC_CreancesFormulasProvider.Etat.GetRow(NoteTypes.NC_Creances, "Main", "Provision creances douteuses")).Invoke(r);

                    // The subtotal row shows only when all three checks return Visible. Any single
                    // Hidden result hides it.
                    return (isDiverHidden == VisibleState.Visible && isClientsOrProvisionHidden == VisibleState.Visible && isProvisionShown == VisibleState.Visible ? VisibleState.Visible : VisibleState.Hidden);
                })));

            // The spacer row repeats exactly the subtotal's rule, so the two rows always appear
            // and disappear together.
            this.provider.SetRow("Main.Espace Sous Total", new Visibility(new AppliedVisibilityFormula(
                (r) =>
                {
                    var isDiverHidden = NC_CreancesFormulasProvider.Visibility.Visible(VisibleState.Visible, NC_CreancesFormulasProvider.Etat.GetRow(NoteTypes.NC_Creances, "Main", "Divers")).Invoke(r);
                    var isClientsOrProvisionHidden = NC_CreancesFormulasProvider.Visibility.Visible(VisibleState.Visible, 2, NC_CreancesFormulasProvider.Etat.GetRow(NoteTypes.NC_Creances, "Main", "Clients"), NC_CreancesFormulasProvider.Etat.GetRow(NoteTypes.NC_Creances, "Main", "Provision creances douteuses")).Invoke(r);
                    var isProvisionShown = NC_CreancesFormulasProvider.Visibility.Visible(VisibleState.Visible, NC_CreancesFormulasProvider.Etat.GetRow(NoteTypes.NC_Creances, "Main", "Provision creances douteuses")).Invoke(r);

                    return (isDiverHidden == VisibleState.Visible && isClientsOrProvisionHidden == VisibleState.Visible && isProvisionShown == VisibleState.Visible ? VisibleState.Visible : VisibleState.Hidden);
                })));

            // Both rows watch the same three rows (Clients, provision, Divers) but pass a
            // different count argument, 2 here and 1 below. They can therefore differ in
            // visibility.
            this.provider.SetRow("Main.Total", new Visibility(NC_CreancesFormulasProvider.Visibility.Visible(VisibleState.Visible, 2, NC_CreancesFormulasProvider.Etat.GetRow(NoteTypes.NC_Creances, "Main", "Clients"), NC_CreancesFormulasProvider.Etat.GetRow(NoteTypes.NC_Creances, "Main", "Provision creances douteuses"), NC_CreancesFormulasProvider.Etat.GetRow(NoteTypes.NC_Creances, "Main", "Divers"))));
            this.provider.SetRow("Main.SousLigneTotal", new Visibility(NC_CreancesFormulasProvider.Visibility.Visible(VisibleState.Visible, 1, NC_CreancesFormulasProvider.Etat.GetRow(NoteTypes.NC_Creances, "Main", "Clients"), NC_CreancesFormulasProvider.Etat.GetRow(NoteTypes.NC_Creances, "Main", "Provision creances douteuses"), NC_CreancesFormulasProvider.Etat.GetRow(NoteTypes.NC_Creances, "Main", "Divers"))));
        }

        /// <summary>
        /// Ledger lines in the ClientsItems range are sorted by ItemsSorter. Each sub-line is then
        /// mapped to an item keyed by its NoLigneUnique, with label, current and comparative
        /// formulas taken from Chiffrier.
        /// </summary>
        private static ItemsMapper<ILigne, TroisColonnesFormulas> GetClientsItems()
        {
            return new ItemsMapper<ILigne, TroisColonnesFormulas>(
                new GetItemsFunction<ILigne>(new ItemsSorter<ILigne>(NC_CreancesFormulasProvider.Chiffrier.GetLignesFormula(NC_CreancesFormulasProvider.ClientsItems)).GetItems),
                new GetMappedItemListFunction<ILigne, TroisColonnesFormulas>((i) => i.SousLignes.Select((sl) => new TroisColonnesFormulas(sl.NoLigneUnique)
                {
                    Libelle    = NC_CreancesFormulasProvider.Chiffrier.LibelleFormula(sl),
                    Courant    = NC_CreancesFormulasProvider.Chiffrier.CourantFormula(sl),
                    Precedent  = NC_CreancesFormulasProvider.Chiffrier.ComparatifFormula(sl)
                })));
        }

        /// <summary>
        /// Maps Divers lines in the same way as Clients, then adds two fixed special-case items
        /// tied to IsMatchFormula tests. The _TAXES_VENTE item nets the passif and actif tax
        /// ranges. The _SUBVENTIONS item sums 126000 and 126100 for each period. Its label takes
        /// the plural "s" only when both accounts have a non-zero current amount; if only one is
        /// non-zero, the label stays singular. The label looks only at the current period, not the
        /// comparative one.
        /// </summary>
        private static ItemsMapper<ILigne, TroisColonnesFormulas> GetDiversItems()
        {
            return new ItemsMapper<ILigne, TroisColonnesFormulas>(
                    new GetItemsFunction<ILigne>(new ItemsSorter<ILigne>(NC_CreancesFormulasProvider.Chiffrier.GetLignesFormula(NC_CreancesFormulasProvider.DiversItems)).GetItems),
                    new GetMappedItemListFunction<ILigne, TroisColonnesFormulas>((i) => i.SousLignes.Select((sl) => new TroisColonnesFormulas(sl.NoLigneUnique)
                    {
                        Libelle    = NC_CreancesFormulasProvider.Chiffrier.LibelleFormula(sl),
                        Courant    = NC_CreancesFormulasProvider.Chiffrier.CourantFormula(sl),
                        Precedent  = NC_CreancesFormulasProvider.Chiffrier.ComparatifFormula(sl)
                    })))
                .AddSpecialCase(NC_CreancesFormulasProvider.Chiffrier.IsMatchFormula(TaxesVenteCourantPrecedent),
                    new TroisColonnesFormulas("_TAXES_VENTE")
                    {
                        Libelle    = new AppliedValueFormula<string>(() => NC_CreancesFormulasProvider.TaxesVenteLibelle),
                        Courant    = new AppliedValueFormula<Montant>(() =>
                        {
                            // The passif range goes through CourantInverse and the actif range
                            // through plain Courant. The two results are then added.
                            var courant           = Chiffrier.CourantInverse(NC_CreancesFormulasProvider.TaxesVenteCourantPassifPrecedent);
                            var courantActifValue = Chiffrier.Courant(NC_CreancesFormulasProvider.TaxesVenteCourantActifPrecedent);

                            var value = courant + courantActifValue;

                            // A negative net is shown as zero rather than as a negative
                            // receivable. For example, -300 + 200 = -100 becomes 0, while 300 +
                            // 200 stays 500.
                            value = value < Montant.Zero ? Montant.Zero : value;

                            return value;
                        }),
                        Precedent  = new AppliedValueFormula<Montant>(() =>
                        {
                            // Mirrors the current-period computation, using the comparative-period
                            // readers.
                            var precedent           = Chiffrier.ComparatifInverse(NC_CreancesFormulasProvider.TaxesVenteCourantPassifPrecedent);
                            var precedentActifValue = Chiffrier.Comparatif(NC_CreancesFormulasProvider.TaxesVenteCourantActifPrecedent);

                            var value = precedent + precedentActifValue;

                            // The same floor at zero applies to the comparative amount.
                            value = value < Montant.Zero ? Montant.Zero : value;

                            return value;
                        })
                    })

                .AddSpecialCase(NC_CreancesFormulasProvider.Chiffrier.IsMatchFormula(NC_CreancesFormulasProvider.SubventionsCourantPrecedent),
                    new TroisColonnesFormulas("_SUBVENTIONS")
                    {
                        Libelle   = new AppliedValueFormula<string>(() => { return string.Format(NC_CreancesFormulasProvider.SubventionsLibelle, (NC_CreancesFormulasProvider.Chiffrier.Courant(NC_CreancesFormulasProvider.Subvention1CourantPrecedent) != Montant.Zero && NC_CreancesFormulasProvider.Chiffrier.Courant(NC_CreancesFormulasProvider.Subvention2CourantPrecedent) != Montant.Zero ? "s" : String.Empty)); }),
                        Courant   = new AppliedValueFormula<Montant>(() => NC_CreancesFormulasProvider.Chiffrier.Courant(NC_CreancesFormulasProvider.Subvention1CourantPrecedent) + NC_CreancesFormulasProvider.Chiffrier.Courant(NC_CreancesFormulasProvider.Subvention2CourantPrecedent)),
                        Precedent = new AppliedValueFormula<Montant>(() => NC_CreancesFormulasProvider.Chiffrier.Comparatif(NC_CreancesFormulasProvider.Subvention1CourantPrecedent) + NC_CreancesFormulasProvider.Chiffrier.Comparatif(NC_CreancesFormulasProvider.Subvention2CourantPrecedent))
                    });
        }

        /// <summary>
        /// Adds two cells addressed by section paths "Main.Creances.Clients" and "Main.Creances",
        /// reading each as a single Montant without a combining function.
        /// </summary>
        private static Montant GetTotalCourant()
        {
            return NC_CreancesFormulasProvider.Etat.GetCell(NoteTypes.NC_Creances, "Main.Creances.Clients", "Total Clients", "Courant").GetValue<Montant>() + 
                   NC_CreancesFormulasProvider.Etat.GetCell(NoteTypes.NC_Creances, "Main.Creances", "Provision creances douteuses", "Courant").GetValue<Montant>();
        }

        /// <summary>
        /// Reads the three comparative cells that Main.Total.Precedent also uses.
        /// </summary>
        private static Montant GetTotalPrecedent()
        {
            var clients = NC_CreancesFormulasProvider.Etat.GetCell(NoteTypes.NC_Creances, "Main", "Clients", "Precedent");
            var provision = NC_CreancesFormulasProvider.Etat.GetCell(NoteTypes.NC_Creances, "Main", "Provision creances douteuses", "Precedent");
            var divers = NC_CreancesFormulasProvider.Etat.GetCell(NoteTypes.NC_Creances, "Main", "Divers", "Precedent");

            // Each cell is read with plain GetValue<Montant>(), without the summing function used
            // in the registered total formulas.
            return clients.GetValue<Montant>() + provision.GetValue<Montant>() + divers.GetValue<Montant>();
        }


    }
}
