/*
 * Builds the formulas for the federal and provincial income summary statement. It starts from a
 * net result taken from the income or rental statement, adds a block of additions, subtracts a
 * block of deductions, and combines them into a net income or loss line plus a sharing section.
 * Every formula is registered once, during construction, as a lambda on one FormulasProvider; the
 * lambdas read ledger accounts through the static Chiffrier, Fiscal, Placements, Immos and Dettes
 * helpers, and read other statements' cells through Etat, only when the provider evaluates them.
 * An amount that can take either sign is split so its positive part lands in one block and its
 * negated negative part in the other. The static helpers must be assigned before an instance is
 * created.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal
{
    /// <summary>
    /// Holds no per-instance state besides its provider; all computation lives in lambdas that
    /// close over cell handles fetched while Initialize runs, so every value is recomputed from its
    /// sources each time the provider evaluates a cell.
    /// </summary>
    public class Fisc_Sommaire_RevenusFormulasProvider
    {
        /// <summary>
        /// Account references passed unchanged to the Chiffrier, Immos and Dettes lookups. Several
        /// are shared by an addition row and its matching deduction row, read from the comparative
        /// period on one side and the current period on the other (StocksDestinesVente,
        /// TroupeauReproducteur, DebiteursDebut, CrediteursFin).
        /// </summary>
        private const string ProvisionImpots = "794250, 794600";
        private const string ImpotsFuturs = "794500";
        private const string StocksDestinesVente = "s140000/144000/143600";
        private const string PlacementsParts = "s155000";
        private const string TroupeauReproducteur = "150200";
        private const string DebiteursDebut = "120100-124600, 128300";
        private const string FraisDebut = "s145000/145010";
        private const string CrediteursFin = "215100-219000, 230100-230300";
        private const string DotationImmoCorporelles = "563200, 627000, 706000, 750000, 756000";
        private const string AmmortissementImmoLocatives = "829250";
        private const string DotationActifsIncorporels = "568200, 627200, 706200, 751000";
        private const string DotationBiensLoues = "561100, 749100";
        private const string DotationMaterielLocation = "560200, 748200";
        private const string CessionImmoCorporelles = "581800, 777000";
        private const string CessionImmoCorporellesLocation = "829750";
        private const string PerteElementExtraordinaire = "s796000";
        private const string InteretPenalite = "576400, 767000";
        private const string Dividendes = "575200, 761000";
        private const string AssuranceVie = "548600, 724000";
        private const string FraisRepresentation = "543400,715100,755350";
        private const string FraisRepresentation50 = "543200,715000,755300";
        private const string FraisRepresentationNonDeductibles = "715200,755375";
        private const string AutreProduits1 = "580200, 770500";
        private const string AutreProduits2 = "580400, 771000";
        private const string AutreProduits3 = "580600, 772000";
        private const string AutreProduits4 = "580800, 773000";
        private const string BiensLoues = "s170000";
        private const string ContributionFadq = "158400";
        private const string ContributionEntreprise = "158300";
        private const string ContributionAgri = "158950";
        private const string ContributionCsrn = "158700";
        private const string FraisPayes = "145100-146100";
        private const string InteretBillet = "337500";
        private const string SubventionStabilisationAgricole = "457800";
        private const string CsrnFond2 = "458000";
        private const string Drainage = "175200";
        private const string FraisDeveloppement = "188300";
        private const string FraisLocAcq = "s249000";
        /// <summary>
        /// Multipliers applied to the meal and entertainment balances in the Frais Repas
        /// Representation rows; each product is rounded on its own before the sums are added.
        /// </summary>
        private const double TauxRepresentation100 = 0d;
        private const double TauxRepresentation50 = 0.5;

        /// <summary>
        /// Static, so every instance shares the same helpers. Initialize dereferences Etat during
        /// construction, while the lambdas read Entreprise, Chiffrier and the others at evaluation
        /// time, so reassigning one of them later changes what already registered formulas compute.
        /// </summary>
        public static Core.Documents.Etats.Formulas.EtatFormulas Etat { get; set; }
        public static Core.Documents.Etats.Formulas.EntrepriseFormulas Entreprise { get; set; }
        public static Core.Documents.Etats.Formulas.ChiffrierFormulas Chiffrier { get; set; }
        public static Core.Documents.Etats.Formulas.FiscalFormulas Fiscal { get; set; }
        public static Core.Documents.Etats.Formulas.PlacementsFormulas Placements { get; set; }
        public static Core.Documents.Etats.Formulas.ImmoFormulas Immos { get; set; }
        public static Core.Documents.Etats.Formulas.DettesFormulas Dettes { get; set; }
        public static ZENBELIO.Core.Documents.Etats.Formulas.AnneesFormulas Annees { get; set; }
        public static Core.Documents.Etats.Formulas.ProprietairesFormulas Proprietaires { get; set; }
        public static Core.Documents.Etats.Formulas.VisibilityFormulas Visibility { get; set; }

        /// <summary>
        /// Created in the constructor and filled by Initialize before anything can read it; callers
        /// reach it through the FormulasProvider property.
        /// </summary>
        private readonly FormulasProvider _provider;

        /// <summary>
        /// Registration happens eagerly here, so Etat and the other static helpers must already be
        /// set; a null Etat makes the first GetCell call in Initialize throw and the object is
        /// never built.
        /// </summary>
        public Fisc_Sommaire_RevenusFormulasProvider()
        {
            _provider= new FormulasProvider();
            Initialize();
        }

        /// <summary>
        /// Returns the same provider instance every time, holding every row, cell and visibility
        /// rule that Initialize registered.
        /// </summary>
        public FormulasProvider FormulasProvider
        {
            get { return _provider; }
        }

        /// <summary>
        /// Registers each row, cell and visibility rule by its dotted path. Nothing is computed
        /// here beyond fetching cell handles; the amounts and labels come from the lambdas when the
        /// provider evaluates them, so the order of registration does not decide the order of
        /// evaluation.
        /// </summary>
        private void Initialize()
        {
            // The header and dollar-sign rows are pinned as fixed rows of the main section.
            _provider.SetFixedRow("main.Header");
            _provider.SetFixedRow("main.Dollars");

            // Handles to this statement's own net result cells, whose formulas are only set near
            // the end of this method; fetching them by address first works because they are read
            // inside the lambdas, not here.
            ICell perteFed = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main", "Perte nette", "Federal");
            ICell perteProv = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main", "Perte nette", "Provincial");

            // The statement counts as activated when either jurisdiction's net result is non-zero,
            // e.g. federal 0 and provincial -150 gives true. Register and Unregister attach and
            // detach the provider's handler on both cells' ValueChanged events, so the test reruns
            // whenever either value changes. The second argument is passed as null.
            _provider.SetEtat(new Activated
            {
                Method = () => perteFed.GetValue<Montant>() != Montant.Zero || perteProv.GetValue<Montant>() != Montant.Zero,
                Register = h =>
                {
                    perteFed.ValueChanged += h;
                    perteProv.ValueChanged += h;
                },
                Unregister = h =>
                {
                    perteFed.ValueChanged -= h;
                    perteProv.ValueChanged -= h;
                }
            }, null);

            // partie sur le Benefice Net

            ICell resultat = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Courant");
            // Both rental handles address the same cell of the rental results statement; one feeds
            // the amounts, the other the label.
            ICell resultatLocatif = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Benefice net de location", "Courant");
            ICell beneficeNetLocationCourant = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Benefice net de location", "Courant");

            // The label follows the sign of the same figure the amounts use: rental profit for a
            // rental business, income statement profit otherwise. A zero result reads BÉNÉFICE
            // NET, and only the non-rental wording gets the suffix about the financial statements.
            _provider.SetCell("main.Benefice Net.Libelle", new Value<String>
            {
                Method = () => Entreprise.NatureActivites == NatureActivites.Location ?
                   
                 string.Format("{0}",
                    beneficeNetLocationCourant.GetValue<Montant>() >= Montant.Zero ? "BÉNÉFICE NET" : "PERTE NETTE") : 
                    
                 string.Format("{0}{1}", resultat.GetValue<Montant>() >= Montant.Zero ?
                    "BÉNÉFICE NET" : "PERTE NETTE", " SELON LES ÉTATS FINANCIERS")
            });

            // Starting point of the whole summary: a rental business starts from rental net
            // profit, every other business from income statement net profit.
            _provider.SetCell("main.Benefice Net.Federal", new Value<Montant>
            {
                Method = () => Entreprise.NatureActivites != NatureActivites.Location ? resultat.GetValue<Montant>() : resultatLocatif.GetValue<Montant>()
            });
            // Same figure as the federal column; the two columns only start to differ in rows that
            // read jurisdiction-specific sources.
            _provider.SetCell("main.Benefice Net.Provincial", new Value<Montant>
            {
                Method = () => Entreprise.NatureActivites != NatureActivites.Location ? resultat.GetValue<Montant>() : resultatLocatif.GetValue<Montant>()
            });

            // partie sur les Ajouts

            _provider.SetCell("main.Ajouts.Provision Impots Exigibles.Federal", new Value<Montant>(Chiffrier.CourantFormula(ProvisionImpots)));
            // Current and deferred tax provisions expensed in the period are added back in both
            // columns through ready-made current-balance formulas.
            _provider.SetCell("main.Ajouts.Provision Impots Exigibles.Provincial", new Value<Montant>(Chiffrier.CourantFormula(ProvisionImpots)));

            _provider.SetCell("main.Ajouts.Provision Impots Futurs.Federal", new Value<Montant>(Chiffrier.CourantFormula(ImpotsFuturs)));
            _provider.SetCell("main.Ajouts.Provision Impots Futurs.Provincial", new Value<Montant>(Chiffrier.CourantFormula(ImpotsFuturs)));

            // Under the cash method, the inventory held for sale at the start of the year (its
            // comparative balance) is added back; the matching Deductions.Stocks Fin row subtracts
            // the current balance. Under any other method both rows give zero.
            _provider.SetCell("main.Ajouts.Stocks Debut.Federal", new Value<Montant>
            {
                Method = () => Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse
                    ? Chiffrier.Comparatif(StocksDestinesVente)
                    : Montant.Zero
            });
            // Provincial twin of the row above, with the same cash-method test.
            _provider.SetCell("main.Ajouts.Stocks Debut.Provincial", new Value<Montant>
            {
                Method = () => Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse
                    ? Chiffrier.Comparatif(StocksDestinesVente)
                    : Montant.Zero
            });

            // Same cash-method pair for the breeding herd: the comparative balance is added here
            // and the current balance is deducted in Deductions.Troupeau Fin.
            _provider.SetCell("main.Ajouts.Troupeau Debut.Federal", new Value<Montant>
            {
                Method = () => Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse
                               ? Chiffrier.Comparatif(TroupeauReproducteur)
                               : Montant.Zero
            });
            _provider.SetCell("main.Ajouts.Troupeau Debut.Provincial", new Value<Montant>
            {
                Method = () => Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse
                               ? Chiffrier.Comparatif(TroupeauReproducteur)
                               : Montant.Zero
            });

            // Registered with no formula, so these cells carry no computed value of their own;
            // they still sit inside main.Ajouts and so fall within the column sums that read that
            // section.
            _provider.SetCell<Montant>("main.Ajouts.Rajustement Stocks Facultatif.Federal");
            _provider.SetCell<Montant>("main.Ajouts.Rajustement Stocks Facultatif.Provincial");

            _provider.SetCell<Montant>("main.Ajouts.Rajustement Stocks Obligatoire.Federal");
            _provider.SetCell<Montant>("main.Ajouts.Rajustement Stocks Obligatoire.Provincial");

            // Federal passes true and Provincial false to the same helper, which returns the
            // vehicle capital cost amount for that column.
            _provider.SetCell("main.Ajouts.Frais DPA.Federal", new Value<Montant>
            {
                Method = () => Fiscal.GetFraisDPAVehicules(true)
            });
            _provider.SetCell("main.Ajouts.Frais DPA.Provincial", new Value<Montant>
            {
                Method = () => Fiscal.GetFraisDPAVehicules(false)
            });

            // Personal-use portions come from the owners helper, with a separate method for each
            // jurisdiction.
            _provider.SetCell("main.Ajouts.Portion personnelle.Federal", new Value<Montant>
            {
                Method = () => Proprietaires.FedPortionPersonnelle()
            });
            _provider.SetCell("main.Ajouts.Portion personnelle.Provincial", new Value<Montant>
            {
                Method = () => Proprietaires.ProvPortionPersonnelle()
            });


            // Recup Amortissement
            {
                // Federal capital cost recovery. A positive rental recovery counts only for a
                // rental business; to it is added the sum of general recovery and taxable vehicle
                // recovery, floored at zero.
                ICell recuperationLocation = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main", "Perte",
                                                         "Federal");
                ICell recuperation = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main",
                                                 "Recuperation", "Federal");
                ICell dispositionAuto = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main",
                                                    "Recuperation Imposable", "Federal");
                _provider.SetCell("main.Ajouts.Recuperation Amortissement.Federal", new Value<Montant>
                {
                    Method = () =>
                    {
                        Montant locationl = recuperationLocation.GetValue<Montant>();
                        Montant recup = recuperation.GetValue<Montant>();
                        Montant dispau = dispositionAuto.GetValue<Montant>();
                        // Example: rental 800 for a rental business, recovery 1000, vehicle -1500
                        // gives ajout -500, so the row returns 800 + 0 = 800, and the 500
                        // shortfall appears in Deductions.Perte Finale instead.
                        Montant ajout = recup + dispau;

                        // For a business that is not a rental business the rental figure is
                        // ignored whatever its sign.
                        return (Entreprise.NatureActivites == NatureActivites.Location && locationl > Montant.Zero
                                    ? locationl
                                    : Montant.Zero) +
                               (ajout < Montant.Zero ? Montant.Zero : ajout);
                    }
                });
            }
            {
                // Provincial twin of the block above, reading the provincial column of the same
                // three statements.
                ICell recuperationLocation = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main", "Perte",
                                                         "Provincial");
                ICell recuperation = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main",
                                                 "Recuperation", "Provincial");
                ICell dispositionAuto = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main",
                                                    "Recuperation Imposable", "Provincial");
                _provider.SetCell("main.Ajouts.Recuperation Amortissement.Provincial", new Value<Montant>
                {
                    Method = () =>
                    {
                        Montant locationl = recuperationLocation.GetValue<Montant>();
                        Montant recup = recuperation.GetValue<Montant>();
                        Montant dispau = dispositionAuto.GetValue<Montant>();
                        Montant ajout = recup + dispau;

                        return (Entreprise.NatureActivites == NatureActivites.Location && locationl > Montant.Zero
                                    ? locationl
                                    : Montant.Zero) +
                               (ajout < Montant.Zero ? Montant.Zero : ajout);
                    }
                });
            }

            {
                // The taxable half of the capital gain is added only for an individual in
                // business; any other legal entity gets zero, and a negative figure is floored at
                // zero rather than carried to the deductions.
                ICell gain = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main",
                                         "Gain Demie", "Federal");
                _provider.SetCell("main.Ajouts.Gain Capital Imposable.Federal", new Value<Montant>
                {
                    Method = () =>
                    {
                        Montant val = gain.GetValue<Montant>();
                        if (Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires)
                            val = Montant.Zero;


                        return val < Montant.Zero ? Montant.Zero : val;
                    }
                });
            }
            {
                // Provincial twin with the same entity test and floor.
                ICell gain = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main",
                                         "Gain Demie", "Provincial");
                _provider.SetCell("main.Ajouts.Gain Capital Imposable.Provincial", new Value<Montant>
                {
                    Method = () =>
                    {
                        Montant val = gain.GetValue<Montant>();
                        if (Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires)
                            val = Montant.Zero;

                        return val < Montant.Zero ? Montant.Zero : val;
                    }
                });
            }

            {
                // Farm asset disposition: the recovery total and the farm income total of that
                // statement are summed and floored at zero, e.g. 1200 + (-300) = 900, while 200 +
                // (-500) = -300 becomes 0.
                ICell recuperation = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Recuperation Amortissement", "Total",
                                                         "Federal");
                ICell revenu = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Revenu Agricole", "Total", "Federal");
                _provider.SetCell("main.Ajouts.Gain Vente Immobilisation.Federal", new Value<Montant>
                {
                    Method = () =>
                    {
                        Montant rec = recuperation.GetValue<Montant>();
                        Montant rev = revenu.GetValue<Montant>();
                        Montant somme = rec + rev;

                        return somme < Montant.Zero ? Montant.Zero : somme;
                    }
                });
            }
            {
                // Provincial twin, reading the provincial column of the same two totals.
                ICell recuperation = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Recuperation Amortissement", "Total",
                                                         "Provincial");
                ICell revenu = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Revenu Agricole", "Total", "Provincial");
                _provider.SetCell("main.Ajouts.Gain Vente Immobilisation.Provincial", new Value<Montant>
                {
                    Method = () =>
                    {
                        Montant rec = recuperation.GetValue<Montant>();
                        Montant rev = revenu.GetValue<Montant>();
                        Montant somme = rec + rev;

                        return somme < Montant.Zero ? Montant.Zero : somme;
                    }
                });
            }


            // Cash-method receivables: the comparative balance is added here, and the current
            // balance of the same accounts is deducted in Deductions.Debiteur Fin.
            _provider.SetCell("main.Ajouts.Debiteur Debut.Federal", new Value<Montant>
            {
                Method = () => Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse ? Chiffrier.Comparatif(DebiteursDebut) : Montant.Zero
            });
            _provider.SetCell("main.Ajouts.Debiteur Debut.Provincial", new Value<Montant>
            {
                Method = () => Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse ? Chiffrier.Comparatif(DebiteursDebut) : Montant.Zero
            });
            // Cash-method prepaid expenses at the start of the year are added back; the deduction
            // side, Frais Payes Fin, reads the FraisPayes accounts instead of FraisDebut.
            _provider.SetCell("main.Ajouts.Frais Payes Debut.Federal", new Value<Montant>
            {
                Method = () => Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse ? Chiffrier.Comparatif(FraisDebut) : Montant.Zero
            });
            _provider.SetCell("main.Ajouts.Frais Payes Debut.Provincial", new Value<Montant>
            {
                Method = () => Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse ? Chiffrier.Comparatif(FraisDebut) : Montant.Zero
            });

            // Payables run the other way from receivables: the current balance is added here and
            // the comparative balance is deducted in Deductions.Crediteurs Debut.
            _provider.SetCell("main.Ajouts.Crediteurs Fin.Federal", new Value<Montant>
            {
                Method = () => Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse ? Chiffrier.Courant(CrediteursFin) : Montant.Zero
            });
            _provider.SetCell("main.Ajouts.Crediteurs Fin.Provincial", new Value<Montant>
            {
                Method = () => Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse ? Chiffrier.Courant(CrediteursFin) : Montant.Zero
            });

            // Depreciation of tangible assets is added back; a rental business also adds the
            // rental-property depreciation account.
            _provider.SetCell("main.Ajouts.Amortissement Immo Corporelles.Federal", new Value<Montant>
            {
                Method = () => Chiffrier.Courant(DotationImmoCorporelles) + (Entreprise.NatureActivites == NatureActivites.Location ? Chiffrier.Courant(AmmortissementImmoLocatives) : Montant.Zero)
            });
            _provider.SetCell("main.Ajouts.Amortissement Immo Corporelles.Provincial", new Value<Montant>
            {
                Method = () => Chiffrier.Courant(DotationImmoCorporelles) + (Entreprise.NatureActivites == NatureActivites.Location ? Chiffrier.Courant(AmmortissementImmoLocatives) : Montant.Zero)
            });

            // Charges on intangible assets, leased property and rental equipment are added back
            // from current balances in both columns.
            _provider.SetCell("main.Ajouts.Amortissement Actifs Incorporels.Federal", new Value<Montant>(Chiffrier.CourantFormula(DotationActifsIncorporels)));
            _provider.SetCell("main.Ajouts.Amortissement Actifs Incorporels.Provincial", new Value<Montant>(Chiffrier.CourantFormula(DotationActifsIncorporels)));

            // Other-asset depreciation comes from the cash-flow statement's adjustments; wrapping
            // the method group means the cell is read each time the formula runs, not once here.
            var amortissement = Etat.GetCell(EtatTypes.FluxTresorerie, "main.Ajustements", "Dotation autre elements actifs", "Courant");
            _provider.SetCell("main.Ajouts.Amortissement Autres Elements.Federal", new Value<Montant>(new AppliedValueFormula<Montant>(amortissement.GetValue<Montant>)));
            _provider.SetCell("main.Ajouts.Amortissement Autres Elements.Provincial", new Value<Montant>(new AppliedValueFormula<Montant>(amortissement.GetValue<Montant>)));

            _provider.SetCell("main.Ajouts.Amortissement Biens Loues.Federal", new Value<Montant>(Chiffrier.CourantFormula(DotationBiensLoues)));
            _provider.SetCell("main.Ajouts.Amortissement Biens Loues.Provincial", new Value<Montant>(Chiffrier.CourantFormula(DotationBiensLoues)));

            _provider.SetCell("main.Ajouts.Amortissement Materiel Location.Federal", new Value<Montant>(Chiffrier.CourantFormula(DotationMaterielLocation)));
            _provider.SetCell("main.Ajouts.Amortissement Materiel Location.Provincial", new Value<Montant>(Chiffrier.CourantFormula(DotationMaterielLocation)));

            // Rental profit handle shared by the rental-loss addition and the rental-profit
            // deduction below.
            ICell benefice = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Benefice net de location",
                                         "Courant");


            // For a business that is not a rental business, a rental loss is added back as a
            // positive amount, e.g. -2000 gives 2000; a profit, or any rental business, gives zero
            // here.
            _provider.SetCell("main.Ajouts.Perte nette location.Federal", new Value<Montant>
            {
                Method = () =>
                {
                    Montant benef = benefice.GetValue<Montant>();

                    return Entreprise.NatureActivites == NatureActivites.Location || benef > Montant.Zero ?
                        Montant.Zero : -1 * benef;
                }
            });

            // Provincial twin; both columns read the same rental profit cell.
            _provider.SetCell("main.Ajouts.Perte nette location.Provincial", new Value<Montant>
            {
                Method = () =>
                {
                    Montant benef = benefice.GetValue<Montant>();

                    return Entreprise.NatureActivites == NatureActivites.Location || benef > Montant.Zero ?
                        Montant.Zero : -1 * benef;
                }
            });

            // Investment disposal adjustment from the cash-flow statement: a positive value is
            // added here as a loss, and a negative one is deducted, negated, in Gain Cession
            // Placements, so a non-zero amount lands on one side only and zero on neither.
            ICell cession = Etat.GetCell(EtatTypes.FluxTresorerie, "main.Ajustements", "Cession placement", "Courant");
            _provider.SetCell("main.Ajouts.Perte Cession Placements.Federal", new Value<Montant>
            {
                Method = () => cession.GetValue<Montant>() > Montant.Zero ? cession.GetValue<Montant>() : Montant.Zero
            });

            _provider.SetCell("main.Ajouts.Perte Cession Placements.Provincial", new Value<Montant>
            {
                Method = () => cession.GetValue<Montant>() > Montant.Zero ? cession.GetValue<Montant>() : Montant.Zero
            });

            // Each pair of rows reads its own cell variable, because the lambdas capture the
            // variable itself, not its value.
            ICell cessionBiensLoues = Etat.GetCell(EtatTypes.FluxTresorerie, "main.Ajustements", "Cession biens loues", "Courant");
            // Same sign split for leased property disposals; the negative case goes to
            // Deductions.Gain Cession Biens Loues.
            _provider.SetCell("main.Ajouts.Perte Cession Biens Loues.Federal", new Value<Montant>
            {
                Method = () => cessionBiensLoues.GetValue<Montant>() > Montant.Zero ? cessionBiensLoues.GetValue<Montant>() : Montant.Zero
            });
            _provider.SetCell("main.Ajouts.Perte Cession Biens Loues.Provincial", new Value<Montant>
            {
                Method = () => cessionBiensLoues.GetValue<Montant>() > Montant.Zero ? cessionBiensLoues.GetValue<Montant>() : Montant.Zero
            });

            // The disposal accounts are read inverted, plus the rental disposal account for a
            // rental business; a positive sum is added here and a negative sum is deducted,
            // negated, in Gain Cession Immo Corporelles. Example: 3000 + (-500) = 2500 is added.
            _provider.SetCell("main.Ajouts.Perte Cession Immo Corporelles.Federal", new Value<Montant>
            {
                Method = () =>
                {
                    Montant prixVente = Chiffrier.CourantInverse(CessionImmoCorporelles) + (Entreprise.NatureActivites == NatureActivites.Location ? Chiffrier.CourantInverse(CessionImmoCorporellesLocation) : Montant.Zero);

                    return prixVente > Montant.Zero ? prixVente : Montant.Zero;
                }
            });
            _provider.SetCell("main.Ajouts.Perte Cession Immo Corporelles.Provincial", new Value<Montant>
            {
                Method = () =>
                {
                    Montant prixVente = Chiffrier.CourantInverse(CessionImmoCorporelles) + (Entreprise.NatureActivites == NatureActivites.Location ? Chiffrier.CourantInverse(CessionImmoCorporellesLocation) : Montant.Zero);

                    return prixVente > Montant.Zero ? prixVente : Montant.Zero;
                }
            });

            // Same sign split for intangible asset disposals.
            ICell cessionActifsIncorporels = Etat.GetCell(EtatTypes.FluxTresorerie, "main.Ajustements", "Cession actifs incorporels", "Courant");
            _provider.SetCell("main.Ajouts.Perte Cession Actifs Incorporels.Federal", new Value<Montant>
            {
                Method = () => cessionActifsIncorporels.GetValue<Montant>() > Montant.Zero ? cessionActifsIncorporels.GetValue<Montant>() : Montant.Zero
            });

            _provider.SetCell("main.Ajouts.Perte Cession Actifs Incorporels.Provincial", new Value<Montant>
            {
                Method = () => cessionActifsIncorporels.GetValue<Montant>() > Montant.Zero ? cessionActifsIncorporels.GetValue<Montant>() : Montant.Zero
            });

            // Same sign split for disposals of other assets.
            ICell cessionAutresActifs = Etat.GetCell(EtatTypes.FluxTresorerie, "main.Ajustements", "Cession autres actifs", "Courant");
            _provider.SetCell("main.Ajouts.Perte Cession Autres Elements.Federal", new Value<Montant>
            {
                Method = () => cessionAutresActifs.GetValue<Montant>() > Montant.Zero ? cessionAutresActifs.GetValue<Montant>() : Montant.Zero
            });

            _provider.SetCell("main.Ajouts.Perte Cession Autres Elements.Provincial", new Value<Montant>
            {
                Method = () => cessionAutresActifs.GetValue<Montant>() > Montant.Zero ? cessionAutresActifs.GetValue<Montant>() : Montant.Zero
            });

            // Same sign split for rental equipment disposals.
            ICell cessionMaterielLocation = Etat.GetCell(EtatTypes.FluxTresorerie, "main.Ajustements", "Cession materiel location", "Courant");
            _provider.SetCell("main.Ajouts.Perte Cession Materiel Location.Federal", new Value<Montant>
            {
                Method = () => cessionMaterielLocation.GetValue<Montant>() > Montant.Zero ? cessionMaterielLocation.GetValue<Montant>() : Montant.Zero
            });

            _provider.SetCell("main.Ajouts.Perte Cession Materiel Location.Provincial", new Value<Montant>
            {
                Method = () => cessionMaterielLocation.GetValue<Montant>() > Montant.Zero ? cessionMaterielLocation.GetValue<Montant>() : Montant.Zero
            });

            // The value comes from the cash-flow row for debt write-off gains; a positive value is
            // added here, a negative one is deducted negated in Deductions.Gain Radiation.
            var perte = Etat.GetCell(EtatTypes.FluxTresorerie, "main.Ajustements", "Gain radiation dette", "Courant");

            _provider.SetCell("main.Ajouts.Perte Radiation.Federal", new Value<Montant>
            {
                Method = () => perte.GetValue<Montant>() > Montant.Zero ? perte.GetValue<Montant>() : Montant.Zero
            });

            _provider.SetCell("main.Ajouts.Perte Radiation.Provincial", new Value<Montant>
            {
                Method = () => perte.GetValue<Montant>() > Montant.Zero ? perte.GetValue<Montant>() : Montant.Zero
            });

            // The extraordinary item balance is added when zero or positive; a negative balance
            // goes, negated, to Deductions.Gain Element Extraordinaire. The balance is read twice
            // per evaluation.
            _provider.SetCell("main.Ajouts.Perte Element Extraordinaire.Federal", new Value<Montant>
            {
                Method = () => Chiffrier.Courant(PerteElementExtraordinaire) < Montant.Zero ? Montant.Zero : Chiffrier.Courant(PerteElementExtraordinaire)
            });

            _provider.SetCell("main.Ajouts.Perte Element Extraordinaire.Provincial", new Value<Montant>
            {
                Method = () => Chiffrier.Courant(PerteElementExtraordinaire) < Montant.Zero ? Montant.Zero : Chiffrier.Courant(PerteElementExtraordinaire)
            });

            // Tax interest and penalties, dividends paid and the non-deductible insurance premium
            // are added back from current balances, identically in both columns.
            _provider.SetCell("main.Ajouts.Interets Penalite Impots.Federal", new Value<Montant>(Chiffrier.CourantFormula(InteretPenalite)));
            _provider.SetCell("main.Ajouts.Interets Penalite Impots.Provincial", new Value<Montant>(Chiffrier.CourantFormula(InteretPenalite)));

            _provider.SetCell("main.Ajouts.Dividendes Verses.Federal", new Value<Montant>(Chiffrier.CourantFormula(Dividendes)));
            _provider.SetCell("main.Ajouts.Dividendes Verses.Provincial", new Value<Montant>(Chiffrier.CourantFormula(Dividendes)));

            _provider.SetCell("main.Ajouts.Prime Assurance Non Deductible.Federal", new Value<Montant>(Chiffrier.CourantFormula(AssuranceVie)));
            _provider.SetCell("main.Ajouts.Prime Assurance Non Deductible.Provincial", new Value<Montant>(Chiffrier.CourantFormula(AssuranceVie)));

            // Each meal and entertainment bucket is multiplied by its rate and rounded separately,
            // then the non-deductible accounts are added in full. Example: 1000 in the 50 % bucket
            // gives 500; with 300 non-deductible the row is 800 plus the first bucket's product.
            _provider.SetCell("main.Ajouts.Frais Repas Representation.Federal", new Value<Montant>
            {
                Method = () => (Chiffrier.Courant(FraisRepresentation) * TauxRepresentation100).Round() + (Chiffrier.Courant(FraisRepresentation50) * TauxRepresentation50).Round() + Chiffrier.Courant(FraisRepresentationNonDeductibles)
            });
            _provider.SetCell("main.Ajouts.Frais Repas Representation.Provincial", new Value<Montant>
            {
                Method = () => (Chiffrier.Courant(FraisRepresentation) * TauxRepresentation100).Round() + (Chiffrier.Courant(FraisRepresentation50) * TauxRepresentation50).Round() + Chiffrier.Courant(FraisRepresentationNonDeductibles)
            });

            // Label built from the account's ledger description followed by the fixed suffix.
            _provider.SetCell("main.Ajouts.Autre Produits 1.Libelle", new Value<String>(new AppliedValueFormula<String>(
                () => string.Format("{0} selon les états financiers", Chiffrier.Libelle(AutreProduits1))
            )));
            // Other income accounts only count for an entity that is not an individual in
            // business: a negative balance is added, negated, e.g. -400 gives 400, and a positive
            // balance is deducted in the matching Deductions row.
            _provider.SetCell("main.Ajouts.Autre Produits 1.Federal", new Value<Montant>(new AppliedValueFormula<Montant>(
                () => Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires && Chiffrier.Courant(AutreProduits1) < Montant.Zero ? -1 * Chiffrier.Courant(AutreProduits1) : Montant.Zero
            )));
            _provider.SetCell("main.Ajouts.Autre Produits 1.Provincial", new Value<Montant>(new AppliedValueFormula<Montant>(
                () => Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires && Chiffrier.Courant(AutreProduits1) < Montant.Zero ? -1 * Chiffrier.Courant(AutreProduits1) : Montant.Zero
            )));

            // Second, third and fourth other-income accounts follow the same label and sign rules
            // with their own account references.
            _provider.SetCell("main.Ajouts.Autre Produits 2.Libelle", new Value<String>(new AppliedValueFormula<String>(
                () => string.Format("{0} selon les états financiers", Chiffrier.Libelle(AutreProduits2))
            )));
            _provider.SetCell("main.Ajouts.Autre Produits 2.Federal", new Value<Montant>(new AppliedValueFormula<Montant>(
                () => Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires && Chiffrier.Courant(AutreProduits2) < Montant.Zero ? -1 * Chiffrier.Courant(AutreProduits2) : Montant.Zero
            )));
            _provider.SetCell("main.Ajouts.Autre Produits 2.Provincial", new Value<Montant>(new AppliedValueFormula<Montant>(
                () => Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires && Chiffrier.Courant(AutreProduits2) < Montant.Zero ? -1 * Chiffrier.Courant(AutreProduits2) : Montant.Zero
            )));

            _provider.SetCell("main.Ajouts.Autre Produits 3.Libelle", new Value<String>(new AppliedValueFormula<String>(
                () => string.Format("{0} selon les états financiers", Chiffrier.Libelle(AutreProduits3))
            )));
            _provider.SetCell("main.Ajouts.Autre Produits 3.Federal", new Value<Montant>(new AppliedValueFormula<Montant>(
                () => Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires && Chiffrier.Courant(AutreProduits3) < Montant.Zero ? -1 * Chiffrier.Courant(AutreProduits3) : Montant.Zero
            )));
            _provider.SetCell("main.Ajouts.Autre Produits 3.Provincial", new Value<Montant>(new AppliedValueFormula<Montant>(
                () => Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires && Chiffrier.Courant(AutreProduits3) < Montant.Zero ? -1 * Chiffrier.Courant(AutreProduits3) : Montant.Zero
            )));

            _provider.SetCell("main.Ajouts.Autre Produits 4.Libelle", new Value<String>(new AppliedValueFormula<String>(
                () => string.Format("{0} selon les états financiers", Chiffrier.Libelle(AutreProduits4))
            )));
            _provider.SetCell("main.Ajouts.Autre Produits 4.Federal", new Value<Montant>(new AppliedValueFormula<Montant>(
                () => Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires && Chiffrier.Courant(AutreProduits4) < Montant.Zero ? -1 * Chiffrier.Courant(AutreProduits4) : Montant.Zero
            )));
            _provider.SetCell("main.Ajouts.Autre Produits 4.Provincial", new Value<Montant>(new AppliedValueFormula<Montant>(
                () => Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires && Chiffrier.Courant(AutreProduits4) < Montant.Zero ? -1 * Chiffrier.Courant(AutreProduits4) : Montant.Zero
            )));

            // Contribution accounts: the addition is the disposition amount the placements helper
            // computes over the ledger lines of the account, materialized as an array on each
            // evaluation.
            _provider.SetCell("main.Ajouts.Contribution FADQ.Federal", new Value<Montant>
            {
                Method = () =>
                         Placements.Disposition(
                             Chiffrier.GetLignes(
                                 ContributionFadq).ToArray())
            });
            _provider.SetCell("main.Ajouts.Contribution FADQ.Provincial", new Value<Montant>
            {
                Method = () =>
                         Placements.Disposition(
                             Chiffrier.GetLignes(
                                 ContributionFadq).ToArray())
            });

            // Same disposition rule for the enterprise contribution account; its deduction side
            // uses the acquisition cost.
            _provider.SetCell("main.Ajouts.Contribution Entreprise.Federal", new Value<Montant>
            {
                Method = () =>
                         Placements.Disposition(
                             Chiffrier.GetLignes(
                                 ContributionEntreprise).ToArray())
            });
            _provider.SetCell("main.Ajouts.Contribution Entreprise.Provincial", new Value<Montant>
            {
                Method = () =>
                         Placements.Disposition(
                             Chiffrier.GetLignes(
                                 ContributionEntreprise).ToArray())
            });

            // Same disposition rule for the agricultural contribution account.
            _provider.SetCell("main.Ajouts.Contribution Agri.Federal", new Value<Montant>
            {
                Method = () =>
                         Placements.Disposition(
                             Chiffrier.GetLignes(
                                 ContributionAgri).ToArray())
            });
            _provider.SetCell("main.Ajouts.Contribution Agri.Provincial", new Value<Montant>
            {
                Method = () =>
                         Placements.Disposition(
                             Chiffrier.GetLignes(
                                 ContributionAgri).ToArray())
            });

            // Same disposition rule for the CSRN contribution account; its deduction side reads a
            // separate account.
            _provider.SetCell("main.Ajouts.Contribution CSRN.Federal", new Value<Montant>
            {
                Method = () =>
                         Placements.Disposition(
                             Chiffrier.GetLignes(
                                 ContributionCsrn).ToArray())
            });
            _provider.SetCell("main.Ajouts.Contribution CSRN.Provincial", new Value<Montant>
            {
                Method = () =>
                         Placements.Disposition(
                             Chiffrier.GetLignes(
                                 ContributionCsrn).ToArray())
            });

            // Walks every sub-line of the investment-shares section, keeps those whose details are
            // DetailPlacementParts, flattens the details and sums each one's federal taxable
            // amount; an empty section yields Montant.Zero from the seed.
            _provider.SetCell("main.Ajouts.Ristournes.Federal", new Value<Montant>
            {
                Method = () => Chiffrier.GetSection(PlacementsParts).SelectMany(l => l.SousLignes).Where(sl => sl.Details is IDetails<DetailPlacementParts>).SelectMany(sl => sl.Details).Cast<DetailPlacementParts>()
                                .Aggregate(Montant.Zero, (m, d) => m + d.ImposeFed)
            });
            // Provincial twin, summing ImposeProv over the same details.
            _provider.SetCell("main.Ajouts.Ristournes.Provincial", new Value<Montant>
            {
                Method = () => Chiffrier.GetSection(PlacementsParts).SelectMany(l => l.SousLignes).Where(sl => sl.Details is IDetails<DetailPlacementParts>).SelectMany(sl => sl.Details).Cast<DetailPlacementParts>()
                                .Aggregate(Montant.Zero, (m, d) => m + d.ImposeProv)
            });

            // Repeating row with seven items (indices 0 to 6); its amount cells carry no formula
            // and fall within the Ajouts column sum.
            _provider.SetRow("main.Ajouts.Additionnel", new Items<int>
            {
                Method = () => Enumerable.Range(0, 7)
            });
            _provider.SetCell<Montant>("main.Ajouts.Additionnel.Federal");
            _provider.SetCell<Montant>("main.Ajouts.Additionnel.Provincial");

            // The extra-income label names the current year.
            _provider.SetCell("main.Revenu additionnel.Libelle", new Value<String>
            {
                Method = () => string.Format("Revenu additionnel {0}", Annees.AnneeCourante())
            });
            // Inputs for the extra income: income statement net profit, the whole Ajouts and
            // Deductions columns, and three deduction rows that are added back.
            ICell resultat2 = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Courant");
            ICell ajouts = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Federal");
            ICell decuctions = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Federal");
            ICell deductionsExclude1 = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Interets Billets", "Federal");
            ICell deductionsExclude2 = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Partage Preferentiel", "Federal");
            ICell deductionsExclude3 = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Revenu additionnel", "Federal");
            // The column reads sum every cell in Ajouts and Deductions, then the three excluded
            // rows are added back so they do not reduce the base. This row sits under main, not
            // main.Ajouts, so the Ajouts sum does not include itself.
            _provider.SetCell("main.Revenu additionnel.Federal", new Value<Montant>
            {
                Method = () =>
                {

                    Montant benef = resultat2.GetValue<Montant>();

                    Montant ajouts2 = ajouts.GetValue<Montant>((m1, m2) => m1 + m2);

                    Montant deductions = decuctions.GetValue<Montant>((m1, m2) => m1 + m2);

                    Montant exclude1 = deductionsExclude1.GetValue<Montant>();
                    Montant exclude2 = deductionsExclude2.GetValue<Montant>();
                    Montant exclude3 = deductionsExclude3.GetValue<Montant>();
                    Montant montant = benef + ajouts2 - deductions + exclude1 + exclude2 + exclude3;
                    // Only an individual in business whose year does not end on December 31 gets
                    // an amount: base times one minus the period ratio, rounded, floored at zero.
                    // Example: 10000 + 3000 - 2000 + 500 = 11500, ratio 0.25 gives 8625.
                    montant = Entreprise.EntiteJuridique == EntiteJuridique.Particulier_En_Affaires && !Entreprise.Periodes.Is31Dec ?
                        (montant * (1 - Entreprise.Periodes.Courant.RatioJoursPeriodeAnneeFin)).Round() : Montant.Zero;
                    return montant < Montant.Zero ? Montant.Zero : montant;
                }
            });
            // Provincial inputs; net profit is the same income statement cell as in the federal
            // column.
            ICell ajoutsProv = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Provincial");
            ICell decuctionsProv = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Provincial");
            ICell deductionsExclude1Prov = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Interets Billets", "Provincial");
            ICell deductionsExclude2Prov = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Partage Preferentiel", "Provincial");
            ICell deductionsExclude3Prov = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Revenu additionnel", "Provincial");
            // Provincial twin of the computation above, with the same entity, year-end and floor
            // rules.
            _provider.SetCell("main.Revenu additionnel.Provincial", new Value<Montant>
            {
                Method = () =>
                {
                    
                    Montant benef = resultat2.GetValue<Montant>();

                    Montant ajouts2 = ajoutsProv.GetValue<Montant>((m1, m2) => m1 + m2);

                    Montant deductions = decuctionsProv.GetValue<Montant>((m1, m2) => m1 + m2);

                    Montant exclude1 = deductionsExclude1Prov.GetValue<Montant>();
                    Montant exclude2 = deductionsExclude2Prov.GetValue<Montant>();
                    Montant exclude3 = deductionsExclude3Prov.GetValue<Montant>();
                    Montant montant = benef + ajouts2 - deductions + exclude1 + exclude2 + exclude3;
                    montant = Entreprise.EntiteJuridique == EntiteJuridique.Particulier_En_Affaires && !Entreprise.Periodes.Is31Dec ?
                        (montant * (1 - Entreprise.Periodes.Courant.RatioJoursPeriodeAnneeFin)).Round() : Montant.Zero;
                    return montant < Montant.Zero ? Montant.Zero : montant;
                }
            });

            {
                // Federal additions subtotal: the Ajouts column sum plus the extra-income row,
                // which lies outside main.Ajouts and so has to be added on its own.
                ICell ajoutsFed = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Federal");
                ICell additionnel = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main", "Revenu additionnel", "Federal");
                _provider.SetCell("main.Sous Total Ajouts.Federal", new Value<Montant>
                {
                    Method = () => ajoutsFed.GetValue<Montant>((m1, m2) => m1 + m2) + additionnel.GetValue<Montant>()
                });
            }
            {
                // Provincial twin of the subtotal above.
                ICell ajoutsTotalProv = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Provincial");
                ICell additionnel = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main", "Revenu additionnel", "Provincial");
                _provider.SetCell("main.Sous Total Ajouts.Provincial", new Value<Montant>
                {
                    Method = () => ajoutsTotalProv.GetValue<Montant>((m1, m2) => m1 + m2) + additionnel.GetValue<Montant>()
                });
            }

            // Cash-method ending inventory is deducted from the current balance; the start-of-year
            // balance was added in Ajouts.Stocks Debut.
            _provider.SetCell("main.Deductions.Stocks Fin.Federal", new Value<Montant>
            {
                Method = () => Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse ? Chiffrier.Courant(StocksDestinesVente) : Montant.Zero
            });
            _provider.SetCell("main.Deductions.Stocks Fin.Provincial", new Value<Montant>
            {
                Method = () => Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse ? Chiffrier.Courant(StocksDestinesVente) : Montant.Zero
            });

            // Cash-method ending breeding herd is deducted from its current balance, mirroring
            // Ajouts.Troupeau Debut.
            _provider.SetCell("main.Deductions.Troupeau Fin.Federal", new Value<Montant>
            {
                Method = () =>
                         Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse
                             ? Chiffrier.Courant(TroupeauReproducteur)
                             : Montant.Zero
            });
            _provider.SetCell("main.Deductions.Troupeau Fin.Provincial", new Value<Montant>
            {
                Method = () =>
                         Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse
                             ? Chiffrier.Courant(TroupeauReproducteur)
                             : Montant.Zero
            });

            // Inventory adjustment deductions are registered without a formula, like their
            // counterparts in Ajouts.
            _provider.SetCell<Montant>("main.Deductions.Rajustement Stocks Facultatif.Federal");
            _provider.SetCell<Montant>("main.Deductions.Rajustement Stocks Facultatif.Provincial");

            _provider.SetCell<Montant>("main.Deductions.Rajustement Stocks Obligatoire.Federal");
            _provider.SetCell<Montant>("main.Deductions.Rajustement Stocks Obligatoire.Provincial");

            // Tax depreciation: sums AmmDepense over the immobilisations the fiscal helper returns
            // for false; the Location Fiscales rows pass true and give zero unless the business is
            // a rental business.
            _provider.SetCell("main.Deductions.Amortissement Immo Fiscales.Federal", new Value<Montant>
            {
                Method = () => Fiscal.GetImmosFederales(false).Aggregate(Montant.Zero, (m, i) => m + i.AmmDepense)
            });
            _provider.SetCell("main.Deductions.Amortissement Immo Fiscales.Provincial", new Value<Montant>
            {
                Method = () => Fiscal.GetImmosProvinciales(false).Aggregate(Montant.Zero, (m, i) => m + i.AmmDepense)
            });

            _provider.SetCell("main.Deductions.Amortissement Location Fiscales.Federal", new Value<Montant>
            {
                Method = () => Entreprise.NatureActivites == NatureActivites.Location ? Fiscal.GetImmosFederales(true).Aggregate(Montant.Zero, (m, i) => m + i.AmmDepense) : Montant.Zero
            });
            _provider.SetCell("main.Deductions.Amortissement Location Fiscales.Provincial", new Value<Montant>
            {
                Method = () => Entreprise.NatureActivites == NatureActivites.Location ? Fiscal.GetImmosProvinciales(true).Aggregate(Montant.Zero, (m, i) => m + i.AmmDepense) : Montant.Zero
            });

            // Recup Amortissement
            {
                // Terminal loss mirrors Recuperation Amortissement, taking the negative parts
                // negated. Example: rental -600 for a rental business and recovery plus vehicle
                // -500 gives 600 + 500 = 1100.
                ICell recuperationLocation = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main", "Perte",
                                                         "Federal");
                ICell recuperation = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main",
                                                 "Recuperation", "Federal");
                ICell dispositionAuto = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main",
                                                    "Recuperation Imposable", "Federal");
                _provider.SetCell("main.Deductions.Perte Finale.Federal", new Value<Montant>
                {
                    Method = () =>
                    {
                        Montant locationl = recuperationLocation.GetValue<Montant>();
                        Montant recup = recuperation.GetValue<Montant>();
                        Montant dispau = dispositionAuto.GetValue<Montant>();
                        Montant ajout = recup + dispau;

                        return (Entreprise.NatureActivites == NatureActivites.Location && locationl < Montant.Zero
                                    ? -1*locationl
                                    : Montant.Zero) +
                               (ajout < Montant.Zero ? -1*ajout : Montant.Zero);
                    }
                });
            }
            {
                // Provincial twin reading the provincial column of the same three statements.
                ICell recuperationLocation = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main", "Perte",
                                                         "Provincial");
                ICell recuperation = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main",
                                                 "Recuperation", "Provincial");
                ICell dispositionAuto = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main",
                                                    "Recuperation Imposable", "Provincial");
                _provider.SetCell("main.Deductions.Perte Finale.Provincial", new Value<Montant>
                {
                    Method = () =>
                    {
                        Montant locationl = recuperationLocation.GetValue<Montant>();
                        Montant recup = recuperation.GetValue<Montant>();
                        Montant dispau = dispositionAuto.GetValue<Montant>();
                        Montant ajout = recup + dispau;

                        return (Entreprise.NatureActivites == NatureActivites.Location && locationl < Montant.Zero
                                    ? -1 * locationl
                                    : Montant.Zero) +
                               (ajout < Montant.Zero ? -1 * ajout : Montant.Zero);
                    }
                });
            }

            // Cash-method receivables at year end: the current balance of the DebiteursDebut
            // accounts.
            _provider.SetCell("main.Deductions.Debiteur Fin.Federal", new Value<Montant>
            {
                Method = () => Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse ? Chiffrier.Courant(DebiteursDebut) : Montant.Zero
            });
            _provider.SetCell("main.Deductions.Debiteur Fin.Provincial", new Value<Montant>
            {
                Method = () => Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse ? Chiffrier.Courant(DebiteursDebut) : Montant.Zero
            });
            // Cash-method prepaid expenses at year end, from the current balance of the FraisPayes
            // accounts.
            _provider.SetCell("main.Deductions.Frais Payes Fin.Federal", new Value<Montant>
            {
                Method = () => Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse ? Chiffrier.Courant(FraisPayes) : Montant.Zero
            });
            _provider.SetCell("main.Deductions.Frais Payes Fin.Provincial", new Value<Montant>
            {
                Method = () => Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse ? Chiffrier.Courant(FraisPayes) : Montant.Zero
            });
            // Cash-method payables at the start of the year: the comparative balance is deducted.
            _provider.SetCell("main.Deductions.Crediteurs Debut.Federal", new Value<Montant>
            {
                Method = () => Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse ? Chiffrier.Comparatif(CrediteursFin) : Montant.Zero
            });
            _provider.SetCell("main.Deductions.Crediteurs Debut.Provincial", new Value<Montant>
            {
                Method = () => Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse ? Chiffrier.Comparatif(CrediteursFin) : Montant.Zero
            });

            // A business that is not a rental business deducts a positive rental profit; together
            // with Ajouts.Perte nette location, the rental result is taken out on whichever side
            // its sign calls for.
            _provider.SetCell("main.Deductions.Benefice Net location.Federal", new Value<Montant>
            {
                Method = () =>
                {
                    Montant benef = benefice.GetValue<Montant>();
                    return Entreprise.NatureActivites == NatureActivites.Location || benef <= Montant.Zero ? Montant.Zero : benef;
                }
            });
            _provider.SetCell("main.Deductions.Benefice Net location.Provincial", new Value<Montant>
            {
                Method = () =>
                {
                    Montant benef = benefice.GetValue<Montant>();
                    return Entreprise.NatureActivites == NatureActivites.Location || benef <= Montant.Zero ? Montant.Zero : benef;
                }
            });

            // The deduction rows use the same per-cell variables, and the closure rule above
            // applies here too.
            cession = Etat.GetCell(EtatTypes.FluxTresorerie, "main.Ajustements", "Cession placement", "Courant");
            // A negative disposal adjustment is deducted as a positive amount, e.g. -700 gives
            // 700; the positive case is handled in Ajouts.
            _provider.SetCell("main.Deductions.Gain Cession Placements.Federal", new Value<Montant>
            {
                Method = () => cession.GetValue<Montant>() < Montant.Zero ? -1 * cession.GetValue<Montant>() : Montant.Zero
            });

            _provider.SetCell("main.Deductions.Gain Cession Placements.Provincial", new Value<Montant>
            {
                Method = () => cession.GetValue<Montant>() < Montant.Zero ? -1 * cession.GetValue<Montant>() : Montant.Zero
            });

            cessionBiensLoues = Etat.GetCell(EtatTypes.FluxTresorerie, "main.Ajustements", "Cession biens loues", "Courant");
            // Same negated-negative rule for leased property disposals.
            _provider.SetCell("main.Deductions.Gain Cession Biens Loues.Federal", new Value<Montant>
            {
                Method = () => cessionBiensLoues.GetValue<Montant>() < Montant.Zero ? -1 * cessionBiensLoues.GetValue<Montant>() : Montant.Zero
            });
            _provider.SetCell("main.Deductions.Gain Cession Biens Loues.Provincial", new Value<Montant>
            {
                Method = () => cessionBiensLoues.GetValue<Montant>() < Montant.Zero ? -1 * cessionBiensLoues.GetValue<Montant>() : Montant.Zero
            });

            // Same inverted disposal sum as Ajouts.Perte Cession Immo Corporelles; only a negative
            // sum is deducted, negated.
            _provider.SetCell("main.Deductions.Gain Cession Immo Corporelles.Federal", new Value<Montant>
            {
                Method = () =>
                {
                    Montant prixVente = Chiffrier.CourantInverse(CessionImmoCorporelles) + (Entreprise.NatureActivites == NatureActivites.Location ? Chiffrier.CourantInverse(CessionImmoCorporellesLocation) : Montant.Zero);

                    return prixVente < Montant.Zero ? -1 * prixVente : Montant.Zero;
                }
            });
            _provider.SetCell("main.Deductions.Gain Cession Immo Corporelles.Provincial", new Value<Montant>
            {
                Method = () =>
                {
                    Montant prixVente = Chiffrier.CourantInverse(CessionImmoCorporelles) + (Entreprise.NatureActivites == NatureActivites.Location ? Chiffrier.CourantInverse(CessionImmoCorporellesLocation) : Montant.Zero);

                    return prixVente < Montant.Zero ? -1 * prixVente : Montant.Zero;
                }
            });

            cessionActifsIncorporels = Etat.GetCell(EtatTypes.FluxTresorerie, "main.Ajustements", "Cession actifs incorporels", "Courant");
            // Same negated-negative rule for intangible assets.
            _provider.SetCell("main.Deductions.Gain Cession Actifs Incorporels.Federal", new Value<Montant>
            {
                Method = () => cessionActifsIncorporels.GetValue<Montant>() < Montant.Zero ? -1 * cessionActifsIncorporels.GetValue<Montant>() : Montant.Zero
            });

            _provider.SetCell("main.Deductions.Gain Cession Actifs Incorporels.Provincial", new Value<Montant>
            {
                Method = () => cessionActifsIncorporels.GetValue<Montant>() < Montant.Zero ? -1 * cessionActifsIncorporels.GetValue<Montant>() : Montant.Zero
            });

            cessionAutresActifs = Etat.GetCell(EtatTypes.FluxTresorerie, "main.Ajustements", "Cession autres actifs", "Courant");
            // Same negated-negative rule for other assets.
            _provider.SetCell("main.Deductions.Gain Cession Autres Elements.Federal", new Value<Montant>
            {
                Method = () => cessionAutresActifs.GetValue<Montant>() < Montant.Zero ? -1 * cessionAutresActifs.GetValue<Montant>() : Montant.Zero
            });

            _provider.SetCell("main.Deductions.Gain Cession Autres Elements.Provincial", new Value<Montant>
            {
                Method = () => cessionAutresActifs.GetValue<Montant>() < Montant.Zero ? -1 * cessionAutresActifs.GetValue<Montant>() : Montant.Zero
            });

            cessionMaterielLocation = Etat.GetCell(EtatTypes.FluxTresorerie, "main.Ajustements", "Cession materiel location", "Courant");
            // Same negated-negative rule for rental equipment.
            _provider.SetCell("main.Deductions.Gain Cession Materiel Location.Federal", new Value<Montant>
            {
                Method = () => cessionMaterielLocation.GetValue<Montant>() < Montant.Zero ? -1 * cessionMaterielLocation.GetValue<Montant>() : Montant.Zero
            });
            _provider.SetCell("main.Deductions.Gain Cession Materiel Location.Provincial", new Value<Montant>
            {
                Method = () => cessionMaterielLocation.GetValue<Montant>() < Montant.Zero ? -1 * cessionMaterielLocation.GetValue<Montant>() : Montant.Zero
            });

            // The label is copied from the cash-flow row so both statements show the same wording.
            ICell libelleCell = Etat.GetCell(EtatTypes.FluxTresorerie, "main.Ajustements", "Gain radiation dette", "Libelle");
            perte = Etat.GetCell(EtatTypes.FluxTresorerie, "main.Ajustements", "Gain radiation dette", "Courant");
            _provider.SetCell("main.Deductions.Gain Radiation.Libelle", new Value<String>(new AppliedValueFormula<String>(libelleCell.GetValue<String>)));
            // A negative write-off adjustment is deducted as a positive amount; positive values
            // were added in Ajouts.Perte Radiation.
            _provider.SetCell("main.Deductions.Gain Radiation.Federal", new Value<Montant>
            {
                Method = () => perte.GetValue<Montant>() < Montant.Zero ? -1 * perte.GetValue<Montant>() : Montant.Zero
            });
            _provider.SetCell("main.Deductions.Gain Radiation.Provincial", new Value<Montant>
            {
                Method = () => perte.GetValue<Montant>() < Montant.Zero ? -1 * perte.GetValue<Montant>() : Montant.Zero
            });

            // A negative extraordinary item balance is deducted, negated.
            _provider.SetCell("main.Deductions.Gain Element Extraordinaire.Federal", new Value<Montant>
            {
                Method = () => Chiffrier.Courant(PerteElementExtraordinaire) < Montant.Zero ? -1 * Chiffrier.Courant(PerteElementExtraordinaire) : Montant.Zero
            });
            _provider.SetCell("main.Deductions.Gain Element Extraordinaire.Provincial", new Value<Montant>
            {
                Method = () => Chiffrier.Courant(PerteElementExtraordinaire) < Montant.Zero ? -1 * Chiffrier.Courant(PerteElementExtraordinaire) : Montant.Zero
            });

            // Other income deductions take a positive balance as is for entities that are not
            // individuals in business; the negative case was added in Ajouts.
            _provider.SetCell("main.Deductions.Autre Produits 1.Libelle", new Value<String>(new AppliedValueFormula<String>(
                () => string.Format("{0} selon les états financiers", Chiffrier.Libelle(AutreProduits1))
            )));
            _provider.SetCell("main.Deductions.Autre Produits 1.Federal", new Value<Montant>(new AppliedValueFormula<Montant>(
                () => Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires && Chiffrier.Courant(AutreProduits1) > Montant.Zero ? Chiffrier.Courant(AutreProduits1) : Montant.Zero
            )));
            _provider.SetCell("main.Deductions.Autre Produits 1.Provincial", new Value<Montant>(new AppliedValueFormula<Montant>(
                () => Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires && Chiffrier.Courant(AutreProduits1) > Montant.Zero ? Chiffrier.Courant(AutreProduits1) : Montant.Zero
            )));

            _provider.SetCell("main.Deductions.Autre Produits 2.Libelle", new Value<String>(new AppliedValueFormula<String>(
                () => string.Format("{0} selon les états financiers", Chiffrier.Libelle(AutreProduits2))
            )));
            _provider.SetCell("main.Deductions.Autre Produits 2.Federal", new Value<Montant>(new AppliedValueFormula<Montant>(
                () => Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires && Chiffrier.Courant(AutreProduits2) > Montant.Zero ? Chiffrier.Courant(AutreProduits2) : Montant.Zero
            )));
            _provider.SetCell("main.Deductions.Autre Produits 2.Provincial", new Value<Montant>(new AppliedValueFormula<Montant>(
                () => Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires && Chiffrier.Courant(AutreProduits2) > Montant.Zero ? Chiffrier.Courant(AutreProduits2) : Montant.Zero
            )));

            _provider.SetCell("main.Deductions.Autre Produits 3.Libelle", new Value<String>(new AppliedValueFormula<String>(
                () => string.Format("{0} selon les états financiers", Chiffrier.Libelle(AutreProduits3))
            )));
            _provider.SetCell("main.Deductions.Autre Produits 3.Federal", new Value<Montant>(new AppliedValueFormula<Montant>(
                () => Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires && Chiffrier.Courant(AutreProduits3) > Montant.Zero ? Chiffrier.Courant(AutreProduits3) : Montant.Zero
            )));
            _provider.SetCell("main.Deductions.Autre Produits 3.Provincial", new Value<Montant>(new AppliedValueFormula<Montant>(
                () => Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires && Chiffrier.Courant(AutreProduits3) > Montant.Zero ? Chiffrier.Courant(AutreProduits3) : Montant.Zero
            )));

            _provider.SetCell("main.Deductions.Autre Produits 4.Libelle", new Value<String>(new AppliedValueFormula<String>(
                () => string.Format("{0} selon les états financiers", Chiffrier.Libelle(AutreProduits4))
            )));
            _provider.SetCell("main.Deductions.Autre Produits 4.Federal", new Value<Montant>(new AppliedValueFormula<Montant>(
                () => Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires && Chiffrier.Courant(AutreProduits4) > Montant.Zero ? Chiffrier.Courant(AutreProduits4) : Montant.Zero
            )));
            _provider.SetCell("main.Deductions.Autre Produits 4.Provincial", new Value<Montant>(new AppliedValueFormula<Montant>(
                () => Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires && Chiffrier.Courant(AutreProduits4) > Montant.Zero ? Chiffrier.Courant(AutreProduits4) : Montant.Zero
            )));

            // Interest on notes: label and amount come from the ledger; this row is added back in
            // the extra-income base.
            _provider.SetCell("main.Deductions.Interets Billets.Libelle", new Value<String>(Chiffrier.LibelleFormula(InteretBillet)));
            _provider.SetCell("main.Deductions.Interets Billets.Federal", new Value<Montant>(Chiffrier.CourantFormula(InteretBillet)));
            _provider.SetCell("main.Deductions.Interets Billets.Provincial", new Value<Montant>(Chiffrier.CourantFormula(InteretBillet)));

            // No formula; this row is also added back in the extra-income base.
            _provider.SetCell<Montant>("main.Deductions.Partage Preferentiel.Federal");
            _provider.SetCell<Montant>("main.Deductions.Partage Preferentiel.Provincial");

            // This deduction reads the stabilization subsidy account, not the contribution account
            // used on the addition side.
            _provider.SetCell("main.Deductions.Contribution FADQ.Federal", new Value<Montant>(Chiffrier.CourantFormula(SubventionStabilisationAgricole)));
            _provider.SetCell("main.Deductions.Contribution FADQ.Provincial", new Value<Montant>(Chiffrier.CourantFormula(SubventionStabilisationAgricole)));

            // Only the provincial column computes an acquisition cost here; the federal cell is
            // declared with no formula.
            _provider.SetCell<Montant>("main.Deductions.Contribution Entreprise.Federal");
            _provider.SetCell("main.Deductions.Contribution Entreprise.Provincial", new Value<Montant>
            {
                Method = () =>
                         Placements.CoutAcquisition(
                             Chiffrier.GetLignes(
                                 ContributionEntreprise).ToArray())
            });
            // Acquisition cost over the agricultural contribution lines, in both columns.
            _provider.SetCell("main.Deductions.Contribution Agri.Federal", new Value<Montant>
            {
                Method = () =>
                         Placements.CoutAcquisition(
                             Chiffrier.GetLignes(
                                 ContributionAgri).ToArray())
            });
            _provider.SetCell("main.Deductions.Contribution Agri.Provincial", new Value<Montant>
            {
                Method = () =>
                         Placements.CoutAcquisition(
                             Chiffrier.GetLignes(
                                 ContributionAgri).ToArray())
            });

            // CSRN deduction reads its own account rather than the contribution account.
            _provider.SetCell("main.Deductions.Contribution CSRN.Federal", new Value<Montant>(Chiffrier.CourantFormula(CsrnFond2)));
            _provider.SetCell("main.Deductions.Contribution CSRN.Provincial", new Value<Montant>(Chiffrier.CourantFormula(CsrnFond2)));

            // Drainage acquisitions and development expenses come from ready-made formulas of the
            // immobilisations helper.
            _provider.SetCell("main.Deductions.Drainage.Federal", new Value<Montant>(Immos.AcquisitionFormula(Drainage)));
            _provider.SetCell("main.Deductions.Drainage.Provincial", new Value<Montant>(Immos.AcquisitionFormula(Drainage)));

            _provider.SetCell("main.Deductions.Frais Developpement.Federal", new Value<Montant>(Immos.DepenseFormula(FraisDeveloppement)));
            _provider.SetCell("main.Deductions.Frais Developpement.Provincial", new Value<Montant>(Immos.DepenseFormula(FraisDeveloppement)));

            // Capital repaid on the lease-acquisition debts is deducted in both columns.
            _provider.SetCell("main.Deductions.Frais Location Acquisition.Federal", new Value<Montant>
            {
                Method = () => Dettes.RemboursementCapital(FraisLocAcq)
            });
            _provider.SetCell("main.Deductions.Frais Location Acquisition.Provincial", new Value<Montant>
            {
                Method = () => Dettes.RemboursementCapital(FraisLocAcq)
            });

            // Same walk over investment-share details as Ajouts.Ristournes, summing each detail's
            // Fisc_reportFed (Fisc_reportProv in the provincial row).
            _provider.SetCell("main.Deductions.Deductions Ristournes.Federal", new Value<Montant>
            {
                Method = () => Chiffrier.GetSection(PlacementsParts).SelectMany(l => l.SousLignes).Where(sl => sl.Details is IDetails<DetailPlacementParts>).SelectMany(sl => sl.Details).Cast<DetailPlacementParts>()
                                .Aggregate(Montant.Zero, (m, d) => m + d.Fisc_reportFed())
            });
            _provider.SetCell("main.Deductions.Deductions Ristournes.Provincial", new Value<Montant>
            {
                Method = () => Chiffrier.GetSection(PlacementsParts).SelectMany(l => l.SousLignes).Where(sl => sl.Details is IDetails<DetailPlacementParts>).SelectMany(sl => sl.Details).Cast<DetailPlacementParts>()
                                .Aggregate(Montant.Zero, (m, d) => m + d.Fisc_reportProv())
            });

            // Repeating row with seven items (values 1 to 7); its amount cells carry no formula.
            _provider.SetRow("main.Deductions.Additionnel", new Items<int>
            {
                Method = () => Enumerable.Range(1, 7)
            });
            _provider.SetCell<Montant>("main.Deductions.Additionnel.Federal");
            _provider.SetCell<Montant>("main.Deductions.Additionnel.Provincial");

            // Prior-year extra income: the label names the previous year, the amounts carry no
            // formula, and the row is added back in the current extra-income base.
            _provider.SetCell("main.Deductions.Revenu additionnel.Libelle", new Value<String>
            {
                Method = () => string.Format("Revenu additionnel {0}", Annees.AnneePrecedente())
            });
            _provider.SetCell<Montant>("main.Deductions.Revenu additionnel.Federal");
            _provider.SetCell<Montant>("main.Deductions.Revenu additionnel.Provincial");

            {
                // Sums every cell in the Deductions column, including the repeating and prior-year
                // extra-income rows.
                ICell cell = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Federal");
                _provider.SetCell("main.Sous Total Deductions.Federal",
                                  new Value<Montant>(() => 
                                      cell.GetValue<Montant>((m1, m2) => m1 + m2)));
            }

            {
                ICell cell = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions", "Provincial");
                _provider.SetCell("main.Sous Total Deductions.Provincial",
                                  new Value<Montant>(() => cell.GetValue<Montant>((m1, m2) => m1 + m2)));
            }

            {
                ICell federal = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main", "Perte nette", "Federal");
                ICell provincial = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main", "Perte nette", "Provincial");

                // Both columns zero or positive reads Revenu net (so two zeros read Revenu net),
                // both zero or negative reads Perte nette, and opposite signs get the combined
                // wording; the cash method appends its suffix. Example: 500 and -20 gives the
                // combined wording.
                _provider.SetCell("main.Perte nette.Libelle", new Value<String>
                {
                    Method = () =>
                    {
                        Montant val = federal.GetValue<Montant>();
                        Montant val2 = provincial.GetValue<Montant>();
                        return string.Format("{0} à l'égard de l'impôt sur le revenu{1}",
                        val >= Montant.Zero && val2 >= Montant.Zero ? "Revenu net"
                        : val <= Montant.Zero && val2 <= Montant.Zero ? "Perte nette"
                            : "Revenu net (perte nette)"

                            , Entreprise.MethodeComptabilite == MethodeComptabilite.Caisse ? ", déterminé selon la méthode de la comptabilité de caisse" : string.Empty);
                    }
                });
            }
            {
                // Net result is starting profit plus additions subtotal minus deductions subtotal,
                // e.g. 10000 + 4000 - 16000 = -2000; this cell also drives the activation test and
                // the label above.
                ICell benefice1 = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main", "Benefice Net", "Federal");
                ICell ajouts1 = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main", "Sous Total Ajouts", "Federal");
                ICell deductionsv = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main", "Sous Total Deductions", "Federal");

                _provider.SetCell("main.Perte nette.Federal", new Value<Montant>
                {
                    Method =
                        () =>
                        benefice1.GetValue<Montant>() + ajouts1.GetValue<Montant>() - deductionsv.GetValue<Montant>()
                });
            }
            {

                ICell benefice2 = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main", "Benefice Net", "Provincial");
                ICell ajouts2 = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main", "Sous Total Ajouts", "Provincial");
                ICell deductions2 = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main", "Sous Total Deductions", "Provincial");
                _provider.SetCell("main.Perte nette.Provincial", new Value<Montant>
                {
                    Method =
                        () =>
                        benefice2.GetValue<Montant>() + ajouts2.GetValue<Montant>() - deductions2.GetValue<Montant>()
                });

                // Deductible and carryforward farm loss rows always evaluate to zero in both
                // columns.
                _provider.SetCell("main.Perte Agri Deductible.Federal", new Value<Montant>
                {
                    Method = () => Montant.Zero
                });
                _provider.SetCell("main.Perte Agri Deductible.Provincial", new Value<Montant>
                {
                    Method = () => Montant.Zero
                });

                _provider.SetCell("main.Perte Agri Reportable.Federal", new Value<Montant>
                {
                    Method = () => Montant.Zero
                });
                _provider.SetCell("main.Perte Agri Reportable.Provincial", new Value<Montant>
                {
                    Method = () => Montant.Zero
                });
            }

            // Sharing section of eight items whose amounts carry no formula.
            _provider.SetRow("main.Partage.Item", new Items<int>
            {
                Method = () => Enumerable.Range(1, 8)
            });
            _provider.SetCell<Montant>("main.Partage.Item.Federal");
            _provider.SetCell<Montant>("main.Partage.Item.Provincial");

            {
                // Each total sums every item of its column.
                ICell item = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Partage", "Item",
                                         "Federal");

                _provider.SetCell("main.Partage.Total.Federal", new Value<Montant>
                {
                    Method = () => item.GetValue<Montant>((m1, m2) => m1 + m2)
                });
            }
            {
                ICell item = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main.Partage", "Item",
                                         "Provincial");

                _provider.SetCell("main.Partage.Total.Provincial", new Value<Montant>
                {
                    Method = () => item.GetValue<Montant>((m1, m2) => m1 + m2)
                });
            }

            // The net result row is shown when any row of Ajouts or Deductions is visible.
            _provider.SetRow("main.Perte nette", new Visibility(
                Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts"), Etat.GetRow(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions"))
            ));

            // The additions header depends on whether the Ajouts rows and the extra-income row are
            // empty, evaluated with the count argument 1.
            _provider.SetRow("main.Ajouts.Header", new Visibility(
                Visibility.NotEmpty(VisibleState.Visible, 1, Etat.GetRow(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts"), Etat.GetRow(EtatTypes.Fisc_Sommaire_Revenus, "main", "Revenu additionnel"))
            ));
            _provider.SetRow("main.Deductions.Header", new Visibility(
                    Visibility.NotEmpty(VisibleState.Visible, 1, Etat.GetRow(EtatTypes.Fisc_Sommaire_Revenus, "main.Deductions"))
            ));
            // The sharing header is shown when any sharing item is visible.
            _provider.SetRow("main.Partage.Header", new Visibility(
                    Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(EtatTypes.Fisc_Sommaire_Revenus, "main.Partage", "Item"))
            ));
        }
    }
}
