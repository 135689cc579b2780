/*
 * Tests that letter variables, conditions, a bookkeeping-type provider and letter paragraphs give
 * the current client's values and raise their change events when those values change. Most tests
 * use a hand-made client manager that raises its client-changed event on every assignment, along
 * with clients built on an empty documents provider. The bookkeeping-type and retained-earnings
 * tests instead use the shared program container and a statements harness. The paragraph tests
 * first install a resolver on the static ParagraphePart.LettreVariableResolver. That resolver maps
 * the names "c", "n", "Nom" and "Ville" to shared sources whose events the test raises by hand.
 * Because the resolver is static, each paragraph test installs its own before it builds a part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZENBELIO.Core.Lettres.Conditions;
using ZENBELIO.Core.Lettres.Variables.Identification;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Lettres;
using ZENBELIO.Documents.Managers.Lettres;

namespace ZENBELIO.Tests.Core
{
    /// <summary>
    /// Letters: a letter variable shows the current client's data and tells the letter
    /// to refresh when that data or the client itself changes.
    /// </summary>
    public class LetterVariableTests
    {
        /// <summary>
        /// Only the current-client property and its event do any work. The other members return
        /// fixed values or do nothing, and NewDossierCreated and TypeComptabiliteChanged discard
        /// any handler added to them.
        /// </summary>
        internal sealed class ClientManagerDouble : IEntrepriseClientManager
        {
            private IEntrepriseClient client;
            public IEntrepriseClient EntrepriseClient
            {
                get { return client; }
                // The event fires on every assignment, including null or the same client. Setting
                // the client in an object initializer therefore fires it before any variable has
                // subscribed.
                set { client = value; EntrepriseClientChanged?.Invoke(this, EventArgs.Empty); }
            }
            public event EventHandler EntrepriseClientChanged;
            public IPersonneProvider PersonneProvider => null;
            public IPeriodeProvider PeriodeProvider => null;
            public event EventHandler NewDossierCreated { add { } remove { } }
            public bool GestionClientPluginLoaded { get; set; }
            public bool IsNew => false;
            public void New(string idDossier) { }
            public void Load() { }
            public void Save() { }
            public void Close() { }
            public void StartLoad() { }
            public void FinishLoad() { }
            public TypeComptabilite TypeComptabilite => TypeComptabilite.Balance_Verification;
            public event EventHandler TypeComptabiliteChanged { add { } remove { } }
        }

        /// <summary>
        /// Gives each test client an empty list for all four document groups.
        /// </summary>
        private sealed class NoDocuments : IDocumentsProvider
        {
            public IEnumerable<Document> AllDocuments => Enumerable.Empty<Document>();
            public IEnumerable<Document> EtatsDocuments => Enumerable.Empty<Document>();
            public IEnumerable<Document> NotesDocuments => Enumerable.Empty<Document>();
            public IEnumerable<Document> LettresDocuments => Enumerable.Empty<Document>();
        }

        /// <summary>
        /// Builds a real client that has only its contact city set. Everything else keeps the
        /// constructor's defaults.
        /// </summary>
        private static IEntrepriseClient Client(string ville)
        {
            var client = new EntrepriseClient(new NoDocuments());
            client.InformationContact.Adresse.Ville = ville;
            return client;
        }

        [Fact]
        public void CityVariableFollowsTheClientAndItsAddress()
        {
            // The initializer's change event fires before the variable exists, so the counter
            // below starts from zero.
            var manager = new ClientManagerDouble { EntrepriseClient = Client("Québec") };
            var variable = new IdentificationVilleVariable(manager);
            int changes = 0;
            variable.TextChanged += (s, e) => changes++;

            Assert.Equal("Québec", variable.GetText(null));

            // An edit of the current client's own city must raise TextChanged exactly once, so the
            // variable has to listen to that address.
            manager.EntrepriseClient.InformationContact.Adresse.Ville = "Lévis";
            Assert.Equal("Lévis", variable.GetText(null));
            Assert.Equal(1, changes);

            var old = manager.EntrepriseClient;
            // Replacing the client is the second change, and the text now comes from the new
            // client.
            manager.EntrepriseClient = Client("Rimouski");
            Assert.Equal("Rimouski", variable.GetText(null));
            Assert.Equal(2, changes);

            // An edit of the replaced client must not count, so the variable has to drop its hooks
            // on the old address when the client changes.
            old.InformationContact.Adresse.Ville = "Gaspé";
            Assert.Equal(2, changes);
        }

        /// <summary>
        /// The signing accountant's auditor titles are read from the professional grouping, so an
        /// edit of the grouping refreshes them.
        /// </summary>
        [Fact]
        public void AuditorTitlesFollowTheSigningAccountantsGrouping()
        {
            var comptable = new ZENBELIO.Data.Personnes.Comptable { RegroupementProfessionnel = "CA" };
            var client = Client("Québec");
            client.ComptableSignataire = comptable;
            var manager = new ClientManagerDouble { EntrepriseClient = client };
            var titre = new ZENBELIO.Core.Lettres.Variables.ComptableSignataireCAAuditeurVariable(manager);
            var titreComplet = new ZENBELIO.Core.Lettres.Variables.ComptableSignataireCAAuditeurFullVariable(manager);
            int changes = 0;
            titre.TextChanged += (s, e) => changes++;
            titreComplet.TextChanged += (s, e) => changes++;

            // One edit of the grouping must raise each of the two variables once, which makes two
            // changes in all. Both must then read "CPA auditeur".
            comptable.RegroupementProfessionnel = "CPA";

            Assert.Equal(2, changes);
            Assert.Equal("CPA auditeur", titre.GetText(null));
            Assert.Equal("CPA auditeur", titreComplet.GetText(null));
        }

        /// <summary>
        /// The bookkeeping type provider tells its subscribers when the client changes and when
        /// the new client's mandate changes type, no longer when the old client's does.
        /// </summary>
        [Fact]
        public void TypeComptabiliteProviderFollowsTheCurrentClient()
        {
            // The real managers come from the shared container, so the client files go under its
            // clients directory.
            var container = ZENBELIO.Tests.Converter.ProgramContainer.Shared;
            var clientManager = container.Resolve<IClientManager>();
            var entreprises = container.Resolve<IEntrepriseClientManager>();
            var provider = new StaticTypeComptabiliteProvider(entreprises);
            // A function is used so that each New gets a fresh name: "TC", then the first 8 of the
            // 32 hex digits of a new GUID, then ".g25".
            Func<string> path = () => System.IO.Path.Combine(ZENBELIO.Tests.Converter.ProgramContainer.ClientsDirectory, "TC" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".g25");
            // The first client is opened before the try block, and the finally block closes
            // whichever client is open at the end.
            clientManager.New(path());
            try
            {
                int changes = 0;
                EventHandler counter = (s, e) => changes++;
                // The handler subscribes only after the first client is open, so only later
                // changes are counted.
                provider.TypeComptabiliteChanged += counter;
                // The first client's mandate is kept so the test can check that its edits no
                // longer reach the provider.
                var ancien = entreprises.EntrepriseClient.Mandat;
                clientManager.Close();
                clientManager.New(path());
                // Any count above zero passes here; the exact number is then reset and checked per
                // edit.
                Assert.True(changes > 0);

                changes = 0;
                // The closed client's mandate changing type must raise nothing.
                ancien.TypeComptabilite = TypeComptabilite.Operation;
                Assert.Equal(0, changes);
                // The current client's mandate changing type must raise exactly once, and the
                // provider must report the new type.
                entreprises.EntrepriseClient.Mandat.TypeComptabilite = TypeComptabilite.Operation;
                Assert.Equal(1, changes);
                Assert.Equal(TypeComptabilite.Operation, provider.TypeComptabilite);
                provider.TypeComptabiliteChanged -= counter;
            }
            finally
            {
                // Closing here leaves the shared container with no open client for later tests.
                clientManager.Close();
            }
        }

        [Fact]
        public void CityVariableIsEmptyWithoutClient()
        {
            // This manager's client was never set, so it is null. The variable must then give an
            // empty string.
            var variable = new IdentificationVilleVariable(new ClientManagerDouble());

            Assert.Equal(string.Empty, variable.GetText(null));
        }

        /// <summary>
        /// The retained-earnings condition tells the letter when a balance of its equity section
        /// (330000 for a company) changes, so the letter does not keep the old result.
        /// </summary>
        [Fact]
        public void RetainedEarningsConditionFollowsTheBalancesOfItsSection()
        {
            // The harness builds a company with share capital, whose retained earnings fall in the
            // 330000 section.
            var harness = new ZENBELIO.Tests.Statements.StatementsHarness(EntiteJuridique.Societe_Capital_Action);
            var condition = new BnrSoldeFinPositifCondition(harness.Container.Resolve<IChiffrierManager>(), harness.ClientManager);
            int changes = 0;
            condition.ResultChanged += (s, e) => changes++;
            // Before any balance is entered, the condition must be false.
            Assert.False(condition.GetResult(null));

            harness.Solde("331000", -4500);    // a credit: retained earnings grow

            // Any count of ResultChanged above zero passes; afterwards the result must be true.
            Assert.True(changes > 0);
            Assert.True(condition.GetResult(null));
        }

        /// <summary>
        /// A condition, a counter and a variable as the letter configurator registers them: one
        /// shared instance each for every letter.
        /// </summary>
        private sealed class SharedSource : ICondition, ICounter, IVariable
        {
            /// <summary>
            /// The tests write these fields directly and then call the matching Raise method, which
            /// lets a test choose both the value and the moment the change is announced.
            /// </summary>
            public bool Result;
            public int Number;
            public string Text;
            private EventHandler resultChanged, countChanged, textChanged;
            /// <summary>
            /// Adds up the handlers on all three events under the same lock the accessors take, so
            /// the total never reflects a half-finished subscribe.
            /// </summary>
            public int Handlers
            {
                get { lock (this) return new[] { resultChanged, countChanged, textChanged }.Sum(h => h == null ? 0 : h.GetInvocationList().Length); }
            }
            public bool GetResult(Document document) { return Result; }
            public int Count(Document document) { return Number; }
            public string GetText(Document document) { return Text; }
            public event EventHandler ResultChanged { add { lock (this) resultChanged += value; } remove { lock (this) resultChanged -= value; } }
            public event EventHandler CountChanged { add { lock (this) countChanged += value; } remove { lock (this) countChanged -= value; } }
            public event EventHandler TextChanged { add { lock (this) textChanged += value; } remove { lock (this) textChanged -= value; } }
            /// <summary>
            /// These raise without the lock and read each field once through the null-conditional.
            /// </summary>
            public void RaiseResult() { resultChanged?.Invoke(this, EventArgs.Empty); }
            public void RaiseCount() { countChanged?.Invoke(this, EventArgs.Empty); }
            public void RaiseText() { textChanged?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Any get-value variable in a tested text throws with its parameters as the message, so
        /// such a text cannot pass silently.
        /// </summary>
        private sealed class NoGetValue : IGetValueVariableFactory
        {
            public IVariable BuildGetValue(string @params) { throw new NotSupportedException(@params); }
        }

        /// <summary>
        /// One instance serves as condition "c", counter "n" and variable "Nom", while a second
        /// source gives "Lévis" for "Ville". Only texts that use c, n or Nom follow the first
        /// source's events.
        /// </summary>
        private static SharedSource UseSharedSource()
        {
            var source = new SharedSource { Result = true, Number = 2, Text = "Tremblay" };
            var resolver = new DelegateLettreVariableResolver(new NoGetValue());
            resolver.AddCondition("c", source);
            resolver.AddCounter("n", source);
            resolver.AddVariable("Nom", source);
            resolver.AddVariable("Ville", new SharedSource { Text = "Lévis" });
            ParagraphePart.LettreVariableResolver = resolver;
            return source;
        }

        /// <summary>
        /// Not inlining keeps the reads in their own frame, so the objects they create are not held
        /// by the test method's locals when it collects.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Repaint(ParagraphePart part, int times)
        {
            // Each pass reads ResolvedText once, as one paint would.
            for (int i = 0; i < times; i++)
                Assert.NotNull(part.ResolvedText);
        }

        /// <summary>
        /// A letter paragraph shown again and again (each paint reads ResolvedText)
        /// still follows its condition, counter and variable, and the resolvers built by the
        /// earlier reads are let go instead of staying hooked on the shared instances.
        /// </summary>
        [Fact]
        public void RepaintedParagraphFollowsItsVariablesWithoutKeepingOldResolvers()
        {
            var source = UseSharedSource();
            // With Result true, Number 2 and Text "Tremblay", the condition picks "Madame", [Nom]
            // gives "Tremblay" and [n*"!"] repeats "!" twice. The result is "Madame Tremblay!!".
            var part = new ParagraphePart("1", new Document("Mission", "Lettre de mission")) { DefaultText = "[c?\"Madame\":\"Monsieur\"] [Nom][n*\"!\"]" };
            int changes = 0;
            part.ResolvedTextChanged += (s, e) => changes++;

            Repaint(part, 50);
            // The first collection finds the dropped resolvers, waiting lets any finalizers run,
            // and the second collection frees what those finalizers released.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            // If every read kept its hooks, 50 reads would leave at least 150 handlers on the
            // three events. The part itself still needs at least its three.
            Assert.InRange(source.Handlers, 3, 30);

            Assert.Equal("Madame Tremblay!!", part.ResolvedText);
            // Each step changes the value and then raises its event, and the part must raise
            // ResolvedTextChanged exactly once per event.
            source.Result = false;
            source.RaiseResult();
            Assert.Equal(1, changes);
            source.Number = 3;
            source.RaiseCount();
            Assert.Equal(2, changes);
            source.Text = "Roy";
            source.RaiseText();
            Assert.Equal(3, changes);
            // Result false picks "Monsieur", Text gives "Roy" and Number 3 gives three "!".
            Assert.Equal("Monsieur Roy!!!", part.ResolvedText);
        }

        /// <summary>
        /// Once the user retypes a paragraph, or restores its default text, it follows
        /// the variables of the text it shows, no longer those of the text it had.
        /// </summary>
        [Fact]
        public void EditedParagraphFollowsTheVariablesOfItsNewText()
        {
            var source = UseSharedSource();
            // [Ville] uses the separate source, so this text does not depend on the shared one.
            var part = new ParagraphePart("1", new Document("Mission", "Lettre de mission")) { DefaultText = "[Ville]" };
            Assert.Equal("Lévis", part.ResolvedText);
            int changes = 0;
            part.ResolvedTextChanged += (s, e) => changes++;

            // The retyped text uses [Nom], so one TextChanged from the shared source must make one
            // change.
            part.Text = "Monsieur [Nom]";
            Assert.Equal("Monsieur Tremblay", part.ResolvedText);
            source.RaiseText();
            Assert.Equal(1, changes);

            // Once the default [Ville] is back, the shared source's TextChanged must leave the
            // count at 1.
            part.RestoreDefaultText();
            Assert.Equal("Lévis", part.ResolvedText);
            source.RaiseText();
            Assert.Equal(1, changes);
        }
    }
}
