/*
 * Builds the formula set for the income-tax note (NC_Impots_Sur_Benefices). Amounts flow from
 * other states (Fisc_Sommaire_Revenus, NC_Report_Pertes, Resultat or ResultatsLocatifs) into a
 * Chiffres block of current-year federal and provincial figures. From there they flow into a
 * Tableau of labelled tax effects, computed with the note's own rate cells, and finally into a
 * Total row. The static sources are shared by every instance; Etat and Annees are dereferenced
 * while the constructor runs, so they must be assigned first. Private helpers build the French
 * labels and compare tax depreciation with book depreciation.
 */
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    /// <summary>
    /// Each instance fills a new FormulasProvider entirely inside its constructor. After
    /// construction, callers only read the populated provider through the FormulasProvider
    /// property. No other member of this class registers or changes formulas.
    /// </summary>
    public class NC_Impots_Sur_BeneficesFormulasProvider
    {
        /// <summary>
        /// Receives every activation, row and cell formula that initialize registers. It is
        /// assigned once in the constructor and returned as the same object by the FormulasProvider
        /// property.
        /// </summary>
        private readonly FormulasProvider provider;
        #region Constants
        /// <summary>
        /// Passed to Montant.ToString for every rounded amount shown in a label. Read as a .NET
        /// composite format, its three sections do the following: positives get group separators,
        /// negatives appear in parentheses with no minus sign, and zero prints as 0 rather than an
        /// empty string. For example, -1234 shows as (1,234) under a culture whose group separator
        /// is a comma.
        /// </summary>
        private const string _Format = "{0:#,###;(#,###);0}";
        /// <summary>
        /// Two-year suffix with a single figure per year: current amount, previous amount, then the
        /// trimmed previous-year text. It is used for one-amount rows, and for two-amount rows when
        /// federal equals provincial in both years.
        /// </summary>
        private const string _Format_Simple = ", {0} $ ({1} $ en {2})";
        /// <summary>
        /// Single-year suffix with one figure, e.g. ", 2,500 $". It is used when the company has a
        /// single fiscal year and either the row has one amount or federal equals provincial.
        /// </summary>
        private const string _Format_Simple_Unique = ", {0} $";
        /// <summary>
        /// Two-year suffix showing both jurisdictions: current Fed and Prov, then previous Fed and
        /// Prov, then the previous-year text. It is chosen as soon as federal and provincial differ
        /// in either year.
        /// </summary>
        private const string _Format_Full = ", Fed: {0} $, Prov: {1} $ (Fed: {2} $, Prov: {3} $ en {4})";
        /// <summary>
        /// Single-year suffix showing both jurisdictions. It is chosen when federal and provincial
        /// current amounts differ.
        /// </summary>
        private const string _Format_Full_Unique = ", Fed: {0} $, Prov: {1} $";
        #endregion
        #region Properties
        /// <summary>
        /// These sources are static, so assigning one changes it for every instance. Lambdas that
        /// name a property read it each time they run. Method-group delegates such as
        /// Annees.AnneeCourante, however, bind the instance that was present when the constructor
        /// ran.
        /// </summary>
        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static ImmoFormulas Immos { get; set; }
        public static FiscalFormulas Fiscal { get; set; }
        /// <summary>
        /// Every cell lookup goes through Etat.GetCell, keyed by a state or note type, a section
        /// path, a row and a column. Row visibility also asks Etat.IsActivated for this note.
        /// </summary>
        public static EtatFormulas Etat { get; set; }
        /// <summary>
        /// NatureActivites selects the book-profit source and gates the Ecart rows.
        /// Periodes.AnneeFiscaleUnique switches every label between the single-year and two-year
        /// forms.
        /// </summary>
        public static EntrepriseFormulas Entreprise { get; set; }
        public static OrderFormulas Orders { get; set; }
        public static VisibilityFormulas Visibility { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Creates the provider and fills it synchronously. Any exception raised while resolving a
        /// cell or binding a delegate propagates out of the constructor, because initialize is
        /// called only here.
        /// </summary>
        public NC_Impots_Sur_BeneficesFormulasProvider()
        {
            provider = new FormulasProvider();
            initialize();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Returns the provider built in the constructor, already holding every formula from
        /// initialize.
        /// </summary>
        public FormulasProvider FormulasProvider { get { return provider; } }
        /// <summary>
        /// Registers, in order: activation, note number and headers, the Chiffres block and its
        /// visibility, period cells, book profit, the Tableau labels and amounts, seven Additionnel
        /// items, the profit label and the Total row. Cells stored in locals are resolved once here
        /// and shared by every later evaluation. Formulas that call Etat.GetCell inside their
        /// lambda look the cell up again on each run.
        /// </summary>
        private void initialize()
        {
            // Resolved once. The Activated formula and its subscription both use this same cell
            // object, so activation follows the checkbox in the Titre column of the note's Main
            // section.
            ICell activated = Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, BaliseTypes.Main, ColonneTypes.Titre, LigneTypes.CheckBox);
            // Activation is read from the checkbox as a bool. Register and Unregister attach and
            // detach the provider-supplied handler on the checkbox's ValueChanged event, so
            // toggling the box triggers re-evaluation. Unregister must receive the same handler
            // that Register did for the detach to take effect.
            provider.SetEtat(new Activated
                                {
                                    Method = new ActivatedFormula(() =>
                                                               {
                                                                   return activated.GetValue<bool>();
                                                               }),
                                    Register = (h) =>
                                               {
                                                   activated.ValueChanged += h;
                                               },
                                    Unregister = (h) =>
                                                 {
                                                     activated.ValueChanged -= h;
                                                 }
                                });


            // The numbered title text is asked of Orders for this note type when the formula runs,
            // not when the constructor runs.
            provider.SetCell<string>($"{BaliseTypes.Main}.{ColonneTypes.Titre}.{LigneTypes.No_Note}", new Value<string>(
                                   new AppliedValueFormula<string>(() =>
                                                                   {
                                                                       return Orders.GetNoteNumberWithDot(NoteTypes.NC_Impots_Sur_Benefices);
                                                                   })
                                       ));
            // Column headers of the Chiffres block. Both delegates are bound to the Annees object
            // present at construction, so replacing Annees afterwards does not reach these two
            // cells.
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{ColonneTypes.Periode}.{LigneTypes.Courant}", new Value<string>(
                                                        new AppliedValueFormula<string>(Annees.AnneeCourante)
                                                            ));
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{ColonneTypes.Periode}.{LigneTypes.Precedent}", new Value<string>(
                                                        new AppliedValueFormula<string>(Annees.AnneePrecedente)
                                                            ));


            // One visibility formula is attached to the Chiffres headers (Titre, Titre2, Periode)
            // and to each Chiffres row registered below. Any row added to the Chiffres block must
            // also be added to this list for it to follow the note's activation.
            provider.SetRow(new[]{$"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{ColonneTypes.Titre}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{ColonneTypes.Titre2}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{ColonneTypes.Periode}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Taux_Revenu_Fed}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Taux_Revenu_Prov}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Taux_Gain_Fed}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Taux_Gain_Prov}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Interets_Non_Deductibles}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Primes_Assurance_Non_Deductibles}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Excedent_Amortissement_Fiscal_Fed}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Excedent_Amortissement_Fiscal_Prov}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Excedent_Amortissement_Comptable_Fed}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Excedent_Amortissement_Comptable_Prov}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Recuperation_Amortissement_Fed}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Recuperation_Amortissement_Prov}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Gains_Cession_Actifs}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Pertes_Cession_Actifs}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Ecart_Net_Caisse_Fed}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Ecart_Net_Caisse_Prov}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Frais_Non_Deductibles}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Ristournes_Fed}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Ristournes_Prov}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Deductions_Ristournes_Fed}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Deductions_Ristournes_Prov}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Agri_Encaissement_Fed}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Agri_Encaissement_Prov}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Agri_Deduction_Fed}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Agri_Deduction_Prov}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Perte_Autre_Capital_Reportable_Fed}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Perte_Autre_Capital_Reportable_Prov}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Perte_Autre_Capital_Reportee_Fed}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Perte_Autre_Capital_Reportee_Prov}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Gain_Capital_Imposable_Fed}",
                                    $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Gain_Capital_Imposable_Prov}"},
                new Visibility(
                    new AppliedVisibilityFormula((Row r) =>
                                                 {
                                                     // The Row argument is ignored, so every listed row
                                                     // shares one state: Visible when the note is
                                                     // activated and Collapsed otherwise. The state comes
                                                     // from Etat.IsActivated on each evaluation, not from
                                                     // the captured checkbox cell.
                                                     return Etat.IsActivated(NoteTypes.NC_Impots_Sur_Benefices) ? VisibleState.Visible : VisibleState.Collapsed;
                                                 })
                            ));
            // Federal and provincial rates for both years are declared as Pourcentage with no
            // formula in this class. The Taux_Revenu pair is captured further down and feeds every
            // Tableau tax amount.
            provider.SetCell<Pourcentage>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Taux_Revenu_Fed}.{LigneTypes.Courant}");
            provider.SetCell<Pourcentage>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Taux_Revenu_Fed}.{LigneTypes.Precedent}");
            provider.SetCell<Pourcentage>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Taux_Revenu_Prov}.{LigneTypes.Courant}");
            provider.SetCell<Pourcentage>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Taux_Revenu_Prov}.{LigneTypes.Precedent}");
            provider.SetCell<Pourcentage>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Taux_Gain_Fed}.{LigneTypes.Courant}");
            provider.SetCell<Pourcentage>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Taux_Gain_Fed}.{LigneTypes.Precedent}");
            provider.SetCell<Pourcentage>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Taux_Gain_Prov}.{LigneTypes.Courant}");
            provider.SetCell<Pourcentage>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Taux_Gain_Prov}.{LigneTypes.Precedent}");

            // The value delegate is a method group bound to the Fisc_Sommaire_Revenus cell
            // resolved right here. Each evaluation therefore only calls GetValue on that fixed
            // cell. Only the Federal column is read; the Tableau later multiplies this single
            // amount by the combined federal-plus-provincial rate.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Interets_Non_Deductibles}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Interets_Penalite_Impots, ColonneTypes.Federal).GetValue<Montant>)
                                            ));
            // Every Precedent cell of the Chiffres block is declared without a formula. No
            // calculation in this class fills the previous-year side; only Courant values are
            // derived.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Interets_Non_Deductibles}.{LigneTypes.Precedent}");
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Primes_Assurance_Non_Deductibles}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Prime_Assurance_Non_Deductible, ColonneTypes.Federal).GetValue<Montant>)
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Primes_Assurance_Non_Deductibles}.{LigneTypes.Precedent}");
            // Current federal excess of tax depreciation over book depreciation. The four Excedent
            // rows differ only in the two flags passed to GetExcedentAmortissement. For one
            // jurisdiction, at most one of the fiscal and book rows is non-zero, because both are
            // opposite differences floored at zero.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Excedent_Amortissement_Fiscal_Fed}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return GetExcedentAmortissement(_Fiscal: true,
                                                                            _Federal: true);
                                        })
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Excedent_Amortissement_Fiscal_Fed}.{LigneTypes.Precedent}");
            // Provincial tax-over-book excess: _Federal false makes the helper sum the provincial
            // fixed-asset list instead of the federal one.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Excedent_Amortissement_Fiscal_Prov}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return GetExcedentAmortissement(_Fiscal: true,
                                                                            _Federal: false);
                                        })
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Excedent_Amortissement_Fiscal_Prov}.{LigneTypes.Precedent}");
            // Book-over-tax counterpart: with _Fiscal false the helper returns the book total
            // minus the normalized tax total, floored at zero.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Excedent_Amortissement_Comptable_Fed}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return GetExcedentAmortissement(_Fiscal: false,
                                                                            _Federal: true);
                                        })
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Excedent_Amortissement_Comptable_Fed}.{LigneTypes.Precedent}");
            // Provincial book-over-tax excess; the book total is the same as for the federal row,
            // only the tax list changes.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Excedent_Amortissement_Comptable_Prov}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return GetExcedentAmortissement(_Fiscal: false,
                                                                            _Federal: false);
                                        })
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Excedent_Amortissement_Comptable_Prov}.{LigneTypes.Precedent}");
            // Recovered depreciation is copied per jurisdiction from Sommaire_Ajouts, keeping the
            // source cell's sign: the Federal column here, the Provincial column for the _Prov
            // row.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Recuperation_Amortissement_Fed}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Recuperation_Amortissement, ColonneTypes.Federal).GetValue<Montant>)
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Recuperation_Amortissement_Fed}.{LigneTypes.Precedent}");
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Recuperation_Amortissement_Prov}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Recuperation_Amortissement, ColonneTypes.Provincial).GetValue<Montant>)
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Recuperation_Amortissement_Prov}.{LigneTypes.Precedent}");
            // Seven gain lines from the Sommaire_Deduction section (Federal column) are summed and
            // the total is negated. For example, lines of 3,000 and 2,000 with the rest zero give
            // -5,000.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Gains_Cession_Actifs}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return -((Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Gain_Cession_Placements, ColonneTypes.Federal).GetValue<Montant>() +
                                                                   Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Gain_Cession_Biens_Loues, ColonneTypes.Federal).GetValue<Montant>() +
                                                                   Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Gain_Cession_Immo_Corporelles, ColonneTypes.Federal).GetValue<Montant>() +
                                                                   Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Gain_Cession_Actifs_Incorporels, ColonneTypes.Federal).GetValue<Montant>() +
                                                                   Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Gain_Cession_Autres_Elements, ColonneTypes.Federal).GetValue<Montant>() +
                                                                   Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Gain_Cession_Materiel_Location, ColonneTypes.Federal).GetValue<Montant>() +
                                                                   Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Gain_Radiation, ColonneTypes.Federal).GetValue<Montant>()));
                                        })
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Gains_Cession_Actifs}.{LigneTypes.Precedent}");
            // Seven matching loss lines are summed from the Sommaire_Ajouts section without
            // negation. Like-signed gain and loss inputs therefore land in the two rows with
            // opposite signs.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Pertes_Cession_Actifs}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return (Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Perte_Cession_Placements, ColonneTypes.Federal).GetValue<Montant>() +
                                                                   Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Perte_Cession_Biens_Loues, ColonneTypes.Federal).GetValue<Montant>() +
                                                                   Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Perte_Cession_Immo_Corporelles, ColonneTypes.Federal).GetValue<Montant>() +
                                                                   Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Perte_Cession_Actifs_Incorporels, ColonneTypes.Federal).GetValue<Montant>() +
                                                                   Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Perte_Cession_Autres_Elements, ColonneTypes.Federal).GetValue<Montant>() +
                                                                   Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Perte_Cession_Materiel_Location, ColonneTypes.Federal).GetValue<Montant>() +
                                                                   Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Perte_Radiation, ColonneTypes.Federal).GetValue<Montant>());
                                        })
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Pertes_Cession_Actifs}.{LigneTypes.Precedent}");
            // Returns zero unless NatureActivites is exactly Entreprise. Otherwise it adds seven
            // Sommaire_Ajouts lines (the Debut lines, both Rajustement_Stocks lines and
            // Crediteurs_Fin). It then subtracts the seven Sommaire_Deduction lines that pair with
            // them (the Fin lines, both Rajustement_Stocks lines and Crediteurs_Debut). Example:
            // ajouts summing 50,000 and deductions summing 42,000 give 8,000.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Ecart_Net_Caisse_Fed}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Entreprise.NatureActivites != NatureActivites.Entreprise ? Montant.Zero :
                                                        (Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Stocks_Debut, ColonneTypes.Federal).GetValue<Montant>() +
                                                         Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Troupeau_Debut, ColonneTypes.Federal).GetValue<Montant>() +
                                                         Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Rajustement_Stocks_Facultatif, ColonneTypes.Federal).GetValue<Montant>() +
                                                         Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Rajustement_Stocks_Obligatoire, ColonneTypes.Federal).GetValue<Montant>() +
                                                         Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Debiteur_Debut, ColonneTypes.Federal).GetValue<Montant>() +
                                                         Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Frais_Payes_Debut, ColonneTypes.Federal).GetValue<Montant>() +
                                                         Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Crediteurs_Fin, ColonneTypes.Federal).GetValue<Montant>())
                                                        - (Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Stocks_Fin, ColonneTypes.Federal).GetValue<Montant>() +
                                                           Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Troupeau_Fin, ColonneTypes.Federal).GetValue<Montant>() +
                                                           Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Rajustement_Stocks_Facultatif, ColonneTypes.Federal).GetValue<Montant>() +
                                                           Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Rajustement_Stocks_Obligatoire, ColonneTypes.Federal).GetValue<Montant>() +
                                                           Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Debiteur_Fin, ColonneTypes.Federal).GetValue<Montant>() +
                                                           Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Frais_Payes_Fin, ColonneTypes.Federal).GetValue<Montant>() +
                                                           Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Crediteurs_Debut, ColonneTypes.Federal).GetValue<Montant>());
                                        })
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Ecart_Net_Caisse_Fed}.{LigneTypes.Precedent}");
            // Same fourteen-line calculation as the federal row, read from the Provincial column.
            // Adding a line to one row without the other makes the two jurisdictions diverge.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Ecart_Net_Caisse_Prov}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Entreprise.NatureActivites != NatureActivites.Entreprise ? Montant.Zero :
                                                        (Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Stocks_Debut, ColonneTypes.Provincial).GetValue<Montant>() +
                                                         Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Troupeau_Debut, ColonneTypes.Provincial).GetValue<Montant>() +
                                                         Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Rajustement_Stocks_Facultatif, ColonneTypes.Provincial).GetValue<Montant>() +
                                                         Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Rajustement_Stocks_Obligatoire, ColonneTypes.Provincial).GetValue<Montant>() +
                                                         Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Debiteur_Debut, ColonneTypes.Provincial).GetValue<Montant>() +
                                                         Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Frais_Payes_Debut, ColonneTypes.Provincial).GetValue<Montant>() +
                                                         Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Crediteurs_Fin, ColonneTypes.Provincial).GetValue<Montant>())
                                                        - (Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Stocks_Fin, ColonneTypes.Provincial).GetValue<Montant>() +
                                                           Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Troupeau_Fin, ColonneTypes.Provincial).GetValue<Montant>() +
                                                           Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Rajustement_Stocks_Facultatif, ColonneTypes.Provincial).GetValue<Montant>() +
                                                           Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Rajustement_Stocks_Obligatoire, ColonneTypes.Provincial).GetValue<Montant>() +
                                                           Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Debiteur_Fin, ColonneTypes.Provincial).GetValue<Montant>() +
                                                           Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Frais_Payes_Fin, ColonneTypes.Provincial).GetValue<Montant>() +
                                                           Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Crediteurs_Debut, ColonneTypes.Provincial).GetValue<Montant>());
                                        })
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Ecart_Net_Caisse_Prov}.{LigneTypes.Precedent}");
            // Only the Frais_Repas_Representation line, Federal column, feeds this single-amount
            // row.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Frais_Non_Deductibles}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Frais_Repas_Representation, ColonneTypes.Federal).GetValue<Montant>)
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Frais_Non_Deductibles}.{LigneTypes.Precedent}");
            // Ristournes are copied from Sommaire_Ajouts per jurisdiction; the matching deduction
            // rows below are stored negated so that a plain sum nets them.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Ristournes_Fed}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Ristournes, ColonneTypes.Federal).GetValue<Montant>)
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Ristournes_Fed}.{LigneTypes.Precedent}");
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Ristournes_Prov}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Ristournes, ColonneTypes.Provincial).GetValue<Montant>)
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Ristournes_Prov}.{LigneTypes.Precedent}");
            // Multiplying by -1 flips the Sommaire_Deduction value. The Tableau then adds
            // Ristournes and Deductions_Ristournes: an add-back of 4,000 and a deduction of 1,500
            // net to 4,000 + (-1,500) = 2,500.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Deductions_Ristournes_Fed}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return -1 * Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Deductions_Ristournes, ColonneTypes.Federal).GetValue<Montant>();
                                        })
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Deductions_Ristournes_Fed}.{LigneTypes.Precedent}");
            // Provincial deduction, flipped the same way so it nets against Ristournes_Prov.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Deductions_Ristournes_Prov}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return -1 * Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Deductions_Ristournes, ColonneTypes.Provincial).GetValue<Montant>();
                                        })
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Deductions_Ristournes_Prov}.{LigneTypes.Precedent}");
            // Agri-investment add-back copied from the Contribution_Agri line of Sommaire_Ajouts,
            // Federal column here and Provincial column in the next row.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Agri_Encaissement_Fed}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Contribution_Agri, ColonneTypes.Federal).GetValue<Montant>)
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Agri_Encaissement_Fed}.{LigneTypes.Precedent}");
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Agri_Encaissement_Prov}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Contribution_Agri, ColonneTypes.Provincial).GetValue<Montant>)
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Agri_Encaissement_Prov}.{LigneTypes.Precedent}");
            // The same Contribution_Agri line read from Sommaire_Deduction is negated.
            // Encaissement plus Deduction in the Tableau then gives a net, e.g. 6,000 + (-2,000) =
            // 4,000.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Agri_Deduction_Fed}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return -1 * Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Contribution_Agri, ColonneTypes.Federal).GetValue<Montant>();
                                        })
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Agri_Deduction_Fed}.{LigneTypes.Precedent}");
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Agri_Deduction_Prov}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return -1 * Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Contribution_Agri, ColonneTypes.Provincial).GetValue<Montant>();
                                        })
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Agri_Deduction_Prov}.{LigneTypes.Precedent}");
            // Compares the Total row of NC_Report_Pertes' Main.Pertes section in the Federal
            // column with the Federal_Calcul column. Only a surplus of the total over the
            // calculated figure is kept, as a positive amount. Total 10,000 and calcul 6,000 give
            // 4,000; equal values or a smaller total give zero.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Perte_Autre_Capital_Reportable_Fed}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            Montant total = Etat.GetCell(NoteTypes.NC_Report_Pertes, BaliseTypes.Main + "." + BaliseTypes.Pertes, LigneTypes.Total, ColonneTypes.Federal).GetValue<Montant>();
                                            Montant calcul = Etat.GetCell(NoteTypes.NC_Report_Pertes, BaliseTypes.Main + "." + BaliseTypes.Pertes, LigneTypes.Total, ColonneTypes.Federal_Calcul).GetValue<Montant>();

                                            return total > calcul ? (total - calcul) : Montant.Zero;
                                        })
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Perte_Autre_Capital_Reportable_Fed}.{LigneTypes.Precedent}");
            // Provincial version on the Provincial and Provincial_Calcul columns, with the same
            // surplus-only rule.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Perte_Autre_Capital_Reportable_Prov}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            Montant total = Etat.GetCell(NoteTypes.NC_Report_Pertes, BaliseTypes.Main + "." + BaliseTypes.Pertes, LigneTypes.Total, ColonneTypes.Provincial).GetValue<Montant>();
                                            Montant calcul = Etat.GetCell(NoteTypes.NC_Report_Pertes, BaliseTypes.Main + "." + BaliseTypes.Pertes, LigneTypes.Total, ColonneTypes.Provincial_Calcul).GetValue<Montant>();

                                            return total > calcul ? (total - calcul) : Montant.Zero;
                                        })
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Perte_Autre_Capital_Reportable_Prov}.{LigneTypes.Precedent}");
            // Mirror of the reportable row on the same two cells, but it keeps only a shortfall
            // and leaves it negative. Total 6,000 and calcul 10,000 give -4,000. For any pair of
            // values, at most one of the reportable and reportee rows is non-zero, and equal
            // values make both zero.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Perte_Autre_Capital_Reportee_Fed}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            Montant total = Etat.GetCell(NoteTypes.NC_Report_Pertes, BaliseTypes.Main + "." + BaliseTypes.Pertes, LigneTypes.Total, ColonneTypes.Federal).GetValue<Montant>();
                                            Montant calcul = Etat.GetCell(NoteTypes.NC_Report_Pertes, BaliseTypes.Main + "." + BaliseTypes.Pertes, LigneTypes.Total, ColonneTypes.Federal_Calcul).GetValue<Montant>();

                                            return total < calcul ? (total - calcul) : Montant.Zero;
                                        })
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Perte_Autre_Capital_Reportee_Fed}.{LigneTypes.Precedent}");
            // Provincial shortfall, computed on the Provincial and Provincial_Calcul columns.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Perte_Autre_Capital_Reportee_Prov}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            Montant total = Etat.GetCell(NoteTypes.NC_Report_Pertes, BaliseTypes.Main + "." + BaliseTypes.Pertes, LigneTypes.Total, ColonneTypes.Provincial).GetValue<Montant>();
                                            Montant calcul = Etat.GetCell(NoteTypes.NC_Report_Pertes, BaliseTypes.Main + "." + BaliseTypes.Pertes, LigneTypes.Total, ColonneTypes.Provincial_Calcul).GetValue<Montant>();

                                            return total < calcul ? (total - calcul) : Montant.Zero;
                                        })
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Perte_Autre_Capital_Reportee_Prov}.{LigneTypes.Precedent}");
            // Taxable capital gain is copied per jurisdiction from Sommaire_Ajouts through method
            // groups bound to cells resolved at construction.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Gain_Capital_Imposable_Fed}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Gain_Capital_Imposable, ColonneTypes.Federal).GetValue<Montant>)
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Gain_Capital_Imposable_Fed}.{LigneTypes.Precedent}");
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Gain_Capital_Imposable_Prov}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Ajouts, LigneTypes.Gain_Capital_Imposable, ColonneTypes.Provincial).GetValue<Montant>)
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Chiffres}.{LigneTypes.Gain_Capital_Imposable_Prov}.{LigneTypes.Precedent}");



            // Column headers of the Main.Periode section; like the Chiffres headers, they are
            // bound to the Annees instance present at construction.
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Periode}.{LigneTypes.Courant}", new Value<string>(
                                                        new AppliedValueFormula<string>(Annees.AnneeCourante)
                                                            ));
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Periode}.{LigneTypes.Precedent}", new Value<string>(
                                                        new AppliedValueFormula<string>(Annees.AnneePrecedente)
                                                            ));

            // Rental-result cells are resolved once from the literal "main" section of
            // ResultatsLocatifs and captured by both book-profit formulas. They are only read when
            // NatureActivites is Location.
            ICell produitsCourant = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", LigneTypes.Produits, LigneTypes.Courant);
            ICell produitsPrecedent = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", LigneTypes.Produits, LigneTypes.Precedent);
            ICell chargesCourant = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", LigneTypes.Charges, LigneTypes.Courant);
            ICell chargesPrecedent = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", LigneTypes.Charges, LigneTypes.Precedent);

            // Book profit before taxes depends on activity nature. For anything other than
            // Location, Benefice_Avant_Impots is read from the Resultat state, looked up on each
            // evaluation. For Location, aggregated Charges are subtracted from aggregated
            // Produits, with Montant.Aggregate passed to GetValue as the combiner; e.g. 120,000 -
            // 85,000 = 35,000.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Benefice_Comptable}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Entreprise.NatureActivites != NatureActivites.Location ? 
                                                Etat.GetCell(EtatTypes.Resultat, "main", LigneTypes.Benefice_Avant_Impots, LigneTypes.Courant).GetValue<Montant>() :
                                                    produitsCourant.GetValue<Montant>(Montant.Aggregate) - chargesCourant.GetValue<Montant>(Montant.Aggregate);
                                        })
                                            ));
            // Previous-year book profit, using the same rule on the Precedent column and the two
            // captured Precedent rental cells.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Benefice_Comptable}.{LigneTypes.Precedent}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Entreprise.NatureActivites != NatureActivites.Location ?
                                                Etat.GetCell(EtatTypes.Resultat, "main", LigneTypes.Benefice_Avant_Impots, LigneTypes.Precedent).GetValue<Montant>():
                                            produitsPrecedent.GetValue<Montant>(Montant.Aggregate) - chargesPrecedent.GetValue<Montant>(Montant.Aggregate);
                                        })
                                            ));



            // The four income-rate cells of this note are resolved once and captured by every
            // Tableau formula below. Depending on the row, the federal and provincial rates are
            // either added into one rate or applied separately to each jurisdiction's amount.
            ICell _TauxFedCourant = Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Taux_Revenu_Fed, LigneTypes.Courant);
            ICell _TauxProvCourant = Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Taux_Revenu_Prov, LigneTypes.Courant);
            ICell _TauxFedPrecedent = Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Taux_Revenu_Fed, LigneTypes.Precedent);
            ICell _TauxProvPrecedent = Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Taux_Revenu_Prov, LigneTypes.Precedent);
            // When there is more than one fiscal year, the label shows the current combined rate,
            // then the previous combined rate and the trimmed previous-year text in parentheses.
            // Otherwise it shows only the current combined rate. Each combined rate is the sum of
            // the two Pourcentage cells.
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Impots}.{LigneTypes.Libelle}", new Value<string>(
                                        new AppliedValueFormula<string>(() =>
                                        {
                                            return !Entreprise.Periodes.AnneeFiscaleUnique ? $"Impôts au taux d'imposition applicable de {_TauxFedCourant.GetValue<Pourcentage>() + _TauxProvCourant.GetValue<Pourcentage>()} ({_TauxFedPrecedent.GetValue<Pourcentage>() + _TauxProvPrecedent.GetValue<Pourcentage>()} en {Annees.AnneePrecedente().TrimEnd()})" : 
                                                                                            $"Impôts au taux d'imposition applicable de {_TauxFedCourant.GetValue<Pourcentage>() + _TauxProvCourant.GetValue<Pourcentage>()}";
                                        })
                                            ));

            // Theoretical tax is book profit × (federal rate + provincial rate), with the summed
            // Pourcentage converted to double before multiplying the Montant. If the sum converts
            // to 0.265, a profit of 100,000 gives 26,500, and a loss gives a negative tax.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Impots}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Tableau}", LigneTypes.Benefice_Comptable, LigneTypes.Courant).GetValue<Montant>() *
                                                    (double)(_TauxFedCourant.GetValue<Pourcentage>() + _TauxProvCourant.GetValue<Pourcentage>());
                                        })
                                            ));
            // Previous-year theoretical tax: previous book profit times the sum of the two
            // previous-year rates.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Impots}.{LigneTypes.Precedent}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Tableau}", LigneTypes.Benefice_Comptable, LigneTypes.Precedent).GetValue<Montant>() *
                                                    (double)(_TauxFedPrecedent.GetValue<Pourcentage>() + _TauxProvPrecedent.GetValue<Pourcentage>());
                                        })
                                            ));

            // Single-amount rows use GetShortDescriptionLibelle, which never compares
            // jurisdictions. It shows the current amount, plus the previous amount when there are
            // two fiscal years.
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Interets}.{LigneTypes.Libelle}", new Value<string>(
                                        new AppliedValueFormula<string>(() =>
                                        {
                                            return GetShortDescriptionLibelle("Intérêts non déductibles",
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Interets_Non_Deductibles, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Interets_Non_Deductibles, LigneTypes.Precedent).GetValue<Montant>());
                                        })
                                            ));
            // Non-deductible interest × combined current rate; 2,000 at a combined rate converting
            // to 0.265 gives 530. The sign follows the Chiffres value.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Interets}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Interets_Non_Deductibles, LigneTypes.Courant).GetValue<Montant>() *
                                                    (double)(_TauxFedCourant.GetValue<Pourcentage>() + _TauxProvCourant.GetValue<Pourcentage>());
                                        })
                                            ));
            // Previous-year interest effect: the Precedent value, declared without formula, times
            // the previous combined rate.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Interets}.{LigneTypes.Precedent}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Interets_Non_Deductibles, LigneTypes.Precedent).GetValue<Montant>() *
                                                    (double)(_TauxFedPrecedent.GetValue<Pourcentage>() + _TauxProvPrecedent.GetValue<Pourcentage>());
                                        })
                                            ));

            // Label for the non-deductible life-insurance premiums row, built with the short
            // helper from its current and previous Chiffres amounts.
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Primes}.{LigneTypes.Libelle}", new Value<string>(
                                        new AppliedValueFormula<string>(() =>
                                        {
                                            return GetShortDescriptionLibelle("Primes d'assurance-vie non déductibles",
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Primes_Assurance_Non_Deductibles, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Primes_Assurance_Non_Deductibles, LigneTypes.Precedent).GetValue<Montant>());
                                        })
                                            ));
            // Premiums × combined current rate, the same single-amount pattern as interest; 1,000
            // at 0.265 gives 265.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Primes}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Primes_Assurance_Non_Deductibles, LigneTypes.Courant).GetValue<Montant>() *
                                                    (double)(_TauxFedCourant.GetValue<Pourcentage>() + _TauxProvCourant.GetValue<Pourcentage>());
                                        })
                                            ));
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Primes}.{LigneTypes.Precedent}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Primes_Assurance_Non_Deductibles, LigneTypes.Precedent).GetValue<Montant>() *
                                                    (double)(_TauxFedPrecedent.GetValue<Pourcentage>() + _TauxProvPrecedent.GetValue<Pourcentage>());
                                        })
                                            ));

            // Two-jurisdiction rows use GetDescriptionLibelle with four values. The label
            // collapses to one figure per year when federal and provincial match.
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Excedent_fiscal}.{LigneTypes.Libelle}", new Value<string>(
                                        new AppliedValueFormula<string>(() =>
                                        {
                                            return GetDescriptionLibelle("Excédent de l'amortissement fiscal sur l'amortissement comptable",
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Fiscal_Fed, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Fiscal_Prov, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Fiscal_Fed, LigneTypes.Precedent).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Fiscal_Prov, LigneTypes.Precedent).GetValue<Montant>());
                                        })
                                            ));
            // Each jurisdiction contributes only when its excess is strictly positive, multiplied
            // by its own rate, and the sum is negated. Example: federal 10,000 at a rate
            // converting to 0.15 and provincial 8,000 at 0.115 give -(1,500 + 920) = -2,420. A
            // zero excess contributes nothing.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Excedent_fiscal}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return -1 * ((Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Fiscal_Fed, LigneTypes.Courant).GetValue<Montant>() > Montant.Zero ?
                                                    Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Fiscal_Fed, LigneTypes.Courant).GetValue<Montant>() * (double)_TauxFedCourant.GetValue<Pourcentage>() : Montant.Zero) +
                                                    (Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Fiscal_Prov, LigneTypes.Courant).GetValue<Montant>() > Montant.Zero ?
                                                    Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Fiscal_Prov, LigneTypes.Courant).GetValue<Montant>() * (double)_TauxProvCourant.GetValue<Pourcentage>() : Montant.Zero));
                                        })
                                            ));
            // Previous-year version, using the Precedent Excedent values and the two previous-year
            // rates.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Excedent_fiscal}.{LigneTypes.Precedent}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return -1 * ((Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Fiscal_Fed, LigneTypes.Precedent).GetValue<Montant>() > Montant.Zero ?
                                                    Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Fiscal_Fed, LigneTypes.Precedent).GetValue<Montant>() * (double)_TauxFedPrecedent.GetValue<Pourcentage>() : Montant.Zero) +
                                                    (Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Fiscal_Prov, LigneTypes.Precedent).GetValue<Montant>() > Montant.Zero ?
                                                    Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Fiscal_Prov, LigneTypes.Precedent).GetValue<Montant>() * (double)_TauxProvPrecedent.GetValue<Pourcentage>() : Montant.Zero));
                                        })
                                            ));

            // Label for the book-over-tax excess, built from the four
            // Excedent_Amortissement_Comptable values.
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Excedent_comptable}.{LigneTypes.Libelle}", new Value<string>(
                                        new AppliedValueFormula<string>(() =>
                                        {
                                            return GetDescriptionLibelle("Excédent de l'amortissement comptable sur l'amortissement fiscal",
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Comptable_Fed, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Comptable_Prov, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Comptable_Fed, LigneTypes.Precedent).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Comptable_Prov, LigneTypes.Precedent).GetValue<Montant>());
                                        })
                                            ));
            // Same per-jurisdiction product with the strictly-positive test as the tax-over-book
            // row, but not negated. Book-over-tax excess therefore adds to the total, while
            // tax-over-book excess subtracts from it. Example: federal 3,000 at 0.15 and
            // provincial 0 give 450.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Excedent_comptable}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return (Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Comptable_Fed, LigneTypes.Courant).GetValue<Montant>() > Montant.Zero ?
                                                    Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Comptable_Fed, LigneTypes.Courant).GetValue<Montant>() * (double)_TauxFedCourant.GetValue<Pourcentage>() : Montant.Zero) +
                                                    (Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Comptable_Prov, LigneTypes.Courant).GetValue<Montant>() > Montant.Zero ?
                                                    Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Comptable_Prov, LigneTypes.Courant).GetValue<Montant>() * (double)_TauxProvCourant.GetValue<Pourcentage>() : Montant.Zero);
                                        })
                                            ));
            // Previous-year book-over-tax effect, using the previous-year rates.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Excedent_comptable}.{LigneTypes.Precedent}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return (Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Comptable_Fed, LigneTypes.Precedent).GetValue<Montant>() > Montant.Zero ?
                                                    Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Comptable_Fed, LigneTypes.Precedent).GetValue<Montant>() * (double)_TauxFedPrecedent.GetValue<Pourcentage>() : Montant.Zero) +
                                                    (Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Comptable_Prov, LigneTypes.Precedent).GetValue<Montant>() > Montant.Zero ?
                                                    Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Excedent_Amortissement_Comptable_Prov, LigneTypes.Precedent).GetValue<Montant>() * (double)_TauxProvPrecedent.GetValue<Pourcentage>() : Montant.Zero);
                                        })
                                            ));

            // Label for recovered depreciation, built from its federal and provincial values for
            // both years.
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Recuperation}.{LigneTypes.Libelle}", new Value<string>(
                                        new AppliedValueFormula<string>(() =>
                                        {
                                            return GetDescriptionLibelle("Récupération d'amortissement",
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Recuperation_Amortissement_Fed, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Recuperation_Amortissement_Prov, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Recuperation_Amortissement_Fed, LigneTypes.Precedent).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Recuperation_Amortissement_Prov, LigneTypes.Precedent).GetValue<Montant>());
                                        })
                                            ));
            // Recovered depreciation, per jurisdiction at its own rate, counted only when strictly
            // positive. A negative recovery in the Chiffres row contributes nothing here.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Recuperation}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return (Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Recuperation_Amortissement_Fed, LigneTypes.Courant).GetValue<Montant>() > Montant.Zero ?
                                                    Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Recuperation_Amortissement_Fed, LigneTypes.Courant).GetValue<Montant>() * (double)_TauxFedCourant.GetValue<Pourcentage>() : Montant.Zero) +
                                                    (Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Recuperation_Amortissement_Prov, LigneTypes.Courant).GetValue<Montant>() > Montant.Zero ?
                                                    Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Recuperation_Amortissement_Prov, LigneTypes.Courant).GetValue<Montant>() * (double)_TauxProvCourant.GetValue<Pourcentage>() : Montant.Zero);
                                        })
                                            ));
            // Previous-year recovery effect, with the same positive-only test and the
            // previous-year rates.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Recuperation}.{LigneTypes.Precedent}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return (Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Recuperation_Amortissement_Fed, LigneTypes.Precedent).GetValue<Montant>() > Montant.Zero ?
                                                    Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Recuperation_Amortissement_Fed, LigneTypes.Precedent).GetValue<Montant>() * (double)_TauxFedPrecedent.GetValue<Pourcentage>() : Montant.Zero) +
                                                    (Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Recuperation_Amortissement_Prov, LigneTypes.Precedent).GetValue<Montant>() > Montant.Zero ?
                                                    Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Recuperation_Amortissement_Prov, LigneTypes.Precedent).GetValue<Montant>() * (double)_TauxProvPrecedent.GetValue<Pourcentage>() : Montant.Zero);
                                        })
                                            ));

            // Label for gains on disposal; the Chiffres value is already negated, so it normally
            // prints in parentheses through _Format.
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Gains_Cession_Actifs}.{LigneTypes.Libelle}", new Value<string>(
                                        new AppliedValueFormula<string>(() =>
                                        {
                                            return GetShortDescriptionLibelle("Gains sur cession d'actifs",
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Gains_Cession_Actifs, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Gains_Cession_Actifs, LigneTypes.Precedent).GetValue<Montant>());
                                        })
                                            ));
            // Gains × combined current rate. Because the Chiffres gain is negated, a 5,000 source
            // gain gives -5,000 × 0.265 = -1,325.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Gains_Cession_Actifs}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Gains_Cession_Actifs, LigneTypes.Courant).GetValue<Montant>() *
                                                    (double)(_TauxFedCourant.GetValue<Pourcentage>() + _TauxProvCourant.GetValue<Pourcentage>());
                                        })
                                            ));
            // Previous-year gains effect, using the previous combined rate.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Gains_Cession_Actifs}.{LigneTypes.Precedent}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Gains_Cession_Actifs, LigneTypes.Precedent).GetValue<Montant>() *
                                                    (double)(_TauxFedPrecedent.GetValue<Pourcentage>() + _TauxProvPrecedent.GetValue<Pourcentage>());
                                        })
                                            ));

            // Label for losses on disposal, built with the short helper.
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Pertes_Cession_Actifs}.{LigneTypes.Libelle}", new Value<string>(
                                        new AppliedValueFormula<string>(() =>
                                        {
                                            return GetShortDescriptionLibelle("Pertes sur cession d'actifs",
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Pertes_Cession_Actifs, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Pertes_Cession_Actifs, LigneTypes.Precedent).GetValue<Montant>());
                                        })
                                            ));
            // Losses × combined current rate, with no sign flip; 2,000 at 0.265 gives 530.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Pertes_Cession_Actifs}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Pertes_Cession_Actifs, LigneTypes.Courant).GetValue<Montant>() *
                                                    (double)(_TauxFedCourant.GetValue<Pourcentage>() + _TauxProvCourant.GetValue<Pourcentage>());
                                        })
                                            ));
            // Previous-year losses effect, using the previous combined rate.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Pertes_Cession_Actifs}.{LigneTypes.Precedent}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Pertes_Cession_Actifs, LigneTypes.Precedent).GetValue<Montant>() *
                                                    (double)(_TauxFedPrecedent.GetValue<Pourcentage>() + _TauxProvPrecedent.GetValue<Pourcentage>());
                                        })
                                            ));

            // Label for the cash-basis net difference. Its figures are all zero when the activity
            // nature is not Entreprise.
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Ecart}.{LigneTypes.Libelle}", new Value<string>(
                                        new AppliedValueFormula<string>(() =>
                                        {
                                            return GetDescriptionLibelle("Écart net selon la comptabilité de caisse",
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Ecart_Net_Caisse_Fed, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Ecart_Net_Caisse_Prov, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Ecart_Net_Caisse_Fed, LigneTypes.Precedent).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Ecart_Net_Caisse_Prov, LigneTypes.Precedent).GetValue<Montant>());
                                        })
                                            ));
            // No floor is applied here: each jurisdiction's difference, positive or negative, is
            // multiplied by its own rate, and the two products are added. Example: federal 8,000
            // at 0.15 and provincial 8,000 at 0.115 give 1,200 + 920 = 2,120.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Ecart}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Ecart_Net_Caisse_Fed, LigneTypes.Courant).GetValue<Montant>() * (double)_TauxFedCourant.GetValue<Pourcentage>() +
                                                   Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Ecart_Net_Caisse_Prov, LigneTypes.Courant).GetValue<Montant>() * (double)_TauxProvCourant.GetValue<Pourcentage>();
                                        })
                                            ));
            // Previous-year cash-basis effect, using the previous-year rates.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Ecart}.{LigneTypes.Precedent}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Ecart_Net_Caisse_Fed, LigneTypes.Precedent).GetValue<Montant>() * (double)_TauxFedPrecedent.GetValue<Pourcentage>() +
                                                   Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Ecart_Net_Caisse_Prov, LigneTypes.Precedent).GetValue<Montant>() * (double)_TauxProvPrecedent.GetValue<Pourcentage>();
                                        })
                                            ));

            // Label for non-deductible meal and entertainment costs, built with the short helper.
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Frais_Non_Deductibles}.{LigneTypes.Libelle}", new Value<string>(
                                        new AppliedValueFormula<string>(() =>
                                        {
                                            return GetShortDescriptionLibelle("Frais de repas et de représentation non déductibles",
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Frais_Non_Deductibles, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Frais_Non_Deductibles, LigneTypes.Precedent).GetValue<Montant>());
                                        })
                                            ));
            // Meal and entertainment costs × combined current rate; 4,000 at 0.265 gives 1,060.
            provider.SetCell<Montant>(($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Frais_Non_Deductibles}.{LigneTypes.Courant}"), new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Frais_Non_Deductibles, LigneTypes.Courant).GetValue<Montant>() *
                                                    (double)(_TauxFedCourant.GetValue<Pourcentage>() + _TauxProvCourant.GetValue<Pourcentage>());
                                        })
                                            ));
            // Previous-year version, using the previous combined rate.
            provider.SetCell<Montant>(($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Frais_Non_Deductibles}.{LigneTypes.Precedent}"), new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Frais_Non_Deductibles, LigneTypes.Precedent).GetValue<Montant>() *
                                                    (double)(_TauxFedPrecedent.GetValue<Pourcentage>() + _TauxProvPrecedent.GetValue<Pourcentage>());
                                        })
                                            ));

            // Label for the carryforward non-capital loss, built from the positive surplus values
            // of both jurisdictions.
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Perte_Capital_Reportable}.{LigneTypes.Libelle}", new Value<string>(
                                        new AppliedValueFormula<string>(() =>
                                        {
                                            return GetDescriptionLibelle("Perte autre qu'en capital reportable",
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Perte_Autre_Capital_Reportable_Fed, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Perte_Autre_Capital_Reportable_Prov, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Perte_Autre_Capital_Reportable_Fed, LigneTypes.Precedent).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Perte_Autre_Capital_Reportable_Prov, LigneTypes.Precedent).GetValue<Montant>());
                                        })
                                            ));
            // Each jurisdiction's positive surplus times its own rate, summed: federal 4,000 at
            // 0.15 and provincial 4,000 at 0.115 give 1,060.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Perte_Capital_Reportable}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Perte_Autre_Capital_Reportable_Fed, LigneTypes.Courant).GetValue<Montant>() * (double)_TauxFedCourant.GetValue<Pourcentage>() +
                                                   Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Perte_Autre_Capital_Reportable_Prov, LigneTypes.Courant).GetValue<Montant>() * (double)_TauxProvCourant.GetValue<Pourcentage>();
                                        })
                                            ));
            // Previous-year version, using the previous-year rates.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Perte_Capital_Reportable}.{LigneTypes.Precedent}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Perte_Autre_Capital_Reportable_Fed, LigneTypes.Precedent).GetValue<Montant>() * (double)_TauxFedPrecedent.GetValue<Pourcentage>() +
                                                   Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Perte_Autre_Capital_Reportable_Prov, LigneTypes.Precedent).GetValue<Montant>() * (double)_TauxProvPrecedent.GetValue<Pourcentage>();
                                        })
                                            ));

            // Label for the non-capital loss carried back; the amounts are negative shortfalls, so
            // they print in parentheses.
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Perte_Capital_Reportee}.{LigneTypes.Libelle}", new Value<string>(
                                        new AppliedValueFormula<string>(() =>
                                        {
                                            return GetDescriptionLibelle("Perte autre qu'en capital reportée",
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Perte_Autre_Capital_Reportee_Fed, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Perte_Autre_Capital_Reportee_Prov, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Perte_Autre_Capital_Reportee_Fed, LigneTypes.Precedent).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Perte_Autre_Capital_Reportee_Prov, LigneTypes.Precedent).GetValue<Montant>());
                                        })
                                            ));
            // The negative shortfalls times their rates give a negative effect: -4,000 at 0.15
            // plus -4,000 at 0.115 gives -1,060.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Perte_Capital_Reportee}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Perte_Autre_Capital_Reportee_Fed, LigneTypes.Courant).GetValue<Montant>() * (double)_TauxFedCourant.GetValue<Pourcentage>() +
                                                   Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Perte_Autre_Capital_Reportee_Prov, LigneTypes.Courant).GetValue<Montant>() * (double)_TauxProvCourant.GetValue<Pourcentage>();
                                        })
                                            ));
            // Previous-year version, using the previous-year rates.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Perte_Capital_Reportee}.{LigneTypes.Precedent}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Perte_Autre_Capital_Reportee_Fed, LigneTypes.Precedent).GetValue<Montant>() * (double)_TauxFedPrecedent.GetValue<Pourcentage>() +
                                                   Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Perte_Autre_Capital_Reportee_Prov, LigneTypes.Precedent).GetValue<Montant>() * (double)_TauxProvPrecedent.GetValue<Pourcentage>();
                                        })
                                            ));

            // Label for the taxable capital gain, built from its federal and provincial values for
            // both years.
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Gain_Capital_Imposable}.{LigneTypes.Libelle}", new Value<string>(
                                        new AppliedValueFormula<string>(() =>
                                        {
                                            return GetDescriptionLibelle("Gain en capital imposable",
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Gain_Capital_Imposable_Fed, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Gain_Capital_Imposable_Prov, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Gain_Capital_Imposable_Fed, LigneTypes.Precedent).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Gain_Capital_Imposable_Prov, LigneTypes.Precedent).GetValue<Montant>());
                                        })
                                            ));
            // Per-jurisdiction taxable gain times its own rate, summed without any sign test.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Gain_Capital_Imposable}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Gain_Capital_Imposable_Fed, LigneTypes.Courant).GetValue<Montant>() * (double)_TauxFedCourant.GetValue<Pourcentage>() +
                                                   Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Gain_Capital_Imposable_Prov, LigneTypes.Courant).GetValue<Montant>() * (double)_TauxProvCourant.GetValue<Pourcentage>();
                                        })
                                            ));
            // Previous-year version, using the previous-year rates.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Gain_Capital_Imposable}.{LigneTypes.Precedent}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Gain_Capital_Imposable_Fed, LigneTypes.Precedent).GetValue<Montant>() * (double)_TauxFedPrecedent.GetValue<Pourcentage>() +
                                                   Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Gain_Capital_Imposable_Prov, LigneTypes.Precedent).GetValue<Montant>() * (double)_TauxProvPrecedent.GetValue<Pourcentage>();
                                        })
                                            ));

            // The figure shown for each jurisdiction and year is Ristournes plus the
            // already-negated Deductions_Ristournes. The label therefore shows the same net that
            // the amount rows multiply.
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Ristournes}.{LigneTypes.Libelle}", new Value<string>(
                                       new AppliedValueFormula<string>(() =>
                                       {
                                           return GetDescriptionLibelle("Ristournes",
                                                                               Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Ristournes_Fed, LigneTypes.Courant).GetValue<Montant>() + Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Deductions_Ristournes_Fed, LigneTypes.Courant).GetValue<Montant>(),
                                                                               Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Ristournes_Prov, LigneTypes.Courant).GetValue<Montant>() + Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Deductions_Ristournes_Prov, LigneTypes.Courant).GetValue<Montant>(),
                                                                               Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Ristournes_Fed, LigneTypes.Precedent).GetValue<Montant>() + Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Deductions_Ristournes_Fed, LigneTypes.Precedent).GetValue<Montant>(),
                                                                               Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Ristournes_Prov, LigneTypes.Precedent).GetValue<Montant>() + Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Deductions_Ristournes_Prov, LigneTypes.Precedent).GetValue<Montant>());
                                       })
                                           ));
            // (Federal ristournes + federal deduction) × federal rate, plus the same for
            // provincial. Example: 4,000 and -1,500 at 0.15 give 375; provincial 4,000 and -1,500
            // at 0.115 give 287.5; the total is 662.5 before any rounding.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Ristournes}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return (Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Ristournes_Fed, LigneTypes.Courant).GetValue<Montant>() +
                                                        Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Deductions_Ristournes_Fed, LigneTypes.Courant).GetValue<Montant>()) * (double)_TauxFedCourant.GetValue<Pourcentage>() +
                                                   (Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Ristournes_Prov, LigneTypes.Courant).GetValue<Montant>() +
                                                       Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Deductions_Ristournes_Prov, LigneTypes.Courant).GetValue<Montant>()) * (double)_TauxProvCourant.GetValue<Pourcentage>();
                                        })
                                            ));
            // Previous-year ristournes effect, using the previous-year rates.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Ristournes}.{LigneTypes.Precedent}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return (Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Ristournes_Fed, LigneTypes.Precedent).GetValue<Montant>() +
                                                        Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Deductions_Ristournes_Fed, LigneTypes.Precedent).GetValue<Montant>()) * (double)_TauxFedPrecedent.GetValue<Pourcentage>() +
                                                   (Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Ristournes_Prov, LigneTypes.Precedent).GetValue<Montant>() +
                                                       Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Deductions_Ristournes_Prov, LigneTypes.Precedent).GetValue<Montant>()) * (double)_TauxProvPrecedent.GetValue<Pourcentage>();
                                        })
                                            ));

            // Agri-investment label, showing the net of encaissement and the negated deduction per
            // jurisdiction and year.
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Agri}.{LigneTypes.Libelle}", new Value<string>(
                                        new AppliedValueFormula<string>(() =>
                                        {
                                            return GetDescriptionLibelle("Agri-investissement",
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Agri_Encaissement_Fed, LigneTypes.Courant).GetValue<Montant>() + Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Agri_Deduction_Fed, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Agri_Encaissement_Prov, LigneTypes.Courant).GetValue<Montant>() + Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Agri_Deduction_Prov, LigneTypes.Courant).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Agri_Encaissement_Fed, LigneTypes.Precedent).GetValue<Montant>() + Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Agri_Deduction_Fed, LigneTypes.Precedent).GetValue<Montant>(),
                                                                                Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Agri_Encaissement_Prov, LigneTypes.Precedent).GetValue<Montant>() + Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Agri_Deduction_Prov, LigneTypes.Precedent).GetValue<Montant>());
                                        })
                                            ));
            // Net agri-investment per jurisdiction times its own rate, summed: 4,000 at 0.15 plus
            // 4,000 at 0.115 gives 1,060.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Agri}.{LigneTypes.Courant}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return (Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Agri_Encaissement_Fed, LigneTypes.Courant).GetValue<Montant>() +
                                                        Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Agri_Deduction_Fed, LigneTypes.Courant).GetValue<Montant>()) * (double)_TauxFedCourant.GetValue<Pourcentage>() +
                                                   (Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Agri_Encaissement_Prov, LigneTypes.Courant).GetValue<Montant>() +
                                                       Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Agri_Deduction_Prov, LigneTypes.Courant).GetValue<Montant>()) * (double)_TauxProvCourant.GetValue<Pourcentage>();
                                        })
                                            ));
            // Previous-year agri-investment effect, using the previous-year rates.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Agri}.{LigneTypes.Precedent}", new Value<Montant>(
                                        new AppliedValueFormula<Montant>(() =>
                                        {
                                            return (Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Agri_Encaissement_Fed, LigneTypes.Precedent).GetValue<Montant>() +
                                                        Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Agri_Deduction_Fed, LigneTypes.Precedent).GetValue<Montant>()) * (double)_TauxFedPrecedent.GetValue<Pourcentage>() +
                                                   (Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Agri_Encaissement_Prov, LigneTypes.Precedent).GetValue<Montant>() +
                                                       Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Chiffres}", LigneTypes.Agri_Deduction_Prov, LigneTypes.Precedent).GetValue<Montant>()) * (double)_TauxProvPrecedent.GetValue<Pourcentage>();
                                        })
                                            ));

            // The item formula yields the integers 0 to 6, so the Additionnel row repeats seven
            // times inside the Tableau.
            provider.SetRow($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{BaliseTypes.Additionnel}",
                                new Items<int>(
                                    new ItemsFormula<int>(() =>
                                    {
                                        return Enumerable.Range(0, 7);
                                    })
                                        ));
            // The additional rows' amounts are declared without a formula in this class.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{BaliseTypes.Additionnel}.{LigneTypes.Courant}");
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{BaliseTypes.Additionnel}.{LigneTypes.Precedent}");
            // Column-wide cells over the whole Tableau section for each year. They are used only
            // by the Total row as the set of values to sum, and are resolved after every Tableau
            // cell above has been registered.
            ICell TableauCourant = Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Tableau}", LigneTypes.Courant);
            ICell TableauPrecedent = Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Tableau}", LigneTypes.Precedent);
            // Book-profit cells are captured once and shared by the profit label and both Total
            // formulas.
            ICell BeneficeComptableCourant = Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Tableau}", LigneTypes.Benefice_Comptable, LigneTypes.Courant);
            ICell BeneficeComptablePrecedent = Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Tableau}", LigneTypes.Benefice_Comptable, LigneTypes.Precedent);
            ICell BeneficeComptableLibelle = Etat.GetCell(NoteTypes.NC_Impots_Sur_Benefices, $"{BaliseTypes.Main}.{BaliseTypes.Tableau}", LigneTypes.Benefice_Comptable, LigneTypes.Libelle);

            // The label depends on two cells, so Register and Unregister are given explicitly to
            // re-evaluate it when either year's profit changes.
            provider.SetCell<string>($"{BaliseTypes.Main}.{BaliseTypes.Tableau}.{LigneTypes.Benefice_Comptable}.{LigneTypes.Libelle}",
                                     new Value<string>()
                                     {
                                         Method = new AppliedValueFormula<string>(() =>
                                                                                  {
                                                                                      // Rounded values are compared, so an amount that
                                                                                      // rounds to zero counts as both non-negative and
                                                                                      // non-positive. A zero in either year sets both
                                                                                      // flags.
                                                                                      bool HasPositive = BeneficeComptableCourant.GetValue<Montant>().Round() >= 0 || BeneficeComptablePrecedent.GetValue<Montant>().Round() >= 0;
                                                                                      bool HasNegative = BeneficeComptableCourant.GetValue<Montant>().Round() <= 0 || BeneficeComptablePrecedent.GetValue<Montant>().Round() <= 0;
                                                                                      // Both flags give "Bénéfice (perte)", only the
                                                                                      // negative flag gives "Perte", otherwise "Bénéfice".
                                                                                      // For example, 5,000 and -200 give "Bénéfice (perte)
                                                                                      // avant impôts", and -5 with -10 give "Perte avant
                                                                                      // impôts". The previous year is included even for a
                                                                                      // single fiscal year.
                                                                                      return $"{(HasPositive && HasNegative ? "Bénéfice (perte)" : HasNegative ? "Perte" : "Bénéfice")} avant impôts";

                                                                                  }),
                                         Register = (h) =>
                                                         {
                                                             // Subscribes the same handler to both years' profit
                                                             // cells; Unregister must remove it from the same two
                                                             // cells.
                                                             BeneficeComptablePrecedent.ValueChanged += h;
                                                             BeneficeComptableCourant.ValueChanged += h;
                                                         },
                                         Unregister = (h) =>
                                                     {
                                                         BeneficeComptablePrecedent.ValueChanged -= h;
                                                         BeneficeComptableCourant.ValueChanged -= h;
                                                     }
                                     });

            // The total row is always Visible, independent of whether the note is activated.
            provider.SetRow($"{BaliseTypes.Main}.{LigneTypes.Total}",
                                new Visibility(
                                    new AppliedVisibilityFormula((Row r) =>
                                                                 {
                                                                     return VisibleState.Visible;
                                                                 })
                                        ));
            // Current total of the reconciliation. Dependencies are declared explicitly on the
            // Tableau column cell and the current profit cell.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{LigneTypes.Total}.{LigneTypes.Courant}",
                                     new Value<Montant>()
                                     {
                                         Method = new AppliedValueFormula<Montant>(() =>
                                                                                  {
                                                                                      // Sums every value in the current Tableau column
                                                                                      // with the (m1, m2) => m1 + m2 combiner, subtracts
                                                                                      // the book profit, and rounds the result. If the
                                                                                      // column includes the Benefice_Comptable row, the
                                                                                      // subtraction leaves only the tax lines. For
                                                                                      // example, 100,000 profit, 26,500 tax, 530 interest
                                                                                      // and -2,420 excess sum to 124,610, and minus
                                                                                      // 100,000 gives 24,610.
                                                                                      return (TableauCourant.GetValue<Montant>((m1, m2) => m1 + m2) - BeneficeComptableCourant.GetValue<Montant>()).Round();
                                                                                  }),
                                         Register = (h) =>
                                                         {
                                                             // Recomputes when either the column cell or the
                                                             // profit cell raises ValueChanged. Unregister
                                                             // removes the handler from both.
                                                             TableauCourant.ValueChanged += h;
                                                             BeneficeComptableCourant.ValueChanged += h;
                                                         },
                                         Unregister = (h) =>
                                                     {
                                                         TableauCourant.ValueChanged -= h;
                                                         BeneficeComptableCourant.ValueChanged -= h;
                                                     }
                                     });
            // Previous-year total, computed like the current one from the previous Tableau column
            // and the previous profit.
            provider.SetCell<Montant>($"{BaliseTypes.Main}.{LigneTypes.Total}.{LigneTypes.Precedent}",
                                     new Value<Montant>()
                                     {
                                         Method = new AppliedValueFormula<Montant>(() =>
                                                                                  {
                                                                                      return (TableauPrecedent.GetValue<Montant>((m1, m2) => m1 + m2) - BeneficeComptablePrecedent.GetValue<Montant>()).Round();
                                                                                  }),
                                         Register = (h) =>
                                                         {
                                                             TableauPrecedent.ValueChanged += h;
                                                             BeneficeComptablePrecedent.ValueChanged += h;
                                                         },
                                         Unregister = (h) =>
                                                     {
                                                         TableauPrecedent.ValueChanged -= h;
                                                         BeneficeComptablePrecedent.ValueChanged -= h;
                                                     }
                                     });
        }
        #endregion
        #region Auxiliaries Methods
        /// <summary>
        /// Appends a formatted suffix to _Text. Equality is tested on unrounded amounts, while
        /// display uses Round() then _Format. So federal 1,000.40 and provincial 1,000.10 print the
        /// separate Fed/Prov form even though both show as 1,000.
        /// </summary>
        private string GetDescriptionLibelle(string _Text, Montant _FedCourant, Montant _ProvCourant, Montant _FedPrecedent, Montant _ProvPrecedent)
        {
            // With a single fiscal year, the previous-year arguments are ignored.
            if (Entreprise.Periodes.AnneeFiscaleUnique)
            {
                // Equal current amounts collapse to one figure, e.g. "Ristournes, 2,500 $".
                if (_FedCourant == _ProvCourant)
                {
                    return _Text + String.Format(_Format_Simple_Unique, _FedCourant.Round().ToString(_Format));
                }
                else
                {
                    return _Text + String.Format(_Format_Full_Unique, _FedCourant.Round().ToString(_Format), _ProvCourant.Round().ToString(_Format));
                }
            }
            else
            {
                // The collapsed form requires both years to match between jurisdictions. A
                // mismatch in either year switches to the full form, which shows all four amounts.
                if (_FedCourant == _ProvCourant && _FedPrecedent == _ProvPrecedent)
                {
                    return _Text + String.Format(_Format_Simple, _FedCourant.Round().ToString(_Format), _FedPrecedent.Round().ToString(_Format), Annees.AnneePrecedente().TrimEnd());
                }
                else
                {
                    // Produces, for example, "Text, Fed: 1,500 $, Prov: 1,200 $ (Fed: 900 $, Prov:
                    // 800 $ en ", then the trimmed previous-year text and ")".
                    return _Text + String.Format(_Format_Full, _FedCourant.Round().ToString(_Format), _ProvCourant.Round().ToString(_Format), _FedPrecedent.Round().ToString(_Format), _ProvPrecedent.Round().ToString(_Format), Annees.AnneePrecedente().TrimEnd());
                }
            }
        }
        /// <summary>
        /// For rows with one amount per year, so no jurisdiction comparison is made. With a single
        /// fiscal year, _Precedent is ignored.
        /// </summary>
        private string GetShortDescriptionLibelle(string _Text, Montant _Courant, Montant _Precedent)
        {
            if (Entreprise.Periodes.AnneeFiscaleUnique)
            {
                return _Text + String.Format(_Format_Simple_Unique, _Courant.Round().ToString(_Format));
            }
            else
            {
                // Two-year form: the current and previous rounded amounts, then the trimmed
                // previous-year text.
                return _Text + String.Format(_Format_Simple, _Courant.Round().ToString(_Format), _Precedent.Round().ToString(_Format), Annees.AnneePrecedente().TrimEnd());
            }
        }

        /// <summary>
        /// Compares tax depreciation for one jurisdiction with book depreciation, and returns only
        /// the side selected by _Fiscal, floored at zero.
        /// </summary>
        private Montant GetExcedentAmortissement(bool _Fiscal, bool _Federal)
        {
            // The empty default is replaced in both branches below.
            IEnumerable<Data.Chiffrier.Fiscal.Immobilisations.ImmoFiscale> immos = Enumerable.Empty<Data.Chiffrier.Fiscal.Immobilisations.ImmoFiscale>();
            if (_Federal)
            {
                immos = Fiscal.GetImmosFederales();
            }
            else
            {
                immos = Fiscal.GetImmosProvinciales();
            }
            // Tax depreciation is the sum of AmmDepense over the chosen jurisdiction's fixed
            // assets, starting from Montant.Zero, so an empty list yields zero.
            Montant AmmFiscaleTotal = immos.Aggregate(Montant.Zero, (a, b) => a + b.AmmDepense);
            // Book depreciation comes from Immos.Depense with a fixed list of account codes. It is
            // the same for both jurisdictions and both flags.
            Montant AmmComptableTotal = Immos.Depense("s165000,s170000,s175000,s185000,s188000");
            // Perte_Finale is read from the Federal column of Sommaire_Deduction whichever
            // jurisdiction was requested.
            Montant PerteFinale = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, BaliseTypes.Sommaire_Deduction, LigneTypes.Perte_Finale, ColonneTypes.Federal).GetValue<Montant>();
            // Adding the final loss to the tax total gives the figure compared with book
            // depreciation in both branches.
            Montant AmmFiscaleTotal_Normalized = AmmFiscaleTotal + PerteFinale;
            if (_Fiscal)
            {
                // Tax excess is the normalized tax total minus the book total, floored at zero.
                // For example, 12,000 AmmDepense plus 1,000 Perte_Finale against 9,000 of book
                // depreciation gives 4,000, while the book-side call on the same data gives 0.
                // This local Fiscal hides the static Fiscal property only inside this block.
                Montant Fiscal = AmmFiscaleTotal_Normalized - AmmComptableTotal;
                return Fiscal >= Montant.Zero ? Fiscal : Montant.Zero;
            }
            else
            {
                // Book excess is the reverse difference with the same floor: 7,000 of book
                // depreciation against a normalized tax total of 5,000 gives 2,000.
                Montant Comptable = AmmComptableTotal - AmmFiscaleTotal_Normalized;
                return Comptable >= Montant.Zero ? Comptable : Montant.Zero;
            }
        }
        #endregion
    }
}
