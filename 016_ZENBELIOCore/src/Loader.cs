/*
 * Wires the application's components into a dependency-injection container and passes a fixed list
 * of types to a static-dependency injector; Loader keeps no state of its own and works only on the
 * container or injector it is given. InjectDependencies first makes sure some
 * IApplicationStateChanger exists. It then builds one fluent chain of named registrations, where
 * AddParameter supplies a fixed value such as an embedded resource stream or a style file name,
 * and AddComponentParameter binds a named parameter to another registration by its string name.
 * Three database families, client, chiffrier and common, each get a manager provider and a scripts
 * provider, and each DAO picks its family through the provider name it is given.
 * InjectStaticDependencies never touches the container; it makes one injector call per listed
 * type.
 */
using Commons.DependencyInjection;
using Commons.Serialization.Database;
using ZENBELIO.Core.Diagnostics;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio;
using ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal;
using ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires;
using ZENBELIO.Core.ImportExport.Export.TEDF;
using ZENBELIO.Core.Lettres;
using ZENBELIO.Core.Lettres.Conditions;
using ZENBELIO.Core.Lettres.Variables;
using ZENBELIO.Core.Lettres.Variables.Identification;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Print;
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
using System;

namespace ZENBELIO.Core
{
  /// <summary>
  /// Classe initialisant les dépendances des autres composantes.
  /// </summary>
  public class Loader
  {
    /// <summary>
    /// Private and empty, so no code outside Loader can create an instance; both entry points are
    /// static and take the container or injector as an argument.
    /// </summary>
    private Loader( )
    {
    }

    /// <summary>
    /// Fallback IApplicationStateChanger, registered only when the container has none. It keeps no
    /// state: SetApplicationState discards its argument, and nothing in this class raises
    /// StateChanged, so subscribers are never notified and any state a caller sets is never read
    /// back.
    /// </summary>
    private class DummyApplicationStateChanger : IApplicationStateChanger
    {
      #region Events

      /// <summary>
      /// Evenement changement d'état de l'application.
      /// </summary>
      public event EventHandler StateChanged;

      #endregion

      #region Methods

      /// <summary>
      /// Mise à jour de l'état de l'application.
      /// </summary>
      public void SetApplicationState( ApplicationState state )
      {
      }

      #endregion

      #region Properties

      /// <summary>
      /// Etat de l'application.
      /// </summary>
      public ApplicationState CurrentState
      {
        // Fixed getter: after SetApplicationState has been called with any other state,
        // CurrentState still returns NoClientOpened.
        get { return ApplicationState.NoClientOpened; }
      }

      #endregion
    }

    /// <summary>
    /// Injecte les dépendances des composantes dans le conteneur.
    /// </summary>
    /// <param name="container"></param>
    public static void InjectDependencies( IContainer container )
    {
      // Runs before any registration in this method, so it can only find a state changer the
      // caller registered earlier. A null result is taken to mean that none exists, and the
      // fallback is then registered under the name dummyApplicationStateChanger.
      if (container.Resolve<IApplicationStateChanger>( ) == null)
        container.Register<DummyApplicationStateChanger>( "dummyApplicationStateChanger" );

      // The container registers itself first, and the rest of the chain hangs off that result.
      // Registration order does not line up with references: clientEntrepriseClientDao names
      // clientPersonneDao and other DAOs that appear further down. commonCabinetDao and
      // commonComptableDao name each other, and so do commonConseillerFinancierDao and
      // commonInstitutionFinanciereDao. A single type can appear under several names. For example,
      // PersonneDao is clientPersonneDao on clientDatabaseManagerProvider and commonPersonneDao on
      // commonDatabaseManagerProvider. Client DAOs also point to common ones, such as
      // commonAppellationDao. Several providers come from manager properties through lambdas. When
      // a registration is renamed, every string that refers to it must change as well.
      container
        .Register( container  )

      #region DATABASES
      // Databse manager providers
      .Register<SqlCeDatabaseManagerProvider>( "clientDatabaseManagerProvider" )
      .Register<SqlCeDatabaseManagerProvider>( "chiffrierDatabaseManagerProvider" )
      .Register<SqlCeDatabaseManagerProvider>( "commonDatabaseManagerProvider" )

        // Database scripts providers
        .Register<FileDatabaseScriptsProvider>( "clientDatabaseScriptsProvider" )
          .AddParameter( "createDatabaseScriptStream", ResourceStreams.DatabaseClientCreate )
        .Register<FileDatabaseScriptsProvider>( "chiffrierDatabaseScriptsProvider" )
          .AddParameter( "createDatabaseScriptStream", ResourceStreams.DatabaseChiffrierCreate )
        .Register<FileDatabaseScriptsProvider>( "commonDatabaseScriptsProvider" )
          .AddParameter( "createDatabaseScriptStream", ResourceStreams.DatabaseCommonCreate )
      #endregion DATABASES

        .Register<SequenceDao>( "sequenceDao")
        .AddComponentParameter( "_DatabaseManagerProvider", "clientDatabaseManagerProvider" )

      #region CLIENT ENTREPRISE

      #region COMPONENTS

        .Register<PeriodesDao>( "clientPeriodesDao" )
          .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )

        .Register<EntrepriseClientDao>( "clientEntrepriseClientDao" )
          .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )
          .AddComponentParameter( "PersonneDao", "clientPersonneDao" )
          .AddComponentParameter( "ComptableDao", "commonComptableDao" )
          .AddComponentParameter( "CompteBancaireDao", "clientCompteBancaireDao" )
          .AddComponentParameter( "FournisseurTravauxDao", "clientFournisseurTravauxDao" )
          .AddComponentParameter( "ActionnaireDao", "clientActionnaireDao" )
          .AddComponentParameter( "AssocieDao", "clientAssocieDao" )
          .AddComponentParameter( "ProprietaireUniqueDao", "clientProprietaireUniqueDao" )
          .AddComponentParameter( "InformationContactDao", "clientInformationContactDao" )
          .AddComponentParameter( "PeriodesDao", "clientPeriodesDao" )
          .AddComponentParameter( "NumerosFederauxDao", "clientNumerosFederauxDao" )
          .AddComponentParameter( "NumerosProvinciauxDao", "clientNumerosProvinciauxDao" )
          .AddComponentParameter( "MandatDao", "clientMandatDao" )

        .Register<ActionnaireDao>( "clientActionnaireDao" )
          .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )
          .AddComponentParameter( "PersonneDao", "clientPersonneDao" )

        .Register<AssocieDao>( "clientAssocieDao" )
          .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )
          .AddComponentParameter( "PersonneDao", "clientPersonneDao" )

        .Register<PersonneDao>( "clientPersonneDao" )
          .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )
          .AddComponentParameter( "InformationContactDao", "clientInformationContactDao" )
          .AddComponentParameter( "AppellationDao", "commonAppellationDao" )

        .Register<InformationContactDao>( "clientInformationContactDao" )
          .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )
          .AddComponentParameter( "AdresseDao", "clientAdresseDao" )

        .Register<RenseignementsAgriDao>( "renseignementsAgriDao" )
          .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )

      #endregion COMPONENTS

      #region CLIENT POINT DE SERVICE DAO

        .Register<AdresseDao>( "clientAdresseDao" )
          .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )

        .Register<CompteBancaireDao>( "clientCompteBancaireDao" )
          .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )
          .AddComponentParameter( "ConseillerFinancierDao", "commonConseillerFinancierDao" )

        .Register<FournisseurTravauxDao>( "clientFournisseurTravauxDao" )
          .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )
          .AddComponentParameter( "FournisseurDao", "commonFournisseurDao" )

        .Register<NumerosFederauxDao>( "clientNumerosFederauxDao" )
          .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )

        .Register<NumerosProvinciauxDao>( "clientNumerosProvinciauxDao" )
          .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )
      .Register<NumerosAgricolesDao>( "clientNumerosAgricolesDao" )
      .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )

      .Register<ContingentDao>( "contingentDao" )
      .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )
      .Register<SuperficieDao>( "superficieDao" )
      .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )
      .Register<UniteProductiveClientDao>( "uniteProductiveClientDao" )
      .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )

        .Register<ProprietaireUniqueDao>( "clientProprietaireUniqueDao" )
          .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )
          .AddComponentParameter( "PersonneDao", "clientPersonneDao" )

        .Register<MandatDao>( "clientMandatDao" )
          .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )

        .Register<SignatairesDao>( "clientSignatairesDao" )
          .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )

        .Register<ReportDao>( "reportDao" )
          .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )
        .Register<LettreDao>( "lettreDao" )
          .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )

         .Register<PartiePersonnelleDao>( "partieDao" )
          .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )

     .Register<CategorieAmortissementDao>( "categorieAmortissementDao" )
      .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )

      .Register<NotesOrderDao>( "notesOrderDao" )
      .AddComponentParameter( "databaseManagerProvider", "clientDatabaseManagerProvider" )

      #endregion CLIENT POINT DE SERVICE DAO

      #endregion CLIENT ENTREPRISE

      #region Common 

      #region COMPONENTS

        .Register<CabinetDao>( "commonCabinetDao" )
          .AddComponentParameter( "databaseManagerProvider", "commonDatabaseManagerProvider" )
          .AddComponentParameter( "EntrepriseDao", "commonEntrepriseDao" )
          .AddComponentParameter( "ComptableDao", "commonComptableDao" )
          .AddComponentParameter( "InstitutionFinanciereDao", "commonInstitutionFinanciereDao" )
          .AddComponentParameter( "FournisseurDao", "commonFournisseurDao" )

        .Register<ComptableDao>( "commonComptableDao" )
          .AddComponentParameter( "databaseManagerProvider", "commonDatabaseManagerProvider" )
          .AddComponentParameter( "PersonneDao", "commonPersonneDao" )
          .AddComponentParameter( "CabinetDao", "commonCabinetDao" )

        .Register<PersonneDao>( "commonPersonneDao" )
          .AddComponentParameter( "databaseManagerProvider", "commonDatabaseManagerProvider" )
          .AddComponentParameter( "InformationContactDao", "commonInformationContactDao" )
          .AddComponentParameter( "AppellationDao", "commonAppellationDao" )

        .Register<ConseillerFinancierDao>( "commonConseillerFinancierDao" )
          .AddComponentParameter( "databaseManagerProvider", "commonDatabaseManagerProvider" )
          .AddComponentParameter( "InstitutionFinanciereDao", "commonInstitutionFinanciereDao" )
          .AddComponentParameter( "PersonneDao", "commonPersonneDao" )

        .Register<InstitutionFinanciereDao>( "commonInstitutionFinanciereDao" )
          .AddComponentParameter( "databaseManagerProvider", "commonDatabaseManagerProvider" )
          .AddComponentParameter( "EntrepriseDao", "commonEntrepriseDao" )
          .AddComponentParameter( "ConseillerFinancierDao", "commonConseillerFinancierDao" )

        .Register<EntrepriseDao>( "commonEntrepriseDao" )
          .AddComponentParameter( "databaseManagerProvider", "commonDatabaseManagerProvider" )
          .AddComponentParameter( "InformationContactDao", "commonInformationContactDao" )

        .Register<FournisseurDao>( "commonFournisseurDao" )
          .AddComponentParameter( "databaseManagerProvider", "commonDatabaseManagerProvider" )
          .AddComponentParameter( "EntrepriseDao", "commonEntrepriseDao" )
          .AddComponentParameter( "PersonneDao", "commonPersonneDao" )

      #endregion COMPONENTS

      #region COMMON POINT DE SERVICE DAO

        .Register<InformationContactDao>( "commonInformationContactDao" )
          .AddComponentParameter( "databaseManagerProvider", "commonDatabaseManagerProvider" )
          .AddComponentParameter( "AdresseDao", "commonAdresseDao" )

        .Register<AdresseDao>( "commonAdresseDao" )
          .AddComponentParameter( "databaseManagerProvider", "commonDatabaseManagerProvider" )

        .Register<AppellationDao>( "commonAppellationDao" )
          .AddComponentParameter( "databaseManagerProvider", "commonDatabaseManagerProvider" )

      #endregion COMMON POINT DE SERVICE DAO

      #endregion Common

      #region CHIFFRIER DATABASE
      .Register<ChiffrierDao>( "chiffrierDao" )
        .AddComponentParameter( "databaseManagerProvider", "chiffrierDatabaseManagerProvider" )

      .Register<LogDao>( "logDao" )
        .AddComponentParameter( "databaseManagerProvider", "chiffrierDatabaseManagerProvider" )

      .Register<ImmoFiscaleDao>( "immoFiscaleDao" )
        .AddComponentParameter( "databaseManagerProvider", "chiffrierDatabaseManagerProvider" )

      .Register<DetailImmoFiscaleDao>( "detailImmoFiscaleDao" )
        .AddComponentParameter( "databaseManagerProvider", "chiffrierDatabaseManagerProvider" )

      .Register<FeuilleMaitresseDao>( "feuilleMaitresseDao" )
        .AddComponentParameter( "databaseManagerProvider", "chiffrierDatabaseManagerProvider" )

      .Register<LigneFeuilleMaitresseDao>( "ligneFeuilleMaitresseDao" )
        .AddComponentParameter( "databaseManagerProvider", "chiffrierDatabaseManagerProvider" )

      .Register<LinkedFilesDao>( "linkedFilesDao" )
        .AddComponentParameter( "databaseManagerProvider", "chiffrierDatabaseManagerProvider" )

      .Register<SignatureDao>("signatureDao")

      #endregion CHIFFRIER DATABASE

      .Register<ChiffrierModelFile>( "chiffrierModelFile" )
        .AddParameter( "stream", ResourceStreams.ModelChiffrier )

      .Register<UniteProductiveFile>( "uniteProductiveFile" )
      .AddParameter( "stream", ResourceStreams.UnitesProductives )

        ////////////////////////////////////////////// PROVIDERS
        .Register<AdministrateurFonctionsProvider>( "actionnaireFonctionsProvider" )
        .Register<EtatsEtatsUnisProvider>( "etatsEtatsUnisProvider" )
        .Register<ProvincesCanadienneProvider>( "provincesCanadienneProvider" )
        .Register<EntiteJuridiqueProvider>( "entiteJuridiqueProvider" )
        .Register<TypeRapportProvider>( "typeRapportProvider" )

        .Register<IEntrepriseClientManager, IPersonneProvider>( ( IEntrepriseClientManager manager ) => manager.PersonneProvider, "personneProvider" )
        .Register<IEntrepriseClientManager, IPeriodeProvider>( ( IEntrepriseClientManager manager ) => manager.PeriodeProvider, "periodeProvider" )
        .Register<ICommonDataManager, IComptableProvider>( ( ICommonDataManager manager ) => manager.ComptableProvider, "comptableProvider" )
        .Register<ICommonDataManager, IAppellationProvider>( ( ICommonDataManager manager ) => manager.AppellationProvider, "appellationProvider" )

        .Register<StaticTypeComptabiliteProvider>("typeComptabiliteProvider")

        .Register<PrintTasksProvider>( "printTasksProvider" )

        .Register<SignatureProvider>( "signatureProvider" )

        .Register<AnneeFiscaleUniqueCellVisibilityProvider>( "anneeFiscaleUniqueCellVisibilityProvider" )

      #region CHIFFRIERS

        .Register<ChiffrierFactory>( "chiffrierFactory" )

        .Register<MetaSectionFactory>( "metaSectionFactory" )

        .Register<SectionFactory>( "sectionFactory" )

        .Register<LigneFactory>( "ligneFactory" )

        .Register<SousLigneFactory>( "sousLigneFactory" )

        .Register<ChiffrierModifyFactory>( "chiffrierModifyFactory" )

        .Register<MetaSectionModifyFactory>( "metaSectionModifyFactory" )

        .Register<SectionModifyFactory>( "sectionModifyFactory" )

      #endregion CHIFFRIERS

      .Register<XmlLettreFactory>( "lettreFactory" )

      .Register<ChiffrierModelDeltaFactory>( "chiffrierModelDeltaFactory" )

      #region MANAGERS
        .Register<SequenceIDGeneratorManager>( "sequenceIDGeneratorManager" )

        .Register<CommonDataManager>( "commonDataManager" )

        .Register<LinkedFilesManager>( "linkedFilesManager" )

        .Register<ClientManager>( "clientManager" )

        .Register<EntrepriseClientManager>( "entrepriseClientManager" )

        .Register<ChiffrierManager>( "chiffrierManager" )

        .Register<LettresManager>( "lettresManager" )

        .Register<EtatsManager>( "etatsManager" )

        .Register<DocumentsOrderManager>( "notesOrderManager" )

        .Register<RegulAutomatiqueManager>( "regulAutoProvider" )

        .Register<ImportManager>( "importManager" )

        .Register<ObjectConvertionManager>( "objectConvertionManager" )
      #endregion MANAGERS

      #region LETTRE VARIABLES
        .Register<GetValueVariableFactory>( "getValueVariableFactory" )

        .Register<DelegateLettreVariableResolver>( "lettreVariableResolver" )

        .Register<LettreVariablesConfigurator>( "lettreVariableConfigurator" )
      #endregion LETTRE VARIABLES

      #region DEVOIR FISCAL

        .Register<AgricoleManager>( "agricoleManager" )

        .Register<FiscalManager>( "fiscalManager" )

      #endregion DEVOIR FISCAL

        //FEUILLE MAITRESSE
        .Register<FeuilleMaitresseManager>( "feuilleMaitresseManager" )
        .Register<DiagnosticManager>( "diagnosticManager" )
      #region ETATS

        // Break manager
        .Register<RowPageBreakManager>( "rowPageBreakManager" )

        // Manager d'impressions composites.
        .Register<CompositePrintManager>("compositePrintManager")

        // Heap de données.
        .Register<SimpleDataHeap>( "reportDataHeap" )

        .Register<HTMLEtatModelFactory>( "etatModelFactory" )

        .Register<IdentifierProvider>( "identifierProvider" )

        .Register<DataHeapManualValueProvider>( "manualValueProvider" )

        .Register<CSSStyleParser>( "styleParser" )

        .Register<StyleRepository>( "styleRepository" )

        .Register<EtatFactory>( "etatFactory" )

        .Register<CellFactory>( "cellFactory" )

        .Register<RowFactory>( "rowFactory" )

        .Register<ColumnFactory>( "columnFactory" )

        .Register<EtatsConfiguration>( "etatsConfiguration" )
        .AddParameter( "styleFile", "ZENBELIO.Core.Documents.Etats.Models.Styles.css" )

        .Register<EtatFormulas>( "etat" )

        .Register<ChiffrierFormulas>( "chiffrier" )

        .Register<ImmoFormulas>( "immos" )

        .Register<EntrepriseFormulas>( "entreprise" )

        .Register<AnneesFormulas>( "annees" )

        .Register<ProprietairesFormulas>( "proprietaires" )

        .Register<OrderFormulas>( "orders" )

        .Register<PlacementsFormulas>( "placements" )

        .Register<DettesFormulas>( "dettes" )

        .Register<ActionsFormulas>( "actions" )

        .Register<FiscalFormulas>( "fiscal" )

        .Register<VisibilityFormulas>( "visibility" )

        .Register<GeneralPrintFactory>( "generalPrintFactory" )

        .Register<CeduleVersementsPrintFactory>( "ceduleVersementsPrintFactory" )

        .Register<BalanceVerificationPrintFactory>( "balanceVerificationPrintFactory" )

        .Register<FeuilleMaitressePrintFactory>( "feuilleMaitressePrintFactory" )

        .Register<FormulairesPrintFactory>( "formulairesPrintFactory" )

        .Register<ChiffrierPrintFactory>( "chiffrierPrintFactory" )

        .Register<DetailPrintFactory>( "detailPrintFactory" )

        .Register<RegulPrintFactory>( "regulPrintFactory" )

        .Register<TEDFPrintFactory>( "tedfPrintFactory" )

      #endregion ETATS

        // lettres
        .Register<LettrePrintFactory>( "lettrePrintFactory" )

        // RapportDeCrash
        .Register<CrashManager>( "crashManager" )

        //Data Update
        .Register<DataUpdateManager>( "dataUpdateManager" );
    }

    /// <summary>
    /// Injecte des dépendances des classes modèles.
    /// </summary>
    public static void InjectStaticDependencies( StaticDependenciesInjector injector )
    {
      // Each call gives the injector one type as a generic argument and no instance. These first
      // entries are types from the chiffrier details namespace and ParagraphePart, and every later
      // line uses the same one-call-per-type form.
      injector.InjectDependencies<DetailDetteLongTerme>();
      injector.InjectDependencies<DetailStock>();
      injector.InjectDependencies<DetailCout>();
      injector.InjectDependencies<DetailStockAgricoleRevente>();
      // ParagraphePart is the only entry from the lettres document namespace here. It is handled
      // in the same way as the detail types above it.
      injector.InjectDependencies<ParagraphePart>();
      // ImmoFormulas is also registered in the container under the name immos, so it appears both
      // among the container's registrations and in this static list.
      injector.InjectDependencies<ImmoFormulas>();
            // Formula providers for the financial statements sections, from the DalteRio
            // namespace.
            injector.InjectDependencies<BilanFormulasProvider>();
            // One call per section provider, running from BilanFormulasProvider above down to
            // DocumentsNotaireFormulasProvider. A provider type that does not appear in this list
            // receives no call here.
            injector.InjectDependencies<FluxTresorerieFormulasProvider>();
            injector.InjectDependencies<CapitalAssociesFormulasProvider>();
            injector.InjectDependencies<CapitalProprietaireFormulasProvider>();
            injector.InjectDependencies<FraisExploitationFormulasProvider>();
            injector.InjectDependencies<FraisAdministratifsFormulasProvider>();
            injector.InjectDependencies<FraisVariablesFormulasProvider>();
            injector.InjectDependencies<FraisFixesFormulasProvider>();
            injector.InjectDependencies<ResultatEtenduFormulasProvider>();
            injector.InjectDependencies<FraisFinanciersFormulasProvider>();
            injector.InjectDependencies<DebiteursCrediteursFormulasProvider>();
            injector.InjectDependencies<ResultatsLocatifsFormulasProvider>();
            injector.InjectDependencies<ChiffreAffaireFormulasProvider>();
            injector.InjectDependencies<ResultatsFormulasProvider>();
            injector.InjectDependencies<FaitsSaillantsFormulasProvider>();
            injector.InjectDependencies<BNRFormulasProvider>();
            injector.InjectDependencies<ResultatsLocatifsFormulasProvider>();
            injector.InjectDependencies<DocumentsNotaireFormulasProvider>();
            // The NC_ providers from the NotesComplementaires namespace begin here. Each one is
            // named by its exact class name as the generic argument, so any class rename must be
            // copied here.
            injector.InjectDependencies<NC_Acquisition_EntrepriseFormulasProvider>();
            injector.InjectDependencies<NC_Actifs_Financiers_EcheanceFormulasProvider>();
            injector.InjectDependencies<NC_Actifs_Financiers_Fins_TransactionFormulasProvider>();
            injector.InjectDependencies<NC_Actifs_Financiers_VenteFormulasProvider>();
            injector.InjectDependencies<NC_Actifs_IncorporelsFormulasProvider>();
            injector.InjectDependencies<NC_Actions_CategorieFormulasProvider>();
            injector.InjectDependencies<NC_Additionnelle_3ColFormulasProvider>();
            injector.InjectDependencies<NC_Additionnelle_5ColFormulasProvider>();
            injector.InjectDependencies<NC_Additionnelle_5Col_TotalFormulasProvider>();
            injector.InjectDependencies<NC_Additionnelle_Double_5Col_TotalFormulasProvider>();
            injector.InjectDependencies<NC_Additionnelle_TexteFormulasProvider>();
            injector.InjectDependencies<NC_Aide_GouvernementaleFormulasProvider>();
            injector.InjectDependencies<NC_Autres_Element_ActifFormulasProvider>();
            injector.InjectDependencies<NC_Avances_ActionnairesFormulasProvider>();
            injector.InjectDependencies<NC_Benefices_Non_RepartisFormulasProvider>();
            injector.InjectDependencies<NC_Biens_Loue_Contrats_Location_AcquisitionFormulasProvider>();
            injector.InjectDependencies<NC_Capital_ActionsFormulasProvider>();
            injector.InjectDependencies<NC_Changement_Denomination_SocialeFormulasProvider>();
            // The unverified and plain previous-year variants are two separate types, and each
            // gets its own call.
            injector.InjectDependencies<NC_Chiffres_Exercice_Precedent_Non_VerifieFormulasProvider>();
            injector.InjectDependencies<NC_Chiffres_Exercice_PrecedentFormulasProvider>();
            injector.InjectDependencies<NC_Commissions_NettesFormulasProvider>();
            injector.InjectDependencies<NC_Continuite_ExploitationFormulasProvider>();
            injector.InjectDependencies<NC_CreancesFormulasProvider>();
            injector.InjectDependencies<NC_CrediteursFormulasProvider>();
            injector.InjectDependencies<NC_Cumul_Autre_Element_Resultat_EtenduFormulasProvider>();
            injector.InjectDependencies<NC_Dependance_EconomiqueFormulasProvider>();
            injector.InjectDependencies<NC_Dettes_Long_TermeFormulasProvider>();
            injector.InjectDependencies<NC_Ecart_AcquisitionFormulasProvider>();
            injector.InjectDependencies<NC_Effet_A_RecevoirFormulasProvider>();
            injector.InjectDependencies<NC_Emprunt_BancaireFormulasProvider>();
            injector.InjectDependencies<NC_Engagements_ContractuelsFormulasProvider>();
            injector.InjectDependencies<NC_Evenements_Posterieurs_BilanFormulasProvider>();
            injector.InjectDependencies<NC_EventualitesFormulasProvider>();
            injector.InjectDependencies<NC_Flux_TresorieFormulasProvider>();
            injector.InjectDependencies<NC_Immobilisations_CorporellesFormulasProvider>();
            injector.InjectDependencies<NC_Impot_Remboursable_Titre_DividendesFormulasProvider>();
            injector.InjectDependencies<NC_Impots_Sur_BeneficesFormulasProvider>();
            // This class name ends in FormulaProvider, not FormulasProvider, and the generic
            // argument has to use that exact name.
            injector.InjectDependencies<NC_Actif_Passif_Impots_FutursFormulaProvider>();
            injector.InjectDependencies<NC_Instruments_FinanciersFormulasProvider>();
            injector.InjectDependencies<NC_Insuffisances_Tresorie_EquivalentsFormulasProvider>();
            injector.InjectDependencies<NC_Materiel_Destine_LocationFormulasProvider>();
            injector.InjectDependencies<NC_Modification_Conventions_ComptablesFormulasProvider>();
            injector.InjectDependencies<NC_Modification_Future_Conventions_ComptablesFormulasProvider>();
            injector.InjectDependencies<NC_Obligations_Contrats_Location_AcquisitionFormulasProvider>();
            // The V2 type and the type without the suffix are separate classes, so each one is
            // listed.
            injector.InjectDependencies<NC_Operations_Entre_Apparentes_V2FormulasProvider>();
            injector.InjectDependencies<NC_Operations_Entre_ApparentesFormulasProvider>();
            injector.InjectDependencies<NC_Operations_Non_MonetairesFormulasProvider>();
            injector.InjectDependencies<NC_Passif_Eventuel_Situation_FiscaleFormulasProvider>();
            injector.InjectDependencies<NC_Passif_Titre_Prestation_ConstitueesFormulasProvider>();
            injector.InjectDependencies<NC_Placements_TemporairesFormulasProvider>();
            // The general placements provider and its three variants that follow are distinct
            // types, and each receives its own injection call.
            injector.InjectDependencies<NC_PlacementsFormulasProvider>();
            injector.InjectDependencies<NC_PlacementsCoEntrepriseFormulasProvider>();
            injector.InjectDependencies<NC_PlacementsSousInfluenceFormulasProvider>();
            injector.InjectDependencies<NC_PlacementsFilialeFormulasProvider>();
            injector.InjectDependencies<NC_Principales_Conventions_ComptablesFormulasProvider>();
            injector.InjectDependencies<NC_Provisions_GarantiesFormulasProvider>();
            injector.InjectDependencies<NC_Redressement_Exercices_AnterieursFormulasProvider>();
            injector.InjectDependencies<NC_Regles_ComptablesFormulasProvider>();
            injector.InjectDependencies<NC_Report_PertesFormulasProvider>();
            injector.InjectDependencies<NC_Status_Constitutifs_Nature_ActivitesFormulasProvider>();
            injector.InjectDependencies<NC_StocksAgricoleFormulasProvider>();
            injector.InjectDependencies<NC_Subventions_ReporteesFormulasProvider>();
            injector.InjectDependencies<NC_Troupeau_ReproducteurFormulasProvider>();
            injector.InjectDependencies<NC_Variation_Elements_Hors_Caisse_Fond_RoulementFormulasProvider>();
            // The Fisc_ providers from the Fiscal namespace follow, one call each with no
            // instance.
            injector.InjectDependencies<Fisc_Disposition_AutoFormulasProvider>();
            injector.InjectDependencies<Fisc_Disposition_BIAFormulasProvider>();
            injector.InjectDependencies<Fisc_Etablissement_RevenuFormulasProvider>();
            // The residence and general capital-gain providers are separate types, and both are
            // listed.
            injector.InjectDependencies<Fisc_Gain_Capital_ResidenceFormulasProvider>();
            injector.InjectDependencies<Fisc_Gain_CapitalFormulasProvider>();
            // The rental and general amortisation-recovery providers are separate types, and each
            // is injected on its own.
            injector.InjectDependencies<Fisc_Recup_Amortissement_LocationFormulasProvider>();
            injector.InjectDependencies<Fisc_Recup_AmortissementFormulasProvider>();
            // The rental and general revenue-summary providers are listed separately for the same
            // reason.
            injector.InjectDependencies<Fisc_Sommaire_Revenus_LocationFormulasProvider>();
            injector.InjectDependencies<Fisc_Sommaire_RevenusFormulasProvider>();
            // Like the NC_ entry above, this class name uses the singular FormulaProvider.
            injector.InjectDependencies<Fisc_CeduleFormulaProvider>();
            // The last five types are not part of the formula-provider series, but they are handed
            // to the injector in the same way.
            injector.InjectDependencies<ConventionsComptablesCondition>();
            injector.InjectDependencies<NoNoteConventionsComptablesVariable>();
            injector.InjectDependencies<PlusieursEtatsCondition>();
            injector.InjectDependencies<TEDFValues>();
            // ObjectConvertionManager is also registered in the container as
            // objectConvertionManager, so it is covered both by container registration and by this
            // static injection.
            injector.InjectDependencies<ObjectConvertionManager>();
    }
  }
}
