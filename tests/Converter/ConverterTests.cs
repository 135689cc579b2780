/*
 * Tests the conversion of old-platform client data into the new client file format, using the
 * dependency container the program builds. ProgramContainer creates that container once, lazily,
 * with its folders under a temporary root, and puts the static dependencies back on it each time
 * Shared is read. Each conversion test writes old objects into one-row SQLite files, points the
 * common-data folder at a fresh folder, calls ConvertManager.Convert and checks the open client
 * with AssertConverted. The shared managers hold the open client, so the tests close it and
 * restore changed paths in finally blocks. OldPlatform is the extern alias of the assembly holding
 * the old types.
 */
extern alias OldPlatform;

using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Commons.Activation;
using Commons.DependencyInjection;
using FileHandler.Serializers;
using Xunit;
using ZENBELIO.Controls.Chiffrier.Regularisations;
using ZENBELIO.Core;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Lettres;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Tests.Jobs;
using ZENBELIO.Tools.Converter;
using ZENBELIO.Tools.GClients;
using ZENBELIO.UI.Chiffrier;

namespace ZENBELIO.Tests.Converter
{
    /// <summary>
    /// The program's container as Program.Main builds it: its registrations and static injections
    /// of the non-UI parts, with the gestion-clients and converter components, the year 2025, an
    /// activation server address that answers nothing, and the client and common data folders
    /// under a temporary root. One container serves the whole run, as in the program (the static
    /// injections refuse a second set).
    /// </summary>
    internal static class ProgramContainer
    {
        /// <summary>
        /// The year handed to StaticActiveYearProvider, and part of the product string given to the
        /// activation manager. The old client's current period also falls in 2025, and the
        /// parameter-file test keeps its old client under a folder named 2025, so changing this
        /// alone puts the test data out of step with the container.
        /// </summary>
        private const int Year = 2025;

        /// <summary>
        /// A Lazy&lt;T&gt; built from a factory is thread-safe in execution and publication by
        /// default, so Create runs once per process even if tests on several threads read Shared
        /// together. That mode also caches an exception: if Create throws, for instance on a
        /// component name that resolves to nothing, every later read of Shared rethrows it. The
        /// root is the temporary folder plus zbtests- and a GUID in N format, 32 hex digits with no
        /// hyphens, so separate runs do not share folders.
        /// </summary>
        private static readonly Lazy<IContainer> shared = new Lazy<IContainer>(() => Create(Path.Combine(Path.GetTempPath(), "zbtests-" + Guid.NewGuid().ToString("N"))));

        /// <summary>
        /// Program.Main, started by other tests in the same run, sets the same static
        /// dependencies to its own container: they are set back to this one on each use.
        /// </summary>
        public static IContainer Shared
        {
            get
            {
                // The first read runs Create, which already resolves the configurators and the
                // mission manager before any static injection has happened here; later reads
                // return that same container.
                IContainer container = shared.Value;
                // Re-applied on every read, not only the first, because another container may have
                // taken the statics since the last read; each read pays one pass over the whole
                // list of types.
                InjectStaticDependencies(container);
                return container;
            }
        }

        /// <summary>
        /// Read through Shared, so it also puts the statics back. It gives the Clients folder that
        /// Create made under the temporary root, unless a caller has since assigned another value
        /// to that entry.
        /// </summary>
        public static string ClientsDirectory => Shared.Resolve<IGEFConfigManager>().Config.AppPaths[AppPaths.Clients];

        /// <summary>
        /// The firm profile read again from its file, as at the program's next start: its
        /// accountants, institutions and suppliers are then the ones a client picks.
        /// </summary>
        public static void ReadCommonDataAgain()
        {
            // Shared is read once here and its path table kept, so the statics are re-applied once
            // for this call.
            var paths = Shared.Resolve<IGEFConfigManager>().Config.AppPaths;
            // The folder passed is the one already stored, so nothing moves on disk; the call goes
            // through SetPath rather than the indexer Create uses, and that call is the step the
            // tests take as the program's restart. The first conversion test calls this after
            // saving, right before reopening the client.
            paths.SetPath(AppPaths.CommonData, paths[AppPaths.CommonData]);
        }

        /// <summary>
        /// Stands for 014's ApplicationStateChanger (a WinForms exe part): keeps the state.
        /// </summary>
        private sealed class ApplicationStateHolder : IApplicationStateChanger
        {
            /// <summary>
            /// Raised after every SetApplicationState call, whether or not the state actually
            /// changed.
            /// </summary>
            public event EventHandler StateChanged;

            /// <summary>
            /// Holds default(ApplicationState) until the first SetApplicationState call.
            /// </summary>
            public ApplicationState CurrentState { get; private set; }

            public void SetApplicationState(ApplicationState state)
            {
                // Stored before the event is raised, so a handler that reads CurrentState sees the
                // new state.
                CurrentState = state;
                // With no subscriber the null-conditional call does nothing, and the call amounts
                // to storing the value.
                StateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The static injections of Program.Main for the non-UI parts, less the 012 controllers
        /// (UI bindings that accept one set per run, which Program.Main makes).
        /// </summary>
        private static void InjectStaticDependencies(IContainer container)
        {
            // Each InjectDependencies call returns the injector, so the list is one fluent chain
            // over the given container. A type with static dependencies that is missing from the
            // chain keeps whatever an earlier injection gave it, which may be another container's
            // components when the program's entry point ran in the same process. The chain covers
            // worksheet detail types, letter paragraphs, statement, note and tax formula
            // providers, letter conditions and variables, two exporters and two mission formula
            // providers.
            new StaticDependenciesInjector(container)
                .InjectDependencies<global::ZENBELIO.Data.Chiffrier.Details.DetailDetteLongTerme>()
                .InjectDependencies<global::ZENBELIO.Data.Chiffrier.Details.DetailApportReporte>()
                .InjectDependencies<global::ZENBELIO.Data.Chiffrier.Details.DetailStock>()
                .InjectDependencies<global::ZENBELIO.Data.Chiffrier.Details.DetailCout>()
                .InjectDependencies<global::ZENBELIO.Data.Chiffrier.Details.DetailStockAgricoleRevente>()
                .InjectDependencies<global::ZENBELIO.Documents.Lettres.ParagraphePart>()
                .InjectDependencies<global::ZENBELIO.Documents.Lettres.Paragraphe>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.Formulas.ImmoFormulas>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.AnneeFiscaleUniqueCellVisibilityProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.BilanFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.EvolutionActifsNetsFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.FluxTresorerieFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.CapitalAssociesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.CapitalProprietaireFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.FraisVenteFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.FraisExploitationFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.FraisAdministratifsFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.FraisVariablesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.FraisFixesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.FaitsSaillantsFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.ResultatEtenduFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.FraisFinanciersFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.DebiteursCrediteursFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.DocumentsNotaireFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.ResultatsLocatifsFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.ChiffreAffaireFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.ResultatsFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.BNRFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio.ResultatsLocatifsFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Acquisition_EntrepriseFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Actifs_Financiers_EcheanceFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Actifs_Financiers_Fins_TransactionFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Actifs_Financiers_VenteFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Actifs_IncorporelsFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Actions_CategorieFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Additionnelle_3ColFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Additionnelle_5ColFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Additionnelle_5Col_TotalFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Additionnelle_Double_5Col_TotalFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Additionnelle_TexteFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Aide_GouvernementaleFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Autres_Element_ActifFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Avances_ActionnairesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Benefices_Non_RepartisFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Biens_Loue_Contrats_Location_AcquisitionFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Capital_ActionsFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Changement_Denomination_SocialeFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Chiffres_Exercice_Precedent_Non_VerifieFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Chiffres_Exercice_PrecedentFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Commissions_NettesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Continuite_ExploitationFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_CreancesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_CrediteursFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Cumul_Autre_Element_Resultat_EtenduFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Dependance_EconomiqueFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Dettes_Long_TermeFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Ecart_AcquisitionFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Effet_A_RecevoirFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Emprunt_BancaireFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Engagements_ContractuelsFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Evenements_Posterieurs_BilanFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_EventualitesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Flux_TresorieFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_FraisPayesAvanceFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Immobilisations_CorporellesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Impot_Remboursable_Titre_DividendesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Impots_Sur_BeneficesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Actif_Passif_Impots_FutursFormulaProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Instruments_FinanciersFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Insuffisances_Tresorie_EquivalentsFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Materiel_Destine_LocationFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Modification_Conventions_ComptablesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Modification_Future_Conventions_ComptablesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Obligations_Contrats_Location_AcquisitionFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Operations_Entre_Apparentes_V2FormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Operations_Entre_ApparentesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Operations_Non_MonetairesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Passif_Eventuel_Situation_FiscaleFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Passif_Titre_Prestation_ConstitueesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Placements_TemporairesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_PlacementsFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_PlacementsCoEntrepriseFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_PlacementsFilialeFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_PlacementsSousInfluenceFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Principales_Conventions_ComptablesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Provisions_GarantiesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Redressement_Exercices_AnterieursFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Regles_ComptablesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Report_PertesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Revision_Estimations_ComptablesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Status_Constitutifs_Nature_ActivitesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_StocksAgricoleFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Stocks_FormulaProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Subventions_ReporteesFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Troupeau_ReproducteurFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Variation_Elements_Hors_Caisse_Fond_RoulementFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_ImpactChangementReferentielComptable>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires.NC_Apports_ReportesProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal.Fisc_Disposition_AutoFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal.Fisc_Disposition_BIAFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal.Fisc_Etablissement_RevenuFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal.Fisc_Gain_Capital_ResidenceFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal.Fisc_Gain_CapitalFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal.Fisc_Recup_Amortissement_LocationFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal.Fisc_Recup_AmortissementFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal.Fisc_Sommaire_Revenus_LocationFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal.Fisc_Sommaire_RevenusFormulasProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal.Fisc_CeduleFormulaProvider>()
                .InjectDependencies<global::ZENBELIO.Core.Lettres.Conditions.ConventionsComptablesCondition>()
                .InjectDependencies<global::ZENBELIO.Core.Lettres.Variables.NoNoteConventionsComptablesVariable>()
                .InjectDependencies<global::ZENBELIO.Core.Lettres.Variables.ListeDividendeOrdVariable>()
                .InjectDependencies<global::ZENBELIO.Core.Lettres.Variables.ListeDividendeDetVariable>()
                .InjectDependencies<global::ZENBELIO.Core.Lettres.Variables.PremiereCategorieDividendesOrdinairesVariable>()
                .InjectDependencies<global::ZENBELIO.Core.Lettres.Variables.PremiereDateDividendesOrdinairesVariable>()
                .InjectDependencies<global::ZENBELIO.Core.Lettres.Variables.PremiereDateDividendesDeterminesVariable>()
                .InjectDependencies<global::ZENBELIO.Core.Lettres.Variables.NoNoteImpactChangementVariable>()
                .InjectDependencies<global::ZENBELIO.Core.Lettres.Conditions.IsNoteImpactChangementActivatedCondition>()
                .InjectDependencies<global::ZENBELIO.Core.Lettres.Conditions.PlusieursEtatsCondition>()
                .InjectDependencies<global::ZENBELIO.Core.ImportExport.Export.IGRF.TaxprepT1Exporter>()
                .InjectDependencies<global::ZENBELIO.Core.ImportExport.Export.TEDF.TEDFValues>()
                .InjectDependencies<global::ZENBELIO.Documents.MissionExamen.Formulas.ImportanceRelativeFormulaProvider>()
                .InjectDependencies<global::ZENBELIO.Documents.MissionExamen.Formulas.ComprehensionNatureEntiteFormulaProvider>();
        }

        /// <summary>
        /// Builds the container in the program's order: registrations, then the configurators and
        /// the mission manager resolved, then Clients and CommonData folders made under root and
        /// written into the configuration's path table. Since registering builds nothing, the first
        /// resolve here is where a wrong component name first surfaces, inside the Lazy that calls
        /// this method.
        /// </summary>
        private static IContainer Create(string root)
        {
            // The root container; every registration in this method goes into it.
            IContainer container = new DependencyInjectionContainer();
            // A second container constructed with the first as its argument, then registered into
            // the first as a component so other components can receive it.
            IContainer diFormContainer = new DependencyInjectionContainer(container);
            // AddParameter applies to the registration just made in the chain, so the year reaches
            // activeYearProvider and not the container instance registered before it.
            container.Register(diFormContainer).Register<StaticActiveYearProvider>("activeYearProvider").AddParameter("year", Year);
            // Registered as an instance under the name applicationStateChanger, so every component
            // asking for that name gets this one holder.
            container.Register(new ApplicationStateHolder(), "applicationStateChanger");

            // Three registrations of SqlCeDatabaseManagerProvider under different names stand for
            // the client, worksheet and common databases; each DAO picks its database by naming
            // one of them in AddComponentParameter, and each script provider receives the
            // create-script stream of its own database. A name may refer to a component registered
            // further down, as clientEntrepriseClientDao does with clientPersonneDao, because
            // links are followed only at resolve time. A component can be renamed only together
            // with every string that names it.
            container

            //database managers
            .Register<global::Commons.Serialization.Database.SqlCeDatabaseManagerProvider>("clientDatabaseManagerProvider")
            .Register<global::Commons.Serialization.Database.SqlCeDatabaseManagerProvider>("chiffrierDatabaseManagerProvider")
            .Register<global::Commons.Serialization.Database.SqlCeDatabaseManagerProvider>("commonDatabaseManagerProvider")

            //database init
            .Register<global::Commons.Serialization.Database.FileDatabaseScriptsProvider>("clientDatabaseScriptsProvider")
                .AddParameter("createDatabaseScriptStream", global::ZENBELIO.Core.ResourceStreams.DatabaseClientCreate)

            .Register<global::Commons.Serialization.Database.FileDatabaseScriptsProvider>("chiffrierDatabaseScriptsProvider")
                .AddParameter("createDatabaseScriptStream", global::ZENBELIO.Core.ResourceStreams.DatabaseChiffrierCreate)

            .Register<global::Commons.Serialization.Database.FileDatabaseScriptsProvider>("commonDatabaseScriptsProvider")
                .AddParameter("createDatabaseScriptStream", global::ZENBELIO.Core.ResourceStreams.DatabaseCommonCreate)

            .Register<global::ZENBELIO.Data.Dao.SequenceDao>("sequenceDao")
                .AddComponentParameter("_DatabaseManagerProvider", "chiffrierDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Entreprises.PeriodesDao>("clientPeriodesDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Entreprises.EntrepriseClientDao>("clientEntrepriseClientDao")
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

            .Register<global::ZENBELIO.Data.Dao.Personnes.ActionnaireDao>("clientActionnaireDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                .AddComponentParameter("PersonneDao", "clientPersonneDao")

            .Register<global::ZENBELIO.Data.Dao.Personnes.AdministrateurDao>("clientAdministrateurDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                .AddComponentParameter("PersonneDao", "clientPersonneDao")

            .Register<global::ZENBELIO.Data.Dao.Personnes.AssocieDao>("clientAssocieDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                .AddComponentParameter("PersonneDao", "clientPersonneDao")

            .Register<global::ZENBELIO.Data.Dao.Personnes.PersonneDao>("clientPersonneDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                .AddComponentParameter("InformationContactDao", "clientInformationContactDao")
                .AddComponentParameter("AppellationDao", "commonAppellationDao")

            .Register<global::ZENBELIO.Data.Dao.Coordonnees.InformationContactDao>("clientInformationContactDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                .AddComponentParameter("AdresseDao", "clientAdresseDao")

            .Register<global::ZENBELIO.Data.Dao.Coordonnees.Adresses.AdresseDao>("clientAdresseDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Entreprises.CompteBancaireDao>("clientCompteBancaireDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                .AddComponentParameter("ConseillerFinancierDao", "commonConseillerFinancierDao")

            .Register<global::ZENBELIO.Data.Dao.Entreprises.FournisseurTravauxDao>("clientFournisseurTravauxDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                .AddComponentParameter("FournisseurDao", "commonFournisseurDao")

            .Register<global::ZENBELIO.Data.Dao.Entreprises.NumerosFederauxDao>("clientNumerosFederauxDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Entreprises.NumerosProvinciauxDao>("clientNumerosProvinciauxDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Entreprises.NumerosAgricolesDao>("clientNumerosAgricolesDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Agricole.ContingentDao>("contingentDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Agricole.SuperficieDao>("superficieDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Agricole.UniteProductiveClientDao>("uniteProductiveClientDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Agricole.RenseignementsAgriDao>("renseignementsAgriDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Personnes.ProprietaireUniqueDao>("clientProprietaireUniqueDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                .AddComponentParameter("PersonneDao", "clientPersonneDao")

            .Register<global::ZENBELIO.Data.Dao.Entreprises.MandatDao>("clientMandatDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Entreprises.SignatairesDao>("clientSignatairesDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Report.ReportDao>("reportDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Lettres.LettreDao>("lettreDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Fiscal.PartiePersonnelleDao>("partieDao")
                .AddComponentParameter("databaseManagerProvider", "chiffrierDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Fiscal.CategorieAmortissementDao>("categorieAmortissementDao")
                .AddComponentParameter("databaseManagerProvider", "chiffrierDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Report.NotesOrderDao>("notesOrderDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                ;

        // Registrations that use commonDatabaseManagerProvider. The client DAOs above refer to
        // commonComptableDao and commonAppellationDao by name, so the links between the client
        // and common databases rely on these names exactly as written.
        container
            .Register<global::ZENBELIO.Data.Dao.Entreprises.CabinetDao>("commonCabinetDao")
                .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")
                .AddComponentParameter("EntrepriseDao", "commonEntrepriseDao")
                .AddComponentParameter("ComptableDao", "commonComptableDao")
                .AddComponentParameter("InstitutionFinanciereDao", "commonInstitutionFinanciereDao")
                .AddComponentParameter("FournisseurDao", "commonFournisseurDao")

            .Register<global::ZENBELIO.Data.Dao.Personnes.ComptableDao>("commonComptableDao")
                .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")
                .AddComponentParameter("PersonneDao", "commonPersonneDao")
                .AddComponentParameter("CabinetDao", "commonCabinetDao")

            .Register<global::ZENBELIO.Data.Dao.Personnes.PersonneDao>("commonPersonneDao")
                .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")
                .AddComponentParameter("InformationContactDao", "commonInformationContactDao")
                .AddComponentParameter("AppellationDao", "commonAppellationDao")

            .Register<global::ZENBELIO.Data.Dao.Personnes.ConseillerFinancierDao>("commonConseillerFinancierDao")
                .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")
                .AddComponentParameter("InstitutionFinanciereDao", "commonInstitutionFinanciereDao")
                .AddComponentParameter("PersonneDao", "commonPersonneDao")

            .Register<global::ZENBELIO.Data.Dao.Entreprises.InstitutionFinanciereDao>("commonInstitutionFinanciereDao")
                .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")
                .AddComponentParameter("EntrepriseDao", "commonEntrepriseDao")
                .AddComponentParameter("ConseillerFinancierDao", "commonConseillerFinancierDao")

            .Register<global::ZENBELIO.Data.Dao.Entreprises.EntrepriseDao>("commonEntrepriseDao")
                .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")
                .AddComponentParameter("InformationContactDao", "commonInformationContactDao")

            .Register<global::ZENBELIO.Data.Dao.Fournisseurs.FournisseurDao>("commonFournisseurDao")
                .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")
                .AddComponentParameter("EntrepriseDao", "commonEntrepriseDao")
                .AddComponentParameter("PersonneDao", "commonPersonneDao")

            .Register<global::ZENBELIO.Data.Dao.Coordonnees.InformationContactDao>("commonInformationContactDao")
                .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")
                .AddComponentParameter("AdresseDao", "commonAdresseDao")

            .Register<global::ZENBELIO.Data.Dao.Coordonnees.Adresses.AdresseDao>("commonAdresseDao")
                .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Personnes.AppellationDao>("commonAppellationDao")
                .AddComponentParameter("databaseManagerProvider", "commonDatabaseManagerProvider")
                ;

        // Chiffrier DAOs, except FeuillesDao, which reads from the client database.
        // SignatureDao gets no database parameter here.
        container
            .Register<global::ZENBELIO.Data.Dao.Chiffrier.ChiffrierDao>("chiffrierDao")
                .AddComponentParameter("databaseManagerProvider", "chiffrierDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Chiffrier.LogDao>("logDao")
                .AddComponentParameter("databaseManagerProvider", "chiffrierDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Fiscal.ImmoFiscaleDao>("immoFiscaleDao")
                .AddComponentParameter("databaseManagerProvider", "chiffrierDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Fiscal.DetailImmoFiscaleDao>("detailImmoFiscaleDao")
                .AddComponentParameter("databaseManagerProvider", "chiffrierDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.FeuillesMaitresses.FeuilleMaitresseDao>("feuilleMaitresseDao")
                .AddComponentParameter("databaseManagerProvider", "chiffrierDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.FeuillesMaitresses.LigneFeuilleMaitresseDao>("ligneFeuilleMaitresseDao")
                .AddComponentParameter("databaseManagerProvider", "chiffrierDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Chiffrier.LinkedFilesDao>("linkedFilesDao")
                .AddComponentParameter("databaseManagerProvider", "chiffrierDatabaseManagerProvider")

            .Register<global::ZENBELIO.Data.Dao.Feuilles.FeuillesDao>("feuillesDao")
                .AddComponentParameter("databaseManagerProvider", "clientDatabaseManagerProvider")
                
            .Register<global::ZENBELIO.Data.Dao.Personnes.SignatureDao>("signatureDao")
                ;

        //Chiffrier Modules

        container
            .Register<global::ZENBELIO.Data.Chiffrier.Model.File.ChiffrierModelFile>("chiffrierModelFile")
                .AddParameter("stream", global::ZENBELIO.Core.ResourceStreams.ModelChiffrier)

            .Register<global::ZENBELIO.Data.Agricole.UnitesProductives.UniteProductiveFile>("uniteProductiveFile")
                .AddParameter("stream", global::ZENBELIO.Core.ResourceStreams.UnitesProductives)

            .Register<global::ZENBELIO.Core.ImportExport.Export.IGRF.TaxprepT1Exporter>("taxprepT2042Exporter")

            .Register<global::ZENBELIO.Data.Personnes.AdministrateurFonctionsProvider>("administrateurFonctionsProvider")
            .Register<global::ZENBELIO.Data.Controllers.Coordonnees.EtatsEtatsUnisProvider>("etatsEtatsUnisProvider")
            .Register<global::ZENBELIO.Data.Controllers.Coordonnees.ProvincesCanadienneProvider>("provincesCanadienneProvider")

            .Register<global::ZENBELIO.Core.Providers.StaticTypeComptabiliteProvider>("typeComptabiliteProvider")


            .Register<global::ZENBELIO.Data.Controllers.Entreprises.Clients.EntiteJuridiqueProvider>("entiteJuridiqueProvider")
            .Register<global::ZENBELIO.Data.Controllers.Entreprises.Clients.NatureActivitesProvider>("natureActivitesProvider")
            .Register<global::ZENBELIO.Data.Controllers.Entreprises.Clients.Mandats.TypeRapportProvider>("typeRapportProvider")

            .Register<global::ZENBELIO.Core.Managers.IEntrepriseClientManager, global::ZENBELIO.Data.Controllers.Personnes.IPersonneProvider>(
                manager => manager.PersonneProvider, "personneProvider")

            .Register<global::ZENBELIO.Core.Managers.IEntrepriseClientManager, global::ZENBELIO.Data.Entreprises.Clients.IPeriodeProvider>(
                manager => manager.PeriodeProvider, "periodeProvider")

            .Register<global::ZENBELIO.Core.Managers.ICommonDataManager, global::ZENBELIO.Data.Controllers.Personnes.IComptableProvider>(
                manager => manager.ComptableProvider, "comptableProvider")
    
            .Register<global::ZENBELIO.Core.Managers.ICommonDataManager, global::ZENBELIO.Data.Controllers.Personnes.IAppellationProvider>(
                manager => manager.AppellationProvider, "appellationProvider")

            .Register<global::ZENBELIO.Core.Providers.SignatureProvider>("signatureProvider")
            .Register<global::ZENBELIO.Core.Providers.PrintTasksProvider>("printTasksProvider")

            .Register<global::ZENBELIO.Core.Documents.Etats.AnneeFiscaleUniqueCellVisibilityProvider>("anneeFiscaleUniqueCellVisibilityProvider")

            ;

        //Factories

        container
           .Register<global::ZENBELIO.Data.Chiffrier.Factories.ChiffrierFactory>("chiffrierFactory")
           .Register<global::ZENBELIO.Data.Chiffrier.Factories.MetaSectionFactory>("metaSectionFactory")
           .Register<global::ZENBELIO.Data.Chiffrier.Factories.SectionFactory>("sectionFactory")
           .Register<global::ZENBELIO.Data.Chiffrier.Factories.LigneFactory>("ligneFactory")
           .Register<global::ZENBELIO.Data.Chiffrier.Factories.SousLigneFactory>("sousLigneFactory")
           .Register<global::ZENBELIO.Data.Chiffrier.Factories.ChiffrierModifyFactory>("chiffrierModifyFactory")
           .Register<global::ZENBELIO.Data.Chiffrier.Factories.MetaSectionModifyFactory>("metaSectionModifyFactory")
           .Register<global::ZENBELIO.Data.Chiffrier.Factories.SectionModifyFactory>("sectionModifyFactory")
           .Register<global::ZENBELIO.Documents.Factories.XmlLettreFactory>("lettreFactory")
           .Register<global::ZENBELIO.Data.Chiffrier.Factories.Delta.ChiffrierModelDeltaFactory>("chiffrierModelDeltaFactory")
           
           .Register<global::Commons.Activation.ActivationManager>("activationManager")
            .AddParameter("product", "ZENBELIO " + Year)
            .AddParameter("activationBaseUrl", "http://127.0.0.1:9/activation/");


        //Managers

        container
            .Register<global::ZENBELIO.Core.Managers.CrashManager>("crashManager")

            .Register<global::ZENBELIO.Core.Managers.SequenceIDGeneratorManager>("sequenceIDGeneratorManager");


        // Registration order does not create anything. These managers are built only when they
        // are first resolved below or injected into another component. So a missing or
        // misspelled component name only shows up at resolve time.
        container
            .Register<global::ZENBELIO.Core.Config.ZENBELIOConfigManager>("configManager")
            .Register<global::ZENBELIO.Core.Managers.CommonDataManager>("commonDataManager")
            .Register<global::ZENBELIO.Core.Managers.ClientManager>("clientManager")
            .Register<global::ZENBELIO.Core.Managers.EntrepriseClientManager>("entrepriseClientManager")
            .Register<global::ZENBELIO.Core.Managers.ChiffrierManager>("chiffrierManager")
            .Register<global::ZENBELIO.Core.Managers.LettresManager>("lettresManager")
            .Register<global::ZENBELIO.Core.Managers.EtatsManager>("etatsManager")
            .Register<global::ZENBELIO.Core.Managers.DocumentsOrderManager>("notesOrderManager")
            .Register<global::ZENBELIO.Documents.MissionExamen.MissionExamenManager>("missionExamenManager")
            .Register<global::ZENBELIO.Core.Managers.RegulAutomatiqueManager>("regulAutoProvider")
            .Register<global::ZENBELIO.Core.Managers.ImportManager>("importManager")
            .Register<global::ZENBELIO.Documents.Managers.Lettres.DelegateLettreVariableResolver>("lettreVariableResolver")
            .Register<global::ZENBELIO.Core.Lettres.Variables.Identification.GetValueVariableFactory>("getValueVariableFactory")
            .Register<global::ZENBELIO.Core.Lettres.LettreVariablesConfigurator>("lettreVariableConfigurator")
            .Register<global::ZENBELIO.Core.Managers.AgricoleManager>("agricoleManager")
            .Register<global::ZENBELIO.Core.Managers.FiscalManager>("fiscalManager")
            .Register<global::ZENBELIO.Core.Managers.FeuilleMaitresseManager>("feuilleMaitresseManager")
            .Register<global::ZENBELIO.Core.Managers.LinkedFilesManager>("linkedFilesManager")
            .Register<global::ZENBELIO.Documents.Etats.RowPageBreakManager>("rowPageBreakManager")
            .Register<global::ZENBELIO.Core.Managers.CompositePrintManager>("compositePrintManager")
            .Register<global::ZENBELIO.Core.Diagnostics.DiagnosticManager>("diagnosticManager");

        //Documents
        container
            .Register<global::ZENBELIO.Documents.Etats.SimpleDataHeap>("reportDataHeap")
            .Register<global::ZENBELIO.Documents.Etats.Modeles.Factories.HTMLEtatModelFactory>("etatModelFactory")
            .Register<global::ZENBELIO.Documents.Etats.IdentifierProvider>("identifierProvider")
            .Register<global::ZENBELIO.Documents.Etats.DataHeapManualValueProvider>("manualValueProvider")
            .Register<global::ZENBELIO.Documents.Etats.Styles.CSSStyleParser>("styleParser")
            .Register<global::ZENBELIO.Documents.Etats.Styles.StyleRepository>("styleRepository")
            .Register<global::ZENBELIO.Documents.Etats.EtatFactory>("etatFactory")
            .Register<global::ZENBELIO.Documents.ObjectConvertionManager>("objectConvertionManager")
            .Register<global::ZENBELIO.Documents.Etats.Factories.CellFactory>("cellFactory")
            .Register<global::ZENBELIO.Documents.Etats.Factories.RowFactory>("rowFactory")
            .Register<global::ZENBELIO.Documents.Etats.Factories.ColumnFactory>("columnFactory")
            .Register<global::ZENBELIO.Core.Documents.Etats.EtatsConfiguration>("etatsConfiguration")
            .AddParameter("styleFile", "ZENBELIO.Core.Documents.Etats.Models.Styles.css")

            .Register<global::ZENBELIO.Core.Documents.Etats.Formulas.EtatFormulas>("etat")
            .Register<global::ZENBELIO.Documents.MissionExamen.Formulas.FormFormulas>("form")
            .Register<global::ZENBELIO.Core.Documents.Etats.Formulas.ChiffrierFormulas>("chiffrier")
            .Register<global::ZENBELIO.Core.Documents.Etats.Formulas.ImmoFormulas>("immos")
            .Register<global::ZENBELIO.Core.Documents.Etats.Formulas.EntrepriseFormulas>("entreprise")
            .Register<global::ZENBELIO.Core.Documents.Etats.Formulas.AnneesFormulas>("annees")
            .Register<global::ZENBELIO.Core.Documents.Etats.Formulas.ProprietairesFormulas>("proprietaires")
            .Register<global::ZENBELIO.Core.Documents.Etats.Formulas.OrderFormulas>("orders")
            .Register<global::ZENBELIO.Core.Documents.Etats.Formulas.PlacementsFormulas>("placements")
            .Register<global::ZENBELIO.Core.Documents.Etats.Formulas.DettesFormulas>("dettes")
            .Register<global::ZENBELIO.Core.Documents.Etats.Formulas.ActionsFormulas>("actions")
            .Register<global::ZENBELIO.Core.Documents.Etats.Formulas.FiscalFormulas>("fiscal")
            .Register<global::ZENBELIO.Core.Documents.Etats.Formulas.VisibilityFormulas>("visibility")

            .Register<global::ZENBELIO.Core.Print.GeneralPrintFactory>("generalPrintFactory")
            .Register<global::ZENBELIO.Core.Print.Documents.Etats.EtatPrintFactory>("etatPrintFactory")
            .Register<global::ZENBELIO.Documents.MissionExamen.Print.FormPrintFactory>("formPrintFactory")
            .Register<global::ZENBELIO.Core.Print.Documents.Lettres.LettrePrintFactory>("lettrePrintFactory")
            .Register<global::ZENBELIO.Core.Print.FeuillesTravail.Chiffrier.ChiffrierPrintFactory>("chiffrierPrintFactory")
            .Register<global::ZENBELIO.Core.Print.FeuillesTravail.Details.DetailPrintFactory>("detailPrintFactory")
            .Register<global::ZENBELIO.Core.Print.Formulaires.TEDF.TEDFPrintFactory>("TEDFPrintFactory")
            .Register<global::ZENBELIO.Core.Print.FeuillesTravail.Regularisations.RegulPrintFactory>("regulPrintFactory")
            .Register<global::ZENBELIO.Core.Print.FeuillesTravail.Emprunts.CeduleVersementsPrintFactory>("ceduleVersementsPrintFactory")
            .Register<global::ZENBELIO.Core.Print.FeuillesTravail.BalanceVerification.BalanceVerificationPrintFactory>("balanceVerificationPrintFactory")
            .Register<global::ZENBELIO.Core.Print.FeuillesMaitresses.FeuilleMaitressePrintFactory>("feuilleMaitressePrintFactory")
            .Register<global::ZENBELIO.Core.Print.Formulaires.FormulairesPrintFactory>("formulairesPrintFactory")

            .Register<global::ZENBELIO.Tools.GClients.GestionClientProvider>("gestionClientProvider")
            .Register<global::ZENBELIO.Data.Update.DataUpdateManager>("dataUpdateManager")
            .Register<global::ZENBELIO.Tools.Converter.ConvertManager>("convertManager");

            // Resolved only once every registration is in, because the configurator's own
            // dependencies are found by name among them. LettreVariablesConfigurator is configured
            // first, then EtatsConfiguration; both run once per process, since Create runs once.
            container.Resolve<global::ZENBELIO.Core.Lettres.LettreVariablesConfigurator>().Configure();
            // EtatsConfiguration receives the styleFile parameter set at its registration, the
            // dotted name of the statements' stylesheet.
            container.Resolve<global::ZENBELIO.Core.Documents.Etats.EtatsConfiguration>().Configure();
            // Built with the program's action manager, it registers itself with the client manager.
            container.Resolve<global::ZENBELIO.Documents.MissionExamen.MissionExamenManager>();


            // Resolved by interface; its path table is the one ClientsDirectory,
            // ReadCommonDataAgain and the tests read and change.
            var config = container.Resolve<IGEFConfigManager>();
            // Directory.CreateDirectory makes any missing parent and does nothing if the folder
            // exists; FullName gives the absolute path that is stored. Assigned through the
            // indexer, unlike the SetPath calls the tests make.
            config.Config.AppPaths[AppPaths.Clients] = Directory.CreateDirectory(Path.Combine(root, "Clients")).FullName;
            // This CommonData folder starts empty; the conversion tests swap in a folder of their
            // own for each run and put this one back afterwards.
            config.Config.AppPaths[AppPaths.CommonData] = Directory.CreateDirectory(Path.Combine(root, "CommonData")).FullName;
            return container;
        }
    }

    /// <summary>
    /// xUnit makes a new instance for each test but, by default, runs the tests of one class one
    /// after another, which these tests need since they share the container's open client. Tests in
    /// other classes can still run at the same time, hence the re-injection on each read of
    /// ProgramContainer.Shared.
    /// </summary>
    public class ConverterTests
    {
        /// <summary>
        /// Creates an SQLite file, or opens it if it exists, with a table of the given name holding
        /// one BLOB column named Objet and a single row with the object's Binary serialization. The
        /// table name is spliced into the SQL text, so it must be a plain identifier; a second call
        /// with the same file and table fails at CREATE TABLE because the table already exists.
        /// </summary>
        private static void WriteObject(string file, string table, object obj)
        {
            // System.Data.SQLite creates the file on Open when it is missing; Version=3 selects
            // the SQLite 3 format.
            using (var connection = new SQLiteConnection("Data Source=" + file + ";Version=3;"))
            {
                connection.Open();
                // These tests use Client and Cabinet as the table names, one table per file.
                using (var create = new SQLiteCommand("CREATE TABLE " + table + " (Objet BLOB)", connection))
                    create.ExecuteNonQuery();
                using (var insert = new SQLiteCommand("INSERT INTO " + table + " (Objet) VALUES (@objet)", connection))
                {
                    // The serialized bytes go in as a parameter, so they are stored as a BLOB and
                    // never pass through the SQL text.
                    insert.Parameters.AddWithValue("@objet", Binary.Bin_Serialize(obj));
                    insert.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Writes the old common-data database with two tables, one institution row and one adviser
        /// row that points at it. The names in these rows are the ones OldClient's bank accounts
        /// carry, and AssertConverted expects them on every converted account.
        /// </summary>
        private static void WriteCommonData(string file)
        {
            using (var connection = new SQLiteConnection("Data Source=" + file + ";Version=3;"))
            {
                connection.Open();
                // Both tables are created before either insert; the inserts give every column
                // positionally, so the column order declared here is the order of the VALUES lists
                // below.
                foreach (string sql in new[]
                {
                    "CREATE TABLE Institutions (Id INTEGER PRIMARY KEY, Nom TEXT, Telephone TEXT, Telecopieur TEXT)",
                    "CREATE TABLE Conseillers (Id INTEGER PRIMARY KEY, InstitutionId INTEGER, Nom TEXT, Telephone TEXT, Poste TEXT)",
                })
                    using (var cmd = new SQLiteCommand(sql, connection)) cmd.ExecuteNonQuery();
                // Id 1 is written explicitly rather than generated, so the adviser row can refer
                // to it.
                using (var cmd = new SQLiteCommand("INSERT INTO Institutions VALUES (1, @nom, @tel, @fax)", connection))
                {
                    cmd.Parameters.AddWithValue("@nom", "Caisse Desjardins de Lévis");
                    cmd.Parameters.AddWithValue("@tel", "418-555-0100");
                    cmd.Parameters.AddWithValue("@fax", "418-555-0101");
                    cmd.ExecuteNonQuery();
                }
                // The second value, 1, is InstitutionId and ties this adviser to the institution
                // inserted above; Poste is a text column, so it is given as a string.
                using (var cmd = new SQLiteCommand("INSERT INTO Conseillers VALUES (1, 1, @nom, @tel, @poste)", connection))
                {
                    cmd.Parameters.AddWithValue("@nom", "Marie Roy");
                    cmd.Parameters.AddWithValue("@tel", "418-555-0102");
                    cmd.Parameters.AddWithValue("@poste", "12");
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Checks the converted client and worksheet against OldClient: name, city and postal code,
        /// the legal form and nature mapped from their old French labels, federal and provincial
        /// numbers, both bank accounts with their institution and adviser, and the cash balance.
        /// The first conversion test calls it right after conversion and again after a save and
        /// reopen, so a value lost in the file fails the second call.
        /// </summary>
        private static void AssertConverted(ZENBELIO.Data.Entreprises.Clients.IEntrepriseClient client, ZENBELIO.Data.Chiffrier.IChiffrier chiffrier)
        {
            Assert.Equal("Ferme Tremblay inc.", client.RaisonSociale);
            Assert.Equal("Lévis", client.InformationContact.Adresse.Ville);
            Assert.Equal("G6V 4Z2", client.InformationContact.Adresse.CodePostal);
            // The old label Société en nom collectif maps to Societe_Nom_Collectif; another label
            // is checked in OldShareCapitalCompanyConvertsToItsLegalForm.
            Assert.Equal(ZENBELIO.Data.Entreprises.Clients.EntiteJuridique.Societe_Nom_Collectif, client.EntiteJuridique);
            // The old nature Agriculture becomes Agricole.
            Assert.Equal(ZENBELIO.Data.Entreprises.Clients.NatureActivites.Agricole, client.NatureActivites);
            Assert.Equal("123456789", client.NumerosFederaux.NoEntreprise);
            Assert.Equal("1167891234", client.NumerosProvinciaux.NoNEQ);
            // Sorted before comparing, so the order in which the converter stores the accounts
            // does not matter.
            Assert.Equal(new[] { "815-30001-1234567", "815-30001-7654321" }, client.ComptesBancaires.Select(c => c.NoCompte).OrderBy(n => n).ToArray());
            foreach (var compte in client.ComptesBancaires)
            {
                // The null-conditional reads turn a missing link into a mismatch against null
                // rather than a NullReferenceException, so the failure message shows which value
                // is missing.
                Assert.Equal("Caisse Desjardins de Lévis", compte.Institution?.RaisonSociale);
                Assert.Equal("Marie Roy", compte.Conseiller?.PrenomNom);
            }
            Assert.Equal(new ZENBELIO.Data.Types.Montant(1500), chiffrier.Lignes["100100"].SousLignes.First().BalanceVerificationDebit);
        }

        /// <summary>
        /// Returns a new old-format client on each call, so a test can add to it, as the gap test
        /// does, without changing what the other tests convert.
        /// </summary>
        private static OldPlatform::Client.Client OldClient()
        {
            var client = new OldPlatform::Client.Client();
            // The trailing space is part of the test data: the first conversion test expects the
            // new file name built from this id without it.
            client.identification.IdDossier = "TREMB01 ";
            client.identification.NomEntreprise = "Ferme Tremblay inc.";
            client.identification.Adresse = "12 rang Saint-Jean";
            client.identification.Ville = "Lévis";
            client.identification.Province = "Québec";
            client.identification.CodePostal = "G6V 4Z2";
            client.identification.Telephone = "418-555-0199";
            client.identification.Courriel = "info@example.com";
            client.entreprise.EntiteJuridique = "Société en nom collectif";
            client.entreprise.NatureActivites = "Agriculture";
            client.entreprise.TypeRapport = "Compilation";
            // The creation date is a string on the old type, while the period bounds below are
            // DateTime values.
            client.entreprise.DateCreation = "1998-05-01";
            // The current period is calendar 2025, matching ProgramContainer's year, and the
            // previous one is calendar 2024.
            client.entreprise.DateDebutCourant = new DateTime(2025, 1, 1);
            client.entreprise.DateFinCourant = new DateTime(2025, 12, 31);
            client.entreprise.DateDebutPrecedent = new DateTime(2024, 1, 1);
            client.entreprise.DateFinPrecedent = new DateTime(2024, 12, 31);
            client.numeros.Federal.NoEntreprise = "123456789";
            client.numeros.Provincial.NEQ = "1167891234";
            client.numeros.Provincial.DateImmatriculation2 = "";
            // Cash (old line 10010) with a balance typed in (column 7), carried to the new line
            // 100100 of the trial balance.
            client.entreprise.BalanceDeVerification = true;
            // NoLigne is the old internal number and NoLigneAffiche the displayed one; the
            // displayed 10010 is the number that reappears, as 100100, in AssertConverted.
            var encaisse = new OldPlatform::Chiffrier.Ligne { NoLigne = 1, NoLigneAffiche = 10010, Libelle = "Encaisse", LibelleOriginal = "Encaisse", BalanceDebit = 1500 };
            encaisse.ColonneManuel.Add(7);
            client.chiffrier.Items.Add(encaisse);
            // The old platform's automatic stock entry, replaced by the automatic adjustment
            // for a farm.
            client.chiffrier.Regularisations.Items.Add(new OldPlatform::Chiffrier.Regularisations.Regulisation { Description = "Stocks" });
            // Two accounts at one institution with one adviser.
            foreach (string noCompte in new[] { "815-30001-1234567", "815-30001-7654321" })
                client.ComptesBancaires.Add(new OldPlatform::Client.InstitutionsFinancieres.CompteBancaire
                {
                    // Both accounts name the institution and adviser by text only; the converter
                    // links them to the rows WriteCommonData writes, and AssertConverted checks
                    // both links on each account.
                    NoCompte = noCompte,
                    Institution = "Caisse Desjardins de Lévis",
                    Conseiller = "Marie Roy"
                });
            return client;
        }

        /// <summary>
        /// Shared by the tests that need only the firm's name and address; the gap test builds a
        /// firm of its own to add an accountant and suppliers, so this instance stays as written.
        /// </summary>
        private static readonly OldPlatform::Cabinet.Cabinet OldCabinet = new OldPlatform::Cabinet.Cabinet { RaisonSociale = "Comptables Associés", Province = "Québec", CodePostal = "G6V 1A1" };

        // The old files' objects read back through the serializer; a type that no such file holds
        // (here the framework's StringBuilder) is refused rather than built.
        [Fact]
        public void OldFilesReadBackAndAnotherTypeIsRefused()
        {
            // A round trip through Binary: serialize, deserialize to the named old type, then read
            // one field back.
            Assert.Equal("Ferme Tremblay inc.", Binary.Bin_Deserialize<OldPlatform::Client.Client>(Binary.Bin_Serialize(OldClient())).identification.NomEntreprise);
            Assert.Equal("Comptables Associés", Binary.Bin_Deserialize<OldPlatform::Cabinet.Cabinet>(Binary.Bin_Serialize(OldCabinet)).RaisonSociale);
            // The non-generic Bin_Deserialize receives the bytes of a framework type that no old
            // file holds; Assert.Throws passes only for SerializationException itself, not for a
            // type derived from it.
            Assert.Throws<SerializationException>(() => Binary.Bin_Deserialize(Binary.Bin_Serialize(new System.Text.StringBuilder("x"))));
        }

        // The converted client opens again with its firm's institution and adviser, read
        // from the firm's data as at the program's next start (a firm of its own for the test).
        [Fact]
        public void OldClientFileConvertsToAClientFileThatOpens()
        {
            // A fresh root per run keeps the old files, the destination folder and the test's
            // common data apart from the container's own folders and from other tests.
            string root = Path.Combine(Path.GetTempPath(), "zbconv-" + Guid.NewGuid().ToString("N"));
            // The old files are written under root/old, apart from the destination folder.
            string old = Directory.CreateDirectory(Path.Combine(root, "old")).FullName;
            // Reading Shared re-applies the static dependencies; the path table is kept to switch
            // CommonData now and put it back later.
            var paths = ProgramContainer.Shared.Resolve<IGEFConfigManager>().Config.AppPaths;
            // Saved so the finally block can restore the container's CommonData folder for the
            // tests that follow.
            string commonData = paths[AppPaths.CommonData];
            try
            {
                // The conversion's firm data goes to whatever folder CommonData names, so the test
                // gives it an empty folder of its own.
                paths.SetPath(AppPaths.CommonData, Directory.CreateDirectory(Path.Combine(root, "CommonData")).FullName);
                // The three file names matter only because the same paths are passed to
                // ConvertOptions below.
                string clientFile = Path.Combine(old, "Client.data");
                string cabinetFile = Path.Combine(old, "Cabinet.data");
                string commonFile = Path.Combine(old, "CommonData.data");
                WriteObject(clientFile, "Client", OldClient());
                WriteObject(cabinetFile, "Cabinet", OldCabinet);
                WriteCommonData(commonFile);

                // Read again right before resolving, so the statics point at this container even
                // if another test moved them while the files were being written.
                IContainer container = ProgramContainer.Shared;
                // The converter and the three managers come from the same container; the asserts
                // read the client from entrepriseClientManager and chiffrierManager after Convert,
                // so the test relies on the converter filling these same instances.
                var convertManager = container.Resolve<ConvertManager>();
                var clientManager = container.Resolve<IClientManager>();
                var entrepriseClientManager = container.Resolve<IEntrepriseClientManager>();
                var chiffrierManager = container.Resolve<IChiffrierManager>();
                // The destination is a new Clients folder under the test root, not the container's
                // own Clients folder.
                string destination = Directory.CreateDirectory(Path.Combine(root, "Clients")).FullName;

                // The old SQLite file must be seen as needing conversion; the saved new file must
                // not be.
                Assert.True(convertManager.RequiresConversion(clientFile));
                // Convert returns true on success and leaves the converted client open in the
                // managers, which the next line checks before anything is saved.
                Assert.True(convertManager.Convert(new ConvertOptions(clientFile, cabinetFile, commonFile, destination, false), null));
                AssertConverted(entrepriseClientManager.EntrepriseClient, chiffrierManager.Chiffrier);
                // Save writes the open client to disk; FilePath is read before Close so the test
                // can check the name and reopen the file it wrote.
                clientManager.Save();
                string newFile = clientManager.FilePath;
                clientManager.Close();

                // The new file sits in the destination folder, named after the old file id with
                // its trailing space dropped and with the extension .g25.
                Assert.Equal(Path.Combine(destination, "TREMB01.g25"), newFile);
                // The saved file is in the new format, so the same check that accepted the old
                // file now returns false.
                Assert.False(convertManager.RequiresConversion(newFile));

                // Reread before reopening, so the institution and adviser the reopened accounts
                // point at come from the firm data as stored on disk.
                ProgramContainer.ReadCommonDataAgain();
                try
                {
                    // The reopened client goes through the same AssertConverted as the freshly
                    // converted one.
                    clientManager.Open(newFile, true, null);
                    AssertConverted(entrepriseClientManager.EntrepriseClient, chiffrierManager.Chiffrier);
                }
                finally
                {
                    // Closed in its own finally so a failing assert does not leave the shared
                    // client manager holding the file when the outer finally deletes the root.
                    clientManager.Close();
                }
            }
            finally
            {
                // CommonData was changed through SetPath, so it is put back the same way.
                paths.SetPath(AppPaths.CommonData, commonData);
                // A recursive delete; an IOException, such as a file still in use, leaves the
                // folder behind without failing the test, while other exceptions still propagate.
                try { Directory.Delete(root, true); } catch (IOException) { }
            }
        }

        // With the Écritures tab shown: the conversion, on a worker thread as OpenAction runs
        // it, creates the old file's adjusting entry while the tab lists the entries on the
        // window's thread, and ends.
        [Fact]
        public void ConversionEndsWithTheEcrituresTabShown()
        {
            string root = Path.Combine(Path.GetTempPath(), "zbconv-" + Guid.NewGuid().ToString("N"));
            string old = Directory.CreateDirectory(Path.Combine(root, "old")).FullName;
            IContainer container = ProgramContainer.Shared;
            var paths = container.Resolve<IGEFConfigManager>().Config.AppPaths;
            string commonData = paths[AppPaths.CommonData];
            // Resolved before the window is built because the view below takes it directly.
            var chiffrierManager = container.Resolve<IChiffrierManager>();
            try
            {
                paths.SetPath(AppPaths.CommonData, Directory.CreateDirectory(Path.Combine(root, "CommonData")).FullName);
                WriteObject(Path.Combine(old, "Client.data"), "Client", OldClient());
                WriteObject(Path.Combine(old, "Cabinet.data"), "Cabinet", OldCabinet);
                WriteCommonData(Path.Combine(old, "CommonData.data"));
                var options = new ConvertOptions(Path.Combine(old, "Client.data"), Path.Combine(old, "Cabinet.data"), Path.Combine(old, "CommonData.data"),
                    Directory.CreateDirectory(Path.Combine(root, "Clients")).FullName, false);
                // Set on the worker thread to the bool Convert returns or to the exception it
                // threw, so the final assert shows either; it stays null if the timer closes the
                // window first.
                object converted = null;
                // As Program.Main injects it.
                RegulAutoSettingListView.RegulAutoProvider = container.Resolve<IRegulAutoProvider>();
                // The window runs on this thread, the one X11 pump: views that earlier tests made on it still follow the shared client.
                using (var form = new Form())
                using (var timeout = new System.Windows.Forms.Timer { Interval = 120000 })
                {
                    // Only the worksheet manager is given; the view's other constructor arguments
                    // are null.
                    var view = new RegularisationsView(null, chiffrierManager, null, null, null) { Dock = DockStyle.Fill };
                    // Found before the view is shown so the same control can be handed to
                    // LetGoOfSettings after the window's loop ends.
                    var settings = CloseTests.Find<RegulAutoSettingListView>(view);
                    form.Controls.Add(view);
                    // Queued to the thread pool from Shown, so the conversion starts once the
                    // window is up and its message loop is running, and runs alongside that loop
                    // while the tab does its work on the window's thread.
                    form.Shown += (s, e) => ThreadPool.QueueUserWorkItem(_ =>
                    {
                        // Caught so the exception is not lost on a pool thread, where an unhandled
                        // one would end the process instead of failing the test.
                        try { converted = container.Resolve<ConvertManager>().Convert(options, null); }
                        catch (Exception ex) { converted = ex; }
                        // Closed while the tab still follows its entries.
                        container.Resolve<IClientManager>().Close();
                        // BeginInvoke posts Close to the window's thread and returns at once; the
                        // form is closed on the thread that made it, and the worker does not wait
                        // for it.
                        form.BeginInvoke((MethodInvoker)form.Close);
                    });
                    // A WinForms timer ticks on the window's thread; after 120000 ms, two minutes,
                    // it closes the window, so a conversion that never ends fails the assert with
                    // null instead of hanging the run.
                    timeout.Tick += (s, e) => form.Close();
                    timeout.Start();
                    // Application.Run pumps messages on this thread until the form closes, through
                    // the worker's posted Close or through the timer.
                    Application.Run(form);
                    // Called once the loop has ended but before the form and timer are disposed at
                    // the end of the using blocks.
                    WorksheetTests.LetGoOfSettings(settings);
                }
                // Assert.Equal on object compares the boxed true with the stored value, so false,
                // an exception or null all fail here.
                Assert.Equal(true, converted);
            }
            finally
            {
                paths.SetPath(AppPaths.CommonData, commonData);
                try { Directory.Delete(root, true); } catch (IOException) { }
            }
        }

        // From the start page: the old platform's parameter file, in its program folder
        // (under local application data on Mono, which has no Program Files), names its clients,
        // cabinet and common data folders; the start page's folder-name box then lists and maps
        // the old client files of the year, which convert with those folders as OpenAction passes
        // them.
        [Fact]
        public void OldPlatformClientIsFoundFromItsParameterFileAndConverts()
        {
            string root = Path.Combine(Path.GetTempPath(), "zbconv-" + Guid.NewGuid().ToString("N"));
            IContainer container = ProgramContainer.Shared;
            var paths = container.Resolve<IGEFConfigManager>().Config.AppPaths;
            // These three path entries are cleared below and must then be refilled from the
            // parameter file; their current values are saved to be put back in the finally block.
            var oldPaths = new[] { AppPaths.OldClients, AppPaths.OldCabinet, AppPaths.OldCommonData };
            string[] kept = oldPaths.Select(p => paths[p]).ToArray();
            var clientManager = container.Resolve<IClientManager>();
            // Saved for the finally block; if the variable was unset this is null, and
            // SetEnvironmentVariable with null removes it again.
            string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            try
            {
                // The old client sits under a folder named for the year, with the same .g25
                // extension the new files get, so the two RequiresConversion checks in these tests
                // give opposite answers for files with one extension.
                string clientFile = Path.Combine(root, "old", "Clients", "2025", "TREMB01.g25");
                Directory.CreateDirectory(Path.GetDirectoryName(clientFile));
                Directory.CreateDirectory(Path.Combine(root, "old", "Cabinet"));
                Directory.CreateDirectory(Path.Combine(root, "old", "CommonData"));
                WriteObject(clientFile, "Client", OldClient());
                WriteObject(Path.Combine(root, "old", "Cabinet", "Cabinet.data"), "Cabinet", OldCabinet);
                WriteCommonData(Path.Combine(root, "old", "CommonData", "CommonData.data"));
                // The parameter file goes in a folder named after the program under root/data,
                // which the next step makes the local application data folder.
                Directory.CreateDirectory(Path.Combine(root, "data", "ZENBELIO"));
                // Parametres has three children, BasePath, CheminCabinet and CheminCommonData,
                // naming the old clients, cabinet and common-data folders written above.
                new XDocument(new XDeclaration("1.0", "utf-8", null), new XElement("Parametres",
                    new XElement("BasePath", Path.Combine(root, "old", "Clients")),
                    new XElement("CheminCabinet", Path.Combine(root, "old", "Cabinet")),
                    new XElement("CheminCommonData", Path.Combine(root, "old", "CommonData")))).Save(Path.Combine(root, "data", "ZENBELIO", "Parametres.xml"));
                // On Unix, .NET and Mono take the local application data folder from
                // XDG_DATA_HOME, so this points the lookup at root/data; the change is
                // process-wide and is undone in the finally block.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "data"));
                // Cleared to empty strings so that the values read from these entries later can
                // only have come from the parameter file.
                foreach (var p in oldPaths) paths[p] = string.Empty;

                // A ConvertManager as the container builds it, reading the parameter file.
                ConstructorInfo constructor = typeof(ConvertManager).GetConstructors()[0];
                // Each parameter is resolved by its type from the container, so this
                // ConvertManager's constructor runs now, after the environment variable and
                // cleared paths are in place, rather than resolving ConvertManager itself.
                var convertManager = (ConvertManager)constructor.Invoke(constructor.GetParameters().Select(p => container.Resolve(p.ParameterType)).ToArray());
                // Checks that the constructor found the old platform through the parameter file
                // written above.
                Assert.True(convertManager.IsZenbelio20Installed);

                // WorkingFolder is looked up by name in the assembly that holds
                // RecentClientManager; if that name no longer matches, GetType returns null and
                // CreateInstance throws ArgumentNullException.
                Type workingFolderType = typeof(ZENBELIO.Managers.RecentClientManager).Assembly.GetType("ZENBELIO.WorkingFolder");
                // The public constructor takes the configuration, the converter built above, the
                // year provider and the client manager, in that order.
                object workingFolder = Activator.CreateInstance(workingFolderType, BindingFlags.Public | BindingFlags.Instance, null,
                    new object[] { container.Resolve<IGEFConfigManager>(), convertManager, container.Resolve<IActiveYearProvider>(), clientManager }, null);
                // GetFullClientList is called by reflection; the list must contain the old file's
                // id, found in the old clients folder of the year.
                Assert.Contains("TREMB01", (System.Collections.Generic.List<string>)workingFolderType.GetMethod("GetFullClientList").Invoke(workingFolder, null));
                // Maps the bare id back to a full path; the next assert expects the old file
                // itself.
                string mapped = (string)workingFolderType.GetMethod("MapClientFileNameToFilePath").Invoke(workingFolder, new object[] { "TREMB01" });
                Assert.Equal(clientFile, mapped);

                Assert.True(convertManager.RequiresConversion(mapped));
                string destination = Directory.CreateDirectory(Path.Combine(root, "Clients")).FullName;
                // The cabinet and common-data arguments here are the folders read from the
                // parameter file, where the other tests pass the .data files themselves.
                Assert.True(convertManager.Convert(new ConvertOptions(mapped, paths[AppPaths.OldCabinet], paths[AppPaths.OldCommonData], destination, false), null));
                AssertConverted(container.Resolve<IEntrepriseClientManager>().EntrepriseClient, container.Resolve<IChiffrierManager>().Chiffrier);
            }
            finally
            {
                // Runs whether or not the conversion opened a client, so the next test does not
                // inherit one.
                clientManager.Close();
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
                // Puts back each old path entry by index, matching the order of oldPaths and kept.
                for (int i = 0; i < oldPaths.Length; i++) paths[oldPaths[i]] = kept[i];
                try { Directory.Delete(root, true); } catch (IOException) { }
            }
        }

        // On old files with gaps: an accountant's phone the new type refuses, two
        // individual suppliers without a NAS (one without a postal code), a partner written
        // "Nom,Prénom", the old blank fax pattern and a stock counted but without a value. The
        // converted client, once closed, is then opened again through ConvertExisting.
        [Fact]
        public void OldFilesWithGapsConvertAndTheClientResumes()
        {
            string root = Path.Combine(Path.GetTempPath(), "zbconv-" + Guid.NewGuid().ToString("N"));
            string old = Directory.CreateDirectory(Path.Combine(root, "old")).FullName;
            IContainer container = ProgramContainer.Shared;
            var paths = container.Resolve<IGEFConfigManager>().Config.AppPaths;
            string commonData = paths[AppPaths.CommonData];
            var clientManager = container.Resolve<IClientManager>();
            try
            {
                paths.SetPath(AppPaths.CommonData, Directory.CreateDirectory(Path.Combine(root, "CommonData")).FullName);
                // A fresh OldClient, changed below with the gaps this test adds.
                var client = OldClient();
                client.identification.Telecopieur = "   .   .";
                // The partner's name is one string with a comma; the asserts expect the part
                // before the comma as Nom and the part after it as Prenom.
                client.associes.Items.Add(new OldPlatform::Client.Associes.Associe { Nom = "Roy,Marie", PourcentParts = 100 });
                // A second worksheet line, displayed 14200, with a debit of 500, for the stock
                // below to sit on.
                client.chiffrier.Items.Add(new OldPlatform::Chiffrier.Ligne { NoLigne = 2, NoLigneAffiche = 14200, Libelle = "Céréales", LibelleOriginal = "Céréales", BalanceDebit = 500 });
                client.chiffrier.Stocks.Items.Add(new OldPlatform::Chiffrier.Stock { NoLigne = 2, NoLigneAffiche = 14200, Libelle = "Orge", LibelleOriginal = "Orge", AdmC_Qt = 10 });
                // A firm of its own, since OldCabinet is shared and this one gains an accountant
                // and suppliers.
                var cabinet = new OldPlatform::Cabinet.Cabinet { RaisonSociale = "Comptables Associés", Province = "Québec", CodePostal = "G6V 1A1" };
                // The accountant's phone has seven digits and no area code.
                cabinet.Comptables.Add(new OldPlatform::Cabinet.Comptable { Nom = "Gagnon", Prenom = "Luc", Telephone = "555-0199" });
                // Two individual suppliers with an empty NAS; this one writes the comma without a
                // space and has no postal code, the next has a space after the comma and a postal
                // code.
                cabinet.fournisseurs.Items.Add(new OldPlatform::Cabinet.Fournisseur { Nom = "Roy,Paul", NAS = "" });
                cabinet.fournisseurs.Items.Add(new OldPlatform::Cabinet.Fournisseur { Nom = "Côté, Anne", NAS = "", CodePostal = "G6V 1A1" });
                WriteObject(Path.Combine(old, "Client.data"), "Client", client);
                WriteObject(Path.Combine(old, "Cabinet.data"), "Cabinet", cabinet);
                WriteCommonData(Path.Combine(old, "CommonData.data"));

                var convertManager = container.Resolve<ConvertManager>();
                var entrepriseClientManager = container.Resolve<IEntrepriseClientManager>();
                var chiffrierManager = container.Resolve<IChiffrierManager>();
                string destination = Directory.CreateDirectory(Path.Combine(root, "Clients")).FullName;
                // The conversion must still report success with all these gaps in the input.
                Assert.True(convertManager.Convert(new ConvertOptions(Path.Combine(old, "Client.data"), Path.Combine(old, "Cabinet.data"), Path.Combine(old, "CommonData.data"), destination, false), null));

                AssertConverted(entrepriseClientManager.EntrepriseClient, chiffrierManager.Chiffrier);
                // Both suppliers end up among the individuals of the firm profile, each with Nom
                // the part before the comma; sorting makes the storage order irrelevant.
                Assert.Equal(new[] { "Côté", "Roy" }, container.Resolve<ICommonDataManager>().Cabinet.Fournisseurs.Particuliers.Select(f => f.Nom).OrderBy(n => n).ToArray());
                // Assert.Single fails unless there is exactly one owner, and returns it.
                var associe = Assert.Single(entrepriseClientManager.EntrepriseClient.Proprietaires.GetProprietaires());
                Assert.Equal(("Roy", "Marie"), (associe.Nom, associe.Prenom));
                // No event-log entry comes from the blank fax pattern set above.
                Assert.DoesNotContain(convertManager.EventLog, e => e.Source == "Entreprise - Télécopieur");
                var orge = Assert.Single(chiffrierManager.Chiffrier.Lignes["142000"].SousLignes.SelectMany(s => s.Details).OfType<ZENBELIO.Data.Chiffrier.Details.DetailStock>());
                Assert.Equal(10f, orge.Courant.Quantite);

                // Saved and closed so the next step starts from a closed client and a new-format
                // file on disk.
                clientManager.Save();
                string newFile = clientManager.FilePath;
                clientManager.Close();
                // ConvertExisting with options holding only the file path; on a file that needs no
                // conversion it reports success and leaves the file open, as the next two asserts
                // check.
                Assert.True(convertManager.ConvertExisting(new ConvertOptions(newFile), null));
                Assert.Equal(newFile, clientManager.FilePath);
                Assert.Equal("Ferme Tremblay inc.", entrepriseClientManager.EntrepriseClient.RaisonSociale);
            }
            finally
            {
                // Closed whether or not an assert failed, so the next test starts with no open
                // client.
                clientManager.Close();
                paths.SetPath(AppPaths.CommonData, commonData);
                try { Directory.Delete(root, true); } catch (IOException) { }
            }
        }

        // The old province names and codes that start with N.
        [Theory]
        [InlineData("Nova Scotia", ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.NOUVELLE_ECOSSE)]
        [InlineData("NS", ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.NOUVELLE_ECOSSE)]
        [InlineData("Nouvelle-Écosse", ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.NOUVELLE_ECOSSE)]
        [InlineData("NT", ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.TERRITOIRES_DU_NORD_OUEST)]
        [InlineData("Northwest Territories", ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.TERRITOIRES_DU_NORD_OUEST)]
        [InlineData("Nunavut", ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.NUNAVUT)]
        [InlineData("NU", ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.NUNAVUT)]
        [InlineData("NB", ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.NOUVEAU_BRUNSWICK)]
        [InlineData("Saskatchewan", ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne.SASKATCHEWAN)]
        public void OldProvinceNamesAndCodesConvert(string province, ZENBELIO.Data.Coordonnees.Adresses.Provinces_Canadienne expected)
        {
            // Each InlineData row runs as its own case; the rows starting with N check that names
            // and codes sharing a first letter map to different provinces, English and French
            // names alike, and Saskatchewan is a row outside that group.
            Assert.Equal(expected, ZENBELIO.Tools.Converter.Converters.ProvinceConverter.ToProvince(province));
        }

        // A share-capital company stays a share-capital company.
        [Fact]
        public void OldShareCapitalCompanyConvertsToItsLegalForm()
        {
            // The old label for a share-capital company maps to Societe_Capital_Action.
            Assert.Equal(ZENBELIO.Data.Entreprises.Clients.EntiteJuridique.Societe_Capital_Action,
                ZENBELIO.Tools.Converter.Converters.EntrepriseClientConverter.ToEntiteJuridique("Société à capital-action"));
        }

        // The old line 13740 goes with the other lines of its group.
        [Fact]
        public void OldLine13740GoesToItsGroupsLine()
        {
            // Built directly, with no container.
            var mapping = new ChiffrierMapping();
            Assert.All(new[] { 13720, 13740, 13760 }, l => Assert.Equal("137200", mapping.GetMapping(l).NoLigne));
        }
    }
}
