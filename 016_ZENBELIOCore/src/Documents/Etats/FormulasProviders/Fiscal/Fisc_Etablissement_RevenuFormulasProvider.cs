/*
 * Builds the FormulasProvider for the Fisc_Etablissement_Revenu statement, which splits a
 * business's tax income among its partners in a federal and a provincial table. The constructor
 * creates the provider and runs Initialize. Initialize enables the statement for four legal-entity
 * kinds, sets up each table through Initialize(bool), then adds row-visibility rules. In each
 * table, the per-partner Associe cells are computed by the static Calcul methods from other cells
 * of this statement and from other statements, the Total cells aggregate them, and the labels
 * change wording with the sign of a total. Every lookup goes through the static properties, so
 * those must be assigned before an instance is built.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal
{
    public class Fisc_Etablissement_RevenuFormulasProvider
    {
        /// <summary>
        /// These properties are static, so every instance shares them. Initialize reads Etat and
        /// Proprietaires while the constructor runs, and the formula delegates read Etat,
        /// Entreprise, Proprietaires and Annees each time they evaluate, so these must be set first
        /// and stay set.
        /// </summary>
        public static ZENBELIO.Core.Documents.Etats.Formulas.AnneesFormulas Annees { get; set; }
        public static ZENBELIO.Core.Documents.Etats.Formulas.FiscalFormulas Fiscal { get; set; }
        public static ZENBELIO.Core.Documents.Etats.Formulas.ProprietairesFormulas Proprietaires { get; set; }
        public static ZENBELIO.Core.Documents.Etats.Formulas.EtatFormulas Etat { get; set; }
        public static ZENBELIO.Core.Documents.Etats.Formulas.EntrepriseFormulas Entreprise { get; set; }
        /// <summary>
        /// Inside this class, the simple name Visibility in an expression such as
        /// Visibility.Visible(...) binds to this property, while new Visibility(...) names the
        /// Visibility type.
        /// </summary>
        public static ZENBELIO.Core.Documents.Etats.Formulas.VisibilityFormulas Visibility { get; set; }

        /// <summary>
        /// Created once per instance and filled entirely by Initialize; callers get it through the
        /// FormulasProvider property.
        /// </summary>
        readonly FormulasProvider provider;

        public Fisc_Etablissement_RevenuFormulasProvider()
        {
            provider = new FormulasProvider();
            // Initialize runs during construction, so the static formula sources above must
            // already be assigned when an instance is created.
            Initialize();
        }

        public FormulasProvider FormulasProvider
        {
            get { return provider; }
        }

        void Initialize()
        {
            provider.SetFixedRow("main.Header");
            provider.SetFixedRow("main.Dollars");

            // The statement is activated only when the company's legal entity is a limited
            // partnership, a general partnership, an OSBL or a trust. Any other entity kind makes
            // the predicate false.
            provider.SetEtat(new Activated
            {
                Method = delegate
                {
                    return Entreprise.EntiteJuridique == EntiteJuridique.Societe_Commandite ||
                           Entreprise.EntiteJuridique == EntiteJuridique.Societe_Nom_Collectif ||
                           Entreprise.EntiteJuridique == EntiteJuridique.OSBL ||
                           Entreprise.EntiteJuridique == EntiteJuridique.Fiducie;
                }
            });
            // Both calls register cells into the same provider, under the prefixes main.Federal
            // and main.Provincial, so the two tables have identical formulas and differ only in
            // which external columns they read.
            Initialize(true);
            Initialize(false);

            // Runs after both sections are set up. The before-adjustment row of each table gets
            // its visibility from the four rows above it in the same table. The FedAgriUpperLine
            // and ProvAgriUpperLine rules below use the same four rows and differ only in the
            // numeric argument.
            provider.SetRow("main.Federal.Perte Nette Avant Ajustement", new Visibility(Visibility.Visible(VisibleState.Visible, 2, new[] {
                Etat.GetRow(EtatTypes.Fisc_Etablissement_Revenu, "main.Federal", "Part Perte Nette"),
                Etat.GetRow(EtatTypes.Fisc_Etablissement_Revenu, "main.Federal", "Partage"),
                Etat.GetRow(EtatTypes.Fisc_Etablissement_Revenu, "main.Federal", "Perte Agricole Deductible"),
                Etat.GetRow(EtatTypes.Fisc_Etablissement_Revenu, "main.Federal", "Perte Agricole Reportable") })));
            provider.SetRow("main.Federal.FedAgriUpperLine", new Visibility(Visibility.Visible(VisibleState.Visible, 1, new[] {
                Etat.GetRow(EtatTypes.Fisc_Etablissement_Revenu, "main.Federal", "Part Perte Nette"),
                Etat.GetRow(EtatTypes.Fisc_Etablissement_Revenu, "main.Federal", "Partage"),
                Etat.GetRow(EtatTypes.Fisc_Etablissement_Revenu, "main.Federal", "Perte Agricole Deductible"),
                Etat.GetRow(EtatTypes.Fisc_Etablissement_Revenu, "main.Federal", "Perte Agricole Reportable") })));
            provider.SetRow("main.Provincial.Perte Nette Avant Ajustement", new Visibility(Visibility.Visible(VisibleState.Visible, 2, new[] {
                Etat.GetRow(EtatTypes.Fisc_Etablissement_Revenu, "main.Provincial", "Part Perte Nette"),
                Etat.GetRow(EtatTypes.Fisc_Etablissement_Revenu, "main.Provincial", "Partage"),
                Etat.GetRow(EtatTypes.Fisc_Etablissement_Revenu, "main.Provincial", "Perte Agricole Deductible"),
                Etat.GetRow(EtatTypes.Fisc_Etablissement_Revenu, "main.Provincial", "Perte Agricole Reportable") })));
            provider.SetRow("main.Provincial.ProvAgriUpperLine", new Visibility(Visibility.Visible(VisibleState.Visible, 1, new[] {
                    Etat.GetRow(EtatTypes.Fisc_Etablissement_Revenu, "main.Provincial", "Part Perte Nette"),
                    Etat.GetRow(EtatTypes.Fisc_Etablissement_Revenu, "main.Provincial", "Partage"),
                    Etat.GetRow(EtatTypes.Fisc_Etablissement_Revenu, "main.Provincial", "Perte Agricole Deductible"),
                    Etat.GetRow(EtatTypes.Fisc_Etablissement_Revenu, "main.Provincial", "Perte Agricole Reportable") })));
            
        }
        /// <summary>
        /// Sets up one table. federal picks the row prefix (mainTable) and the column name
        /// (sectionName) used to read the matching column of other statements.
        /// </summary>
        void Initialize(bool federal)
        {
            string sectionName = "Federal",
                mainTable = "main.Federal";
            if (!federal)
            {
                sectionName = "Provincial";
                mainTable = "main.Provincial";
            }

            // Lists one column per partner. The method group binds the Proprietaires instance that
            // is current when this line runs, while Register and Unregister read the property each
            // time they are called, so a later change of Proprietaires affects only the
            // subscriptions.
            provider.SetColumn(mainTable + ".associesCol", new Items<Associe> {
                Method = Proprietaires.GetAssocies,
                Register = delegate(System.EventHandler h){ 
                Proprietaires.ProprietairesChanged += h;
                },
                Unregister = delegate(System.EventHandler h){ 
                Proprietaires.ProprietairesChanged -= h;
                }});
            // Handles to the per-partner Associe cells, with no partner given. The Total formulas
            // below combine these through Montant.Aggregate, and they also serve as change sources
            // for dependent cells.
            ICell revenuNet = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Part Perte Nette", "Associe");
            ICell partagePreferentiel = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Partage", "Associe");
            ICell perteAgricoleDeductible = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Perte Agricole Deductible", "Associe");
            ICell perteAgricoleReportable = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Perte Agricole Reportable", "Associe");

            ICell revenuAdditionnelCourant = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Revenu Additionnel Courant", "Associe");
            ICell revenuAdditionnelPrecedent = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Revenu Additionnel Precedent", "Associe");
            ICell revenuFiscal = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Perte Nette", "Associe");


            // Handles to this table's Total column, used by the sign-dependent labels and by the
            // before-adjustment total.
            ICell totalRevenuNet = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Part Perte Nette", "Total");
            ICell totalPartagePreferentiel = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Partage", "Total");
            ICell totalPerteAgricoleDeductible = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Perte Agricole Deductible", "Total");
            ICell totalRevenuNetAvantAjustement = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Perte Nette Avant Ajustement", "Total");
            ICell totalRevenuFiscal = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Perte Nette", "Total");
            
            // Cells from other statements: recaptured depreciation from the disposition statement,
            // partner withdrawals from the partner-capital statement, and the gain on sale and net
            // result from the revenue summary. sectionName picks their federal or provincial
            // column.
            ICell totalRecuperationAmortissement = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Recuperation Amortissement", "Total", sectionName);
            // Unlike the other external cells, this one always reads the Courant column, so both
            // tables use the same deductions.
            ICell totalDeductions = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Deductions", "Prelevement des associes", "Courant");
            ICell gainVenteImmo = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Gain Vente Immobilisation", sectionName);
            ICell totalRevenuNetDuSommaire = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main", "Perte nette", sectionName);

            // Ligne des revenus nets
            provider.SetCell(mainTable + ".Part Perte Nette.Libelle", 
                new Value<string>
                {
                    Method = () =>
                        totalRevenuNet.GetValue<Montant>() < Montant.Zero ?
                            "Part de la perte nette" :
                            "Part du revenu net",
                    Register = delegate(System.EventHandler h) { totalRevenuNet.ValueChanged += h; },
                    Unregister = delegate(System.EventHandler h) { totalRevenuNet.ValueChanged -= h; }
                });
            // The per-partner share comes from CalculRevenuNetAssocie, which uses the summary's
            // net result and the total withdrawals. No Register is set here.
            provider.SetCell(mainTable + ".Part Perte Nette.Associe",
                new ValueApplicator<Montant, Associe>
                {
                    Method = delegate(Associe a)
                    {
                        return new AppliedValueFormula<Montant>(() => CalculRevenuNetAssocie(mainTable, a, totalRevenuNetDuSommaire, totalDeductions));
                    }
                });
            // Combines every partner's share into one amount and recomputes when the per-partner
            // cell raises ValueChanged.
            provider.SetCell(mainTable + ".Part Perte Nette.Total", new Value<Montant>
            {
                Method = () => revenuNet.GetValue<Montant>(Montant.Aggregate),
                Register = delegate(System.EventHandler h) { revenuNet.ValueChanged += h; },
                Unregister = delegate(System.EventHandler h) { revenuNet.ValueChanged -= h; }
            });

            // No formula is attached, so the per-partner preferential sharing amount is a plain
            // Montant cell, and its Total aggregates whatever it holds.
            provider.SetCell<Montant>(mainTable + ".Partage.Associe");
            provider.SetCell(mainTable + ".Partage.Total", new Value<Montant>
            {
                Method = () => partagePreferentiel.GetValue<Montant>(Montant.Aggregate),
                Register = delegate(System.EventHandler h) { partagePreferentiel.ValueChanged += h; },
                Unregister = delegate(System.EventHandler h) { partagePreferentiel.ValueChanged -= h; }
            });

            // Recomputes when the net-share cell changes, although
            // CalculPerteAgricoleDeductibleAssocie reads none of its inputs.
            provider.SetCell(mainTable + ".Perte Agricole Deductible.Associe",
                new ValueApplicator<Montant, Associe>
                {
                    Method = delegate(Associe a)
                    {
                        return new AppliedValueFormula<Montant>(() => CalculPerteAgricoleDeductibleAssocie(mainTable, a));
                    },
                    Register = delegate(System.EventHandler h) { revenuNet.ValueChanged += h; },
                    Unregister = delegate(System.EventHandler h) { revenuNet.ValueChanged -= h; }
                });
            provider.SetCell(mainTable + ".Perte Agricole Deductible.Total", new Value<Montant>
            {
                Method = () => perteAgricoleDeductible.GetValue<Montant>(Montant.Aggregate),
                Register = delegate(System.EventHandler h) { perteAgricoleDeductible.ValueChanged += h; },
                Unregister = delegate(System.EventHandler h) { perteAgricoleDeductible.ValueChanged -= h; }
            });

            provider.SetCell(mainTable + ".Perte Agricole Reportable.Associe",
                new ValueApplicator<Montant, Associe>
                {
                    Method = delegate(Associe a)
                    {
                        // CalculPerteAgricoleReportableAssocie returns zero, so the summary cell
                        // passed in has no effect on the result.
                        return new AppliedValueFormula<Montant>(() => CalculPerteAgricoleReportableAssocie(mainTable, a, totalRevenuNetDuSommaire));
                    }
                });

            // This Total is built from the constructor form with only a method, unlike the Totals
            // above that set Register and Unregister.
            provider.SetCell(mainTable + ".Perte Agricole Reportable.Total",
                new Value<Montant>(() => perteAgricoleReportable.GetValue<Montant>(Montant.Aggregate)));

            // Uses >= zero, so a zero total reads as revenue. The net-share label above tests <
            // zero, so it also shows its revenue wording at zero.
            provider.SetCell(mainTable + ".Perte Nette Avant Ajustement.Libelle",
                new Value<string>
                {
                    Method = () =>
                            totalRevenuNetAvantAjustement.GetValue<Montant>() >= Montant.Zero ?
                            "Revenu net avant ajustement" : 
                            "Perte nette avant ajustement"
                });

            provider.SetCell(mainTable + ".Perte Nette Avant Ajustement.Associe", 
                new ValueApplicator<Montant, Associe>
                {
                    Method = delegate(Associe a)
                    {
                        return new AppliedValueFormula<Montant>(() => CalculRevenuNetAvantAjustementAssocie(mainTable, a));
                    }
                });
            // Computed from the three totals rather than by aggregating the per-partner column. A
            // non-zero deductible farm-loss total replaces the sum of net share and sharing. It
            // subscribes to all three totals so that a change in any one of them recalculates it.
            provider.SetCell(mainTable + ".Perte Nette Avant Ajustement.Total",
                new Value<Montant>
                {
                    Method = () => CalculRevenuNetAvantAjustementTotal(totalPerteAgricoleDeductible,
                        totalRevenuNet, totalPartagePreferentiel),
                    Register = delegate(System.EventHandler h)
                    {
                        totalPerteAgricoleDeductible.ValueChanged += h;
                        totalRevenuNet.ValueChanged += h;
                        totalPartagePreferentiel.ValueChanged += h;
                    },
                    Unregister = delegate(System.EventHandler h)
                    {
                        totalPerteAgricoleDeductible.ValueChanged -= h;
                        totalRevenuNet.ValueChanged -= h;
                        totalPartagePreferentiel.ValueChanged -= h;
                    }
                });

            // The label carries the current year from Annees. The matching label for the
            // previous-year row below uses AnneePrecedente.
            provider.SetCell(mainTable + ".Revenu Additionnel Courant.Libelle", new Value<string>(()=>
                string.Format("Revenu additionnel {0}", Annees.AnneeCourante())));
            // Per-partner additional current income, which depends on the partner's net share and
            // sharing. Those two cells are registered as change sources. The gain and recapture
            // cells are read but not registered.
            provider.SetCell(mainTable + ".Revenu Additionnel Courant.Associe",
                new ValueApplicator<Montant, Associe>
                {
                    Method = delegate(Associe a)
                    {
                        return new AppliedValueFormula<Montant>(()=> CalculRevenuAdditionnelCourantAssocie(mainTable, a, gainVenteImmo, totalRecuperationAmortissement));
                    },
                    Register = delegate(System.EventHandler h)
                    {
                        revenuNet.ValueChanged += h;
                        partagePreferentiel.ValueChanged += h;
                    },
                    Unregister = delegate(System.EventHandler h)
                    {
                        revenuNet.ValueChanged -= h;
                        partagePreferentiel.ValueChanged -= h;
                    }
                });
            // Aggregates the per-partner additional current income. No change subscription is set.
            provider.SetCell(mainTable + ".Revenu Additionnel Courant.Total", new Value<Montant>(()=> revenuAdditionnelCourant.GetValue<Montant>(Montant.Aggregate)));

            provider.SetCell(mainTable + ".Revenu Additionnel Precedent.Libelle", new Value<string>(()=>
                string.Format("Revenu additionnel {0}", Annees.AnneePrecedente())));
            // No formula is attached, so the previous-year additional income is a plain Montant
            // cell per partner.
            provider.SetCell<Montant>(mainTable + ".Revenu Additionnel Precedent.Associe");
            provider.SetCell(mainTable + ".Revenu Additionnel Precedent.Total", new Value<Montant>(()=> revenuAdditionnelPrecedent.GetValue<Montant>(Montant.Aggregate)));

            // The title switches between net fiscal income and net fiscal loss on the sign of the
            // fiscal total, with zero counted as income.
            provider.SetCell(mainTable + ".Perte Nette.Libelle", new Value<string>
                {
                    Method = () =>
                        totalRevenuFiscal.GetValue<Montant>() >= Montant.Zero ?
                            "REVENU NET FISCAL" :
                            "PERTE NETTE FISCALE",
                    Register = delegate(System.EventHandler h) { totalRevenuFiscal.ValueChanged += h; },
                    Unregister = delegate(System.EventHandler h) { totalRevenuFiscal.ValueChanged -= h; }
                });
            // Per-partner fiscal result, built from the three cells registered below. Each of them
            // can trigger a recalculation.
            provider.SetCell(mainTable + ".Perte Nette.Associe",
                new ValueApplicator<Montant, Associe>
                {
                    Method = delegate(Associe a)
                    {
                        return new AppliedValueFormula<Montant>(() => CalculRevenuFiscalAssocie(mainTable, a));
                    },
                    Register = delegate(System.EventHandler h)
                    {
                        revenuAdditionnelCourant.ValueChanged += h;
                        revenuAdditionnelPrecedent.ValueChanged += h;
                        totalRevenuNetAvantAjustement.ValueChanged += h;
                    },
                    Unregister = delegate(System.EventHandler h)
                    {
                        revenuAdditionnelCourant.ValueChanged -= h;
                        revenuAdditionnelPrecedent.ValueChanged -= h;
                        totalRevenuNetAvantAjustement.ValueChanged -= h;
                    }
                });
            provider.SetCell(mainTable + ".Perte Nette.Total",
                new Value<Montant> {
                    Method = () => revenuFiscal.GetValue<Montant>(Montant.Aggregate),
                    Register = delegate(System.EventHandler h){ revenuFiscal.ValueChanged += h; },
                    Unregister = delegate(System.EventHandler h) { revenuFiscal.ValueChanged -= h; }});
            
            // The per-partner column header shows the partner's PrenomNom.
            provider.SetCell(mainTable + ".Header.Associe", new Value<string, Associe>((Associe a) => a.PrenomNom));

            // The five detail rows of this table take their visibility from this table's Perte
            // Nette row.
            IRow row = Etat.GetRow(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Perte Nette");
            provider.SetRow(new[]
                                {
                                    mainTable + ".Part Perte Nette",
                                    mainTable + ".Ajouter",
                                    mainTable + ".Revenu Additionnel Courant",
                                    mainTable + ".Deduire",
                                    mainTable + ".Revenu Additionnel Precedent"
                                }, new Visibility(Visibility.Visible(VisibleState.Visible, row)));
        }

        /// <summary>
        /// Returns the Perte Nette per-partner column of the given table, combined through
        /// Montant.Aggregate.
        /// </summary>
        private Montant ComputePartnerNetIncome(string mainTable)
        {
            return Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Perte Nette", "Associe").GetValue<Montant>(Montant.Aggregate);
        }

        /// <summary>
        /// Example of the fiscal result: before adjustment 1000, additional current 200, additional
        /// previous 50 gives 1000 + 200 − 50 = 1150. Each part is read from the partner's own cell
        /// in the given table.
        /// </summary>
        static Montant CalculRevenuFiscalAssocie(string mainTable, Associe a)
        {
            var revenusAvantAjustement = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Perte Nette Avant Ajustement", "Associe", a);
            var revenuAdditionnelCourant = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Revenu Additionnel Courant", "Associe", a);
            var revenuAdditionnelPrecedent = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Revenu Additionnel Precedent", "Associe", a);
            return revenusAvantAjustement.GetValue<Montant>() +
                revenuAdditionnelCourant.GetValue<Montant>() -
                revenuAdditionnelPrecedent.GetValue<Montant>();
        }

        /// <summary>
        /// Starts from the net share minus the preferential sharing. When that is positive, it
        /// removes the partner's percentage of gain plus recapture, then keeps the (1 − ratio)
        /// part, where the ratio is RatioJoursPeriodeAnneeFin of the current period.
        /// </summary>
        static Montant CalculRevenuAdditionnelCourantAssocie(string mainTable, Associe a, ICell gainVenteImmo, ICell recuperationAmortissement)
        {
            var revenueNet = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Part Perte Nette", "Associe", a);
            var revenuPreferentiel = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Partage", "Associe", a);

            Montant revenuNetValeur = revenueNet.GetValue<Montant>();
            Montant revenuPreferentielValeur = revenuPreferentiel.GetValue<Montant>();
            Montant gainVenteImmoValeur = gainVenteImmo.GetValue<Montant>();
            Montant recuperationAmortissementValeur = recuperationAmortissement.GetValue<Montant>();
            double pourcentageAssocie = a.PourcentageParts;
            double pourcentageJC = Entreprise.Periodes.Courant.RatioJoursPeriodeAnneeFin;
            // Example: net share 10000 − sharing 2000 = 8000. With gain 1000, recapture 1000 and
            // 50 % parts, this gives 8000 − 1000 = 7000, and with a ratio of 0.75 it gives 7000 ×
            // 0.25 = 1750.
            var sansRevenuAutrePeriode = revenuNetValeur - revenuPreferentielValeur;
            var ajoutRevenuAnterieur = 
                sansRevenuAutrePeriode > Montant.Zero ?
                    (sansRevenuAutrePeriode - (gainVenteImmoValeur + recuperationAmortissementValeur) * pourcentageAssocie) * (1 - pourcentageJC) :
                    Montant.Zero;
            // Clamps the result at zero. Example: 500 − 2000 × 0.5 = −500, times 0.25 = −125,
            // which returns zero.
            return ajoutRevenuAnterieur >= Montant.Zero ? ajoutRevenuAnterieur : Montant.Zero;
        }
        /// <summary>
        /// A non-zero deductible amount wins outright. Otherwise the result is net plus sharing.
        /// Example: deductible 0, net 5000, sharing 300 gives 5300; deductible −2000 gives −2000.
        /// </summary>
        static Montant CalculRevenuNetAvantAjustementTotal(ICell deductible, ICell perteNette, ICell partage)
        {
            var perteAgricoleDeductible = deductible.GetValue<Montant>();
            return
                perteAgricoleDeductible != Montant.Zero ? perteAgricoleDeductible :
                perteNette.GetValue<Montant>() + partage.GetValue<Montant>();
        }

        /// <summary>
        /// Per-partner version of the same rule, reading the partner's own cells. When the
        /// deductible cell holds the zero produced by CalculPerteAgricoleDeductibleAssocie, the
        /// result is net share plus sharing.
        /// </summary>
        static Montant CalculRevenuNetAvantAjustementAssocie(string mainTable, Associe a)
        {
            var revenuNet = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Part Perte Nette", "Associe", a);
            var revenuPreferentiel = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Partage", "Associe", a);
            var perteAgricoleDeductible = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Perte Agricole Deductible", "Associe", a).GetValue<Montant>();
            return perteAgricoleDeductible != Montant.Zero ? perteAgricoleDeductible :
                revenuNet.GetValue<Montant>() + revenuPreferentiel.GetValue<Montant>();
        }
        /// <summary>
        /// Returns Montant.Zero for any partner; the parameters are not read.
        /// </summary>
        static Montant CalculPerteAgricoleReportableAssocie(string mainTable, Associe a, ICell revenus)
        {
            return Montant.Zero;
        }
        /// <summary>
        /// Returns Montant.Zero for any partner, which makes the before-adjustment formulas fall
        /// through to their sum branch.
        /// </summary>
        static Montant CalculPerteAgricoleDeductibleAssocie(string mainTable, Associe a)
        {
            return Montant.Zero;
        }
        
        /// <summary>
        /// The partner's share is (income − total withdrawals) × the partner's percentage + the
        /// partner's own withdrawals. Example: income 32000, total withdrawals 2000, 25 % parts and
        /// own withdrawals 500 give 30000 × 0.25 + 500 = 8000.
        /// </summary>
        static Montant ComputePartnerIncomeHelper(Associe p, double revenus, ICell deductions)
        {
            
            var prelevements = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Deductions", "Prelevement des associes", "Associe", p);
            double attribuableEntreprise = revenus;
            Montant totalDes = deductions.GetValue<Montant>(Montant.Aggregate);
            // Pourcentage is cast to double for the multiplication. The total withdrawals are
            // aggregated from the deductions cell passed in, while the partner's own withdrawals
            // come from the partner's cell in the same table of the partner-capital statement.
            Pourcentage pourc = p.PourcentageParts;
            Montant tdemp = prelevements.GetValue<Montant>(Montant.Aggregate);
            
            return (attribuableEntreprise - totalDes)*(double)pourc + tdemp;
        }
        
        /// <summary>
        /// Splits the summary's net result among partners by ComputePartnerIncomeHelper, rounding
        /// each share to the dollar and giving the rounding differences to the first partner.
        /// </summary>
        static Montant CalculRevenuNetAssocie(string mainTable, Associe a, ICell totalIncome, ICell totalDeduction)
        {
            // For a rental business (NatureActivites.Location), every partner's share is zero.
            if(Entreprise.NatureActivites == NatureActivites.Location)
            {
                return Montant.Zero ;
            	
            }
            

            // This is the Part Perte Nette per-partner cell itself. Its IsManual flag decides
            // whether the income's fractional dollar is added back.
            var totalIncomeCell = Etat.GetCell(EtatTypes.Fisc_Etablissement_Revenu, mainTable, "Part Perte Nette", "Associe");

            // income is read from the summary cell given as totalIncome, and AccountantRound is
            // called on this local copy before its Value is used.
            var income = totalIncome.GetValue<Montant>();
            income.AccountantRound();
            // Math.Round uses banker's rounding by default, so 1234.5 gives 0 while 1235.5 gives
            // 1. For negatives, −1234.4 gives −1234 − (−1235) = 1 and −1234.6 gives 0. A manual
            // cell always gets 0.
            double roundFactor = totalIncomeCell.IsManual ? 
                0 : Math.Round(income.Value) - Math.Floor(income.Value);

            // Only the first partner in GetAssocies order gets the rounding remainder added back;
            // every other partner gets the helper result rounded to the dollar. Reordering the
            // partner list moves the remainder to someone else.
            bool isFirstPartner = Proprietaires.GetAssocies().FirstOrDefault() == a;
            // The helper gets the floored income, so the fraction dropped there is restored once
            // through roundFactor on the first partner. Example: 1234.60 is split as 1234 and the
            // first partner gets its share + 1.
            var result = ComputePartnerIncomeHelper(a, Math.Floor(income.Value), totalDeduction);
            // Every partner but the first gets the helper result rounded to the dollar, with no
            // added remainder.
            if(!isFirstPartner)
            {
                return Math.Round(result.Value);
            }
            // The first partner's share also takes the cents that rounding the other shares left
            // out, so the shares add up to the rounded income: 33.33 / 66.67 % of 32000 give 10666 and 21334.
            double othersCents = Proprietaires.GetAssocies().Skip(1).Sum(o =>
            {
                // Recomputes the helper for each other partner, so evaluating the first partner's
                // cell costs one helper call per partner.
                var share = ComputePartnerIncomeHelper(o, Math.Floor(income.Value), totalDeduction).Value;
                return share - Math.Round(share);
            });
            // The first partner's share plus the other partners' rounding differences is rounded
            // once, and the fractional-dollar adjustment from roundFactor is added on top.
            return Math.Round(result.Value + othersCents) + roundFactor;
        }
    }
}
