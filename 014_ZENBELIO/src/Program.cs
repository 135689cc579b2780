/*
 * Starts the desktop application by setting up Windows Forms, showing a splash screen and filling
 * a dependency injection container with keyed registrations for database providers, data access
 * objects, factories, managers, formula providers and print factories. AddComponentParameter
 * points a parameter at another key, which keeps the client, chiffrier and common database
 * providers apart even where one type is registered several times. A few components then get
 * explicit start-up calls, and StaticDependenciesInjector pushes dependencies into a long list of
 * types. The main form is placed on a chosen screen and the message loop runs. Run-time errors go
 * to two global handlers that share sendAppError.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Form = System.Windows.Forms.Form;
using Commons;
using Commons.Activation;
using Commons.DependencyInjection;
using Commons.FormManagement;
using Commons.FormManagement.DockPanelSuite;
using Commons.Serialization.Database;
using Commons.Utils;
using ZENBELIO.Configuration;
using ZENBELIO.Controls.Chiffrier.Details;
using ZENBELIO.Controls.Chiffrier.Regularisations;
using ZENBELIO.Controls.FeuillesMaitresses;
using ZENBELIO.Controls.Fiscal;
using ZENBELIO.Controls.Lettres;
using ZENBELIO.Core;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Diagnostics;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio;
using ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal;
using ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires;
using ZENBELIO.Core.ImportExport.Export.IGRF;
using ZENBELIO.Core.ImportExport.Export.TEDF;
using ZENBELIO.Core.Lettres;
using ZENBELIO.Core.Lettres.Conditions;
using ZENBELIO.Core.Lettres.Variables;
using ZENBELIO.Core.Lettres.Variables.Identification;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Print;
using ZENBELIO.Core.Print.Documents.Etats;
using ZENBELIO.Core.Print.Documents.Lettres;
using ZENBELIO.Core.Print.FeuillesMaitresses;
using ZENBELIO.Core.Print.FeuillesTravail.BalanceVerification;
using ZENBELIO.Core.Print.FeuillesTravail.Chiffrier;
using ZENBELIO.Core.Print.FeuillesTravail.Details;
using ZENBELIO.Core.Print.FeuillesTravail.Emprunts;
using ZENBELIO.Core.Print.FeuillesTravail.Regularisations;
using ZENBELIO.Core.Print.Formulaires;
using ZENBELIO.Core.Print.Formulaires.TEDF;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Agricole.UnitesProductives;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Factories;
using ZENBELIO.Data.Chiffrier.Factories.Delta;
using ZENBELIO.Data.Chiffrier.Model.File;
using ZENBELIO.Data.Controllers.Coordonnees;
using ZENBELIO.Data.Controllers.Entreprises.Clients;
using ZENBELIO.Data.Controllers.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Dao;
using ZENBELIO.Data.Dao.Agricole;
using ZENBELIO.Data.Dao.Chiffrier;
using ZENBELIO.Data.Dao.Coordonnees;
using ZENBELIO.Data.Dao.Coordonnees.Adresses;
using ZENBELIO.Data.Dao.Entreprises;
using ZENBELIO.Data.Dao.Feuilles;
using ZENBELIO.Data.Dao.FeuillesMaitresses;
using ZENBELIO.Data.Dao.Fiscal;
using ZENBELIO.Data.Dao.Fournisseurs;
using ZENBELIO.Data.Dao.Lettres;
using ZENBELIO.Data.Dao.Personnes;
using ZENBELIO.Data.Dao.Report;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Update;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Factories;
using ZENBELIO.Documents.Etats.Modeles.Factories;
using ZENBELIO.Documents.Etats.Styles;
using ZENBELIO.Documents.Factories;
using ZENBELIO.Documents.Lettres;
using ZENBELIO.Documents.Managers.Lettres;
using ZENBELIO.Documents.MissionExamen;
using ZENBELIO.Documents.MissionExamen.Formulas;
using ZENBELIO.Documents.MissionExamen.Print;
using ZENBELIO.Editors;
using ZENBELIO.Managers;
using ZENBELIO.Properties;
using ZENBELIO.Tools.Converter;
using ZENBELIO.Tools.GClients;
using ZENBELIO.UI;
using ZENBELIO.ValueFinder;

namespace ZENBELIO
{
    /// <summary>
    /// Static entry point that holds the start-up state in static fields, so the event handlers
    /// below, which are also static and have no access to the locals of Main, can still reach the
    /// crash manager and the other resolved services.
    /// </summary>
    static class Program
    {

        /// <summary>
        /// Read once, when the class is first used, from YearProvider.ActiveYear. It is then fed
        /// both into the activeYearProvider registration and into the product string given to the
        /// activation manager, so both receive the same value for the whole run.
        /// </summary>
        private static readonly Int32 ActiveYear = YearProvider.ActiveYear;

        /// <summary>
        /// Resolved from the container by its interface near the end of Main and configured before
        /// its MainForm is touched; the main form it exposes is the one passed to Application.Run.
        /// </summary>
        private static IFormManager formManager;
        /// <summary>
        /// Assigned from the container after all registrations are done; its CanUpdate result is
        /// handed to UpdateTools during start-up.
        /// </summary>
        private static IActivationManager activationManager;

        /// <summary>
        /// Stays null until it is resolved partway through Main. The catch in Main checks for null
        /// because a failure before that point happens while there is still no crash manager to
        /// send a report with. sendAppError calls it without that check.
        /// </summary>
        private static CrashManager crashManager;
        /// <summary>
        /// Kept static so that it can be disposed after Application.Run returns, which happens once
        /// the main form has closed.
        /// </summary>
        private static GestionClientProvider gestionClientProvider;

        /// <summary>
        /// Windows Forms needs the main thread in a single-threaded apartment for features such as
        /// the clipboard, drag and drop and common dialogs.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Covers the whole start-up and the call to Application.Run. Once ThreadException has
            // a handler, exceptions thrown in the UI message loop go to that handler instead of
            // coming back here, so this catch mostly sees start-up failures.
            try
            {

                //Application settings

                Application.EnableVisualStyles();
                // Has to run before any window is created, or Windows Forms throws
                // InvalidOperationException. That is why it comes before the splash screen is
                // shown.
                Application.SetCompatibleTextRenderingDefault(false);



                //Exceptions
                AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
                // Two handlers are attached before any form exists. ThreadException catches
                // exceptions on the UI thread and lets the user choose whether to go on.
                // UnhandledException catches exceptions from any other thread and only informs the
                // user.
                Application.ThreadException += ApplicationThreadException;

              



                //This DI container instance HAS to be defined before building the WinForms parts of the applications
                IContainer dependencyFormInjectionContainer = new DependencyInjectionContainer();
                // The second container is built with the first one as its constructor argument,
                // giving it a reference to the container that holds every registration below.
                IContainer diFormContainer = new DependencyInjectionContainer(dependencyFormInjectionContainer);
                // The second container is registered as a component of the first, so it can be
                // resolved from it like any other component. The active-year provider gets its
                // year as a literal parameter rather than as a reference to another key.
                dependencyFormInjectionContainer.Register(diFormContainer).Register<StaticActiveYearProvider>("activeYearProvider").AddParameter("year", ActiveYear);

                // Shown with the container once the first registrations exist and before the long
                // registration and resolution work below. It is hidden again in MainFormLoad, in
                // the catch of Main or in sendAppError.
                SplashScreen.Show(dependencyFormInjectionContainer);

                
                //Security settings
                SecurityUtils.IsDomainRenteza = SecurityUtils.GetRentezaServeur();


                //Updates
                UpdateTools.initSettings(SplashScreen.getForm(), Settings.Default, YearProvider.ActiveYear);


                //INJECTIONS ORDINAIRES

                dependencyFormInjectionContainer
                //Core
                    .Register<FormManager>("formManager")
                    .Register<MainFormConfigurator>("formConfigurationProvider")
                    .Register<DockPanelFormInitializer>("formInitializer")
                    .Register<DependencyInjectionControlRepositoryFactory>("controlRepositoryFactory")
                    .Register<MessageBoxDialogManager>("dialogManager")
                    .Register<ZENBELIOActionManager>("actionManager")
                    .Register<RecentClientManager>("recentClientManager")

                //database managers
                .Register<SqlCeDatabaseManagerProvider>("clientDatabaseManagerProvider")
                .Register<SqlCeDatabaseManagerProvider>("chiffrierDatabaseManagerProvider")
                .Register<SqlCeDatabaseManagerProvider>("commonDatabaseManagerProvider")

                //database init
                .Register<FileDatabaseScriptsProvider>("clientDatabaseScriptsProvider")
                    .AddParameter("createDatabaseScriptStream", ResourceStreams.DatabaseClientCreate)

                .Register<FileDatabaseScriptsProvider>("chiffrierDatabaseScriptsProvider")
                    .AddParameter("createDatabaseScriptStream", ResourceStreams.DatabaseChiffrierCreate)

                .Register<FileDatabaseScriptsProvider>("commonDatabaseScriptsProvider")
                    .AddParameter("createDatabaseScriptStream", ResourceStreams.DatabaseCommonCreate)

                .Register<SequenceDao>("sequenceDao")
                    .AddComponentParameter("_DatabaseManagerProvider", "chiffrierDatabaseManagerProvider")

                .Register<PeriodesDao>("clientPeriodesDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

                .Register<EntrepriseClientDao>("clientEntrepriseClientDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                    .AddComponentParameter("PersonneDao", "clientPersonneDao")
                    .AddComponentParameter("ComptableDao", "commonComptableDao")
                    .AddComponentParameter("CompteBancaireDao", "clientCompteBancaireDao")
                    .AddComponentParameter("FournisseurTravauxDao", "clientFournisseurTravauxDao")
                    .AddComponentParameter("ActionnaireDao", "clientActionnaireDao")
                    .AddComponentParameter("AdministrateurDao", "clientAdministrateurDao")
                    .AddComponentParameter("AssocieDao", "clientAssocieDao")
                    .AddComponentParameter("ProprietaireUniqueDao", "clientProprietaireUniqueDao")
                    .AddComponentParameter("InformationContactDao", "clientInformationContactDao")
                    .AddComponentParameter("PeriodesDao", "clientPeriodesDao")
                    .AddComponentParameter("NumerosFederauxDao", "clientNumerosFederauxDao")
                    .AddComponentParameter("NumerosProvinciauxDao", "clientNumerosProvinciauxDao")
                    .AddComponentParameter("MandatDao", "clientMandatDao")

                .Register<ActionnaireDao>("clientActionnaireDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                    .AddComponentParameter("PersonneDao", "clientPersonneDao")

                .Register<AdministrateurDao>("clientAdministrateurDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                    .AddComponentParameter("PersonneDao", "clientPersonneDao")

                .Register<AssocieDao>("clientAssocieDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                    .AddComponentParameter("PersonneDao", "clientPersonneDao")

                .Register<PersonneDao>("clientPersonneDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                    .AddComponentParameter("InformationContactDao", "clientInformationContactDao")
                    .AddComponentParameter("AppellationDao", "commonAppellationDao")

                .Register<InformationContactDao>("clientInformationContactDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                    .AddComponentParameter("AdresseDao", "clientAdresseDao")

                .Register<AdresseDao>("clientAdresseDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

                .Register<CompteBancaireDao>("clientCompteBancaireDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                    .AddComponentParameter("ConseillerFinancierDao", "commonConseillerFinancierDao")

                .Register<FournisseurTravauxDao>("clientFournisseurTravauxDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                    .AddComponentParameter("FournisseurDao", "commonFournisseurDao")

                .Register<NumerosFederauxDao>("clientNumerosFederauxDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

                .Register<NumerosProvinciauxDao>("clientNumerosProvinciauxDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

                .Register<NumerosAgricolesDao>("clientNumerosAgricolesDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

                .Register<ContingentDao>("contingentDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

                .Register<SuperficieDao>("superficieDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

                .Register<UniteProductiveClientDao>("uniteProductiveClientDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

                .Register<RenseignementsAgriDao>("renseignementsAgriDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

                .Register<ProprietaireUniqueDao>("clientProprietaireUniqueDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                    .AddComponentParameter("PersonneDao", "clientPersonneDao")

                .Register<MandatDao>("clientMandatDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

                .Register<SignatairesDao>("clientSignatairesDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

                .Register<ReportDao>("reportDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

                .Register<LettreDao>("lettreDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

                .Register<PartiePersonnelleDao>("partieDao")
                    .AddComponentParameter("databaseManagerProvider", "chiffrierDatabaseManagerProvider")

                .Register<CategorieAmortissementDao>("categorieAmortissementDao")
                    .AddComponentParameter("databaseManagerProvider", "chiffrierDatabaseManagerProvider")

                .Register<NotesOrderDao>("notesOrderDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                    ;

            // The common-database group. Every entry here passes commonDatabaseManagerProvider,
            // and several of them point at each other. CabinetDao and ComptableDao name each
            // other's keys, and so do InstitutionFinanciereDao and ConseillerFinancierDao. The
            // client group above also points into this group, for example clientPersonneDao at
            // commonAppellationDao and clientEntrepriseClientDao at commonComptableDao. Types such
            // as PersonneDao, InformationContactDao and AdresseDao appear in both groups under
            // different keys and providers, so they have to be told apart by key and not by type.
            dependencyFormInjectionContainer
                .Register<CabinetDao>("commonCabinetDao")
                    .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")
                    .AddComponentParameter("EntrepriseDao", "commonEntrepriseDao")
                    .AddComponentParameter("ComptableDao", "commonComptableDao")
                    .AddComponentParameter("InstitutionFinanciereDao", "commonInstitutionFinanciereDao")
                    .AddComponentParameter("FournisseurDao", "commonFournisseurDao")

                .Register<ComptableDao>("commonComptableDao")
                    .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")
                    .AddComponentParameter("PersonneDao", "commonPersonneDao")
                    .AddComponentParameter("CabinetDao", "commonCabinetDao")

                .Register<PersonneDao>("commonPersonneDao")
                    .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")
                    .AddComponentParameter("InformationContactDao", "commonInformationContactDao")
                    .AddComponentParameter("AppellationDao", "commonAppellationDao")

                .Register<ConseillerFinancierDao>("commonConseillerFinancierDao")
                    .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")
                    .AddComponentParameter("InstitutionFinanciereDao", "commonInstitutionFinanciereDao")
                    .AddComponentParameter("PersonneDao", "commonPersonneDao")

                .Register<InstitutionFinanciereDao>("commonInstitutionFinanciereDao")
                    .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")
                    .AddComponentParameter("EntrepriseDao", "commonEntrepriseDao")
                    .AddComponentParameter("ConseillerFinancierDao", "commonConseillerFinancierDao")

                .Register<EntrepriseDao>("commonEntrepriseDao")
                    .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")
                    .AddComponentParameter("InformationContactDao", "commonInformationContactDao")

                .Register<FournisseurDao>("commonFournisseurDao")
                    .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")
                    .AddComponentParameter("EntrepriseDao", "commonEntrepriseDao")
                    .AddComponentParameter("PersonneDao", "commonPersonneDao")

                .Register<InformationContactDao>("commonInformationContactDao")
                    .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")
                    .AddComponentParameter("AdresseDao", "commonAdresseDao")

                .Register<AdresseDao>("commonAdresseDao")
                    .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")

                .Register<AppellationDao>("commonAppellationDao")
                    .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")
                    ;

            // The chiffrier group. Most entries use chiffrierDatabaseManagerProvider, but
            // feuillesDao is wired to clientDatabaseManagerProvider and signatureDao gets no
            // parameters, so the name of a group says nothing about which database a given entry
            // uses.
            dependencyFormInjectionContainer
                .Register<ChiffrierDao>("chiffrierDao")
                    .AddComponentParameter("databaseManagerProvider", "chiffrierDatabaseManagerProvider")

                .Register<LogDao>("logDao")
                    .AddComponentParameter("databaseManagerProvider", "chiffrierDatabaseManagerProvider")

                .Register<ImmoFiscaleDao>("immoFiscaleDao")
                    .AddComponentParameter("databaseManagerProvider", "chiffrierDatabaseManagerProvider")

                .Register<DetailImmoFiscaleDao>("detailImmoFiscaleDao")
                    .AddComponentParameter("databaseManagerProvider", "chiffrierDatabaseManagerProvider")

                .Register<FeuilleMaitresseDao>("feuilleMaitresseDao")
                    .AddComponentParameter("databaseManagerProvider", "chiffrierDatabaseManagerProvider")

                .Register<LigneFeuilleMaitresseDao>("ligneFeuilleMaitresseDao")
                    .AddComponentParameter("databaseManagerProvider", "chiffrierDatabaseManagerProvider")

                .Register<LinkedFilesDao>("linkedFilesDao")
                    .AddComponentParameter("databaseManagerProvider", "chiffrierDatabaseManagerProvider")

                .Register<FeuillesDao>("feuillesDao")
                    .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                    
                .Register<SignatureDao>("signatureDao")
                    ;

            //Chiffrier Modules

            dependencyFormInjectionContainer
                .Register<ChiffrierModelFile>("chiffrierModelFile")
                    .AddParameter("stream", ResourceStreams.ModelChiffrier)

                .Register<UniteProductiveFile>("uniteProductiveFile")
                    .AddParameter("stream", ResourceStreams.UnitesProductives)

                .Register<TaxprepT1Exporter>("taxprepT2042Exporter")

                .Register<AdministrateurFonctionsProvider>("administrateurFonctionsProvider")
                .Register<EtatsEtatsUnisProvider>("etatsEtatsUnisProvider")
                .Register<ProvincesCanadienneProvider>("provincesCanadienneProvider")

                .Register<StaticTypeComptabiliteProvider>("typeComptabiliteProvider")


                .Register<EntiteJuridiqueProvider>("entiteJuridiqueProvider")
                .Register<NatureActivitesProvider>("natureActivitesProvider")
                .Register<TypeRapportProvider>("typeRapportProvider")

                .Register<IEntrepriseClientManager, IPersonneProvider>(
                    manager => manager.PersonneProvider, "personneProvider")

                .Register<IEntrepriseClientManager, IPeriodeProvider>(
                    manager => manager.PeriodeProvider, "periodeProvider")

                .Register<ICommonDataManager, IComptableProvider>(
                    manager => manager.ComptableProvider, "comptableProvider")
        
                .Register<ICommonDataManager, IAppellationProvider>(
                    manager => manager.AppellationProvider, "appellationProvider")

                .Register<SignatureProvider>("signatureProvider")
                .Register<PrintTasksProvider>("printTasksProvider")

                .Register<MontantFinder>("montantFinder")
                .Register<AnneeFiscaleUniqueCellVisibilityProvider>("anneeFiscaleUniqueCellVisibilityProvider")

                .Register<PartieEditor>("partieEditor")
                ;

            //Factories

            dependencyFormInjectionContainer
               .Register<ChiffrierFactory>("chiffrierFactory")
               .Register<MetaSectionFactory>("metaSectionFactory")
               .Register<SectionFactory>("sectionFactory")
               .Register<LigneFactory>("ligneFactory")
               .Register<SousLigneFactory>("sousLigneFactory")
               .Register<ChiffrierModifyFactory>("chiffrierModifyFactory")
               .Register<MetaSectionModifyFactory>("metaSectionModifyFactory")
               .Register<SectionModifyFactory>("sectionModifyFactory")
               .Register<XmlLettreFactory>("lettreFactory")
               .Register<ChiffrierModelDeltaFactory>("chiffrierModelDeltaFactory")
               
               .Register<ActivationManager>("activationManager")
                .AddParameter("product", Application.ProductName + " " + ActiveYear.ToString())
                .AddParameter("activationBaseUrl", UpdateTools.GetActivationBaseURL())

               .Register<ClientFileManager>("clientFileManager");

            //Managers

            dependencyFormInjectionContainer
                .Register<CrashManager>("crashManager")

                .Register<SequenceIDGeneratorManager>("sequenceIDGeneratorManager");


            // Registers the managers, each under one key with no explicit parameters. The keys do
            // not always match the type names: DocumentsOrderManager is under notesOrderManager
            // and RegulAutomatiqueManager under regulAutoProvider. Any lookup by key has to use
            // the strings exactly as written here.
            dependencyFormInjectionContainer
                .Register<ZENBELIOConfigManager>("configManager")
                .Register<CommonDataManager>("commonDataManager")
                .Register<ClientManager>("clientManager")
                .Register<EntrepriseClientManager>("entrepriseClientManager")
                .Register<ChiffrierManager>("chiffrierManager")
                .Register<LettresManager>("lettresManager")
                .Register<EtatsManager>("etatsManager")
                .Register<DocumentsOrderManager>("notesOrderManager")
                .Register<MissionExamenManager>("missionExamenManager")
                .Register<RegulAutomatiqueManager>("regulAutoProvider")
                .Register<ApplicationStateChanger>("applicationStateChanger")
                .Register<ImportManager>("importManager")
                .Register<ExportManager>("exportManager")
                .Register<DelegateLettreVariableResolver>("lettreVariableResolver")
                .Register<GetValueVariableFactory>("getValueVariableFactory")
                .Register<LettreVariablesConfigurator>("lettreVariableConfigurator")
                .Register<ClientFileEventManager>("clientFileEventManager")
                .Register<AgricoleManager>("agricoleManager")
                .Register<FiscalManager>("fiscalManager")
                .Register<FeuilleMaitresseManager>("feuilleMaitresseManager")
                .Register<LinkedFilesManager>("linkedFilesManager")
                .Register<PrintManager>("printManager")
                .Register<RowPageBreakManager>("rowPageBreakManager")
                .Register<CompositePrintManager>("compositePrintManager")
                .Register<BilanBalanceManager>("bilanBalanceManager")
                .Register<DiagnosticManager>("diagnosticManager");

            //Documents
            dependencyFormInjectionContainer
                .Register<SimpleDataHeap>("reportDataHeap")
                .Register<HTMLEtatModelFactory>("etatModelFactory")
                .Register<IdentifierProvider>("identifierProvider")
                .Register<DataHeapManualValueProvider>("manualValueProvider")
                .Register<CSSStyleParser>("styleParser")
                .Register<StyleRepository>("styleRepository")
                .Register<EtatFactory>("etatFactory")
                .Register<ObjectConvertionManager>("objectConvertionManager")
                .Register<CellFactory>("cellFactory")
                .Register<RowFactory>("rowFactory")
                .Register<ColumnFactory>("columnFactory")
                .Register<EtatsConfiguration>("etatsConfiguration")
                .AddParameter("styleFile", "ZENBELIO.Core.Documents.Etats.Models.Styles.css")

                .Register<EtatFormulas>("etat")
                .Register<FormFormulas>("form")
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
                .Register<VisibilityFormulas>("visibility")

                .Register<GeneralPrintFactory>("generalPrintFactory")
                .Register<EtatPrintFactory>("etatPrintFactory")
                .Register<FormPrintFactory>("formPrintFactory")
                .Register<LettrePrintFactory>("lettrePrintFactory")
                .Register<ChiffrierPrintFactory>("chiffrierPrintFactory")
                .Register<DetailPrintFactory>("detailPrintFactory")
                .Register<TEDFPrintFactory>("TEDFPrintFactory")
                .Register<RegulPrintFactory>("regulPrintFactory")
                .Register<CeduleVersementsPrintFactory>("ceduleVersementsPrintFactory")
                .Register<BalanceVerificationPrintFactory>("balanceVerificationPrintFactory")
                .Register<FeuilleMaitressePrintFactory>("feuilleMaitressePrintFactory")
                .Register<FormulairesPrintFactory>("formulairesPrintFactory")

                .Register<GestionClientProvider>("gestionClientProvider")
                .Register<DataUpdateManager>("dataUpdateManager")
                .Register<ConvertManager>("convertManager");

            // Resolved before the configuration calls and the static injection that follow. A
            // failure in those later steps can then be reported through the crash manager from the
            // catch in Main, while failures further up only show the message box.
            crashManager = dependencyFormInjectionContainer.Resolve<CrashManager>();

            // These three calls need the full set of registrations, so they come only after every
            // Register chain. They also run before StaticDependenciesInjector and before the main
            // form is built.
            dependencyFormInjectionContainer.Resolve<LettreVariablesConfigurator>().Configure();
            // Configured once here. Its registration passed the embedded resource name of the
            // style sheet as the styleFile parameter.
            dependencyFormInjectionContainer.Resolve<EtatsConfiguration>().Configure();
            // Called once. Calling it a second time would depend on how RegisterEvents deals with
            // repeated subscriptions.
            dependencyFormInjectionContainer.Resolve<ClientFileEventManager>().RegisterEvents();

            // Resolved through the class type, not an interface. Its registration above received
            // the product string, made of the application product name followed by a space and the
            // active year, together with the activation base address.
            activationManager = dependencyFormInjectionContainer.Resolve<ActivationManager>();
            // The result of CanUpdate is handed to UpdateTools first. startUpdateValidation on the
            // next line therefore runs after the activation settings are in place.
            UpdateTools.InitActivationSettings(activationManager.CanUpdate());
            UpdateTools.startUpdateValidation();

            // Each call names a type rather than an object, so dependencies are filled in per type
            // for classes that the application creates itself instead of resolving them from the
            // container. This has to follow every registration and the configuration calls above.
            // Some types, such as ImmoFormulas, AnneeFiscaleUniqueCellVisibilityProvider and
            // TaxprepT1Exporter, are both registered in the container and listed here.
            new StaticDependenciesInjector(dependencyFormInjectionContainer)

                //Chiffrier
                .InjectDependencies<DetailDetteLongTerme>()
                .InjectDependencies<DetailApportReporte>()
                .InjectDependencies<DetailStock>()
                .InjectDependencies<DetailCout>()
                .InjectDependencies<DetailStockAgricoleRevente>()
                .InjectDependencies<DetailsStockList>()
                .InjectDependencies<DetailsStockAgricoleList>()
                .InjectDependencies<DetailsStockAgricoleReventeList>()
                .InjectDependencies<DetailsImmobilisationList>()
                .InjectDependencies<DetailsPlacementList>()
                .InjectDependencies<DetailsPlacementAvecCourtTermeList>()
                .InjectDependencies<DetailsPlacementPartsList>()
                .InjectDependencies<DetailsPlacementAvecJusteValeurList>()
                .InjectDependencies<DetailsPlacementAvecGainLatentList>()
                .InjectDependencies<DetailDetteLongTermeView>()
                .InjectDependencies<DetailApportReporteView>()
                .InjectDependencies<DetailObligationView>()
                .InjectDependencies<DetailsActionsRachetablesView>()
                .InjectDependencies<CategorieAmortissementListWrapper>()

                .InjectDependencies<RegulAutoSettingListView>()

                //Data
                .InjectDependencies<AdresseController>()
                .InjectDependencies<EntrepriseClientController>()
                .InjectDependencies<MandatController>()
                .InjectDependencies<ActionnaireController>()
                .InjectDependencies<AdministrateurController>()
                .InjectDependencies<AssocieController>()
                .InjectDependencies<ProprietaireUniqueController>()
                .InjectDependencies<PersonneController>()

                //Lettres
                .InjectDependencies<ParagraphePart>()
                .InjectDependencies<Paragraphe>()

                //Formula
                .InjectDependencies<ImmoFormulas>()

                //Fiscal
                .InjectDependencies<CeduleGrid>()

                //Formulas
                .InjectDependencies<AnneeFiscaleUniqueCellVisibilityProvider>()
                .InjectDependencies<BilanFormulasProvider>()
                .InjectDependencies<EvolutionActifsNetsFormulasProvider>()
                .InjectDependencies<FluxTresorerieFormulasProvider>()
                .InjectDependencies<CapitalAssociesFormulasProvider>()
                .InjectDependencies<CapitalProprietaireFormulasProvider>()
                .InjectDependencies<FraisVenteFormulasProvider>()
                .InjectDependencies<FraisExploitationFormulasProvider>()
                .InjectDependencies<FraisAdministratifsFormulasProvider>()
                .InjectDependencies<FraisVariablesFormulasProvider>()
                .InjectDependencies<FraisFixesFormulasProvider>()
                .InjectDependencies<FaitsSaillantsFormulasProvider>()
                .InjectDependencies<ResultatEtenduFormulasProvider>()
                .InjectDependencies<FraisFinanciersFormulasProvider>()
                .InjectDependencies<DebiteursCrediteursFormulasProvider>()
                .InjectDependencies<DocumentsNotaireFormulasProvider>()
                .InjectDependencies<ResultatsLocatifsFormulasProvider>()
                .InjectDependencies<ChiffreAffaireFormulasProvider>()
                .InjectDependencies<ResultatsFormulasProvider>()
                .InjectDependencies<BNRFormulasProvider>()
                .InjectDependencies<ResultatsLocatifsFormulasProvider>()
                .InjectDependencies<NC_Acquisition_EntrepriseFormulasProvider>()
                .InjectDependencies<NC_Actifs_Financiers_EcheanceFormulasProvider>()
                .InjectDependencies<NC_Actifs_Financiers_Fins_TransactionFormulasProvider>()
                .InjectDependencies<NC_Actifs_Financiers_VenteFormulasProvider>()
                .InjectDependencies<NC_Actifs_IncorporelsFormulasProvider>()
                .InjectDependencies<NC_Actions_CategorieFormulasProvider>()
                .InjectDependencies<NC_Additionnelle_3ColFormulasProvider>()
                .InjectDependencies<NC_Additionnelle_5ColFormulasProvider>()
                .InjectDependencies<NC_Additionnelle_5Col_TotalFormulasProvider>()
                .InjectDependencies<NC_Additionnelle_Double_5Col_TotalFormulasProvider>()
                .InjectDependencies<NC_Additionnelle_TexteFormulasProvider>()
                .InjectDependencies<NC_Aide_GouvernementaleFormulasProvider>()
                .InjectDependencies<NC_Autres_Element_ActifFormulasProvider>()
                .InjectDependencies<NC_Avances_ActionnairesFormulasProvider>()
                .InjectDependencies<NC_Benefices_Non_RepartisFormulasProvider>()
                .InjectDependencies<NC_Biens_Loue_Contrats_Location_AcquisitionFormulasProvider>()
                .InjectDependencies<NC_Capital_ActionsFormulasProvider>()
                .InjectDependencies<NC_Changement_Denomination_SocialeFormulasProvider>()
                .InjectDependencies<NC_Chiffres_Exercice_Precedent_Non_VerifieFormulasProvider>()
                .InjectDependencies<NC_Chiffres_Exercice_PrecedentFormulasProvider>()
                .InjectDependencies<NC_Commissions_NettesFormulasProvider>()
                .InjectDependencies<NC_Continuite_ExploitationFormulasProvider>()
                .InjectDependencies<NC_CreancesFormulasProvider>()
                .InjectDependencies<NC_CrediteursFormulasProvider>()
                .InjectDependencies<NC_Cumul_Autre_Element_Resultat_EtenduFormulasProvider>()
                .InjectDependencies<NC_Dependance_EconomiqueFormulasProvider>()
                .InjectDependencies<NC_Dettes_Long_TermeFormulasProvider>()
                .InjectDependencies<NC_Ecart_AcquisitionFormulasProvider>()
                .InjectDependencies<NC_Effet_A_RecevoirFormulasProvider>()
                .InjectDependencies<NC_Emprunt_BancaireFormulasProvider>()
                .InjectDependencies<NC_Engagements_ContractuelsFormulasProvider>()
                .InjectDependencies<NC_Evenements_Posterieurs_BilanFormulasProvider>()
                .InjectDependencies<NC_EventualitesFormulasProvider>()
                .InjectDependencies<NC_Flux_TresorieFormulasProvider>()
                .InjectDependencies<NC_FraisPayesAvanceFormulasProvider>()
                .InjectDependencies<NC_Immobilisations_CorporellesFormulasProvider>()
                .InjectDependencies<NC_Impot_Remboursable_Titre_DividendesFormulasProvider>()
                .InjectDependencies<NC_Impots_Sur_BeneficesFormulasProvider>()
                .InjectDependencies<NC_Actif_Passif_Impots_FutursFormulaProvider>()
                .InjectDependencies<NC_Instruments_FinanciersFormulasProvider>()
                .InjectDependencies<NC_Insuffisances_Tresorie_EquivalentsFormulasProvider>()
                .InjectDependencies<NC_Materiel_Destine_LocationFormulasProvider>()
                .InjectDependencies<NC_Modification_Conventions_ComptablesFormulasProvider>()
                .InjectDependencies<NC_Modification_Future_Conventions_ComptablesFormulasProvider>()
                .InjectDependencies<NC_Obligations_Contrats_Location_AcquisitionFormulasProvider>()
                .InjectDependencies<NC_Operations_Entre_Apparentes_V2FormulasProvider>()
                .InjectDependencies<NC_Operations_Entre_ApparentesFormulasProvider>()
                .InjectDependencies<NC_Operations_Non_MonetairesFormulasProvider>()
                .InjectDependencies<NC_Passif_Eventuel_Situation_FiscaleFormulasProvider>()
                .InjectDependencies<NC_Passif_Titre_Prestation_ConstitueesFormulasProvider>()
                .InjectDependencies<NC_Placements_TemporairesFormulasProvider>()
                .InjectDependencies<NC_PlacementsFormulasProvider>()
                .InjectDependencies<NC_PlacementsCoEntrepriseFormulasProvider>()
                .InjectDependencies<NC_PlacementsFilialeFormulasProvider>()
                .InjectDependencies<NC_PlacementsSousInfluenceFormulasProvider>()
                .InjectDependencies<NC_Principales_Conventions_ComptablesFormulasProvider>()
                .InjectDependencies<NC_Provisions_GarantiesFormulasProvider>()
                .InjectDependencies<NC_Redressement_Exercices_AnterieursFormulasProvider>()
                .InjectDependencies<NC_Regles_ComptablesFormulasProvider>()
                .InjectDependencies<NC_Report_PertesFormulasProvider>()
                .InjectDependencies<NC_Revision_Estimations_ComptablesFormulasProvider>()
                .InjectDependencies<NC_Status_Constitutifs_Nature_ActivitesFormulasProvider>()
                .InjectDependencies<NC_StocksAgricoleFormulasProvider>()
                .InjectDependencies<NC_Stocks_FormulaProvider>()
                .InjectDependencies<NC_Subventions_ReporteesFormulasProvider>()
                .InjectDependencies<NC_Troupeau_ReproducteurFormulasProvider>()
                .InjectDependencies<NC_Variation_Elements_Hors_Caisse_Fond_RoulementFormulasProvider>()
                .InjectDependencies<NC_ImpactChangementReferentielComptable>()
                .InjectDependencies<NC_Apports_ReportesProvider>()

                //Fiscal
                .InjectDependencies<Fisc_Disposition_AutoFormulasProvider>()
                .InjectDependencies<Fisc_Disposition_BIAFormulasProvider>()
                .InjectDependencies<Fisc_Etablissement_RevenuFormulasProvider>()
                .InjectDependencies<Fisc_Gain_Capital_ResidenceFormulasProvider>()
                .InjectDependencies<Fisc_Gain_CapitalFormulasProvider>()
                .InjectDependencies<Fisc_Recup_Amortissement_LocationFormulasProvider>()
                .InjectDependencies<Fisc_Recup_AmortissementFormulasProvider>()
                .InjectDependencies<Fisc_Sommaire_Revenus_LocationFormulasProvider>()
                .InjectDependencies<Fisc_Sommaire_RevenusFormulasProvider>()
                .InjectDependencies<Fisc_CeduleFormulaProvider>()

                //MISSION EXAMEN
                .InjectDependencies<ImportanceRelativeFormulaProvider>()
                .InjectDependencies<ComprehensionNatureEntiteFormulaProvider>()

                //Lettres
                .InjectDependencies<ConventionsComptablesCondition>()
                .InjectDependencies<NoNoteConventionsComptablesVariable>()

                .InjectDependencies<ListeDividendeOrdVariable>()
                .InjectDependencies<ListeDividendeDetVariable>()
                .InjectDependencies<PremiereCategorieDividendesOrdinairesVariable>()
                .InjectDependencies<PremiereDateDividendesOrdinairesVariable>()
                .InjectDependencies<PremiereDateDividendesDeterminesVariable>()

                .InjectDependencies<NoNoteImpactChangementVariable>()
                .InjectDependencies<IsNoteImpactChangementActivatedCondition>()

                .InjectDependencies<PlusieursEtatsCondition>()

                //View
                .InjectDependencies<LettreView>()
                .InjectDependencies<FeuilleMaitresseGrid>()

                //Export
                .InjectDependencies<TaxprepT1Exporter>()

                .InjectDependencies<TEDFValues>()
                ;


            // Resolved once and kept in the static field, so the same instance can be disposed
            // after the message loop ends.
            gestionClientProvider = dependencyFormInjectionContainer.Resolve<GestionClientProvider>();
            // Connection settings come from the application settings object. This happens before
            // the main form is built, so the connection is already set up when the form loads.
            gestionClientProvider.initConnection(Settings.Default);

            // Resolved through its interface, then configured with the provider registered under
            // formConfigurationProvider. Configure runs before MainForm is read on the following
            // lines.
            formManager = dependencyFormInjectionContainer.Resolve<IFormManager>();
            formManager.Configure(
                dependencyFormInjectionContainer.Resolve<IFormManagerConfigurationProvider>());

            // Kept hidden until its Load event runs. MainFormLoad then shows it and removes the
            // splash screen, so the user never sees a half-built window.
            formManager.MainForm.Visible = false;
            // The only subscriber shown here. MainFormLoad relies on the sender being this form
            // when it casts it.
            formManager.MainForm.Load += MainFormLoad;
            // With Manual placement, the Location set further down is used instead of a position
            // chosen by Windows.
            formManager.MainForm.StartPosition = FormStartPosition.Manual;

            //Placing the main window on the screen designated
            var config = dependencyFormInjectionContainer.Resolve<IGEFConfigManager>();
            // ScreenId is stored counting from 1, and 0 means no screen has been chosen yet.
            // TakeWhile counts the screens listed before the primary one. With AllScreens being a
            // secondary screen followed by the primary screen, the count is 1 and ScreenId becomes
            // 2, which points to the primary screen.
            if (config.Config.InterfaceOptionsConfig.ScreenId == 0)
                config.Config.InterfaceOptionsConfig.ScreenId = 1 + Screen.AllScreens.TakeWhile(s => !s.Primary).Count();

            else if (config.Config.InterfaceOptionsConfig.ScreenId > Screen.AllScreens.Length)
            {
                // The saved screen number is higher than the number of screens now attached, for
                // example 3 when only 2 remain. The flag records that the primary screen below is
                // a temporary fallback and not the user's choice.
                config.Config.InterfaceOptionsConfig.isTempScreen = true;

                // Uses the same primary-screen formula as the branch above, so ScreenId is
                // rewritten to the primary screen's position counting from 1.
                config.Config.InterfaceOptionsConfig.ScreenId = 1 + Screen.AllScreens.TakeWhile(s => !s.Primary).Count();
            }

            // ScreenId counts from 1, so 1 is subtracted to index AllScreens. A ScreenId of 2
            // selects AllScreens[1].
            Screen screen = Screen.AllScreens[config.Config.InterfaceOptionsConfig.ScreenId - 1];
            // Bounds are set while the form is in the Normal state, so Location and Size apply to
            // its normal bounds on the chosen screen before it is maximized.
            formManager.MainForm.WindowState = FormWindowState.Normal; 
            // Set again just before Location, which keeps the explicit position in force even if
            // the form manager changed StartPosition during configuration.
            formManager.MainForm.StartPosition = FormStartPosition.Manual;
            // Places the window 1 pixel inside the working area, which leaves out the taskbar. On
            // a working area starting at 1920,0 the window starts at 1921,1.
            formManager.MainForm.Location = new System.Drawing.Point(screen.WorkingArea.Left + 1, screen.WorkingArea.Top + 1);
            // Takes 2 pixels off each dimension so the window fits inside the working area from
            // the offset above. A 1920x1040 working area gives a 1918x1038 window.
            formManager.MainForm.Size = new System.Drawing.Size(screen.WorkingArea.Width - 2, screen.WorkingArea.Height - 2);
            // Maximizing after the bounds are set makes the window fill the screen it was placed
            // on, and restoring it later brings back those bounds inside that screen.
            formManager.MainForm.WindowState = FormWindowState.Maximized;

            // Blocks and runs the message loop until the main form closes. The hidden form becomes
            // visible through its Load event.
            Application.Run(formManager.MainForm);

            // Reached only after a normal return from Application.Run. If an exception reaches the
            // catch below, this line does not run.
            gestionClientProvider.Dispose();

            }
            catch (Exception e)
            {
                // The splash screen may still be on top if start-up failed before the main form
                // loaded, and it would hide the error box.
                SplashScreen.Hide();
                // Shows the full exception text, stack included, because this path is not
                // shortened the way sendAppError shortens its message.
                MessageBox.Show("Une erreur est survenue lors du lancement de l'application : \n" + e.ToString(), "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Null when the failure came before the crash manager was resolved. In that case
                // only the message box is shown.
                if (crashManager != null)
                    crashManager.SendReport(e);
            }
        }

        /// <summary>
        /// Handles Load of the main form only. It moves focus from the splash screen to the main
        /// form and then hides the splash.
        /// </summary>
        private static void MainFormLoad(object sender, EventArgs e)
        {
            // The splash is activated only while its form still exists and has not been disposed,
            // since the error paths may already have hidden it.
            if (SplashScreen.getForm() != null && !SplashScreen.getForm().IsDisposed)
            {
                SplashScreen.Activate();
                SplashScreen.Focus();
            }

            // The cast holds because this handler is subscribed only to MainForm.Load.
            Form mainForm = (Form)sender;

            // Show, BringToFront and Activate are called in that order, and Show is called again
            // at the end, to get the window visible and focused in front of the splash screen that
            // was just activated.
            mainForm.Show();
            mainForm.BringToFront();
            mainForm.Activate();
            mainForm.Show();

            // Hidden only after the main form is in front, so there is no moment with neither
            // window visible.
            SplashScreen.Hide();
        }

        /// <summary>
        /// Gets exceptions thrown on the UI thread. Passing true offers Abort, Retry and Ignore,
        /// and only Abort ends the application.
        /// </summary>
        private static void ApplicationThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // When this handler returns, the message loop keeps running, which is what happens on
            // Retry or Ignore.
            sendAppError(e.Exception, true);
        }


        /// <summary>
        /// Gets exceptions from other threads. Passing false offers only an OK button, so the user
        /// is not asked whether to continue.
        /// </summary>
        private static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object and is cast here. This assumes that the thrown
            // object is an Exception.
            sendAppError((Exception)e.ExceptionObject, false);
        }

        /// <summary>
        /// Shared by both global handlers. It hides the splash screen, builds a short message,
        /// sends a crash report and shows a message box. Only an Abort answer, possible only when
        /// bAskToContinue is true, ends the process.
        /// </summary>
        private static void sendAppError(Exception objEx, bool bAskToContinue)
        {
            // Wraps every step so that a failure while reporting never starts a second round of
            // error handling. Such failures only reach the console.
            try
            {
                // Hidden first, so the splash screen does not cover the error box.
                SplashScreen.Hide();
                // When continuing is allowed, the user gets Abort, Retry or Ignore. Otherwise a
                // single OK is shown.
                MessageBoxButtons msgButtons = bAskToContinue ? MessageBoxButtons.AbortRetryIgnore : MessageBoxButtons.OK;
                string strErrMessage = "Une erreur dans l'application s'est produite. Un courriel a été expédié avec les informations suivantes:\n\n";
                // StackTrace can be null, for example on an exception that was never thrown. Using
                // an empty string keeps Substring below from failing.
                string stackTrace = objEx.StackTrace ?? string.Empty;
                // Math.Min keeps Substring inside the trace. A 120-character trace is kept whole,
                // and a 1000-character trace is cut to its first 300 characters. " [...]" is added
                // in both cases.
                strErrMessage += objEx.Message + "\n\nStack Trace (300 car.):\n" + stackTrace.Substring(0, Math.Min(300, stackTrace.Length)) + " [...]";
                // Sent before the dialog is shown, so the report goes out even if the user then
                // aborts. If crashManager is still null, this call throws and the catch below only
                // writes to the console, so no dialog appears.
                crashManager.SendReport(objEx);
                // Uses the active form as owner so the dialog stays on top of it. ActiveForm can
                // be null when no form has focus.
                DialogResult msgResult = MessageBox.Show(Form.ActiveForm, strErrMessage, "ZENBELIO", msgButtons, MessageBoxIcon.Hand);

                // Abort is only possible with the three-button set, and the bAskToContinue check
                // makes that explicit.
                if ((bAskToContinue == true) && (msgResult == DialogResult.Abort))
                {
                    // ExitThread ends the message loop on this thread. Environment.Exit then ends
                    // the whole process with the current exit code, including any other foreground
                    // threads.
                    Application.ExitThread();
                    Environment.Exit(Environment.ExitCode);
                }
            }
            catch (Exception exc)
            {
                // Last resort when reporting itself fails. The console is used because the message
                // box and crash report may be the very things that failed.
                Console.WriteLine("CRASH ON EXIT " + exc.ToString());
            }
        }

    }
}
