/*
 * Builds the formula set for the cash-and-cash-equivalents note, feeding each cell of its table
 * from the trial-balance sections for cash, placements and other assets, in current and
 * comparative columns. The cash section's balance is split by sign: a positive balance shows as
 * cash and a negative one as overdraft, so each year's cash and overdraft cells together always
 * hold the section's full balance. The four lines are summed per year into totals. The note's
 * title and a check row both read those totals, and the check row compares them with the cash-flow
 * statement's closing line.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Insuffisances_Tresorie_EquivalentsFormulasProvider
    {
        // section Encaisse
        private const string _ENCAISSE_SECTION = "s100000";
        // section placements
        private const string _PLACEMENTS_SECTION = "s115000";
        // section Actifs
        private const string _ACTIFS_SECTION = "s118000";

        /// <summary>
        /// These static formula sources are shared by every instance and must be assigned before
        /// the constructor runs, because initialize reads Etat, Chiffrier and Annees at once;
        /// Orders is only read later, inside the note-number lambda.
        /// </summary>
        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }

        private readonly FormulasProvider provider;

        public NC_Insuffisances_Tresorie_EquivalentsFormulasProvider()
        {
            provider = new FormulasProvider();

            initialize();
        }
        public FormulasProvider FormulasProvider { get { return provider; } }

        private void initialize()
        {
            // The title checkbox cell controls whether the note is active, and its ValueChanged
            // event is exposed so the provider can subscribe and unsubscribe its own handler.
            var activated = Etat.GetCell(NoteTypes.NC_Insuffisances_Tresorie_Equivalents, "Main", "Titre", "CheckBox");

            provider.SetEtat(new Activated
            {
                Method = () => activated.GetValue<bool>(),
                Register = h => activated.ValueChanged += h,
                Unregister = h => activated.ValueChanged -= h
            });

            // The note number is wrapped in a lambda, so it is computed each time the cell is read
            // and follows any reordering of the notes.
            provider.SetCell("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Insuffisances_Tresorie_Equivalents)));

            // les annees
            provider.SetCell("Main.Tableau.Periode.Courant", new Value<string>(Annees.AnneeCourante));
            provider.SetCell("Main.Tableau.Periode.Precedent", new Value<string>(Annees.AnneePrecedente));

            // calculs des montants à afficher
            provider.SetCell("Main.Tableau.Encaisse.Courant", new Value<Montant>(GetEncaisseCourant()));
            // Both cash cells and both overdraft cells read the same section, s100000, and only
            // its sign decides where the amount goes; see GetEncaisseCourant and
            // GetDecouvertCourant.
            provider.SetCell("Main.Tableau.Encaisse.Precedent", new Value<Montant>(GetEncaissePrecedent()));

            provider.SetCell("Main.Tableau.Placements.Courant", new Value<Montant>(Chiffrier.CourantFormula(_PLACEMENTS_SECTION)));
            // CourantFormula fills the current-year column and ComparatifFormula fills the
            // prior-year column, in the same way for the placements and assets sections.
            provider.SetCell("Main.Tableau.Placements.Precedent", new Value<Montant>(Chiffrier.ComparatifFormula(_PLACEMENTS_SECTION)));

            // Only the assets line takes its label from the trial-balance section's own title; the
            // other labels are not set here.
            provider.SetCell("Main.Tableau.Actifs.Libelle", new Value<string>(Chiffrier.LibelleSectionFormula(_ACTIFS_SECTION)));
            provider.SetCell("Main.Tableau.Actifs.Courant", new Value<Montant>(Chiffrier.CourantFormula(_ACTIFS_SECTION)));
            provider.SetCell("Main.Tableau.Actifs.Precedent", new Value<Montant>(Chiffrier.ComparatifFormula(_ACTIFS_SECTION)));

            // The overdraft cells keep only negative balances, so they stay as negative amounts
            // and lower the total when it is summed.
            provider.SetCell("Main.Tableau.Decouvert.Courant", new Value<Montant>(GetDecouvertCourant()));
            provider.SetCell("Main.Tableau.Decouvert.Precedent", new Value<Montant>(GetDecouvertPrecedent()));

            // calcul des totaux
            
            var _EncaisseCourant     = Etat.GetCell(NoteTypes.NC_Insuffisances_Tresorie_Equivalents, "Main.Tableau", "Encaisse",  "Courant");
            // Cell handles are read back from the note so the total lambdas see the values the
            // cells hold when the total is evaluated, not a copy taken at setup.
            var _PlacementsCourant   = Etat.GetCell(NoteTypes.NC_Insuffisances_Tresorie_Equivalents, "Main.Tableau", "Placements", "Courant");
            var _ActifsCourant       = Etat.GetCell(NoteTypes.NC_Insuffisances_Tresorie_Equivalents, "Main.Tableau", "Actifs", "Courant");
            var _DecouvertCourant    = Etat.GetCell(NoteTypes.NC_Insuffisances_Tresorie_Equivalents, "Main.Tableau", "Decouvert", "Courant");

            var _EncaissePrecedent   = Etat.GetCell(NoteTypes.NC_Insuffisances_Tresorie_Equivalents, "Main.Tableau", "Encaisse",  "Precedent");
            var _PlacementsPrecedent = Etat.GetCell(NoteTypes.NC_Insuffisances_Tresorie_Equivalents, "Main.Tableau", "Placements", "Precedent");
            var _ActifsPrecedent     = Etat.GetCell(NoteTypes.NC_Insuffisances_Tresorie_Equivalents, "Main.Tableau", "Actifs", "Precedent");
            var _DecouvertPrecedent  = Etat.GetCell(NoteTypes.NC_Insuffisances_Tresorie_Equivalents, "Main.Tableau", "Decouvert", "Precedent");

            // The total is a plain sum of the four lines. Example: cash section at -1 500,
            // placements 4 000 and assets 500 give 0 + 4 000 + 500 + (-1 500) = 3 000.
            provider.SetCell("Main.Tableau.Total.Courant", new Value<Montant>(() =>
                                            (_EncaisseCourant.GetValue<Montant>()  +
                                            _PlacementsCourant.GetValue<Montant>() +
                                            _ActifsCourant.GetValue<Montant>() +
                                            _DecouvertCourant.GetValue<Montant>()
            )));

            provider.SetCell("Main.Tableau.Total.Precedent", new Value<Montant>(() =>
                                            (_EncaissePrecedent.GetValue<Montant>()  +
                                            _PlacementsPrecedent.GetValue<Montant>() +
                                            _ActifsPrecedent.GetValue<Montant>() +
                                            _DecouvertPrecedent.GetValue<Montant>()
            )));
             
            // The title reads the totals through their own cells, so it follows any change to the
            // four lines beneath them.
            var _TotalCourant        = Etat.GetCell(NoteTypes.NC_Insuffisances_Tresorie_Equivalents, "Main.Tableau","Total","Courant");
            var _TotalPrecedent      = Etat.GetCell(NoteTypes.NC_Insuffisances_Tresorie_Equivalents, "Main.Tableau","Total","Precedent");

            provider.SetCell("Main.Titre.Titre", new Value<string>(() => 
            {
                var totalCourant = _TotalCourant.GetValue<Montant>();
                var totalPrecedent = _TotalPrecedent.GetValue<Montant>();

                // One negative total is enough to switch to the shortfall title. Example: a
                // current total of 3 000 and a prior total of -200 choose the shortfall wording.
                return totalCourant < Montant.Zero || totalPrecedent < Montant.Zero ? "INSUFFISANCES DE LA TRÉSORERIE ET ÉQUIVALENTS DE TRÉSORERIE" : "TRÉSORERIE ET ÉQUIVALENTS DE TRÉSORERIE";
            }));
            
            //     insuffisance tresorerie fin            
            var noteCourant      = Etat.GetCell(NoteTypes.NC_Insuffisances_Tresorie_Equivalents, "Main.Tableau","Total","Courant");
            // These handles point to the same total cells as above. They are compared with the
            // cash-flow statement's closing line, read below for both years.
            var notePrecedent    = Etat.GetCell(NoteTypes.NC_Insuffisances_Tresorie_Equivalents, "Main.Tableau","Total","Precedent");

            // The statement section name is the lowercase "main" and the row name contains spaces,
            // so both must match the cash-flow statement's own keys exactly.
            var fluxCourant      = Etat.GetCell(EtatTypes.FluxTresorerie, "main", "Insuffisance tresorerie fin","Courant");
            var fluxPrecedent    = Etat.GetCell(EtatTypes.FluxTresorerie, "main", "Insuffisance tresorerie fin","Precedent");

            // The check row is collapsed only when both differences are exactly zero. A gap in
            // either year, even one cent, makes it visible.
            provider.SetRow("Main.Diag", new Visibility(r => noteCourant.GetValue<Montant>() - fluxCourant.GetValue<Montant>() != Montant.Zero ||
                                                             notePrecedent.GetValue<Montant>() - fluxPrecedent.GetValue<Montant>() != Montant.Zero ? VisibleState.Visible : VisibleState.Collapsed));

            // The message uses the reverse of the visibility test, so the "balances" text appears
            // only when the row is hidden and the "does not balance" text whenever it is shown.
            provider.SetCell("Main.Diag.Texte"    , new Value<string>(() => noteCourant.GetValue<Montant>() - fluxCourant.GetValue<Montant>() == Montant.Zero &&
                                                                      notePrecedent.GetValue<Montant>() - fluxPrecedent.GetValue<Montant>() == Montant.Zero
                                                                      ? "Le flux de trésorerie balance avec cette note" : "Le flux de trésorerie ne balance pas avec cette note"));

            // Each difference is the note total minus the statement amount. Example: a note total
            // of 3 000 against a statement amount of 2 950 shows 50.
            provider.SetCell("Main.Diag.Courant"  , new Value<Montant>(() => noteCourant.GetValue<Montant>() - fluxCourant.GetValue<Montant>()));
            provider.SetCell("Main.Diag.Precedent", new Value<Montant>(() => notePrecedent.GetValue<Montant>() - fluxPrecedent.GetValue<Montant>()));
        }

        /// <summary>
        /// Cash keeps the section's current balance only when it is above zero. A balance of 2 000
        /// gives 2 000, while 0 or -1 500 gives zero.
        /// </summary>
        private AppliedValueFormula<Montant> GetEncaisseCourant()
        {
            return new AppliedValueFormula<Montant>(() =>
                                {
                                    Montant avFonds = Chiffrier.Courant(_ENCAISSE_SECTION);
                                    if (avFonds > Montant.Zero)
                                        return avFonds;
                                    else
                                        return Montant.Zero;
                                });
        }

        /// <summary>
        /// This works the same way for the prior year, using the comparative balance of the same
        /// section.
        /// </summary>
        private AppliedValueFormula<Montant> GetEncaissePrecedent()
        {
            return new AppliedValueFormula<Montant>(() =>
                                {
                                    Montant avFonds = Chiffrier.Comparatif(_ENCAISSE_SECTION);
                                    if (avFonds > Montant.Zero)
                                        return avFonds;
                                    else
                                        return Montant.Zero;
                                });
        }

        /// <summary>
        /// This mirrors the cash formula: only a negative current balance is kept. -1 500 gives -1
        /// 500, while 0 or 2 000 gives zero, so a zero balance shows in neither line.
        /// </summary>
        private AppliedValueFormula<Montant> GetDecouvertCourant()
        {
            return new AppliedValueFormula<Montant>(() =>
                                {
                                    Montant avFonds = Chiffrier.Courant(_ENCAISSE_SECTION);
                                    if (avFonds < Montant.Zero)
                                        return avFonds;
                                    else
                                        return Montant.Zero;
                                });
        }
        /// <summary>
        /// This works the same way for the prior year, using the comparative balance of the same
        /// section.
        /// </summary>
        private AppliedValueFormula<Montant> GetDecouvertPrecedent()
        {
            return new AppliedValueFormula<Montant>(() =>
                                {
                                    Montant avFonds = Chiffrier.Comparatif(_ENCAISSE_SECTION);
                                    if (avFonds < Montant.Zero)
                                        return avFonds;
                                    else
                                        return Montant.Zero;
                                });
        }

        private Montant GetBalance()
        {
            var flux_debut = Etat.GetCell(EtatTypes.FluxTresorerie, "main", "Insuffisance tresorerie fin","Courant").GetValue<Montant>();
            var flux_fin   = Etat.GetCell(EtatTypes.FluxTresorerie, "main", "Insuffisance tresorerie fin","Precedent").GetValue<Montant>();

            var _courant = Chiffrier.Courant(_ENCAISSE_SECTION + "," + _PLACEMENTS_SECTION + "," + _ACTIFS_SECTION);
            var _comparatif = Chiffrier.Comparatif(_ENCAISSE_SECTION + "," + _PLACEMENTS_SECTION + "," + _ACTIFS_SECTION);

            Montant balance = flux_debut + flux_fin - (_courant + _comparatif);

            return balance;
        }
    }
}
