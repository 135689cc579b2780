using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Commons.DependencyInjection;
using Xunit;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Factories;

namespace ZENBELIO.Tests.Statements
{
    /// <summary>
    /// The statements of 016 computed the way Program.cs joins them (see StatementsHarness), for
    /// a company with share capital.
    /// </summary>
    public class StatementsTests
    {
        private readonly StatementsHarness harness = new StatementsHarness(EntiteJuridique.Societe_Capital_Action);
        private DependencyInjectionContainer container { get { return harness.Container; } }
        private IEtatsManager etats { get { return harness.Etats; } }

        private void Solde(string noLigne, double montant) { harness.Solde(noLigne, montant); }

        private Montant Cell(Document etat, string section, string row, string column)
        {
            return container.Resolve<EtatFormulas>().GetCell(etat, section, row, column).GetValue<Montant>();
        }

        [Fact]
        public void BalanceSheetTotalsTheWorksheet()
        {
            // Every line of a company's worksheet that takes an amount (not the computed short-term
            // portions and net income) is read by the Bilan, directly or through the results
            // statement's net income: an amount on any of them against cash keeps it balanced.
            foreach (var ligne in harness.Chiffrier.Sections.Where(s => s.NoSection != "300000" && s.NoSection != "310000")
                .SelectMany(s => s).Where(l => l.SousLignes.All(sl => sl is ZENBELIO.Data.Chiffrier.RegularisableSousLigne)).ToList())
            {
                var sousLigne = harness.Solde(ligne.NoLigne, 1000);
                var encaisse = harness.Solde("100100", -1000);
                Assert.True(Cell(EtatTypes.Bilan, "main", "Total Actif", "Courant") == Cell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Courant"), ligne.NoLigne + " is left out of the Bilan");
                sousLigne.BalanceVerificationDebit = Montant.Zero;
                encaisse.BalanceVerificationCredit = Montant.Zero;
            }

            Solde("114000", 5000);     // placements temporaires
            Solde("120100", 3000);     // créances
            Solde("215100", -2500);    // créditeurs
            Solde("321000", -1000);    // capital-actions catégorie A
            Solde("330500", -4500);    // bénéfices non répartis au début

            Assert.Equal(new Montant(8000), Cell(EtatTypes.Bilan, "main", "Sous total actifs court terme", "Courant"));
            Assert.Equal(new Montant(8000), Cell(EtatTypes.Bilan, "main", "Total Actif", "Courant"));
            Assert.Equal(new Montant(2500), Cell(EtatTypes.Bilan, "main", "Sous total passif CT", "Courant"));
            // Equity: shares 1 000 and retained earnings 4 500, so the sheet balances.
            Assert.Equal(new Montant(5500), Cell(EtatTypes.Bilan, "main", "Sous total capitaux", "Courant"));
            Assert.Equal(Cell(EtatTypes.Bilan, "main", "Total Actif", "Courant"), Cell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Courant"));
        }

        [Fact]
        public void NetIncomeFlowsIntoRetainedEarnings()
        {
            Solde("330500", -4000);    // solde au début
            Solde("600100", -10000);   // ventes
            Solde("400050", -2000);    // ventes diverses (a revenue line of every revenue section is read)
            Solde("714000", 3000);     // loyer

            Assert.Equal(new Montant(9000), Cell(EtatTypes.Resultat, "main", "Benefice net", "Courant"));
            // The statement of retained earnings adds the net income of the results statement;
            // the balance sheet shows its closing balance.
            Assert.Equal(new Montant(13000), Cell(EtatTypes.BNR, "main", "Solde fin", "Courant"));
            Assert.Equal(new Montant(13000), Cell(EtatTypes.Bilan, "main.Capitaux", "Benefices non repartis", "Courant"));
        }

        /// <summary>
        /// The notes letter's "[NomEtats] ne sont pas consolidés" sentence ([NonConsolide?...]) is
        /// kept for non-consolidated statements, not for consolidated ones, and follows a change of
        /// the statements' type.
        /// </summary>
        [Fact]
        public void NonConsolidatedConditionHoldsForNonConsolidatedStatementsOnly()
        {
            var condition = new ZENBELIO.Core.Lettres.Conditions.NonConsolideCondition(container.Resolve<IChiffrierManager>(), harness.ClientManager);
            var mandat = harness.ClientManager.EntrepriseClient.Mandat;
            mandat.TypeDalteRio = ZENBELIO.Data.Entreprises.Clients.Mandats.TypeDalteRio.NonConsolides;
            Assert.True(condition.GetResult(null));
            var changes = 0;
            condition.ResultChanged += (s, e) => changes++;
            mandat.TypeDalteRio = ZENBELIO.Data.Entreprises.Clients.Mandats.TypeDalteRio.Consolides;
            Assert.False(condition.GetResult(null));
            Assert.Equal(1, changes);
        }

        [Fact]
        public void NoteIsActivatedByItsTitleCheckBox()
        {
            var note = NoteTypes.NC_Continuite_Exploitation;
            var checkBox = (Cell)etats.GetEtat(note).GetSection("Main").GetRow("Titre").GetCell("CheckBox");

            Assert.False(container.Resolve<EtatFormulas>().IsActivated(note));
            checkBox.Value = true;
            Assert.True(container.Resolve<EtatFormulas>().IsActivated(note));
        }
    
        [Fact]
        public void CashFlowFinancingTitleFollowsItsRows()
        {
            var titre = etats.GetEtat(EtatTypes.FluxTresorerie).GetSection("main").GetRow("Titre Activites Financement");
            Assert.False(titre.IsVisible(ZENBELIO.Documents.Etats.Formules.VisibleState.PackingVisible));

            Solde("200100", -2000);    // emprunt bancaire
            Assert.Equal(new Montant(2000), Cell(EtatTypes.FluxTresorerie, "main", "Total activites financement", "Courant"));
            Assert.True(titre.IsVisible(ZENBELIO.Documents.Etats.Formules.VisibleState.PackingVisible));
        }

        /// <summary>A store that is never read nor written (each call does nothing).</summary>
        private sealed class NoFile<T> : System.Runtime.Remoting.Proxies.RealProxy
        {
            private NoFile() : base(typeof(T)) { }
            public static T Instance { get { return (T)new NoFile<T>().GetTransparentProxy(); } }
            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
                return new System.Runtime.Remoting.Messaging.ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// The lead sheet of the intangible assets held for sale lists the lines of their section
        /// (185720); it named a section no worksheet has and stayed empty.
        /// </summary>
        [Fact]
        public void IntangiblesHeldForSaleLeadSheetListsItsSection()
        {
            var manager = new FeuilleMaitresseManager(NoFile<ZENBELIO.Data.Dao.FeuillesMaitresses.IFeuilleMaitresseDao>.Instance,
                NoFile<ZENBELIO.Data.Dao.FeuillesMaitresses.ILigneFeuilleMaitresseDao>.Instance, container.Resolve<IChiffrierManager>());
            manager.New();

            var feuille = manager.FeuillesMaitresses.Single(f => f.Name == "Actifs incorporels disponibles à la vente");
            var sousLignes = harness.Chiffrier.Sections["185720"].SelectMany(l => l.SousLignes).ToList();
            Assert.NotEmpty(sousLignes);
            Assert.Equal(sousLignes, feuille.Lignes.Select(l => l.SousLigne));
        }

        /// <summary>
        /// A loan renewed at the same balance (10 000 at the start, 5 000 borrowed, 5 000
        /// repaid) shows the 5 000 borrowed and the 5 000 repaid as an outflow (the repayment read
        /// +5 000, so the loan was counted twice in the financing).
        /// </summary>
        [Fact]
        public void CashFlowRepaysARenewedLoan()
        {
            var dette = (ZENBELIO.Data.Chiffrier.Details.DetailDetteLongTerme)harness.Chiffrier.Lignes["250200"].CreateSousLigne("Hypothèque").Details.Single();
            dette.SoldeAnP = new Montant(10000);
            dette.NewEmprunt = new Montant(5000);
            dette.CapitalRembourse = new Montant(5000);

            Assert.Equal(new Montant(5000), Cell(EtatTypes.FluxTresorerie, "main.Financement", "Emprunts long terme", "Courant"));
            Assert.Equal(new Montant(-5000), Cell(EtatTypes.FluxTresorerie, "main.Financement", "Remboursement dette long terme", "Courant"));
        }

        /// <summary>
        /// The accounting package prints the statements that are activated (DocumentPrintFactory):
        /// a company with share capital gets its retained earnings, not a partners' capital statement;
        /// sales with no cost of sales, their revenue not printed in the annex (the default option),
        /// give no revenue annex (once printed with a blank title and no rows), nor a
        /// partners' income statement (once printed as an empty "Établissement du revenu - Associés").
        /// </summary>
        [Fact]
        public void CompanyPrintsNoPartnersCapital()
        {
            Solde("600100", -5000);    // ventes
            Assert.True(etats.GetEtat(EtatTypes.BNR).Activated);
            Assert.False(etats.GetEtat(EtatTypes.CapitalAssocies).Activated);
            Assert.False(etats.GetEtat(EtatTypes.ChiffreAffaire).Activated);
            Assert.False(etats.GetEtat(EtatTypes.Fisc_Etablissement_Revenu).Activated);
        }

        /// <summary>
        /// A partnership's tax income is split by the partners' shares and the shares
        /// add up to it; at 70 / 30 (the ratio 0.7 is kept as a float) the first partner had a
        /// dollar less.
        /// </summary>
        [Fact]
        public void PartnersSharesAddUpToTaxIncome()
        {
            var societe = new StatementsHarness(EntiteJuridique.Societe_Commandite);
            var associes = (ZENBELIO.Data.Entreprises.Clients.Proprietaires.Associes)societe.ClientManager.EntrepriseClient.Proprietaires;
            var marc = associes.TypedCreate(new ZENBELIO.Data.Personnes.Personne { Nom = "Lavoie", Prenom = "Marc" });
            var anne = associes.TypedCreate(new ZENBELIO.Data.Personnes.Personne { Nom = "Roy", Prenom = "Anne" });
            marc.PourcentageParts = Pourcentage.Parse("70");
            anne.PourcentageParts = Pourcentage.Parse("30");
            societe.Solde("100100", 32000);
            societe.Solde("600100", -32000);    // ventes

            var formulas = societe.Container.Resolve<EtatFormulas>();
            Func<object, Montant> part = a => formulas.GetCell(EtatTypes.Fisc_Etablissement_Revenu, "main.Federal", "Part Perte Nette", "Associe", a).GetValue<Montant>();
            Assert.Equal(new Montant(32000), formulas.GetCell(EtatTypes.Fisc_Sommaire_Revenus, "main", "Perte nette", "Federal").GetValue<Montant>());
            Assert.Equal(new[] { new Montant(22400), new Montant(9600) }, new[] { part(marc), part(anne) });
            Assert.Equal(new Montant(32000), formulas.GetCell(EtatTypes.Fisc_Etablissement_Revenu, "main.Federal", "Part Perte Nette", "Total").GetValue<Montant>());
            marc.PourcentageParts = Pourcentage.Parse("33.33");     // shares with cents: 10,665.60 and 21,334.40
            anne.PourcentageParts = Pourcentage.Parse("66.67");
            Assert.Equal(new[] { new Montant(10666), new Montant(21334) }, new[] { part(marc), part(anne) });
        }

        /// <summary>
        /// A loss on the disposal of leased assets is added back on its own row of the tax
        /// summary (each row read the last cash flow adjustment assigned, the rental equipment one).
        /// </summary>
        [Fact]
        public void TaxSummaryAddsBackEachDisposalLoss()
        {
            Solde("776000", 1500);     // perte sur cession de biens loués

            Assert.Equal(new Montant(1500), Cell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Perte Cession Biens Loues", "Federal"));
            Assert.Equal(Montant.Zero, Cell(EtatTypes.Fisc_Sommaire_Revenus, "main.Ajouts", "Perte Cession Materiel Location", "Federal"));
        }

        /// <summary>
        /// The rental tax summary's net income starts from the rental profit of the
        /// statements (it was only the additions less the deductions).
        /// </summary>
        [Fact]
        public void RentalTaxIncomeStartsFromRentalProfit()
        {
            Solde("800100", -12000);   // loyers
            Solde("820100", 2000);     // entretien et réparations

            Assert.Equal(new Montant(10000), Cell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main", "Benefice Net", "Federal"));
            Assert.Equal(new Montant(10000), Cell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main", "Revenu net", "Federal"));
            Assert.Equal(new Montant(10000), Cell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main", "Revenu net", "Provincial"));
        }

        /// <summary>
        /// The rows the results statement prints carry a French label or none, never
        /// their row id: the expenses heading above the expenses, the subtotals unlabelled.
        /// </summary>
        [Fact]
        public void ResultsPrintFrenchLabels()
        {
            Solde("600100", -5000);    // ventes
            Solde("710100", 2000);     // salaires (frais d'administration)
            Solde("765000", 500);      // intérêts et frais bancaires (frais financiers)

            var labels = etats.GetEtat(EtatTypes.Resultat).Rows
                .Where(r => r.IsVisible(ZENBELIO.Documents.Etats.Formules.VisibleState.PrintVisible) && r.Cells.Any())
                .Select(r => (r.Cells.First().Value as string ?? "").Replace('\u00A0', ' ').Trim()).Where(l => l != "").ToList();
            Assert.Equal(new[] { "CHIFFRE D'AFFAIRES", "FRAIS D'EXPLOITATION", "Frais d'administration (annexe A)", "Frais financiers (annexe B)", "BÉNÉFICE D'EXPLOITATION", "BÉNÉFICE NET" }, labels);
        }

        /// <summary>
        /// A client whose one asset is on 177000 Mobilier de bureau, none on 177900
        /// Logiciels (the capital gain schedule moves the first after the second), opens the
        /// fiscal summary and the income tax note: every cell of them reads.
        /// </summary>
        [Fact]
        public void OfficeFurnitureAloneOpensTaxSummaryAndNotes()
        {
            var logiciels = harness.Chiffrier.Lignes["177900"];
            logiciels.Remove(logiciels.SousLignes.First());
            Solde("177000", 12000);    // mobilier de bureau
            foreach (var document in new[] { EtatTypes.Fisc_Sommaire_Revenus, NoteTypes.NC_Impots_Sur_Benefices })
                Assert.NotEmpty(etats.GetEtat(document).Rows.SelectMany(r => r.Cells).Select(c => c.Value).ToList());
        }

        /// <summary>
        /// The annex's creditors and accrued charges add to the Bilan's "Créditeurs et
        /// frais courus" (222300 among the creditors, 230100 once, among the accrued charges).
        /// </summary>
        [Fact]
        public void PayablesAnnexAddsToBalanceSheet()
        {
            Solde("215100", -6200);    // fournisseurs
            Solde("221100", -1100);    // TPS à payer (taxes de vente au Bilan)
            Solde("222300", -400);     // créditeurs divers
            Solde("230100", -300);     // intérêts courus
            Solde("230500", -1500);    // autres frais courus

            Assert.Equal(new Montant(8400), Cell(EtatTypes.Bilan, "main.Passif", "Crediteurs et frais courus", "Courant"));
            Assert.Equal(new Montant(8400), Cell(EtatTypes.DebiteursCrediteurs, "main", "Total crediteurs", "Courant") + Cell(EtatTypes.DebiteursCrediteurs, "main", "Total frais courus", "Courant"));
        }

        /// <summary>
        /// A company's stock on the worksheet's Stocks line (140000) is in the Stocks note,
        /// whose total is the Bilan's Stocks.
        /// </summary>
        [Fact]
        public void StocksNoteAddsToBalanceSheet()
        {
            Solde("140000", 8000);     // stocks

            Assert.Equal(new Montant(8000), Cell(EtatTypes.Bilan, "main.Actif", "Stocks", "Courant"));
            Assert.Equal(new Montant(8000), Cell(NoteTypes.NC_Stocks, "Main", "Total", "Courant"));
        }

        /// <summary>
        /// Every formula provider the EtatsManager names finds, in its template, each cell, row and
        /// column it gives a formula to (EtatFactory takes the formulas it places out of the provider,
        /// so what stays behind names an id the template lacks).
        /// </summary>
        [Fact]
        public void EveryProviderFindsItsIds()
        {
            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(root.FullName, "016_ZENBELIOCore")))
                root = root.Parent;
            var manager = File.ReadAllText(Path.Combine(root.FullName, "016_ZENBELIOCore", "src", "Managers", "EtatsManager.cs"));
            var factory = container.Resolve<IEtatFactory>();
            var missing = new List<string>();
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(manager,
                "new EtatDescriptor\\(\"(?<file>[^\"]+)\", *(?<kind>EtatTypes|NoteTypes)\\.(?<type>\\w+), *new (?<cls>\\w+)\\((?<arg>[^)]*)\\)"))
            {
                var doc = (Document)(m.Groups["kind"].Value == "EtatTypes" ? typeof(EtatTypes) : typeof(NoteTypes)).GetField(m.Groups["type"].Value).GetValue(null);
                var type = typeof(EtatTypes).Assembly.GetTypes().First(t => t.Name == m.Groups["cls"].Value);
                var arg = m.Groups["arg"].Value.Trim();
                var provider = arg == "" ? Activator.CreateInstance(type)
                    : arg == "true" || arg == "false" ? Activator.CreateInstance(type, new object[] { arg == "true" })
                    : arg.StartsWith("NoteTypes.") ? Activator.CreateInstance(type, typeof(NoteTypes).GetField(arg.Substring(10)).GetValue(null))
                    : Activator.CreateInstance(type, container.Resolve<IManualValueProvider>());
                var formulas = (ZENBELIO.Documents.Etats.Formules.FormulasProvider)type.GetProperty("FormulasProvider").GetValue(provider);
                using (var stream = StatementsHarness.OpenResource(m.Groups["file"].Value))
                    factory.BuildEtat(stream, formulas, doc);
                missing.AddRange(formulas.Cells.Select(c => m.Groups["file"].Value + " cell " + c.Id));
                missing.AddRange(formulas.Rows.Select(r => m.Groups["file"].Value + " row " + r.Id));
                missing.AddRange(formulas.Columns.Select(c => m.Groups["file"].Value + " column " + c.Id));
            }
            Assert.Empty(missing);
        }

        /// <summary>
        /// The capital cost allowance schedule: an expense typed over what is left to depreciate
        /// (cost 10 000, opening depreciation 7 000, expense 4 000) is taken back by the adjustment
        /// (-1 000), so the closing depreciation is the closing cost (the adjustment read +3 000 and
        /// the closing 14 000). An asset whose cost is split 75 / 25 keeps its non-deductible closing
        /// cost at a quarter when its deductible closing cost is typed (it became the typed amount).
        /// </summary>
        [Fact]
        public void TaxScheduleCapsDepreciationAtCostAndKeepsTheNonDeductiblePart()
        {
            var sousLigne = harness.Chiffrier.Lignes["176900"].SousLignes.First();
            var detail = (ZENBELIO.Data.Chiffrier.Details.DetailImmobilisation)sousLigne.Details.CreateDetail("Tracteur");
            detail.CoutAnP = new Montant(10000);
            detail.AmmSoldeAnP = new Montant(7000);
            detail.AmmDepense = new Montant(1000);      // the harness has no period to compute it
            var immo = container.Resolve<IFiscalManager>().CeduleFederale.Items.Single(i => i.Comptable == sousLigne);
            var fiscal = immo.Items.Single();
            fiscal.AmmDepense = new Montant(4000);

            Assert.Equal(new Montant(-1000), fiscal.AmmAjustement);
            Assert.Equal(new Montant(10000), fiscal.AmmSoldeAnC);
            Assert.Equal(new Montant(10000), immo.AmmSoldeAnC);

            var pna = new ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations.ImmoFiscalePNA(sousLigne, null).Items.Single();
            detail.CoutAnP = new Montant(20000);
            Assert.Equal(new Montant(15000), pna.CoutAnC);
            Assert.Equal(new Montant(5000), pna.CoutAnCPNA);
            pna.CoutAnC = new Montant(15000);
            Assert.Equal(new Montant(5000), pna.CoutAnCPNA);
        }

        /// <summary>
        /// Moving the tax schedule to the next year opens it at last year's closing non-deductible
        /// cost (2 000 opening + 1 000 acquired gives 3 000; it stayed at the 2 000 opening).
        /// </summary>
        [Fact]
        public void NextYearTaxScheduleOpensAtTheClosingNonDeductibleCost()
        {
            var sousLigne = harness.Chiffrier.Lignes["176900"].SousLignes.First();
            var detail = (ZENBELIO.Data.Chiffrier.Details.DetailImmobilisation)sousLigne.Details.CreateDetail("Tracteur");
            detail.CoutAnP = new Montant(10000);
            detail.AmmDepense = new Montant(1000);      // the harness has no period to compute it
            var fiscalManager = container.Resolve<IFiscalManager>();
            var immo = fiscalManager.CeduleFederale.Items.Single(i => i.Comptable == sousLigne);
            var fiscal = immo.Items.Single();
            foreach (var cedule in new[] { fiscalManager.CeduleFederale, fiscalManager.CeduleProvinciale, fiscalManager.CeduleFederaleLocation, fiscalManager.CeduleProvincialeLocation })
                foreach (var item in cedule.Items.SelectMany(i => i.Items))
                    item.AmmDepense = new Montant(1000);
            fiscal.CoutAnPPNA = new Montant(2000);
            fiscal.CoutAcquisitionPNA = new Montant(1000);
            Assert.Equal(new Montant(3000), immo.CoutAnCPNA);

            fiscalManager.DecalerAnnee();

            Assert.Equal(new Montant(3000), fiscal.CoutAnPPNA);
            Assert.Equal(new Montant(3000), immo.CoutAnPPNA);
        }
    }
}
