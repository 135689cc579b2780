using System;
using System.IO;
using Commons.Activation;
using Commons.DependencyInjection;
using Xunit;
using ZENBELIO.Core;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio;
using ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires;
using ZENBELIO.Core.Lettres.Conditions;
using ZENBELIO.Core.Lettres.Variables;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Documents.Lettres;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Print.Documents.Etats;
using ZENBELIO.Data.Dao.Feuilles;
using ZENBELIO.Data.Dao.Personnes;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Tests.Core
{
    /// <summary>
    /// Jobs 9 and 10: a new client file is created, saved, closed and opened again through the
    /// managers as the program's set-up joins them (Loader).
    /// </summary>
    public class ClientFileTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "zb-client-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        private static IContainer BuildContainer()
        {
            IContainer container = new DependencyInjectionContainer();
            container.Register<StaticActiveYearProvider>("activeYearProvider").AddParameter("year", 2025);
            Loader.InjectDependencies(container);
            container
                .Register<ActivationManager>("activationManager")
                    .AddParameter("product", "ZENBELIO 2025")
                    .AddParameter("activationBaseUrl", "http://127.0.0.1:9/")
                .Register<ZENBELIOConfigManager>("configManager")
                .Register<AdministrateurDao>("clientAdministrateurDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                    .AddComponentParameter("PersonneDao", "clientPersonneDao")
                .Register<FeuillesDao>("feuillesDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                .Register<AdministrateurFonctionsProvider>("administrateurFonctionsProvider")
                .Register<EtatPrintFactory>("etatPrintFactory");
            var injector = new StaticDependenciesInjector(container);
            Loader.InjectStaticDependencies(injector);
            // Static dependencies that Program.cs injects beyond Loader's older list.
            injector.InjectDependencies<AnneeFiscaleUniqueCellVisibilityProvider>();
            injector.InjectDependencies<DetailApportReporte>();
            injector.InjectDependencies<EvolutionActifsNetsFormulasProvider>();
            injector.InjectDependencies<FraisVenteFormulasProvider>();
            injector.InjectDependencies<IsNoteImpactChangementActivatedCondition>();
            injector.InjectDependencies<ListeDividendeDetVariable>();
            injector.InjectDependencies<ListeDividendeOrdVariable>();
            injector.InjectDependencies<NC_Apports_ReportesProvider>();
            injector.InjectDependencies<NC_FraisPayesAvanceFormulasProvider>();
            injector.InjectDependencies<NC_ImpactChangementReferentielComptable>();
            injector.InjectDependencies<NC_Revision_Estimations_ComptablesFormulasProvider>();
            injector.InjectDependencies<NC_Stocks_FormulaProvider>();
            injector.InjectDependencies<NoNoteImpactChangementVariable>();
            injector.InjectDependencies<Paragraphe>();
            injector.InjectDependencies<PremiereCategorieDividendesOrdinairesVariable>();
            injector.InjectDependencies<PremiereDateDividendesDeterminesVariable>();
            injector.InjectDependencies<PremiereDateDividendesOrdinairesVariable>();
            return container;
        }

        [Fact]
        public void NewClientFileIsSavedAndOpensAgain()
        {
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "Ferme Tremblay.g25");
            var container = BuildContainer();
            var clientManager = container.Resolve<IClientManager>();

            clientManager.New(file);
            container.Resolve<IEntrepriseClientManager>().EntrepriseClient.RaisonSociale = "Ferme Tremblay inc.";
            clientManager.Save();
            clientManager.Close();
            clientManager.Open(file, true, null);

            Assert.True(File.Exists(file));
            Assert.Equal("Ferme Tremblay inc.", container.Resolve<IEntrepriseClientManager>().EntrepriseClient.RaisonSociale);
        }
    }
}
