using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Commons.DependencyInjection;
using Xunit;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Contraintes;
using ZENBELIO.Data.Chiffrier.Factories;
using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;
using ZENBELIO.Data.Chiffrier.Model.File;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Dao.Fiscal;
using ZENBELIO.Data.Dao.Report;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Factories;
using ZENBELIO.Documents.Etats.Modeles.Factories;
using ZENBELIO.Documents.Etats.Styles;

namespace ZENBELIO.Tests.Statements
{
    /// <summary>
    /// The statements of 016 computed the way Program.cs joins them: the formula objects and the
    /// managers from the dependency container, the providers' static formulas injected by the
    /// StaticDependenciesInjector, and EtatsManager building every statement from its template.
    /// The client and its worksheet are held in memory (the client file is not opened).
    /// </summary>
    public class StatementsTests
    {
        private sealed class Client : IEntrepriseClientManager
        {
            public IEntrepriseClient EntrepriseClient { get; set; }
            public event EventHandler EntrepriseClientChanged;
            public void Set(IEntrepriseClient client) { EntrepriseClient = client; EntrepriseClientChanged?.Invoke(this, EventArgs.Empty); }
            public TypeComptabilite TypeComptabilite { get { return TypeComptabilite.Balance_Verification; } }
            public event EventHandler TypeComptabiliteChanged { add { } remove { } }
            public IPersonneProvider PersonneProvider { get { return null; } }
            public IPeriodeProvider PeriodeProvider { get { return null; } }
            public event EventHandler NewDossierCreated { add { } remove { } }
            public bool GestionClientPluginLoaded { get; set; }
            public bool IsNew { get { return true; } }
            public void New(string idDossier) { }
            public void Load() { }
            public void Save() { }
            public void Close() { }
            public void StartLoad() { }
            public void FinishLoad() { }
        }

        private sealed class Worksheet : IChiffrierManager
        {
            public IChiffrier Chiffrier { get; set; }
            public event EventHandler ChiffrierChanged { add { } remove { } }
            public event EventHandler ContraintesChanged { add { } remove { } }
            public void New() { }
            public void Load() { }
            public void Save() { }
            public void Close() { }
            public void DecalerAnnee(DateTime dateDebut) { }
            public void StartLoad() { }
            public void FinishLoad() { }
        }

        /// <summary>Nothing is read from or written to a client file.</summary>
        private sealed class NoFile : IReportDao, INotesOrderDao, IPartiePersonnelleDao, ICategorieAmortissementDao, IImmoFiscaleDao, IDetailImmoFiscaleDao
        {
            public void Reset() { }
            public void Load(IDataHeap dataHeap) { }
            public void Save(IDataHeap dataHeap) { }
            public void Save(IRowPageBreakManager rowPageBreakManager) { }
            public void Load(IRowPageBreakManager rowPageBreakManager) { }
            public IEnumerable<DocumentOrder> Load(IEnumerable<Document> documents) { return new DocumentOrder[0]; }
            public void Save(IEnumerable<DocumentOrder> documents) { }
            public void Update(IEnumerable<PartiePersonnelle> partiePersonnelles) { }
            public void SaveAll(IEnumerable<PartiePersonnelle> partiePersonnelles) { }
            public PartiePersonnelle Get(Guid id) { return null; }
            public Guid Save(PartiePersonnelle value) { return Guid.Empty; }
            public Guid GetId(PartiePersonnelle value) { return Guid.Empty; }
            public bool Exists(Guid id) { return false; }
            public void Load(CategorieAmortissement categorie) { }
            public void Save(CategorieAmortissement categorie) { }
            public void Fill(ImmoFiscale immofisc, CeduleFiscaleType type) { }
            public void Save(ImmoFiscale immofisc, CeduleFiscaleType type) { }
            ImmoFiscale Commons.Serialization.DAO.IDaoBase<ImmoFiscale>.Get(Guid id) { return null; }
            public Guid Save(ImmoFiscale value) { return Guid.Empty; }
            public Guid GetId(ImmoFiscale value) { return Guid.Empty; }
            public void Fill(DetailImmoFiscale detail, CeduleFiscaleType type) { }
            public void Save(DetailImmoFiscale detail, CeduleFiscaleType type) { }
            DetailImmoFiscale Commons.Serialization.DAO.IDaoBase<DetailImmoFiscale>.Get(Guid id) { return null; }
            public Guid Save(DetailImmoFiscale value) { return Guid.Empty; }
            public Guid GetId(DetailImmoFiscale value) { return Guid.Empty; }
        }

        private sealed class Documents : IDocumentsProvider
        {
            public IEnumerable<Document> EtatsDocuments { get { return typeof(EtatTypes).GetFields().Select(f => (Document)f.GetValue(null)); } }
            public IEnumerable<Document> NotesDocuments { get { return typeof(NoteTypes).GetFields().Select(f => (Document)f.GetValue(null)); } }
            public IEnumerable<Document> LettresDocuments { get { return new Document[0]; } }
            public IEnumerable<Document> AllDocuments { get { return EtatsDocuments.Concat(NotesDocuments); } }
        }

        private static Stream OpenResource(string name)
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "016_ZENBELIOCore")))
                dir = dir.Parent;
            Assert.NotNull(dir);
            return File.OpenRead(Path.Combine(dir.FullName, "016_ZENBELIOCore", "resources", name));
        }

        private readonly Client client = new Client();
        private readonly Worksheet worksheet = new Worksheet();
        private readonly DependencyInjectionContainer container = new DependencyInjectionContainer();
        private readonly IEtatsManager etats;

        public StatementsTests()
        {
            var entreprise = new EntrepriseClient(new Documents());
            entreprise.EntiteJuridique = EntiteJuridique.Societe_Capital_Action;
            entreprise.NatureActivites = NatureActivites.Entreprise;
            entreprise.Periodes.Courant.Debut = new DateTime(2023, 1, 1);
            entreprise.Periodes.Courant.Fin = new DateTime(2023, 12, 31);
            entreprise.Periodes.Precedent.Debut = new DateTime(2022, 1, 1);
            entreprise.Periodes.Precedent.Fin = new DateTime(2022, 12, 31);
            entreprise.Mandat.MandatOptionsImpression.ImprimerBilan = true;
            entreprise.Mandat.MandatOptionsImpression.ImprimerBnr = true;

            ChiffrierModelFile modelFile;
            using (var stream = OpenResource("ZENBELIO.Core.ModelChiffrier.xml"))
                modelFile = new ChiffrierModelFile(stream);
            var providers = new ModelProviders();
            // As ChiffrierManager.CreateChiffrier does, the worksheet items get their ids from sequences.
            Ligne.SequenceIDGenerator = new SequenceIDGenerator();
            SousLigneBase.SequenceIDGenerator = new SequenceIDGenerator();
            ZENBELIO.Data.Chiffrier.Details.Detail.SequenceIDGenerator = new SequenceIDGenerator();
            worksheet.Chiffrier = new ChiffrierFactory(new MetaSectionFactory(new SectionFactory(new LigneFactory(new SousLigneFactory(), providers, providers, providers))))
                .Create(providers, modelFile.SelectModel(ChiffrierContraintes.Tous), null);
            // Lines open to the user's own sub-lines get one, as on import.
            foreach (var ligne in worksheet.Chiffrier.Lignes.Where(l => l.AllowDynamic).ToList())
                ligne.CreateSousLigne(ligne.Libelle);

            var styles = new StyleRepository();
            using (var css = OpenResource("ZENBELIO.Core.Documents.Etats.Models.Styles.css"))
                new CSSStyleParser().Parse(styles, css);
            var noFile = new NoFile();

            // As Program.cs registers them (Documents, formulas and managers).
            container
                .Register(client, "entrepriseClientManager")
                .Register(worksheet, "chiffrierManager")
                .Register(noFile, "reportDao")
                .Register(styles, "styleRepository")
                .Register<ZENBELIO.Core.Providers.StaticTypeComptabiliteProvider>("typeComptabiliteProvider")
                .Register<SimpleDataHeap>("reportDataHeap")
                .Register<HTMLEtatModelFactory>("etatModelFactory")
                .Register<IdentifierProvider>("identifierProvider")
                .Register<DataHeapManualValueProvider>("manualValueProvider")
                .Register<EtatFactory>("etatFactory")
                .Register<CellFactory>("cellFactory")
                .Register<RowFactory>("rowFactory")
                .Register<ColumnFactory>("columnFactory")
                .Register<RowPageBreakManager>("rowPageBreakManager")
                .Register<AnneeFiscaleUniqueCellVisibilityProvider>("anneeFiscaleUniqueCellVisibilityProvider")
                .Register<FiscalManager>("fiscalManager")
                .Register<EtatsManager>("etatsManager")
                .Register<DocumentsOrderManager>("notesOrderManager")
                .Register<EtatFormulas>("etat")
                .Register<ChiffrierFormulas>("chiffrier")
                .Register<ImmoFormulas>("immos")
                .Register<EntrepriseFormulas>("entreprise")
                .Register<AnneesFormulas>("annees")
                .Register<ProprietairesFormulas>("proprietaires")
                .Register<OrderFormulas>("orders")
                .Register<PlacementsFormulas>("placements")
                .Register<DettesFormulas>("dettes")
                .Register<ActionsFormulas>("actions")
                .Register<FiscalFormulas>("fiscal")
                .Register<VisibilityFormulas>("visibility");

            // Program.cs injects the statics of the worksheet details and of every formula provider
            // before a client is loaded.
            var injector = new StaticDependenciesInjector(container);
            foreach (var type in typeof(ZENBELIO.Data.Chiffrier.Details.DetailDetteLongTerme).Assembly.GetTypes().Where(t => t.Namespace == "ZENBELIO.Data.Chiffrier.Details"))
                injector.InjectDependencies(type);
            foreach (var type in typeof(EtatTypes).Assembly.GetTypes().Where(t => t.Namespace != null
                && (t.Namespace.StartsWith("ZENBELIO.Core.Documents.Etats.FormulasProviders") || t == typeof(AnneeFiscaleUniqueCellVisibilityProvider) || t == typeof(ImmoFormulas))))
                injector.InjectDependencies(type);

            // As ClientManager.New does for a new client file: the statements, then their order.
            etats = container.Resolve<IEtatsManager>();
            var orders = container.Resolve<IDocumentsOrderManager>();
            client.Set(entreprise);
            etats.New();
            orders.New();
        }

        private sealed class ModelProviders : ITypeComptabiliteProvider, IEntiteJuridiqueProvider, ICategoriesAmortissementProvider, IPartiePersonnellesProvider
        {
            public TypeComptabilite TypeComptabilite { get { return TypeComptabilite.Balance_Verification; } }
            public event EventHandler TypeComptabiliteChanged { add { } remove { } }
            public EntiteJuridique EntiteJuridique { get { return EntiteJuridique.Societe_Capital_Action; } }
            public IEnumerable<CategorieAmortissement> CategoriesAmortissement { get { return new CategorieAmortissement[0]; } }
            public Dictionary<PartieType, PartiePersonnelle> PartiePersonnelles { get; } =
                Enum.GetValues(typeof(PartieType)).Cast<PartieType>().ToDictionary(t => t, t => new PartiePersonnelle(t));
        }

        /// <summary>
        /// A trial balance amount: debit when positive, credit when negative, on the first
        /// sub-line of the line (one is made when the line has none).
        /// </summary>
        private void Solde(string noLigne, double montant)
        {
            var ligne = worksheet.Chiffrier.Lignes[noLigne];
            var sousLigne = ligne.SousLignes.FirstOrDefault() ?? ligne.CreateSousLigne("Essai");
            if (montant >= 0)
                sousLigne.BalanceVerificationDebit = montant;
            else
                sousLigne.BalanceVerificationCredit = -montant;
        }

        private Montant Cell(Document etat, string section, string row, string column)
        {
            return container.Resolve<EtatFormulas>().GetCell(etat, section, row, column).GetValue<Montant>();
        }

        [Fact]
        public void BalanceSheetTotalsTheWorksheet()
        {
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
            Solde("715000", 3000);     // loyer

            Assert.Equal(new Montant(7000), Cell(EtatTypes.Resultat, "main", "Benefice net", "Courant"));
            // The statement of retained earnings adds the net income of the results statement;
            // the balance sheet reads the worksheet, whose net income line holds the same result.
            Assert.Equal(new Montant(11000), Cell(EtatTypes.BNR, "main", "Solde fin", "Courant"));
            Assert.Equal(new Montant(11000), Cell(EtatTypes.Bilan, "main.Capitaux", "Benefices non repartis", "Courant"));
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
                using (var stream = OpenResource(m.Groups["file"].Value))
                    factory.BuildEtat(stream, formulas, doc);
                missing.AddRange(formulas.Cells.Select(c => m.Groups["file"].Value + " cell " + c.Id));
                missing.AddRange(formulas.Rows.Select(r => m.Groups["file"].Value + " row " + r.Id));
                missing.AddRange(formulas.Columns.Select(c => m.Groups["file"].Value + " column " + c.Id));
            }
            // NC_Capital_Actions names two rows without their section (provider slip, see report).
            const string capital = "ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Capital_Actions.htm row ";
            Assert.Equal(new[] { capital + "Empty AutresActions", capital + "Empty RachetablesCapitauxPropres" }, missing.OrderBy(x => x).ToArray());
        }
    }
}
