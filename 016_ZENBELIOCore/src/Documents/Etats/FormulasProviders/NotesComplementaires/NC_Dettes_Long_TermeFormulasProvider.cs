/*
 * Builds the formulas for the long-term debt complementary note. The constructor creates a
 * FormulasProvider, and Initialize registers, under dotted row and cell paths, the activation
 * switch, the title and period headers, the debt and advance item rows, subtotals and totals, the
 * visibility rules and a five-year capital repayment schedule. Every formula reads the static
 * Annees, Chiffrier, Etat, Entreprise, Proprietaires, Orders and Visibility objects, so these must
 * be assigned before an instance is built. Cell values come from lambdas run at evaluation time;
 * computed totals recompute through Register/Unregister hooks on the ValueChanged events of the
 * cells they read, and item rows refresh on Chiffrier LignesChanged events. The nested Portion
 * class sums one future year's capital portion from the long-term debt details, and GetPortions
 * feeds both the repayment rows and the sentence that introduces them.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using Commons;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Dettes_Long_TermeFormulasProvider
    {
        /// <summary>
        /// Selection key handed to Chiffrier.GetLignes and Chiffrier.Handler; it supplies the debt
        /// item rows and, together with BilletsAvances, the detail lines that every Portion sum
        /// reads.
        /// </summary>
        private const string DettesLongTerme = "250200-278600";
        /// <summary>
        /// Read through Chiffrier.Libelle and the inverse current and comparative readers for the
        /// row of debt due within the next fiscal year, which the Dettes total subtracts from the
        /// subtotal.
        /// </summary>
        private const string DettesEcheant = "279500";
        private const string DettesEcheantLibelle = "Dette à long terme échéant au cours du prochain exercice";

        /// <summary>
        /// Same role as DettesEcheant for the renegotiable row, which is also subtracted in the
        /// Dettes total.
        /// </summary>
        private const string DettesRenegociable = "279900";
        private const string DettesRenegociableLibelle = "Dette à long terme renégociable au cours du prochain exercice";

        /// <summary>
        /// Selection for the notes and advances rows; every Portion also scans it together with
        /// DettesLongTerme, and the repayment rows watch it for changes.
        /// </summary>
        private const string BilletsAvances = "280000-282000";

        /// <summary>
        /// Single financing-cost line whose amount is added to the debt items in the subtotal.
        /// </summary>
        private const string FraisFinancement = "282500";
        /// <summary>
        /// Section whose label, uppercased, becomes the note title.
        /// </summary>
        private const string SectionDettesLongTerme = "s250000";

        /// <summary>
        /// Holds every row and cell formula registered by Initialize; callers reach it through the
        /// FormulasProvider property.
        /// </summary>
        readonly ZENBELIO.Documents.Etats.Formules.FormulasProvider provider;

        /// <summary>
        /// Shared static context read by all formulas here, including the nested Portion class;
        /// Initialize dereferences Etat, Chiffrier, Annees and Visibility during construction, so a
        /// null one makes the constructor throw a NullReferenceException.
        /// </summary>
        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static EntrepriseFormulas Entreprise { get; set; }
        public static ProprietairesFormulas Proprietaires { get; set; }
        public static OrderFormulas Orders { get; set; }
        public static VisibilityFormulas Visibility { get; set; }

        /// <summary>
        /// Builds the provider and then wires every formula at once; cell lookups through Etat
        /// happen now, while the values themselves are computed later when the cells are evaluated.
        /// </summary>
        public NC_Dettes_Long_TermeFormulasProvider()
        {
            this.provider = new ZENBELIO.Documents.Etats.Formules.FormulasProvider();
            Initialize();
        }

        public ZENBELIO.Documents.Etats.Formules.FormulasProvider FormulasProvider
        {
            get { return this.provider; }
        }

        /// <summary>
        /// Cells that depend on other cells are fetched with Etat.GetCell using this note type and
        /// the dotted path split into section, row and column, so those paths must match the names
        /// given to SetCell and SetRow.
        /// </summary>
        private void Initialize()
        {
            // The note's title checkbox acts as its activation switch; subscribing to its
            // ValueChanged lets the provider react when the box is toggled.
            var activated = Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main", "Titre", "CheckBox");
            provider.SetEtat(new Activated
            {
                Method = new ActivatedFormula(() => activated.GetValue<bool>()),
                Register = h => activated.ValueChanged += h,
                Unregister = h => activated.ValueChanged -= h
            });

            // The note number comes from the ordering service, so it follows this note's position
            // among the other notes.
            provider.SetCell("Main.Titre.NoNote",
                new Value<string>(new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Dettes_Long_Terme))));
            provider.SetCell("Main.Titre.Titre",
                new Value<string>(new AppliedValueFormula<string>(() => Chiffrier.LibelleSection(SectionDettesLongTerme).ToUpper())));

            // Column headers take the current and previous year labels from Annees.
            provider.SetCell("Main.Periode.Courant", 
                new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
            provider.SetCell("Main.Periode.Precedent", 
                new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));

            // One debt row per sub-line returned by LignesDettes; the row list is rebuilt when the
            // chiffrier lines under DettesLongTerme change.
            provider.SetRow("Main.Dettes.Item", new Items<ISousLigne>
            {
                Method = new ItemsFormula<ISousLigne>(LignesDettes),
                Register = h => Chiffrier.Handler(DettesLongTerme).LignesChanged += h,
                Unregister = h => Chiffrier.Handler(DettesLongTerme).LignesChanged -= h,
            });

            // Item cells receive each ISousLigne: the label is built by GetDescriptionDette, and
            // the amounts come from the chiffrier current and comparative formulas.
            provider.SetCell("Main.Dettes.Item.Libelle", 
                new ValueApplicator<string, ISousLigne>(new ItemValueFormulaApplicator<string, ISousLigne>(GetDescriptionDette)));
            provider.SetCell("Main.Dettes.Item.Courant", 
                new ValueApplicator<Montant, ISousLigne>(new ItemValueFormulaApplicator<Montant, ISousLigne>(Chiffrier.CourantFormula)));
            provider.SetCell("Main.Dettes.Item.Precedent", 
                new ValueApplicator<Montant, ISousLigne>(new ItemValueFormulaApplicator<Montant, ISousLigne>(Chiffrier.ComparatifFormula)));

            // The label starts with a line break, like the item labels that GetDescriptionDette
            // builds.
            provider.SetCell("Main.Dettes.Frais financement.Libelle", 
                new Value<string>(new AppliedValueFormula<string>(() => "\r\n" + Chiffrier.Libelle(FraisFinancement))));
            provider.SetCell("Main.Dettes.Frais financement.Courant", 
                new Value<Montant>(new AppliedValueFormula<Montant>(() => Chiffrier.Courant(FraisFinancement))));
            provider.SetCell("Main.Dettes.Frais financement.Precedent", 
                new Value<Montant>(new AppliedValueFormula<Montant>(() => Chiffrier.Comparatif(FraisFinancement))));
            // The subtotal combines the debt item column across all items with Montant.Aggregate
            // and then adds the financing cost; for example, items of 300 and 200 plus fees of 10
            // give 510.
            provider.SetCell("Main.Dettes.SousTotal.Courant",
                new Value<Montant>(new AppliedValueFormula<Montant>(() =>
                {
                    var dcc = Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Item", "Courant");
                    var ffc = Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Frais financement", "Courant");
                    return dcc.GetValue<Montant>(Montant.Aggregate) + ffc.GetValue<Montant>();
                })));
            // Same sum for the comparative column, using the previous-period cells.
            provider.SetCell("Main.Dettes.SousTotal.Precedent", 
                new Value<Montant>(new AppliedValueFormula<Montant>(() =>
                {
                    var dcp = Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Item", "Precedent");
                    var ffp = Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Frais financement", "Precedent");
                    return dcp.GetValue<Montant>(Montant.Aggregate) + ffp.GetValue<Montant>();
                })));

            provider.SetCell("Main.Dettes.Echeant.Libelle", 
                new Value<string>(new AppliedValueFormula<string>(() => Chiffrier.Libelle(DettesEcheant))));
            // The due and renegotiable amounts use the inverse current and comparative readers
            // rather than the plain ones used for the items.
            provider.SetCell("Main.Dettes.Echeant.Courant", 
                new Value<Montant>(new AppliedValueFormula<Montant>(() => Chiffrier.CourantInverse(DettesEcheant))));
            provider.SetCell("Main.Dettes.Echeant.Precedent", 
                new Value<Montant>(new AppliedValueFormula<Montant>(() => Chiffrier.ComparatifInverse(DettesEcheant))));

            provider.SetCell("Main.Dettes.Renegociable.Libelle", 
                new Value<string>(new AppliedValueFormula<string>(() => Chiffrier.Libelle(DettesRenegociable))));
            provider.SetCell("Main.Dettes.Renegociable.Courant", 
                new Value<Montant>(new AppliedValueFormula<Montant>(() => Chiffrier.CourantInverse(DettesRenegociable))));
            provider.SetCell("Main.Dettes.Renegociable.Precedent", 
                new Value<Montant>(new AppliedValueFormula<Montant>(() => Chiffrier.ComparatifInverse(DettesRenegociable))));

            // The cells are looked up once here, so the Total formula and its event hooks share
            // the same instances.
            var DettesCourant = Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "SousTotal", "Courant");
            var EcheantCourant = Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Echeant", "Courant");
            var RenegociableCourant = Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Renegociable", "Courant");

            // Net debt is the subtotal minus the due and renegotiable amounts; for example, 510 -
            // 120 - 30 = 360. Registering on all three cells' ValueChanged makes the total
            // recompute when any input changes, and Unregister must mirror Register exactly so
            // that every handler is detached.
            provider.SetCell("Main.Dettes.Total.Courant",
                new Value<Montant>
                {
                    Method = new AppliedValueFormula<Montant>(() => DettesCourant.GetValue<Montant>() - EcheantCourant.GetValue<Montant>() - RenegociableCourant.GetValue<Montant>()),
                    Register = h =>
                    {
                        DettesCourant.ValueChanged += h;
                        EcheantCourant.ValueChanged += h;
                        RenegociableCourant.ValueChanged += h;
                    },
                    Unregister = h =>
                    {
                        DettesCourant.ValueChanged -= h;
                        EcheantCourant.ValueChanged -= h;
                        RenegociableCourant.ValueChanged -= h;
                    }
                });

            var DettesPrecedent = Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "SousTotal", "Precedent");
            var EcheantPrecedent = Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Echeant", "Precedent");
            var RenegociablePrecedent = Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Renegociable", "Precedent");

            // Comparative counterpart of the net-debt total, wired to the previous-period cells in
            // the same way.
            provider.SetCell("Main.Dettes.Total.Precedent",
                new Value<Montant>
                {
                    Method = new AppliedValueFormula<Montant>(() => DettesPrecedent.GetValue<Montant>() - EcheantPrecedent.GetValue<Montant>() - RenegociablePrecedent.GetValue<Montant>()),
                    Register = h =>
                    {
                        DettesPrecedent.ValueChanged += h;
                        EcheantPrecedent.ValueChanged += h;
                        RenegociablePrecedent.ValueChanged += h;
                    },
                    Unregister = h =>
                    {
                        DettesPrecedent.ValueChanged -= h;
                        EcheantPrecedent.ValueChanged -= h;
                        RenegociablePrecedent.ValueChanged -= h;
                    }
                });

            // The notes and advances rows list the sub-lines of BilletsAvances in chiffrier order,
            // whereas LignesDettes reorders the debt rows.
            provider.SetRow("Main.Billets Avances.Item", new Items<ISousLigne>
            {
                Method = new ItemsFormula<ISousLigne>(LignesBilletsAvances),
                Register = h => Chiffrier.Handler(BilletsAvances).LignesChanged += h,
                Unregister = h => Chiffrier.Handler(BilletsAvances).LignesChanged -= h,
            });

            // Same label and amount formulas as the debt items, applied to each advance sub-line.
            provider.SetCell("Main.Billets Avances.Item.Libelle", 
                new ValueApplicator<string, ISousLigne>(new ItemValueFormulaApplicator<string, ISousLigne>(GetDescriptionDette)));
            provider.SetCell("Main.Billets Avances.Item.Courant", 
                new ValueApplicator<Montant, ISousLigne>(new ItemValueFormulaApplicator<Montant, ISousLigne>(Chiffrier.CourantFormula)));
            provider.SetCell("Main.Billets Avances.Item.Precedent", 
                new ValueApplicator<Montant, ISousLigne>(new ItemValueFormulaApplicator<Montant, ISousLigne>(Chiffrier.ComparatifFormula)));

            // Advance totals fold the item column cells pairwise with addition; for example, items
            // of 40 and 60 give 100.
            provider.SetCell("Main.Billets Avances.Total.Courant",
                new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Dettes_Long_Terme, "Main.Billets Avances", "Item", "Courant", (a, b) => a + b)));
            provider.SetCell("Main.Billets Avances.Total.Precedent",
                new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Dettes_Long_Terme, "Main.Billets Avances", "Item", "Precedent", (a, b) => a + b)));

            // The grand total adds the net debt total to the advances total and is hooked to both
            // cells' ValueChanged.
            var TDettesCourant = Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Total", "Courant");
            var BilletsAvancesCourant = Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Billets Avances", "Total", "Courant");

            provider.SetCell("Main.Total.Courant",
                new Value<Montant>
                {
                    Method = new AppliedValueFormula<Montant>(() => TDettesCourant.GetValue<Montant>() + BilletsAvancesCourant.GetValue<Montant>()),
                    Register = h =>
                    {
                        TDettesCourant.ValueChanged += h;
                        BilletsAvancesCourant.ValueChanged += h;
                    },
                    Unregister = h =>
                    {
                        TDettesCourant.ValueChanged -= h;
                        BilletsAvancesCourant.ValueChanged -= h;
                    }
                });

            var TDettesPrecedent = Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Total", "Precedent");
            var BilletsAvancesPrecedent = Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Billets Avances", "Total", "Precedent");

            provider.SetCell("Main.Total.Precedent",
                new Value<Montant>
                {
                    Method = new AppliedValueFormula<Montant>(() => TDettesPrecedent.GetValue<Montant>() + BilletsAvancesPrecedent.GetValue<Montant>()),
                    Register = h =>
                    {
                        TDettesPrecedent.ValueChanged += h;
                        BilletsAvancesPrecedent.ValueChanged += h;
                    },
                    Unregister = h =>
                    {
                        TDettesPrecedent.ValueChanged -= h;
                        BilletsAvancesPrecedent.ValueChanged -= h;
                    }
                });

            Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main", "Total", "Courant");
            // The advance title and explanatory paragraph depend on the legal entity and the
            // shareholder count, and both are re-read each time the formula runs.
            provider.SetCell("Main.Avances Long Terme.Titre.Libelle", 
                new Value<string> { Method = new AppliedValueFormula<string>(GetAvancesLongTermeTitre) });
            provider.SetCell("Main.Avances Long Terme.Texte.Libelle", 
                new Value<string> { Method = new AppliedValueFormula<string>(GetAvancesLongTermeTexteLibelle) });
            // Introductory sentence for the repayment schedule, worded according to which future
            // year first has a zero portion.
            provider.SetCell("Main.Versements.Texte.Libelle", 
                new Value<string> { Method = new AppliedValueFormula<string>(GetVersementsTexteLibelle) });

            // Each schedule row is a DeuxColonnesFormulas built by GetLignesPortions; its label
            // and amount are lambdas invoked when the cell is evaluated.
            provider.SetCell("Main.Versements.Item.Libelle", 
                new ValueApplicator<string, DeuxColonnesFormulas>(new ItemValueFormulaApplicator<string, DeuxColonnesFormulas>(f => f.Libelle)));
            provider.SetCell("Main.Versements.Item.Montant", 
                new ValueApplicator<Montant, DeuxColonnesFormulas>(new ItemValueFormulaApplicator<Montant, DeuxColonnesFormulas>(f => f.Montant)));

            // ItemLigne visibility is derived from the Item and Frais financement rows through
            // Visibility.Visible with argument 1.
            provider.SetRow("Main.Dettes.ItemLigne",
                new ZENBELIO.Documents.Etats.Formules.Visibility(Visibility.Visible(VisibleState.Visible, 1,
                    new[] { Etat.GetRow(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Item"), Etat.GetRow(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Frais financement")})));

            // The tuple bundles the subtotal and grand-total cells that the SousTotal visibility
            // closure below captures.
            var SousTotal = (
                stc: Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "SousTotal", "Courant"),
                stp: Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "SousTotal", "Precedent"),
                gtc: Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main", "Total", "Courant"),
                gtp: Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main", "Total", "Precedent")
            );

            // The subtotal row is hidden when the Visible check with argument 2 over the Item and
            // Frais financement rows does not yield Visible, or when the subtotal equals the grand
            // total in both columns. For example, items of 500 with no due, renegotiable or
            // advance amounts give a subtotal of 500 and a total of 500, so the row hides.
            provider.SetRow("Main.Dettes.SousTotal",
                new ZENBELIO.Documents.Etats.Formules.Visibility(new AppliedVisibilityFormula(r =>
                {
                    var vIndividu =
                        Visibility.Visible(VisibleState.Visible, 2,
                            Etat.GetRow(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Item"),
                            Etat.GetRow(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Frais financement")).Invoke(r) ==
                            VisibleState.Visible;
                    var pasBesoin = SousTotal.stc.GetValue<Montant>() == SousTotal.gtc.GetValue<Montant>()
                        && SousTotal.stp.GetValue<Montant>() == SousTotal.gtp.GetValue<Montant>();
                    if (!vIndividu || pasBesoin)
                        return VisibleState.Hidden;
                    return VisibleState.Visible;
                })));

            // Same bundle for the advances total row; gtc and gtp point to the same grand-total
            // cells as above.
            var sbac = (
                stc: Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Billets Avances", "Total", "Courant"),
                stp: Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Billets Avances", "Total", "Precedent"),
                gtc: Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main", "Total", "Courant"),
                gtp: Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main", "Total", "Precedent")
            );

            // The advances total row follows the same rule: it is hidden unless the Item rows pass
            // the Visible check with argument 2, and hidden when it equals the grand total in both
            // columns, as when the net debt is zero in each.
            provider.SetRow("Main.Billets Avances.Total",
                new ZENBELIO.Documents.Etats.Formules.Visibility(new AppliedVisibilityFormula(r =>
                {
                    var vIndividu =
                        Visibility.Visible(VisibleState.Visible, 2,
                            Etat.GetRow(NoteTypes.NC_Dettes_Long_Terme, "Main.Billets Avances", "Item")).Invoke(r) ==
                        VisibleState.Visible;
                    var pasBesoin = sbac.stc.GetValue<Montant>() == sbac.gtc.GetValue<Montant>()
                        && sbac.stp.GetValue<Montant>() == sbac.gtp.GetValue<Montant>();
                    if (!vIndividu || pasBesoin)
                        return VisibleState.Hidden;
                    return VisibleState.Visible;
                })));

            // The line above the deductions appears when either the due row or the renegotiable
            // row is visible.
            provider.SetRow("Main.Dettes.DettesLigne",
                new ZENBELIO.Documents.Etats.Formules.Visibility(Visibility.AnyVisible(VisibleState.Visible,
                    new[] { Etat.GetRow(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Echeant"), Etat.GetRow(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Renegociable")})));

            // Net debt total visibility combines two nested checks: one over the due and
            // renegotiable rows, and one over the advance items.
            provider.SetRow("Main.Dettes.Total",
                new ZENBELIO.Documents.Etats.Formules.Visibility(
                    Visibility.Visible(VisibleState.Visible,
                        Visibility.Visible(VisibleState.Visible, 1, 
                            new[] { Etat.GetRow(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Echeant"),
                            Etat.GetRow(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Renegociable")}),
                        Visibility.Visible(VisibleState.Visible, 1, Etat.GetRow(NoteTypes.NC_Dettes_Long_Terme, "Main.Billets Avances", "Item")))));

            // The spacer before the grand total depends on the net debt total row and the advance
            // item rows.
            provider.SetRow("Main.Total spacer",
                new ZENBELIO.Documents.Etats.Formules.Visibility(
                    Visibility.Visible(VisibleState.Visible, 
                        Visibility.Visible(VisibleState.Visible, 1,
                            new[] { Etat.GetRow(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "Total"),
                            Etat.GetRow(NoteTypes.NC_Dettes_Long_Terme, "Main.Billets Avances", "Item") }))));

            // The grand total row is always shown, whatever the amounts.
            provider.SetRow("Main.Total",
                new ZENBELIO.Documents.Etats.Formules.Visibility(new AppliedVisibilityFormula(r => VisibleState.Visible)));

            // The schedule text and header follow the visibility of the schedule item rows.
            provider.SetRow("Main.Versements.Texte",
                new ZENBELIO.Documents.Etats.Formules.Visibility(Visibility.Visible(VisibleState.Visible,
                    Etat.GetRow(NoteTypes.NC_Dettes_Long_Terme, "Main.Versements", "Item"))));

            provider.SetRow("Main.Versements.Header",
                new ZENBELIO.Documents.Etats.Formules.Visibility(Visibility.Visible(VisibleState.Visible,
                    Etat.GetRow(NoteTypes.NC_Dettes_Long_Terme, "Main.Versements", "Item"))));

            // The mapper is built now, but it calls GetPortions only when items are requested, so
            // the portion amounts reflect the chiffrier at that time.
            var lvp = GetLignesPortions();
            var STFinCourant = Etat.GetCell(NoteTypes.NC_Dettes_Long_Terme, "Main.Dettes", "SousTotal", "Courant");
            // A schedule row is hidden when its own amount is zero, or when the current debt
            // subtotal is zero, which hides every schedule row at once.
            var lignesVPVM = new ZENBELIO.Documents.Etats.Formules.Visibility<DeuxColonnesFormulas>(new VisibilityFormula<DeuxColonnesFormulas>((r, i) => 
                i.Montant.Invoke() == Montant.Zero || STFinCourant.GetValue<Montant>() == Montant.Zero ? VisibleState.Hidden : VisibleState.Visible));
            // Schedule rows refresh when lines change under either the debt or the advance
            // selection, the same pair that every Portion reads.
            provider.SetRow("Main.Versements.Item", lignesVPVM, new Items<DeuxColonnesFormulas>
            {
                Method = new ItemsFormula<DeuxColonnesFormulas>(lvp.GetItems),
                Register = h => Chiffrier.Handler(DettesLongTerme, BilletsAvances).LignesChanged += h,
                Unregister = h => Chiffrier.Handler(DettesLongTerme, BilletsAvances).LignesChanged -= h,
            });
        }

        /// <summary>
        /// One future year of the capital repayment schedule: Plus is the year offset, from 1 to 5,
        /// and it picks which CapitalPortionCT field of each DetailDetteLongTerme is summed.
        /// </summary>
        private class Portion
        {
            readonly int plus;
            readonly string[] selectionStr;
            /// <summary>
            /// The year label is computed on each read, so it follows changes to the company's
            /// current period.
            /// </summary>
            readonly Func<string> anneeFct;
            readonly Func<Montant, DetailDetteLongTerme, Montant> portionAggregator;

            public int Plus { get { return this.plus; } }
            public string Annee { get { return this.anneeFct.Invoke(); } }
            /// <summary>
            /// Recomputed on every read: it walks all lines of the selections, their sub-lines and
            /// their details, keeps the DetailDetteLongTerme entries and folds their portion
            /// starting from Montant.Zero. For example, two details with CapitalPortionCT2 of 1000
            /// and 250 give 1250 for offset 2.
            /// </summary>
            public Montant Montant
            {
                get
                {
                    return (from l in Chiffrier.GetLignes(this.selectionStr)
                            from sl in l.SousLignes
						    from d in sl.Details
                            where d is DetailDetteLongTerme
                             select d).Cast<DetailDetteLongTerme>().Aggregate(Montant.Zero, this.portionAggregator);
                }
            }

            /// <summary>
            /// Only offsets 1 to 5 have an aggregator; any other value throws ArgumentException.
            /// </summary>
            public Portion(int plus, params string[] selection)
            {
                this.plus = plus;
                this.selectionStr = selection;
                  
                // The lambda reads this.plus when it runs, not when it is created; with a current
                // period ending in year Y, offset 3 yields the label Y+3.
                this.anneeFct = () => Entreprise.Periodes.Courant.Fin.AddYears(this.plus).Year.ToString();

                switch (this.plus)
                {
                    case 1: this.portionAggregator = Plus1;
                        break;
                    case 2: this.portionAggregator = Plus2;
                        break;
                    case 3: this.portionAggregator = Plus3;
                        break;
                    case 4: this.portionAggregator = Plus4;
                        break;
                    case 5: this.portionAggregator = Plus5;
                        break;
                    default: throw new ArgumentException("la portion " + this.plus.ToString()+ "n'est pas possible");
                }
            }

            /// <summary>
            /// Static folds, one per offset and shared by all instances, each adding its
            /// CapitalPortionCT field to the running total.
            /// </summary>
            private static readonly Func<Montant, DetailDetteLongTerme, Montant> Plus1 = (m, d) => m + d.CapitalPortionCT1;

            private static readonly Func<Montant, DetailDetteLongTerme, Montant> Plus2 = (m, d) => m + d.CapitalPortionCT2;

            private static readonly Func<Montant, DetailDetteLongTerme, Montant> Plus3 = (m, d) => m + d.CapitalPortionCT3;

            private static readonly Func<Montant, DetailDetteLongTerme, Montant> Plus4 = (m, d) => m + d.CapitalPortionCT4;

            private static readonly Func<Montant, DetailDetteLongTerme, Montant> Plus5 = (m, d) => m + d.CapitalPortionCT5;
        }

        /// <summary>
        /// Flattens the debt lines into sub-lines and moves those with a zero current credit to the
        /// end, keeping the original order within each group; for example, A(0), B(50), C(20)
        /// becomes B, C, A.
        /// </summary>
        private static IEnumerable<ISousLigne> LignesDettes()
        {
            var sll = Chiffrier.GetLignes(DettesLongTerme).SelectMany(l => l.SousLignes).ToList();
            var rsll = new List<ISousLigne>();
            var rdnsll = new List<ISousLigne>();
            foreach(var sl in sll)
            {
                if (sl.CourantCredit.Value == Montant.Zero)
                {
                    rdnsll.Add(sl);
                }
                else
                {
                    rsll.Add(sl);
                }
            }

            rsll.AddRange(rdnsll);
            return rsll;
        }

        /// <summary>
        /// Advance sub-lines are returned lazily, in chiffrier order.
        /// </summary>
        private static IEnumerable<ISousLigne> LignesBilletsAvances()
        {
            return Chiffrier.GetLignes(BilletsAvances).SelectMany(l => l.SousLignes);
        }
    
        /// <summary>
        /// Returns a deferred formula that captures the sub-line, so the label is read at
        /// evaluation time. It uses the first DetailDetteLongTerme description if one exists and is
        /// not empty, otherwise the sub-line label, and puts Environment.NewLine in front of
        /// either.
        /// </summary>
        private static AppliedValueFormula<string> GetDescriptionDette(ISousLigne sl)
        {
            return () =>
            {
                var dl = from d in sl.Details
                         where d is DetailDetteLongTerme
                         select d;
                var description = dl.Count() == 0 ? sl.Libelle : dl.Cast<DetailDetteLongTerme>().First().Description;
                return Environment.NewLine + (string.IsNullOrEmpty(description) ? sl.Libelle : description);
            };
        }

        /// <summary>
        /// Share-capital companies get singular wording only when exactly one shareholder exists,
        /// so zero or several shareholders give the plural. OSBL, general and limited partnerships
        /// use "associés", and every other entity gets the bare title.
        /// </summary>
        private string GetAvancesLongTermeTitre()
        {
            switch (Entreprise.EntiteJuridique)
            {
                case EntiteJuridique.Societe_Capital_Action:
                    var count = Proprietaires.GetActionnaires().Count();
                    return "Avances " + (count == 1 ? "de l'actionnaire" : "des actionnaires");

                case EntiteJuridique.OSBL:
                case EntiteJuridique.Societe_Nom_Collectif:
                case EntiteJuridique.Societe_Commandite:
                    return "Avances des associés";

                default:
                    return "Avances";
            }
        }

        /// <summary>
        /// Builds the full paragraph, choosing singular or plural wording as the title does. The
        /// named fiscal year ends one year after the current period end, formatted with the LDO
        /// pattern of LongDateStringFormatter.
        /// </summary>
        private static string GetAvancesLongTermeTexteLibelle()
        {
            switch (Entreprise.EntiteJuridique)
            {
                case EntiteJuridique.Societe_Capital_Action:
                    var count = Proprietaires.GetActionnaires().Count();
                    return "Les avances " + (count == 1 ? "de l'actionnaire" : "des actionnaires")
                        + " ne sont pas garanties, ne comportent aucune modalité de remboursement et ne portent pas intérêt. Bien que ces avances soient payables à demande, "
                        + (count == 1 ? "l'actionnaire a fait savoir qu'il n'entend" : "les actionnaires ont fait savoir qu'ils n'entendent")
                        + " pas exiger le remboursement total au cours de l'exercice terminé le " + string.Format(new LongDateStringFormatter(), "{0:LDO}", Entreprise.Periodes.Courant.Fin.AddYears(1))
                        + ". En conséquence, la totalité de ces avances est présentée dans la dette à long terme.";

                case EntiteJuridique.OSBL:
                case EntiteJuridique.Societe_Nom_Collectif:
                case EntiteJuridique.Societe_Commandite:
                    // The associate wording is driven by the shareholder count that
                    // GetActionnaires returns.
                    var count2 = Proprietaires.GetActionnaires().Count();
                    return "Les avances " + (count2 == 1 ? "de l'associé" : "des associés")
                        + " ne sont pas garanties, ne comportent aucune modalité de remboursement et ne portent pas intérêt. Bien que ces avances soient payables à demande, "
                        + (count2 == 1 ? "l'associé a fait savoir qu'il n'entend" : "les associés ont fait savoir qu'ils n'entendent")
                        + " pas exiger le remboursement total au cours de l'exercice terminé le " + string.Format(new LongDateStringFormatter(), "{0:LDO}", Entreprise.Periodes.Courant.Fin.AddYears(1))
                        + ". En conséquence, la totalité de ces avances est présentée dans la dette à long terme.";

                // Every other entity gets fixed plural shareholder wording, without counting.
                default:
                    return "Les avances des actionnaires ne sont pas garanties, ne comportent aucune modalité de remboursement et ne portent pas intérêt. Bien que ces avances soient payables à demande, les actionnaires ont fait savoir qu'ils n'entendent pas exiger le remboursement total au cours de l'exercice terminé le "
                        + string.Format(new LongDateStringFormatter(), "{0:LDO}", Entreprise.Periodes.Courant.Fin.AddYears(1)) + ". En conséquence, la totalité de ces avances est présentée dans la dette à long terme.";
            }
        }

        /// <summary>
        /// Takes the first portion in offset order whose amount is zero. A zero at offset 3 gives
        /// "des deux", at 4 "des trois" and at 5 "des quatre", while 1 or 2 switches to the
        /// singular "du prochain exercice". With no zero portion the text covers all five years.
        /// The wording stops at the first zero year even if later years are non-zero; for example,
        /// a zero at offset 4 yields "au cours des trois prochains exercices s'établissent comme
        /// suit :".
        /// </summary>
        static string GetVersementsTexteLibelle()
        {
            var deuxieme = "des cinq";
            var par = "prochains exercices";
            var repartir = "établissent";
            var pvf = GetPortions().FirstOrDefault(p => p.Montant == Montant.Zero);
            if(pvf != null) switch (pvf.Plus)
                {
                    case 3:
                        deuxieme = "des deux"; break;
                    case 4:
                        deuxieme = "des trois"; break;
                    case 5:
                        deuxieme = "des quatre"; break;
                    default:
                        deuxieme = "du"; par = "prochain exercice"; repartir = "établit"; break;
                }

            return "Les versements de capital sur la dette à long terme échéant au cours " + deuxieme + " " + par + " s'" + repartir + " comme suit :";
        }
        /// <summary>
        /// Wraps GetPortions in an ItemsSorter and maps each Portion to a two-column row keyed by
        /// its offset, labelled "year :" and valued by the portion's live Montant.
        /// </summary>
        static ItemsMapper<Portion, DeuxColonnesFormulas> GetLignesPortions()
        {
            return new ItemsMapper<Portion, DeuxColonnesFormulas>(
                 new GetItemsFunction<Portion>(new ItemsSorter<Portion>(new GetItemsFunction<Portion>(GetPortions)).GetItems),
                 new GetMappedItemFunction<Portion, DeuxColonnesFormulas>(i => new DeuxColonnesFormulas(i.Plus.ToString()) {
                      Libelle = () => i.Annee + " :",
                      Montant = () => i.Montant
                 }));
        }
        /// <summary>
        /// Five portions in offset order, each reading both the debt and advance selections. Each
        /// call creates new instances, so no amount is cached between evaluations.
        /// </summary>
        static IEnumerable<Portion> GetPortions()
        {
            var lp = new List<Portion>();
			lp.Add(new Portion(1, DettesLongTerme, BilletsAvances));
			lp.Add(new Portion(2, DettesLongTerme, BilletsAvances));
			lp.Add(new Portion(3, DettesLongTerme, BilletsAvances));
			lp.Add(new Portion(4, DettesLongTerme, BilletsAvances));
			lp.Add(new Portion(5, DettesLongTerme, BilletsAvances));
			return lp;
        }
    }
}
