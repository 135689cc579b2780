/*
 * Builds the formulas for the share-capital note by filling a FormulasProvider with cell, row and
 * visibility formulas addressed by dotted paths. The constructor runs Initialize at once, which
 * reads the static Annees, Chiffrier, Etat, Orders and Visibility hubs, so they must be assigned
 * before any instance is created. For each of the 17 categories, a manual value stores one
 * CapitalActionTypes choice, shown as four checkbox cells that behave as a radio group.
 * GetActionType reads those cells back, and the line filters use it to split the sub-lines of the
 * Actions range into a redeemable-in-equity list and an other-shares list. Totals add item cells
 * through Etat.GetCellValue, the liability total subtracts the short-term part, and visibility
 * rules hide titles, totals and spacer rows when the item rows they depend on are not visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZENBELIO.Core.Managers;

using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;

using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

using ZENBELIO.Core.Documents.Etats.Formulas;

using Formules = ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    /// <summary>
    /// Has no public behaviour beyond its constructor and the FormulasProvider property: every
    /// formula is registered during construction, and the helpers are evaluated later, each time
    /// the provider recomputes a cell or row.
    /// </summary>
    public class NC_Capital_ActionsFormulasProvider
    {
        #region champs
        private readonly IChiffrierManager _chiffrierManager;

        /// <summary>
        /// Range key passed to Chiffrier.GetLignes and Chiffrier.Handler. Both the
        /// redeemable-in-equity and the other-shares item rows are drawn from this one range, so a
        /// change to its lines refreshes both lists.
        /// </summary>
        const string Actions = "321000-327000";
        /// <summary>
        /// Range key for the liability item rows ("Main.Actions.Rachetables.Item") and for the
        /// count used by the other-shares title.
        /// </summary>
        const string RachetablesPassif = "284000-284100";
        /// <summary>
        /// Single line whose label and two amounts fill the "Court terme" row; its amounts are
        /// subtracted from the liability subtotal to get "Total Passif".
        /// </summary>
        const string RachetablePassifCourtTerme = "284600";

        /// <summary>
        /// Keys are compared with ISousLigne.NoLigne, and only sub-lines whose number is a key take
        /// part in the equity split. Values are the path segments in "Main.Categorie X". For
        /// example, NoLigne "322000" maps to "B", so its type is read from the cells under
        /// "Main.Categorie B". The values are unique, which lets the loop near the end of
        /// InitializeRows look up the key from the value.
        /// </summary>
        private static readonly Dictionary<string, string> ActionsByCategory = new Dictionary<string, string> {
            { "321000", "A" },
            { "321010", "AA" },
            { "322000", "B" },
            { "323000", "C" },
            { "324000", "D" },
            { "325000", "E" },
            { "326000", "F" },
            { "326100", "G" },
            { "326200", "H" },
            { "326300", "I" },
            { "326310", "J" },
            { "326320", "K" },
            { "326330", "L" },
            { "326340", "M" },
            { "326350", "N" },
            { "326360", "O" },
            { "327000", "P" }
        };

        /// <summary>
        /// Receives every SetEtat, SetCell and SetRow registration and is handed out unchanged
        /// through the FormulasProvider property.
        /// </summary>
        private readonly FormulasProvider _provider;
        /// <summary>
        /// Source of the persisted type choice for each category; PrepareCategorie reads it, and
        /// the checkbox setters write to it.
        /// </summary>
        private readonly IManualValueProvider _manual;

        #endregion

        #region accesseurs
        /// <summary>
        /// Static, so they are shared by every instance; each must be set before construction
        /// because Initialize and the static helpers dereference them without checks.
        /// </summary>
        public static ZENBELIO.Core.Documents.Etats.Formulas.AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }
        public static VisibilityFormulas Visibility { get; set; }
        #endregion

        #region constructeur
        /// <summary>
        /// _manual is stored before Initialize runs because PrepareCategorie, called from
        /// Initialize, reads it.
        /// </summary>
        public NC_Capital_ActionsFormulasProvider(IManualValueProvider manual)
        {
            _provider = new FormulasProvider();
            _manual = manual;
            Initialize();
        }
        #endregion

        public FormulasProvider FormulasProvider
        {
            get { return _provider; }
        }

        private void Initialize()
        {
            // The category letters in dictionary order, used to build the per-category checkbox
            // cells.
            string[] categories = ActionsByCategory.Values.ToArray();

            // The provider's active state follows this checkbox: Method reads its current bool,
            // and Register and Unregister subscribe the provider's handler to its ValueChanged so
            // a toggle re-evaluates the note.
            ICell activated = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main", "Titre", "CheckBox");
            _provider.SetEtat(new Activated()
            {
                Method = () =>
                {
                    return activated.GetValue<bool>();
                },
                Register = (EventHandler h) =>
                {
                    activated.ValueChanged += h;
                },
                Unregister = (EventHandler h) =>
                {
                    activated.ValueChanged -= h;
                },
            });

            // The note number comes from Orders and is evaluated by the formula rather than
            // computed once here.
            _provider.SetCell("Main.Titre.NoNote", new Value<string>(new AppliedValueFormula<string>(() =>
            {
                return Orders.GetNoteNumberWithDot(NoteTypes.NC_Capital_Actions);
            })));

            // Registers the four type cells for each category. The line filters registered in
            // InitializeRows read those cells back through Etat each time they are evaluated.
            PrepareCategorie(categories);

            // Column headers take the current and previous year labels from the Annees formulas.
            _provider.SetCell("Main.Actions.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
            _provider.SetCell("Main.Actions.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));

            // Registers the item rows, totals, titles and visibility rules; several of them look
            // up cells and rows registered earlier in this method or in PrepareCategorie.
            InitializeRows();
        }

        /// <summary>
        /// Builds three blocks (redeemable shares in equity, other shares, redeemable shares as
        /// liabilities) plus the combined totals and the visibility rules that link them.
        /// </summary>
        private void InitializeRows()
        {
            // One row instance for each sub-line that LignesRachetablesCapitauxPropres returns.
            // The list is enumerated again whenever the lines of the Actions range change.
            _provider.SetRow("Main.Actions.Item RachetablesCapitauxPropres", new Items<ISousLigne>
            {
                Method = () => LignesRachetablesCapitauxPropres(),
                Register = (EventHandler h) => Chiffrier.Handler(Actions).LignesChanged += h,
                Unregister = (EventHandler h) => Chiffrier.Handler(Actions).LignesChanged -= h,
            });

            // A ValueApplicator applies its formula to each ISousLigne of the item row, so every
            // generated row gets its own label and its current and comparative amounts.
            _provider.SetCell("Main.Actions.Item RachetablesCapitauxPropres.Libelle", new ValueApplicator<string, ISousLigne>(GetDescriptionAction));
            _provider.SetCell("Main.Actions.Item RachetablesCapitauxPropres.Courant", new ValueApplicator<Montant, ISousLigne>(Chiffrier.CourantFormula));
            _provider.SetCell("Main.Actions.Item RachetablesCapitauxPropres.Precedent", new ValueApplicator<Montant, ISousLigne>(Chiffrier.ComparatifFormula));

            //Capitaux Propres Total courant
            _provider.SetCell("Main.Actions.Total RachetablesCapitauxPropres.Courant", new Value<Montant>(
                Etat.GetCellValue<Montant>(NoteTypes.NC_Capital_Actions, "Main.Actions", "Item RachetablesCapitauxPropres", "Courant", (a, b) =>
                {
                    // Folds the Courant cells of all generated item rows; for example, items of
                    // 100 and 250 give a total of 350.
                    return a + b;
                })
            ));

            //Capitaux Propres Total précédent
            _provider.SetCell("Main.Actions.Total RachetablesCapitauxPropres.Precedent", new Value<Montant>(
                Etat.GetCellValue<Montant>(NoteTypes.NC_Capital_Actions, "Main.Actions", "Item RachetablesCapitauxPropres", "Precedent", (a, b) =>
                {
                    // Same fold over the Precedent column of the same item rows.
                    return a + b;
                })
            ));

            // The total row and its spacer row follow the item row's visibility through
            // Visibility.Visible, so the block leaves no trailing total when the item row is not
            // shown.
            IRow itemRachetableCPRow = Etat.GetRow(NoteTypes.NC_Capital_Actions, "Main.Actions", "Item RachetablesCapitauxPropres");
            _provider.SetRow(new[] { "Main.Actions.Total RachetablesCapitauxPropres", "Main.Actions.Empty RachetablesCapitauxPropres" },
                new Formules.Visibility(Visibility.Visible(Formules.VisibleState.Visible, itemRachetableCPRow))
            );



            // Uses the filter that is the complement of the one above, over the same range, so
            // each mapped sub-line appears in exactly one of the two equity lists.
            _provider.SetRow("Main.Actions.Item AutresActions", new Items<ISousLigne>
            {
                Method = () => LignesAutresActions(),
                Register = (EventHandler h) => Chiffrier.Handler(Actions).LignesChanged += h,
                Unregister = (EventHandler h) => Chiffrier.Handler(Actions).LignesChanged -= h,
            });

            // Same three per-line cells as the redeemable-in-equity block, so both lists render
            // identically.
            _provider.SetCell("Main.Actions.Item AutresActions.Libelle", new ValueApplicator<string, ISousLigne>(GetDescriptionAction));
            _provider.SetCell("Main.Actions.Item AutresActions.Courant", new ValueApplicator<Montant, ISousLigne>(Chiffrier.CourantFormula));
            _provider.SetCell("Main.Actions.Item AutresActions.Precedent", new ValueApplicator<Montant, ISousLigne>(Chiffrier.ComparatifFormula));


            //Autre type d'action Total courant
            _provider.SetCell("Main.Actions.Total AutresActions.Courant", new Value<Montant>(
                Etat.GetCellValue<Montant>(NoteTypes.NC_Capital_Actions, "Main.Actions", "Item AutresActions", "Courant", (a, b) =>
                {
                    // Adds the other-shares Courant cells; for example, 40 and 60 give 100.
                    return a + b;
                })
            ));

            //Autre type d'action Total précédent
            _provider.SetCell("Main.Actions.Total AutresActions.Precedent", new Value<Montant>(
                Etat.GetCellValue<Montant>(NoteTypes.NC_Capital_Actions, "Main.Actions", "Item AutresActions", "Precedent", (a, b) =>
                {
                    // Same fold for the Precedent column.
                    return a + b;
                })
            ));

            // As with the first block, the total and spacer rows follow the item row.
            IRow itemAutresActionsRow = Etat.GetRow(NoteTypes.NC_Capital_Actions, "Main.Actions", "Item AutresActions");
            _provider.SetRow(new[] { "Main.Actions.Total AutresActions", "Main.Actions.Empty AutresActions" },
                new Formules.Visibility(Visibility.Visible(Formules.VisibleState.Visible, itemAutresActionsRow))
            );


            // The grand total adds the two block totals. The cells are looked up inside the
            // formula, so each evaluation reads their current values; for example, 350 + 100 gives
            // 450.
            _provider.SetCell("Main.Actions.Total.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(() =>
            {
                ICell courantTotalRachetable = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Actions", "Total RachetablesCapitauxPropres", "Courant");
                ICell courantTotalAutresActions = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Actions", "Total AutresActions", "Courant");

                return courantTotalRachetable.GetValue<Montant>() + courantTotalAutresActions.GetValue<Montant>();

            })));


            // Mirror of the current-period grand total, using the Precedent cells of both block
            // totals.
            _provider.SetCell("Main.Actions.Total.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(() =>
            {
                ICell courantTotalRachetable = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Actions", "Total RachetablesCapitauxPropres", "Precedent");
                ICell courantTotalAutresActions = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Actions", "Total AutresActions", "Precedent");

                return courantTotalRachetable.GetValue<Montant>() + courantTotalAutresActions.GetValue<Montant>();

            })));


            // Liability item rows: every sub-line of the liability range, with no category filter,
            // re-enumerated when those lines change.
            _provider.SetRow("Main.Actions.Rachetables.Item", new Items<ISousLigne>
            {
                Method = () => LignesRachetables(),
                Register = (EventHandler h) => Chiffrier.Handler(RachetablesPassif).LignesChanged += h,
                Unregister = (EventHandler h) => Chiffrier.Handler(RachetablesPassif).LignesChanged -= h,
            });

            // The block title is the section label that Chiffrier.LibelleSection returns for
            // "s283000", refreshed when that section's lines change.
            _provider.SetCell("Main.Actions.Rachetables.Titre.Libelle", new Value<string>(new AppliedValueFormula<string>(() =>
            {
                return Chiffrier.LibelleSection("s283000");
            }))
            {
                Method = () => Chiffrier.LibelleSection("s283000"),
                Register = (EventHandler h) => Chiffrier.Handler("s283000").LignesChanged += h,
                Unregister = (EventHandler h) => Chiffrier.Handler("s283000").LignesChanged -= h,
            });


            // The label uses the same rules as the equity rows: the detail description, otherwise
            // the count plus the label with a lower-case first letter.
            _provider.SetCell("Main.Actions.Rachetables.Item.Libelle", new ValueApplicator<string, ISousLigne>(GetDescriptionActionPassif));
            _provider.SetCell("Main.Actions.Rachetables.Item.Courant", new ValueApplicator<Montant, ISousLigne>(Chiffrier.CourantFormula));
            _provider.SetCell("Main.Actions.Rachetables.Item.Precedent", new ValueApplicator<Montant, ISousLigne>(Chiffrier.ComparatifFormula));

            // The short-term row shows a single fixed line, not a list, so plain Value cells read
            // its label and amounts directly.
            _provider.SetCell("Main.Actions.Rachetables.Court terme.Libelle", new Value<string>(new AppliedValueFormula<string>(() =>
            {
                return Chiffrier.Libelle(RachetablePassifCourtTerme);
            })));

            _provider.SetCell("Main.Actions.Rachetables.Court terme.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(() =>
            {
                return Chiffrier.Courant(RachetablePassifCourtTerme);
            })));

            _provider.SetCell("Main.Actions.Rachetables.Court terme.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(() =>
            {
                return Chiffrier.Comparatif(RachetablePassifCourtTerme);
            })));

            // The subtotal adds all liability item rows before the short-term part is removed.
            _provider.SetCell("Main.Actions.Rachetables.SousTotal Passif.Courant", new Value<Montant>(
                Etat.GetCellValue<Montant>(NoteTypes.NC_Capital_Actions, "Main.Actions.Rachetables", "Item", "Courant",
                    (a, b) => a + b)));

            _provider.SetCell("Main.Actions.Rachetables.SousTotal Passif.Precedent", new Value<Montant>(
                Etat.GetCellValue<Montant>(NoteTypes.NC_Capital_Actions, "Main.Actions.Rachetables", "Item", "Precedent",
                    (a, b) => a + b)));


            // The cells are fetched once and captured. Register subscribes to both, so a change to
            // either the subtotal or the short-term amount recomputes the total; for example, 500
            // - 120 gives 380.
            ICell RachetablesCourant = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Actions.Rachetables", "SousTotal Passif", "Courant");
            ICell EcheantCourant = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Actions.Rachetables", "Court terme", "Courant");
            _provider.SetCell("Main.Actions.Rachetables.Total Passif.Courant", new Value<Montant>()
            {
                Method = () =>
                {
                    return RachetablesCourant.GetValue<Montant>() - EcheantCourant.GetValue<Montant>();
                },
                Register = (EventHandler h) =>
                {
                    RachetablesCourant.ValueChanged += h;
                    EcheantCourant.ValueChanged += h;
                },
                Unregister = (EventHandler h) =>
                {
                    RachetablesCourant.ValueChanged -= h;
                    EcheantCourant.ValueChanged -= h;
                }
            });

            // Same subtraction for the comparative column, with its own pair of captured cells.
            ICell RachetablesPrecedent = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Actions.Rachetables", "SousTotal Passif", "Precedent");
            ICell EcheantPrecedent = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Actions.Rachetables", "Court terme", "Precedent");
            _provider.SetCell("Main.Actions.Rachetables.Total Passif.Precedent", new Value<Montant>()
            {
                Method = () =>
                {
                    return RachetablesPrecedent.GetValue<Montant>() - EcheantPrecedent.GetValue<Montant>();
                },
                Register = (EventHandler h) =>
                {
                    RachetablesPrecedent.ValueChanged += h;
                    EcheantPrecedent.ValueChanged += h;
                },
                Unregister = (EventHandler h) =>
                {
                    RachetablesPrecedent.ValueChanged -= h;
                    EcheantPrecedent.ValueChanged -= h;
                }
            });

            // Cells compared by the subtotal row's visibility rule below.
            ICell stc = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Actions.Rachetables", "SousTotal Passif", "Courant");
            ICell stp = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Actions.Rachetables", "SousTotal Passif", "Precedent");
            ICell gtc = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Actions.Rachetables", "Total Passif", "Courant");
            ICell gtp = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Actions.Rachetables", "Total Passif", "Precedent");
            // The subtotal row appears only when the liability items are visible and the subtotal
            // differs from the total in at least one period. Since the total is the subtotal minus
            // the short-term amount, a short-term amount of zero in both periods (500 vs 500, 300
            // vs 300) hides it, and 120 in either period shows it.
            _provider.SetRow("Main.Actions.Rachetables.SousTotal Passif", new Formules.Visibility(
                new AppliedVisibilityFormula(r =>
                {
                    bool cItem = Visibility.Visible(VisibleState.Visible,
                        Etat.GetRow(NoteTypes.NC_Capital_Actions, "Main.Actions.Rachetables", "Item"))(r) == VisibleState.Visible;
                    bool cTotal = stc.GetValue<Montant>() == gtc.GetValue<Montant>() &&
                           stp.GetValue<Montant>() == gtp.GetValue<Montant>();

                    if ((cItem && !cTotal))
                        return VisibleState.Visible;

                    return VisibleState.Hidden;
                })
            ));

            // Total Passif and the liability spacer row follow the liability item row.
            IRow itemRachetableRow = Etat.GetRow(NoteTypes.NC_Capital_Actions, "Main.Actions.Rachetables", "Item");
            _provider.SetRow(new[] { "Main.Actions.Rachetables.Total Passif", "Main.Actions.Rachetables.Empty Rachetables" },
                new Formules.Visibility(Visibility.Visible(Formules.VisibleState.Visible, itemRachetableRow))
            );

            {
                // The period header and the "Emis" row are shown when any of the three item rows
                // is visible; the IsVisible checks run each time the rule is evaluated.
                IRow totalRachetable = Etat.GetRow(NoteTypes.NC_Capital_Actions, "Main.Actions.Rachetables", "Item");
                IRow totalRachetableCapiauxPropres = Etat.GetRow(NoteTypes.NC_Capital_Actions, "Main.Actions", "Item RachetablesCapitauxPropres");
                IRow totalAutresAction = Etat.GetRow(NoteTypes.NC_Capital_Actions, "Main.Actions", "Item AutresActions");
                _provider.SetRow(new[] { "Main.Actions.Periode", "Main.Actions.Emis" },
                                    new Formules.Visibility(new Formules.AppliedVisibilityFormula(r =>
                                    {
                                        bool totalRachetableVisible = totalRachetable.IsVisible(Formules.VisibleState.Visible);
                                        bool total1Visible = totalRachetableCapiauxPropres.IsVisible(Formules.VisibleState.Visible);
                                        bool total2Visible = totalAutresAction.IsVisible(Formules.VisibleState.Visible);

                                        if (totalRachetableVisible
                                            || total1Visible
                                            || total2Visible)
                                        {
                                            return Formules.VisibleState.Visible;
                                        }
                                        return Formules.VisibleState.Hidden;
                                    })));
            }

            // The liability title and its spacer row follow the liability item row.
            IRow rachetePassif = Etat.GetRow(NoteTypes.NC_Capital_Actions, "Main.Actions.Rachetables", "Item");
            _provider.SetRow(new[] { "Main.Actions.Rachetables.Titre", "Main.Actions.Rachetables.Empty TotalPassif" },
               new Formules.Visibility(Visibility.Visible(Formules.VisibleState.Visible, rachetePassif))
            );

            // The section title follows the Total Passif row, which itself follows the liability
            // item row, so the title disappears when there are no liability lines.
            IRow rachetePassifTotal = Etat.GetRow(NoteTypes.NC_Capital_Actions, "Main.Actions.Rachetables", "Total Passif");
            _provider.SetRow("Main.Actions.Titre",
               new Formules.Visibility(Visibility.Visible(Formules.VisibleState.Visible, rachetePassifTotal))
            );

            // Each equity block title and its closing spacer row follow that block's item row.
            IRow actionsCP = Etat.GetRow(NoteTypes.NC_Capital_Actions, "Main.Actions", "Item RachetablesCapitauxPropres");
            _provider.SetRow(new[] { "Main.Actions.Title RachetablesCapitauxPropres", "Main.Actions.Empty RachetablesCapitauxPropresTotal" },
               new Formules.Visibility(Visibility.Visible(Formules.VisibleState.Visible, actionsCP))
            );

            IRow actionAutre = Etat.GetRow(NoteTypes.NC_Capital_Actions, "Main.Actions", "Item AutresActions");
            _provider.SetRow(new[] { "Main.Actions.Title AutresActions", "Main.Actions.Empty AutresActionsTotal" },
               new Formules.Visibility(Visibility.Visible(Formules.VisibleState.Visible, actionAutre))
            );


            // These label cells are captured only so the title below can subscribe to their
            // changes.
            ICell itemRachetables = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Actions.Rachetables", "Item", "Libelle");
            ICell itemRachetablesCP = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Actions", "Item RachetablesCapitauxPropres", "Libelle");
            ICell itemAutresActions = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Actions", "Item AutresActions", "Libelle");

            // Returns "Actions présentées aux capitaux propres" only when other-share lines exist
            // and both redeemable lists are empty. For example, counts 3, 0 and 0 give that text,
            // while 3, 1 and 0 give "Autres actions". It recomputes on line changes in both ranges
            // and on changes to the three item labels.
            _provider.SetCell("Main.Actions.Title AutresActions.Libelle", new Value<string>()
            {
                Method = () =>
                {
                    int nbLigneActionsAutres = getNBLignesAutresActions();
                    int nbLigneActionsRachetableCapitauxPropres = getNBLignesRachetablesCapitauxPropres();
                    int nbLigneRachetablesPassif = getNBLignesRachetables();                 

                    if (nbLigneActionsAutres > 0 &&
                        nbLigneActionsRachetableCapitauxPropres + nbLigneRachetablesPassif == 0)
                    {
                        return "Actions présentées aux capitaux propres";
                    }
                    else
                    {
                        return "Autres actions";
                    }
                },
                Register = h =>
                {
                    Chiffrier.Handler(RachetablesPassif).LignesChanged += h;
                    Chiffrier.Handler(Actions).LignesChanged += h;
                    itemRachetables.ValueChanged += h;
                    itemRachetablesCP.ValueChanged += h;
                    itemAutresActions.ValueChanged += h;
                },
                Unregister = h =>
                {
                    Chiffrier.Handler(RachetablesPassif).LignesChanged -= h;
                    Chiffrier.Handler(Actions).LignesChanged -= h;
                    itemRachetables.ValueChanged -= h;
                    itemRachetablesCP.ValueChanged -= h;
                    itemAutresActions.ValueChanged -= h;
                }
            });

            // The combined total row is shown only when every one of the 17 categories is of type
            // Capital_Action; a single category set to any other type hides it. Each check reads
            // that category's checkbox cells through GetActionType.
            _provider.SetRow("Main.Actions.Total", new Formules.Visibility(
                    new AppliedVisibilityFormula(r =>
                    {
                        bool action1Manual = GetActionType("A") == CapitalActionTypes.Capital_Action;
                        bool action2Manual = GetActionType("AA") == CapitalActionTypes.Capital_Action;
                        bool action3Manual = GetActionType("B") == CapitalActionTypes.Capital_Action;
                        bool action4Manual = GetActionType("C") == CapitalActionTypes.Capital_Action;
                        bool action5Manual = GetActionType("D") == CapitalActionTypes.Capital_Action;
                        bool action6Manual = GetActionType("E") == CapitalActionTypes.Capital_Action;
                        bool action7Manual = GetActionType("F") == CapitalActionTypes.Capital_Action;
                        bool action8Manual = GetActionType("G") == CapitalActionTypes.Capital_Action;
                        bool action9Manual = GetActionType("H") == CapitalActionTypes.Capital_Action;
                        bool action10Manual = GetActionType("I") == CapitalActionTypes.Capital_Action;
                        bool action11Manual = GetActionType("J") == CapitalActionTypes.Capital_Action;
                        bool action12Manual = GetActionType("K") == CapitalActionTypes.Capital_Action;
                        bool action13Manual = GetActionType("L") == CapitalActionTypes.Capital_Action;
                        bool action14Manual = GetActionType("M") == CapitalActionTypes.Capital_Action;
                        bool action15Manual = GetActionType("N") == CapitalActionTypes.Capital_Action;
                        bool action16Manual = GetActionType("O") == CapitalActionTypes.Capital_Action;
                        bool action17Manual = GetActionType("P") == CapitalActionTypes.Capital_Action;

                        if (action1Manual && action2Manual && action3Manual && action4Manual
                            && action5Manual && action6Manual && action7Manual && action8Manual
                            && action9Manual && action10Manual && action11Manual && action12Manual
                            && action13Manual && action14Manual && action15Manual && action16Manual
                            && action17Manual)
                        {
                            return VisibleState.Visible;
                        }
                        else                        {
                            return VisibleState.Hidden;
                        }
                    })));



            // For each letter, the key is found by reverse lookup, and its label is read once
            // here. The closure returns that captured text, so the category title keeps the label
            // in force at construction.
            foreach (var action in ActionsByCategory.Values)
            {
                var titre = ActionsByCategory.Where(a => a.Value == action).Select(a => a.Key).FirstOrDefault();
                var libelle = Chiffrier.Libelle(titre);
                string path = string.Format("Main.Categorie {0}.Titre.Titre", action);
                _provider.SetCell(path, new Value<string>(new AppliedValueFormula<string>(() => libelle)));
            }

            //Visibilité 
            _provider.SetRow(new string[] { "Main.Categorie A.Titre", "Main.Categorie AA.Titre" , "Main.Categorie B.Titre", 
                "Main.Categorie C.Titre", "Main.Categorie D.Titre", "Main.Categorie E.Titre", "Main.Categorie F.Titre", 
                "Main.Categorie G.Titre", "Main.Categorie H.Titre", "Main.Categorie I.Titre", "Main.Categorie J.Titre", 
                "Main.Categorie K.Titre", "Main.Categorie L.Titre", "Main.Categorie M.Titre", "Main.Categorie N.Titre", 
                "Main.Categorie O.Titre", "Main.Categorie P.Titre" },
                new Formules.Visibility(Visibility.Activated(Formules.VisibleState.Collapsed))
            );

        }

        /// <summary>
        /// For each letter, a manual value holds the category type and four bool cells expose it as
        /// a radio group. Each getter compares the stored type with its own value, and each setter
        /// writes only when checked, so unchecking a box changes nothing; the type changes only
        /// when another box is checked. Each cell subscribes to the other three, so checking one
        /// makes the others recompute and clear.
        /// </summary>
        private void PrepareCategorie(params string[] categories)
        {
            foreach (var c in categories)
            {
                #region titre

                // A category with no stored choice defaults to Capital_Action, so GetActionType on
                // a fresh note yields Capital_Action for every category.
                IManualValue typeAction = _manual.GetManualValue(NoteTypes.NC_Capital_Actions, "Main.Categorie " + c, "Titre", "Capital-Action");
                if (!typeAction.HasValue)
                    typeAction.Value = CapitalActionTypes.Capital_Action;

                // Handles to the four sibling cells, captured so each checkbox can subscribe to
                // the other three.
                ICell capAction = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Categorie " + c, "Capital-Action");
                ICell bilan = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Categorie " + c, "Bilan");
                ICell autre = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Categorie " + c, "Autres");
                ICell rachetable = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Categorie " + c, "Rachetable");

                // For example, checking this box writes Capital_Action; Bilan, Autres and
                // Rachetable, which subscribe to it, then re-evaluate to false.
                _provider.SetCell("Main.Categorie " + c + ".Titre.Capital-Action", new Value<bool>()
                {
                    Method = () => (CapitalActionTypes)typeAction.Value == CapitalActionTypes.Capital_Action,
                    Register = (EventHandler h) =>
                    {
                        bilan.ValueChanged += h;
                        autre.ValueChanged += h;
                        rachetable.ValueChanged += h;
                    },
                    Unregister = (EventHandler h) =>
                    {
                        bilan.ValueChanged -= h;
                        autre.ValueChanged -= h;
                        rachetable.ValueChanged -= h;
                    },
                }, v =>
                {
                    // A false value is ignored, so the stored type still matches one of the four
                    // boxes.
                    if (v) typeAction.Value = CapitalActionTypes.Capital_Action;
                });


                // Same pattern for Decrite_Bilan, refreshed by the other three boxes.
                _provider.SetCell("Main.Categorie " + c + ".Titre.Bilan", new Value<bool>()
                {
                    Method = () => (CapitalActionTypes)typeAction.Value == CapitalActionTypes.Decrite_Bilan,
                    Register = (EventHandler h) =>
                    {
                        capAction.ValueChanged += h;
                        autre.ValueChanged += h;
                        rachetable.ValueChanged += h;
                    },
                    Unregister = (EventHandler h) =>
                    {
                        capAction.ValueChanged -= h;
                        autre.ValueChanged -= h;
                        rachetable.ValueChanged -= h;
                    },
                }, v =>
                {
                    if (v) typeAction.Value = CapitalActionTypes.Decrite_Bilan;
                });


                // Same pattern for Autres_Actions; GetActionType never reads this cell and reaches
                // Autres_Actions only when the other three are false.
                _provider.SetCell("Main.Categorie " + c + ".Titre.Autres", new Value<bool>()
                {
                    Method = () => (CapitalActionTypes)typeAction.Value == CapitalActionTypes.Autres_Actions,
                    Register = (EventHandler h) =>
                    {
                        capAction.ValueChanged += h;
                        bilan.ValueChanged += h;
                        rachetable.ValueChanged += h;
                    },
                    Unregister = (EventHandler h) =>
                    {
                        capAction.ValueChanged -= h;
                        bilan.ValueChanged -= h;
                        rachetable.ValueChanged -= h;
                    },
                }, v =>
                {
                    if (v) typeAction.Value = CapitalActionTypes.Autres_Actions;
                });



                // Same pattern for Rachetables_Actions.
                _provider.SetCell("Main.Categorie " + c + ".Titre.Rachetable", new Value<bool>()
                {
                    Method = () => (CapitalActionTypes)typeAction.Value == CapitalActionTypes.Rachetables_Actions,
                    Register = (EventHandler h) =>
                    {
                        capAction.ValueChanged += h;
                        bilan.ValueChanged += h;
                        autre.ValueChanged += h;
                    },
                    Unregister = (EventHandler h) =>
                    {
                        capAction.ValueChanged -= h;
                        bilan.ValueChanged -= h;
                        autre.ValueChanged -= h;
                    },
                }, v =>
                {
                    if (v) typeAction.Value = CapitalActionTypes.Rachetables_Actions;
                });

                #endregion
            }
        }

        #region helpers

        /// <summary>
        /// Counts the sub-lines the redeemable-in-equity item row would show; sub-lines whose
        /// number is not a key are excluded before GetLigneByActionType is called.
        /// </summary>
        private static int getNBLignesRachetablesCapitauxPropres()
        {
            return Chiffrier.GetLignes(Actions)
                    .SelectMany(l => l.SousLignes)
                    .Where(l => ActionsByCategory.ContainsKey(l.NoLigne) ? GetLigneByActionType(l.NoLigne) == CapitalActionTypes.Rachetables_Actions : false)
                    .Count();
        }

        /// <summary>
        /// Counts the complement within the mapped sub-lines: every mapped line whose type is not
        /// Rachetables_Actions, including Capital_Action, Decrite_Bilan and Autres_Actions.
        /// </summary>
        private static int getNBLignesAutresActions()
        {
            return Chiffrier.GetLignes(Actions)
                    .SelectMany(l => l.SousLignes)
                    .Where(l => ActionsByCategory.ContainsKey(l.NoLigne) ? !(GetLigneByActionType(l.NoLigne) == CapitalActionTypes.Rachetables_Actions) : false)
                    .Count();
        }

        /// <summary>
        /// Counts every sub-line of the liability range, matching LignesRachetables.
        /// </summary>
        private static int getNBLignesRachetables()
        {
            return Chiffrier.GetLignes(RachetablesPassif)
                    .SelectMany(l => l.SousLignes)
                    .Count();
        }

        /// <summary>
        /// The query is lazy, so each enumeration applies the current category types; the
        /// ContainsKey guard keeps unmapped numbers away from the dictionary indexer.
        /// </summary>
        private static IEnumerable<ISousLigne> LignesRachetablesCapitauxPropres()
        {
            return Chiffrier.GetLignes(Actions)
                    .SelectMany(l => l.SousLignes)
                    .Where(l => ActionsByCategory.ContainsKey(l.NoLigne) ? GetLigneByActionType(l.NoLigne) == CapitalActionTypes.Rachetables_Actions : false);
        }

        /// <summary>
        /// Complement of the filter above, with the same guard.
        /// </summary>
        private static IEnumerable<ISousLigne> LignesAutresActions()
        {
            return Chiffrier.GetLignes(Actions)
                    .SelectMany(l => l.SousLignes)
                    .Where(l => ActionsByCategory.ContainsKey(l.NoLigne) ? !(GetLigneByActionType(l.NoLigne) == CapitalActionTypes.Rachetables_Actions) : false);
        }

        /// <summary>
        /// All sub-lines of the liability range, unfiltered.
        /// </summary>
        private static IEnumerable<ISousLigne> LignesRachetables()
        {
            return Chiffrier.GetLignes(RachetablesPassif)
                    .SelectMany(l => l.SousLignes);
        }

        /// <summary>
        /// Uses the first DetailActions detail: a non-empty Description is returned as is.
        /// Otherwise the count is formatted "#,###" with the current culture's group separator,
        /// followed by the label with its first character lower-cased. For example, 1500 and
        /// "Actions B" give "1,500 actions B" in an English culture, and a count of 0 drops the
        /// number. With no such detail the label is returned unchanged; the label must be non-empty
        /// on the count path.
        /// </summary>
        private static AppliedValueFormula<string> GetDescriptionAction(ISousLigne sl)
        {
            return new AppliedValueFormula<string>(() =>
            {
                var detailsActions = sl.Details.Where(d => d is DetailActions);
                if (detailsActions.Count() != 0 &&
                    detailsActions.Cast<DetailActions>().First() is DetailActions)
                {
                    var detail = detailsActions.Cast<DetailActions>().First() as DetailActions;

                    var desc = detail.Description;

                    if (string.IsNullOrEmpty(desc))
                    {
                        return (detail.Nbr == 0 ? string.Empty : detail.Nbr.ToString("#,###") + " ") + sl.Libelle.Remove(0, 1).Insert(0, sl.Libelle[0].ToString().ToLower());
                    }
                    else
                    {
                        return desc;
                    }
                }

                return sl.Libelle;
            });
        }

        /// <summary>
        /// Same rules as GetDescriptionAction, applied to the liability rows.
        /// </summary>
        private static AppliedValueFormula<string> GetDescriptionActionPassif(ISousLigne sl)
        {
            return new AppliedValueFormula<string>(() =>
            {
                var detailsActions = sl.Details.Where(d => d is DetailActions);
                if (detailsActions.Count() != 0 &&
                    detailsActions.Cast<DetailActions>().First() is DetailActions)
                {
                    var detail = detailsActions.Cast<DetailActions>().First() as DetailActions;

                    var desc = detail.Description;

                    if (string.IsNullOrEmpty(desc))
                    {
                        return (detail.Nbr == 0 ? string.Empty : detail.Nbr.ToString("#,###") + " ") + sl.Libelle.Remove(0, 1).Insert(0, sl.Libelle[0].ToString().ToLower());
                    }
                    else
                    {
                        return desc;
                    }
                }

                return sl.Libelle;
            });
        }

        /// <summary>
        /// Maps the line number to its letter and reads that category's type; the indexer throws
        /// for unknown numbers, so callers check ContainsKey first.
        /// </summary>
        private static CapitalActionTypes GetLigneByActionType(string noLigne)
        {
            return GetActionType(ActionsByCategory[noLigne]);
        }

        /// <summary>
        /// Priority order is Capital-Action, then Bilan, then Rachetable; if none of these three
        /// cells is true, the result is Autres_Actions. Because the checkboxes act as a radio
        /// group, normally only one of them is true.
        /// </summary>
        private static CapitalActionTypes GetActionType(string categorie)
        {
            var typeAction = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Categorie " + categorie, "Capital-Action").GetValue<bool>();
            var bilan = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Categorie " + categorie, "Bilan").GetValue<bool>();
            var rachetable = Etat.GetCell(NoteTypes.NC_Capital_Actions, "Main.Categorie " + categorie, "Rachetable").GetValue<bool>();

            if (typeAction)
                return CapitalActionTypes.Capital_Action;
            if (bilan)
                return CapitalActionTypes.Decrite_Bilan;
            if (rachetable)
                return CapitalActionTypes.Rachetables_Actions;

            return CapitalActionTypes.Autres_Actions;
        }
        #endregion
    }
}
