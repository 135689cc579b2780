/*
 * Builds an in-memory client and worksheet and wires the statement formulas, managers and stores
 * into one dependency container, so statements can be computed without a client file. The
 * constructor sets the client's periods and print options, builds the worksheet from the model XML
 * resource, and parses the CSS styles. It then registers instances and types by name, injects
 * static dependencies into selected types, and resolves the managers, calling New on each in a
 * fixed order. The Client and Worksheet stubs hold the only state the managers read, and NoFile
 * answers every store call with an empty or default value. After construction, Solde writes trial
 * balance amounts onto worksheet sub-lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Commons.DependencyInjection;
using Xunit;
using ZENBELIO.Core.ImportExport.Export.IGRF;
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
    /// The statements of 016 joined the way Program.cs joins them: the formula objects and the
    /// managers from the dependency container, the providers' static formulas (and those of the
    /// TaxprepT1Exporter) injected by the StaticDependenciesInjector, and EtatsManager building
    /// every statement from its template. The client and its worksheet are held in memory (the
    /// client file is not opened).
    /// </summary>
    public sealed class StatementsHarness
    {
        /// <summary>
        /// Only EntrepriseClient and its changed event carry state; every other member is a fixed
        /// value or a no-op.
        /// </summary>
        private sealed class Client : IEntrepriseClientManager
        {
            public IEntrepriseClient EntrepriseClient { get; set; }
            public event EventHandler EntrepriseClientChanged;
            /// <summary>
            /// The client is stored before the event is raised, so a handler that reads
            /// EntrepriseClient sees the new client; the constructor calls this after resolving the
            /// managers, so their subscriptions are already in place.
            /// </summary>
            public void Set(IEntrepriseClient client) { EntrepriseClient = client; EntrepriseClientChanged?.Invoke(this, EventArgs.Empty); }
            public TypeComptabilite TypeComptabilite { get { return TypeComptabilite.Balance_Verification; } }
            /// <summary>
            /// Handlers are dropped on add, so this event never reaches anyone.
            /// </summary>
            public event EventHandler TypeComptabiliteChanged { add { } remove { } }
            /// <summary>
            /// Both providers are null, so any code reading them gets null.
            /// </summary>
            public IPersonneProvider PersonneProvider { get { return null; } }
            public IPeriodeProvider PeriodeProvider { get { return null; } }
            public event EventHandler NewDossierCreated { add { } remove { } }
            public bool GestionClientPluginLoaded { get; set; }
            /// <summary>
            /// Reports a new file at all times, which matches the constructor creating everything
            /// with New.
            /// </summary>
            public bool IsNew { get { return true; } }
            public void New(string idDossier) { }
            public void Load() { }
            public void Save() { }
            public void Close() { }
            public void StartLoad() { }
            public void FinishLoad() { }
        }

        /// <summary>
        /// Holds the IChiffrier built in the constructor; the change events drop their handlers, so
        /// replacing Chiffrier later notifies no one.
        /// </summary>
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
            /// <summary>
            /// Loads leave their argument unchanged and saves discard it, so every value stays what
            /// the harness or the managers set in memory.
            /// </summary>
            public void Reset() { }
            public void Load(IDataHeap dataHeap) { }
            public void Save(IDataHeap dataHeap) { }
            public void Save(IRowPageBreakManager rowPageBreakManager) { }
            public void Load(IRowPageBreakManager rowPageBreakManager) { }
            /// <summary>
            /// An empty order list means no saved document order exists; the order manager then
            /// works from its own default.
            /// </summary>
            public IEnumerable<DocumentOrder> Load(IEnumerable<Document> documents) { return new DocumentOrder[0]; }
            public void Save(IEnumerable<DocumentOrder> documents) { }
            public void Update(IEnumerable<PartiePersonnelle> partiePersonnelles) { }
            public void SaveAll(IEnumerable<PartiePersonnelle> partiePersonnelles) { }
            /// <summary>
            /// Lookups find nothing: Get returns null, Save and GetId return Guid.Empty, Exists
            /// returns false.
            /// </summary>
            public PartiePersonnelle Get(Guid id) { return null; }
            public Guid Save(PartiePersonnelle value) { return Guid.Empty; }
            public Guid GetId(PartiePersonnelle value) { return Guid.Empty; }
            public bool Exists(Guid id) { return false; }
            public void Load(CategorieAmortissement categorie) { }
            public void Save(CategorieAmortissement categorie) { }
            public void Fill(ImmoFiscale immofisc, CeduleFiscaleType type) { }
            public void Save(ImmoFiscale immofisc, CeduleFiscaleType type) { }
            /// <summary>
            /// Implemented explicitly because IDaoBase&lt;ImmoFiscale&gt; and
            /// IDaoBase&lt;DetailImmoFiscale&gt; both declare Get(Guid) and differ only in return
            /// type, so two public methods could not coexist.
            /// </summary>
            ImmoFiscale Commons.Serialization.DAO.IDaoBase<ImmoFiscale>.Get(Guid id) { return null; }
            public Guid Save(ImmoFiscale value) { return Guid.Empty; }
            public Guid GetId(ImmoFiscale value) { return Guid.Empty; }
            public void Fill(DetailImmoFiscale detail, CeduleFiscaleType type) { }
            public void Save(DetailImmoFiscale detail, CeduleFiscaleType type) { }
            DetailImmoFiscale Commons.Serialization.DAO.IDaoBase<DetailImmoFiscale>.Get(Guid id) { return null; }
            public Guid Save(DetailImmoFiscale value) { return Guid.Empty; }
            public Guid GetId(DetailImmoFiscale value) { return Guid.Empty; }
        }

        /// <summary>
        /// Lists the documents by reflection over the public fields of EtatTypes and NoteTypes,
        /// read with GetValue(null) and cast to Document.
        /// </summary>
        private sealed class Documents : IDocumentsProvider
        {
            /// <summary>
            /// The sequence is re-evaluated on each access, so every caller reflects over the
            /// fields again.
            /// </summary>
            public IEnumerable<Document> EtatsDocuments { get { return typeof(EtatTypes).GetFields().Select(f => (Document)f.GetValue(null)); } }
            public IEnumerable<Document> NotesDocuments { get { return typeof(NoteTypes).GetFields().Select(f => (Document)f.GetValue(null)); } }
            public IEnumerable<Document> LettresDocuments { get { return new Document[0]; } }
            /// <summary>
            /// Statements come first, then notes; no letters are included.
            /// </summary>
            public IEnumerable<Document> AllDocuments { get { return EtatsDocuments.Concat(NotesDocuments); } }
        }

        /// <summary>
        /// Walks up from the test's base directory to the first folder that contains
        /// "016_ZENBELIOCore", then opens a file in that folder's resources directory.
        /// </summary>
        public static Stream OpenResource(string name)
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "016_ZENBELIOCore")))
                dir = dir.Parent;
            // Reaching the file system root without a match leaves dir null and fails the test
            // here.
            Assert.NotNull(dir);
            // The caller owns the returned stream and must dispose it, as the constructor does
            // with using.
            return File.OpenRead(Path.Combine(dir.FullName, "016_ZENBELIOCore", "resources", name));
        }

        private readonly Client client = new Client();
        private readonly Worksheet worksheet = new Worksheet();
        /// <summary>
        /// Public, so tests resolve the same formula objects and managers that the harness wired.
        /// </summary>
        public readonly DependencyInjectionContainer Container = new DependencyInjectionContainer();
        public readonly IEtatsManager Etats;

        public IEntrepriseClientManager ClientManager { get { return client; } }
        /// <summary>
        /// Reads the worksheet's current Chiffrier on each access.
        /// </summary>
        public IChiffrier Chiffrier { get { return worksheet.Chiffrier; } }

        /// <summary>
        /// The order of steps matters: statics are injected before any manager is resolved, and the
        /// client is set before the New calls.
        /// </summary>
        public StatementsHarness(EntiteJuridique entiteJuridique)
        {
            var container = Container;
            // The Documents provider supplies the statements and notes the client knows of.
            var entreprise = new EntrepriseClient(new Documents());
            entreprise.EntiteJuridique = entiteJuridique;
            entreprise.NatureActivites = NatureActivites.Entreprise;
            // The current period is 2023 and the previous one is 2022, both full calendar years.
            entreprise.Periodes.Courant.Debut = new DateTime(2023, 1, 1);
            entreprise.Periodes.Courant.Fin = new DateTime(2023, 12, 31);
            entreprise.Periodes.Precedent.Debut = new DateTime(2022, 1, 1);
            entreprise.Periodes.Precedent.Fin = new DateTime(2022, 12, 31);
            // Both print options are turned on for the Bilan and the statement of retained
            // earnings.
            entreprise.Mandat.MandatOptionsImpression.ImprimerBilan = true;
            entreprise.Mandat.MandatOptionsImpression.ImprimerBnr = true;

            ChiffrierModelFile modelFile;
            // The stream is disposed as soon as the constructor returns, so the model file has to
            // be fully read by then.
            using (var stream = OpenResource("ZENBELIO.Core.ModelChiffrier.xml"))
                modelFile = new ChiffrierModelFile(stream);
            // One instance serves as every provider that the line factory and Create need; its
            // legal entity stays Societe_Capital_Action whatever the constructor receives.
            var providers = new ModelProviders();
            // As ChiffrierManager.CreateChiffrier does, the worksheet items get their ids from sequences.
            Ligne.SequenceIDGenerator = new SequenceIDGenerator();
            // Each item kind gets its own generator, assigned before Create, because ids are drawn
            // while the items are built.
            SousLigneBase.SequenceIDGenerator = new SequenceIDGenerator();
            ZENBELIO.Data.Chiffrier.Details.Detail.SequenceIDGenerator = new SequenceIDGenerator();
            // The model is selected for ChiffrierContraintes.Tous.
            worksheet.Chiffrier = new ChiffrierFactory(new MetaSectionFactory(new SectionFactory(new LigneFactory(new SousLigneFactory(), providers, providers, providers))))
                .Create(providers, modelFile.SelectModel(ChiffrierContraintes.Tous), null);
            // Lines open to the user's own sub-lines get one, as on import.
            foreach (var ligne in worksheet.Chiffrier.Lignes.Where(l => l.AllowDynamic).ToList())
                ligne.CreateSousLigne(ligne.Libelle);

            var styles = new StyleRepository();
            // Fills the repository registered below as "styleRepository".
            using (var css = OpenResource("ZENBELIO.Core.Documents.Etats.Models.Styles.css"))
                new CSSStyleParser().Parse(styles, css);
            // A single instance implements every store interface, so one object stands behind each
            // of them.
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
                .Register<TaxprepT1Exporter>("taxprepT2042Exporter")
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
            // The namespace must match exactly, so types in sub-namespaces of Details are not
            // injected.
            foreach (var type in typeof(ZENBELIO.Data.Chiffrier.Details.DetailDetteLongTerme).Assembly.GetTypes().Where(t => t.Namespace == "ZENBELIO.Data.Chiffrier.Details"))
                injector.InjectDependencies(type);
            // The null check skips types in the global namespace; StartsWith also takes in
            // sub-namespaces of FormulasProviders, and two types outside it are added by name.
            foreach (var type in typeof(EtatTypes).Assembly.GetTypes().Where(t => t.Namespace != null
                && (t.Namespace.StartsWith("ZENBELIO.Core.Documents.Etats.FormulasProviders") || t == typeof(AnneeFiscaleUniqueCellVisibilityProvider) || t == typeof(ImmoFormulas))))
                injector.InjectDependencies(type);
            injector.InjectDependencies(typeof(TaxprepT1Exporter));

            // As ClientManager.New does for a new client file: the statements, then their order.
            Etats = container.Resolve<IEtatsManager>();
            // Resolved before Set so that it, like Etats, already exists when the client changes.
            var orders = container.Resolve<IDocumentsOrderManager>();
            client.Set(entreprise);
            // The fiscal schedules are created before the statements.
            container.Resolve<IFiscalManager>().New();
            Etats.New();
            orders.New();
        }

        /// <summary>
        /// Gives fixed answers: accounting type Balance_Verification, no depreciation categories,
        /// and one PartiePersonnelle per PartieType value.
        /// </summary>
        private sealed class ModelProviders : ITypeComptabiliteProvider, IEntiteJuridiqueProvider, ICategoriesAmortissementProvider, IPartiePersonnellesProvider
        {
            public TypeComptabilite TypeComptabilite { get { return TypeComptabilite.Balance_Verification; } }
            public event EventHandler TypeComptabiliteChanged { add { } remove { } }
            public EntiteJuridique EntiteJuridique { get { return EntiteJuridique.Societe_Capital_Action; } }
            public IEnumerable<CategorieAmortissement> CategoriesAmortissement { get { return new CategorieAmortissement[0]; } }
            /// <summary>
            /// The dictionary is built once per instance, keyed by every value of the enum.
            /// </summary>
            public Dictionary<PartieType, PartiePersonnelle> PartiePersonnelles { get; } =
                Enum.GetValues(typeof(PartieType)).Cast<PartieType>().ToDictionary(t => t, t => new PartiePersonnelle(t));
        }

        /// <summary>
        /// A trial balance amount: debit when positive, credit when negative, on the first
        /// sub-line of the line (one is made when the line has none).
        /// </summary>
        public ISousLigne Solde(string noLigne, double montant)
        {
            var ligne = worksheet.Chiffrier.Lignes[noLigne];
            // Repeated calls on the same line reuse its first sub-line; a line with none gets one
            // labelled "Essai".
            var sousLigne = ligne.SousLignes.FirstOrDefault() ?? ligne.CreateSousLigne("Essai");
            // Zero goes to the debit side. Only one side is written and the other keeps its
            // earlier value: Solde("215100", -2500) sets credit 2500, while Solde(x, 1000)
            // followed by Solde(x, -1000) leaves debit 1000 and credit 1000.
            if (montant >= 0)
                sousLigne.BalanceVerificationDebit = montant;
            else
                sousLigne.BalanceVerificationCredit = -montant;
            // Returned so callers can later reset the amount they wrote.
            return sousLigne;
        }
    }
}
