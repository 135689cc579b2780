/*
 * Keeps one client dossier open at a time. The dossier is a descriptor file at FilePath, named
 * with ".g" plus two year digits. Beside it is a data folder with one subfolder per year, each
 * holding a client database, a chiffrier database, autosaves and attachments. New, Open, SaveAs,
 * Autosave, Close and Delete run under actionLock. New and Open first close any open client, take
 * a "~name.lock" file beside the descriptor, then create or load each manager's data. Save
 * rebuilds both databases from the managers and keeps each previous copy in a Last folder.
 * AutoSave requests pack temporary copies of both databases into the Autosave folder, and the next
 * read-write Open offers them for recovery, newest first.
 */
namespace ZENBELIO.Core.Managers
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.IO;
    using Commons;
    using Commons.Activation;
    using Commons.Serialization.Database;
    using ZENBELIO.Core.Config;
    using ZENBELIO.Core.Documents.Etats.Formulas;
    using ZENBELIO.Core.Documents.Etats;
    using ZENBELIO.Core.Lettres;
    using ZENBELIO.Core.Providers;
    using ZENBELIO.Data.Agricole.UnitesProductives;
    using ZENBELIO.Data.Chiffrier;
    using ZENBELIO.Data.Chiffrier.Details;
    using ZENBELIO.Data.Chiffrier.LinkedFiles;
    using ZENBELIO.Data.Chiffrier.Regularisations;
    using ZENBELIO.Data.Controllers;
    using ZENBELIO.Data.Entreprises.Clients;
    using ZENBELIO.Data.Types;
    using ZENBELIO.Documents;
    using ZENBELIO.Data.Update;
    using ZENBELIO.Exceptions;
    using FileLoadException = ZENBELIO.Exceptions.FileLoadException;
    using Ionic.Zip;

    /// <summary>
    /// Manage the current opened client.
    /// </summary>
    public class ClientManager : IClientManager, IDocumentsProvider, IDisposable
    {
        /// <summary>
        /// Lock files sit beside the client file with a tilde prefix: for "Dossier.g25" the lock is
        /// "~Dossier.g25.lock" in the same folder. GetFileLock, IsLockSameUser and ReleaseFileLock
        /// all build the path this way.
        /// </summary>
        private const string FileLockFormat = "~{0}.lock";
        /// <summary>
        /// Number of packaged autosaves DeleteOldestAutosave leaves in the Autosave folder;
        /// recent01.zip is never counted because every count filters out the .zip extension.
        /// </summary>
        private const int FilesToKeep = 2;

        /// <summary>
        /// One scripts provider and one database manager provider exist per database file, because
        /// the managers' data is split between a client database and a chiffrier database.
        /// </summary>
        private readonly ICommonDataManager commonDataManager;
        private readonly IDatabaseScriptsProvider clientDatabaseScriptsProvider;
        private readonly IActiveYearProvider activeYearProvider;
        private readonly IDatabaseManagerProvider clientDatabaseManagerProvider;
        private readonly IDatabaseScriptsProvider chiffrierDatabaseScriptsProvider;
        private readonly IDatabaseManagerProvider chiffrierDatabaseManagerProvider;
        private readonly IApplicationStateChanger applicationStateChanger;
        private readonly IEntrepriseClientManager entrepriseClientManager;
        private readonly IChiffrierManager chiffrierManager;
        private readonly ILettresManager lettresManager;
        private readonly IEtatsManager etatsManager;
        private readonly IAgricoleManager agricoleManager;
        private readonly IFiscalManager fiscalManager;
        private readonly IFeuilleMaitresseManager feuilleMaitresseManager;
        private readonly IDocumentsOrderManager notesOrderManager;
        private readonly ILinkedFilesManager linkedFilesManager;
        private readonly IDataUpdateManager dataUpdateManager;
        private readonly IPrintTasksProvider printTasksProvider;
        private readonly IRegulAutoProvider regulAutoProvider;
        private readonly ImportManager importManager;
        private readonly IActivationManager activationManager;
        /// <summary>
        /// The autosave handler calls it with ?. so a null crashManager only skips the report
        /// there.
        /// </summary>
        private readonly CrashManager crashManager;
        /// <summary>
        /// Created in the constructor; New, Open, SaveAs and CloseInternal start and stop it.
        /// </summary>
        private readonly AutoSave autosave;

        /// <summary>
        /// Serializes New, Open, SaveAs, Autosave, Close and Delete. Monitor locks are reentrant,
        /// so New calling Save, and through it SaveAs, while already holding this lock does not
        /// deadlock.
        /// </summary>
        private readonly object actionLock = new object();

        /// <summary>
        /// Managers that must be closed and sasved with the client.
        /// </summary>
        private List<IManager> managers = new List<IManager>();

        /// <summary>
        /// True from a successful New or Open until the end of CloseInternal; CloseInternal clears
        /// the packaged autosaves only when it is set.
        /// </summary>
        private bool opened = false;

        /// <summary>
        /// Set when Open released the lock of a previous-year file: another user may have locked
        /// it since, so the session no longer deletes that path's lock. Reset at the end of
        /// CloseInternal.
        /// </summary>
        private bool lockReleased = false;

        public bool ClientOpened { get { return this.opened; } }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ClientManager(
            ICommonDataManager commonDataManager
            , IDatabaseScriptsProvider clientDatabaseScriptsProvider
            , IActiveYearProvider activeYearProvider
            , IDatabaseManagerProvider clientDatabaseManagerProvider
            , IDatabaseScriptsProvider chiffrierDatabaseScriptsProvider
            , IDatabaseManagerProvider chiffrierDatabaseManagerProvider
            , IApplicationStateChanger applicationStateChanger
            , IGEFConfigManager configManager
            , IAgricoleManager agricoleManager
            , IFiscalManager fiscalManager
            , IFeuilleMaitresseManager feuilleMaitresseManager
            , IDocumentsOrderManager notesOrderManager
            , ILinkedFilesManager linkedFilesManager
            , IPrintTasksProvider printTasksProvider
            , IDataUpdateManager dataUpdateManager
            , IChiffrierManager chiffrierManager
            , ILettresManager lettresManager
            , IEtatsManager etatsManager
            , IEntrepriseClientManager entrepriseClientManager
            , IRegulAutoProvider regulAutoProvider
            , ImportManager importManager
            , IActivationManager activationManager
            , CrashManager crashManager
            )
        {
            this.commonDataManager = commonDataManager;
            this.clientDatabaseScriptsProvider = clientDatabaseScriptsProvider;
            this.activeYearProvider = activeYearProvider;
            this.clientDatabaseManagerProvider = clientDatabaseManagerProvider;
            this.chiffrierDatabaseScriptsProvider = chiffrierDatabaseScriptsProvider;
            this.chiffrierDatabaseManagerProvider = chiffrierDatabaseManagerProvider;

            this.applicationStateChanger = applicationStateChanger;
            this.agricoleManager = agricoleManager;
            this.fiscalManager = fiscalManager;

            this.feuilleMaitresseManager = feuilleMaitresseManager;
            this.notesOrderManager = notesOrderManager;
            this.linkedFilesManager = linkedFilesManager;
            this.printTasksProvider = printTasksProvider;
            this.chiffrierManager = chiffrierManager;
            this.lettresManager = lettresManager;
            this.etatsManager = etatsManager;
            this.entrepriseClientManager = entrepriseClientManager;
            this.dataUpdateManager = dataUpdateManager;
            this.regulAutoProvider = regulAutoProvider;
            this.importManager = importManager;
            this.activationManager = activationManager;
            this.crashManager = crashManager;

            // Starts with no client: an empty FilePath makes every path property return an empty
            // string, and the providers get an empty Location until Load or Save sets one.
            this.FilePath = string.Empty;
            this.clientDatabaseManagerProvider.Location = string.Empty;
            this.chiffrierDatabaseManagerProvider.Location = string.Empty;

            this.autosave = new AutoSave() { Config = configManager.Config.AutoSave };
            // AutoSaveRequest is handled by AutosaveAutoSaveRequest, which autosaves only while a
            // client is open read-write.
            this.autosave.AutoSaveRequest += this.AutosaveAutoSaveRequest;

            this.opened = false;
        }

        /// <summary>
        /// Descriptor values read by Open or built by New and written back by Save; null when no
        /// client is open, so Save, Autosave and LoadFromAutosave need an open client.
        /// </summary>
        public ClientFileInformations FileInformations { get; private set; }

        /// <summary>
        /// Builds each list once from the public fields of EtatTypes, LettreTypes and NoteTypes by
        /// reflection, skipping any list already built. Every public field of those types must be
        /// static and hold a Document, or GetValue(null) or the cast throws.
        /// </summary>
        private void CreateAllDocumentList()
        {
            if (this.etatsDocuments == null)
            {
                this.etatsDocuments = new List<Document>();
                foreach (var document in typeof(EtatTypes).GetFields())
                {
                    this.etatsDocuments.Add((Document)document.GetValue(null));
                }
            }

            if (this.lettresDocuments == null)
            {
                this.lettresDocuments = new List<Document>();
                foreach (var document in typeof(LettreTypes).GetFields())
                {
                    this.lettresDocuments.Add((Document)document.GetValue(null));
                }
            }

            if (this.notesDocuments == null)
            {
                this.notesDocuments = new List<Document>();
                foreach (var document in typeof(NoteTypes).GetFields())
                {
                    this.notesDocuments.Add((Document)document.GetValue(null));
                }
            }

            // AllDocuments keeps a fixed order: états first, then notes, then lettres.
            if (this.allDocuments == null)
            {
                this.allDocuments = new List<Document>();
                this.allDocuments.AddRange(this.etatsDocuments);
                this.allDocuments.AddRange(this.notesDocuments);
                this.allDocuments.AddRange(this.lettresDocuments);
            }
        }

        #region IDocumentsProvider Members

        /// <summary>
        /// Filled lazily by CreateAllDocumentList on first access to any of the four properties
        /// below, then reused for the life of the instance.
        /// </summary>
        private List<Document> etatsDocuments;
        private List<Document> notesDocuments;
        private List<Document> lettresDocuments;
        private List<Document> allDocuments;

        public IEnumerable<Document> AllDocuments
        {
            get
            {
                if (this.allDocuments == null)
                {
                    this.CreateAllDocumentList();
                }

                return this.allDocuments;
            }
        }

        public IEnumerable<Document> EtatsDocuments
        {
            get
            {
                if (this.etatsDocuments == null)
                {
                    this.CreateAllDocumentList();
                }

                return this.etatsDocuments;
            }
        }

        public IEnumerable<Document> NotesDocuments
        {
            get
            {
                if (this.notesDocuments == null)
                {
                    this.CreateAllDocumentList();
                }

                return this.notesDocuments;
            }
        }

        public IEnumerable<Document> LettresDocuments
        {
            get
            {
                if (this.lettresDocuments == null)
                {
                    this.CreateAllDocumentList();
                }

                return this.lettresDocuments;
            }
        }

        #endregion

        /// <summary>
        /// Autosaves only in the ClientOpened state, so read-only sessions and the Opening state
        /// between clients write nothing. It passes true so old packages are pruned to FilesToKeep.
        /// Exceptions are reported to crashManager and not rethrown.
        /// </summary>
        private void AutosaveAutoSaveRequest(object sender, EventArgs e)
        {
            try
            {
                if (this.applicationStateChanger.CurrentState == ApplicationState.ClientOpened)
                {
                    this.Autosave(true);
                }
            }
            catch (Exception ex)
            {
                this.crashManager?.SendReport(ex);
            }
        }

        #region Paths

        /// <summary>
        /// Path (file) of the current opened client.
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// Extension of the current opened client.
        /// </summary>
        public string FileExtension
        {
            // Drops the first two characters of the active year: a Year of "2025" gives ".g25".
            // LastYearFileExtension does the same with LastYear.
            get { return $".g{this.activeYearProvider.Year.Substring(2)}"; }
        }

        public string LastYearFileExtension
        {
            get { return $".g{this.activeYearProvider.LastYear.Substring(2)}"; }
        }

        /// <summary>
        /// Name of the current opened client.
        /// </summary>
        public string FileName
        {
            // Base name of the client file without extension, which also names the data folder
            // beside it.
            get { return Path.GetFileNameWithoutExtension(this.FilePath); }
        }

        /// <summary>
        /// Directory (folder) of the current opened client.
        /// </summary>
        public string ClientDirectory
        {
            get { return !string.IsNullOrEmpty(this.FilePath) ? Path.GetDirectoryName(this.FilePath) : string.Empty; }
        }

        /// <summary>
        /// Data directory for the current opened client.
        /// </summary>
        public string ClientDataDirectory
        {
            // With FilePath "X\Dossier.g25" and Year "2025", ClientDirectory is "X",
            // ClientDataDirectory is "X\Dossier" and ClientDataYearDirectory is "X\Dossier\2025".
            // Autosave and Attachments sit inside that last folder. Each returns empty while no
            // path is set.
            get { return !string.IsNullOrEmpty(this.FilePath) ? Path.Combine(this.ClientDirectory, this.FileName) : string.Empty; }
        }

        /// <summary>
        /// Data directory for the current client's year.
        /// </summary>
        public string ClientDataYearDirectory
        {
            // Uses the active year, not FileInformations.FilesDirectory, so it can differ from the
            // folder Open loads the databases from.
            get { return !string.IsNullOrEmpty(this.FilePath) ? Path.Combine(this.ClientDataDirectory, this.activeYearProvider.Year) : string.Empty; }
        }

        /// <summary>
        /// Data directory for the current client's last year.
        /// </summary>
        public string ClientDataLastYearDirectory
        {
            get { return !string.IsNullOrEmpty(this.FilePath) ? Path.Combine(this.ClientDataDirectory, this.activeYearProvider.LastYear) : string.Empty; }
        }

        /// <summary>
        /// Autosave directory of the current opened client.
        /// </summary>
        public string ClientAutosaveDirectory
        {
            get { return !string.IsNullOrEmpty(this.FilePath) ? Path.Combine(this.ClientDataYearDirectory, "Autosave") : string.Empty; }
        }

        /// <summary>
        /// Linked files directory of the current opened client.
        /// </summary>
        public string ClientAttachmentsDirectory
        {
            get { return !string.IsNullOrEmpty(this.FilePath) ? Path.Combine(this.ClientDataYearDirectory, "Attachments") : string.Empty; }
        }

        /// <summary>
        /// A non-empty path also creates the active year's Autosave and Attachments folders, and
        /// with them the data folders above. Null or empty leaves FilePath as an empty string;
        /// CloseInternal relies on this to clear the path.
        /// </summary>
        private void SetFilePath(string filePath)
        {
            this.FilePath = StringUtils.Default(filePath);

            if (string.IsNullOrEmpty(this.FilePath))
            {
                this.FilePath = string.Empty;
            }
            else
            {
                Directory.CreateDirectory(this.ClientAutosaveDirectory);
                Directory.CreateDirectory(this.ClientAttachmentsDirectory);
            }
        }

        #endregion

        /// <summary>
        /// Define if the write access to the client file is enabled for the application.
        /// </summary>
        public bool WriteAccess { get; private set; }

        /// <summary>
        /// Create a new client with the specified path.
        /// </summary>
        public void New(string filePath)
        {
            // A null or empty path is refused before anything is closed or locked.
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException(nameof(filePath));
            }
            lock (this.actionLock)
            {
                if (this.opened)
                {
                    // pendingOpen puts the application in the Opening state instead of
                    // NoClientOpened. If the lock below is refused, the previous client stays
                    // closed and none is open.
                    this.CloseInternal(false, true);
                }

                // Throws FileLockedException or FileLockedCurrentUserException when a lock already
                // exists; nothing has been written for the new file at that point.
                this.GetFileLock(filePath);

                this.SetFilePath(filePath);

                // A new file keeps its data under the active year's folder and is stamped with the
                // latest client version.
                this.FileInformations = new ClientFileInformations();
                this.FileInformations.FilesDirectory = this.activeYearProvider.Year;
                this.FileInformations.Version = this.dataUpdateManager.LatestClientVersion();

                this.commonDataManager.Open();

                // The dossier identifier given to the entreprise client is the file name without
                // extension.
                this.entrepriseClientManager.New(Path.GetFileNameWithoutExtension(filePath));
                this.chiffrierManager.New();
                this.agricoleManager.New();
                this.fiscalManager.New();
                this.linkedFilesManager.New();
                this.lettresManager.New();
                this.etatsManager.New();
                this.feuilleMaitresseManager.New();
                this.notesOrderManager.New();
                this.importManager.New();
                // Registered managers start after the built-in ones.
                this.managers.ForEach(m => m.New());
                this.printTasksProvider.Initialize();

                // Both flags are set before Save so the first save runs on an open, writable
                // client. Save reaches SaveAs with the unchanged path, so the lock is not moved;
                // the descriptor and both databases are written under the active year folder.
                this.WriteAccess = true;
                this.opened = true;

                this.Save();
                this.autosave.Start();

                this.applicationStateChanger.SetApplicationState(ApplicationState.ClientOpened);
            }
        }

        /// <summary>
        /// Check if the specified client file is valid.
        /// </summary>
        public bool IsValid(string filePath)
        {
            // Only an InvalidInfFileException counts as invalid; any other exception from Read
            // reaches the caller. No lock is taken.
            try
            {
                var infFile = new InfFile();
                infFile.Read(filePath);
                return true;
            }
            catch (InvalidInfFileException)
            {
                return false;
            }
        }

        /// <summary>
        /// Open the specified client.
        /// </summary>
        public void Open(string filePath, bool readWrite, IStatusReporter statusReporter)
        {
            lock (this.actionLock)
            {
                try
                {
                    // Closing with pendingOpen leaves the state at Opening; if a later step fails,
                    // no client is left open.
                    if (this.opened)
                    {
                        this.CloseInternal(false, true);
                    }

                    if (statusReporter != null)
                    {
                        statusReporter.SetStatus("Ouverture du client en cours...");
                    }

                    // A read-only session cannot migrate the file, so a file that needs an update
                    // is refused before any lock is taken or the file is read.
                    if (!readWrite && this.dataUpdateManager.MustUpdateClient(filePath))
                    {
                        throw new InvalidOperationException("The request file needs to be upgraded but it is currently in use by another user.");
                    }

                    // Only a read-write open takes the lock; read-only opens can proceed while
                    // another session holds it.
                    if (readWrite)
                    {
                        this.GetFileLock(filePath);
                    }

                    // The client file itself is the descriptor; it names the year folder and the
                    // two database files that Load reads.
                    var clientFileInformationsData = new InfFile();
                    clientFileInformationsData.Read(filePath);
                    this.FileInformations = LoadFileInformations(clientFileInformationsData);

                    // FilePath must be set before CreateArchiveBackup and the path properties,
                    // which are all derived from it.
                    this.SetFilePath(filePath);

                    // backup.zip is rebuilt on every open from the descriptor's year folder,
                    // before autosave recovery and migration change the data, so it holds the
                    // files as found on disk.
                    this.CreateArchiveBackup(this.FileInformations.FilesDirectory);

                    // Load client from autosave if required.
                    if (readWrite)
                    {
                        // Load autosave
                        this.LoadAutosave();

                        // Database migration
                        this.dataUpdateManager.UpdateClient(filePath);
                        // The new version is kept in memory; it reaches the descriptor only on the
                        // next regular save.
                        this.FileInformations.Version = this.dataUpdateManager.LatestClientVersion();
                    }

                    // A leading "./" in the stored names is stripped: with FilesDirectory "2025"
                    // and ClientFile "./client.data", the client database is
                    // "X\Dossier\2025\client.data".
                    var clientFile = Path.Combine(Path.Combine(this.ClientDataDirectory, this.FileInformations.FilesDirectory), this.FileInformations.ClientFile.Replace("./", ""));
                    var chiffrierFile = Path.Combine(Path.Combine(this.ClientDataDirectory, this.FileInformations.FilesDirectory), this.FileInformations.ChiffrierFile.Replace("./", ""));
                    this.Load(clientFile, chiffrierFile);

                    // The state is set here, before the lock handling below. ReleaseFileLock reads
                    // it and does nothing in ReadOnlyClientOpened.
                    this.applicationStateChanger.SetApplicationState(readWrite ? ApplicationState.ClientOpened : ApplicationState.ReadOnlyClientOpened);
                    this.WriteAccess = readWrite;

                    this.opened = true;

                    // A file whose current period ends before the active year is treated as
                    // belonging to a previous year. Its lock is released right away and no
                    // autosave is started, so others can still open it (and lock it).
                    if (this.IsPreviousYear)
                    {
                        // IsPreviousYear reads the periods loaded by Load, so this check must
                        // follow it. For a read-only open, ReleaseFileLock returns at once because
                        // of the state set above.
                        this.ReleaseFileLock(this.FilePath);
                        this.lockReleased = true;
                    }
                    else if (readWrite)
                    {
                        this.autosave.Start();
                    }

                    if (statusReporter != null)
                    {
                        statusReporter.SetStatus("Ouverture du client terminée!");
                    }
                }
                catch (FileLockedException)
                {
                    // Lock refusals are rethrown without deleting anything, because the existing
                    // lock file was not created by this call.
                    throw;
                }
                catch (FileLockedCurrentUserException)
                {
                    throw;
                }
                catch (Exception)
                {
                    // Any other failure removes the lock this call may have created, so a failed
                    // open does not leave the file locked. A read-only open took no lock, so the
                    // lock file, if any, is another session's and is kept.
                    if (readWrite)
                        this.ReleaseFileLock(filePath);
                    throw;
                }
            }
        }

        /// <summary>
        /// Walks packaged autosaves from newest to oldest and offers each through
        /// AutosaveLoadRequest. A handler that sets Cancel stops the walk and keeps the database
        /// files on disk as they are. A candidate that fails to copy is replaced by the next older
        /// one. If every candidate fails, the walk ends on null and Open aborts with
        /// InvalidOperationException. With no package, nothing happens.
        /// </summary>
        private void LoadAutosave()
        {
            if (this.HasAutosave())
            {
                var autosaveFileInfo = this.GetFirstAutosaveBefore(DateTime.Now);

                while (autosaveFileInfo != null)
                {
                    var args = new AutosaveLoadEventArgs(autosaveFileInfo);
                    this.AutosaveLoadRequest.Raise(this, args);
                    if (!args.Cancel)
                    {
                        if (this.LoadFromAutosave(autosaveFileInfo))
                        {
                            break;
                        }
                        else
                        {
                            // The next candidate is the newest package created strictly before the
                            // failed one, so each pass moves to an older file and the loop ends.
                            autosaveFileInfo = this.GetFirstAutosaveBefore(autosaveFileInfo.CreationTime);
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                // Null here only when every package failed to load; a cancel leaves a non-null
                // value and does not throw.
                if (autosaveFileInfo == null)
                {
                    throw new InvalidOperationException("Aucune sauvegarde automatique n'a pu être chargée.");
                }
            }
        }

        /// <summary>
        /// Raised once per candidate package during a read-write Open; subscribers keep the
        /// recovery going by leaving Cancel false.
        /// </summary>
        public event EventHandler<AutosaveLoadEventArgs> AutosaveLoadRequest;

        /// <summary>
        /// Unpacks the package into a fresh random folder under the system temp path, then copies
        /// the two database files over those in the descriptor's year folder. Only failures while
        /// copying, or while deleting the temp folder, return false. An error opening or unpacking
        /// the package propagates out of Open.
        /// </summary>
        private bool LoadFromAutosave(FileSystemInfo autosaveFileInfo)
        {
            var tempDir = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            ZENBELIOAppPaths.CreateFolderPath(tempDir);

            using (var filePackage = FilePackage.Open(autosaveFileInfo.FullName))
            {
                filePackage.Unpack(tempDir);
            }

            // Inside the package the files carry the names from FileInformations, as Autosave
            // packed them.
            var clientTempDir = Path.Combine(tempDir, this.FileInformations.ClientFile);
            var chiffrierTempDir = Path.Combine(tempDir, this.FileInformations.ChiffrierFile);
            var clientFile = Path.Combine(Path.Combine(this.ClientDataDirectory, this.FileInformations.FilesDirectory), this.FileInformations.ClientFile);
            var chiffrierFile = Path.Combine(Path.Combine(this.ClientDataDirectory, this.FileInformations.FilesDirectory), this.FileInformations.ChiffrierFile);

            try
            {
                File.Copy(clientTempDir, clientFile, true);
                File.Copy(chiffrierTempDir, chiffrierFile, true);
                Directory.Delete(tempDir, true);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Load the client from the specified file path.
        /// </summary>
        public void Load(string clientFilePath, string chiffrierFilePath)
        {
            // Opens both databases at the given paths, lets every manager read its data, then
            // closes both. Managers must finish reading during their Load calls. A failing open is
            // rethrown as FileLoadException; only the client message includes the path.
            var stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();

            this.clientDatabaseManagerProvider.Location = clientFilePath;
            this.chiffrierDatabaseManagerProvider.Location = chiffrierFilePath;

            try
            {
                this.clientDatabaseManagerProvider.Open();
            }
            catch (Exception ex)
            {
                throw new FileLoadException("Erreur lors du chargement du fichier client\r\n\r\nChemin du fichier : " + clientFilePath + "\r\n\r\n" + ex.Message, ex);
            }

            try
            {
                this.chiffrierDatabaseManagerProvider.Open();
            }
            catch (Exception ex)
            {
                throw new FileLoadException("Erreur lors du chargement du fichier chiffrier\r\n\r\n" + ex.Message, ex);
            }

            // Built-in managers load in this order, then the registered ones.
            this.entrepriseClientManager.Load();
            this.chiffrierManager.Load();
            this.agricoleManager.Load();
            this.fiscalManager.Load();
            this.feuilleMaitresseManager.Load();
            this.linkedFilesManager.Load();
            this.lettresManager.Load();
            this.etatsManager.Load();
            this.notesOrderManager.Load();
            this.importManager.Load();

            this.managers.ForEach(m => m.Load());

            this.clientDatabaseManagerProvider.Close();
            this.chiffrierDatabaseManagerProvider.Close();

            stopWatch.Stop();
            Console.WriteLine(string.Format("Open time : {0} ms", stopWatch.ElapsedMilliseconds));
        }

        /// <summary>
        /// Save current client.
        /// </summary>
        public void Save()
        {
            // Saves in place: SaveAs with the current path never moves the lock.
            this.SaveAs(this.FilePath);
        }

        /// <summary>
        /// Save current client as specified file path.
        /// </summary>
        public void SaveAs(string filePath)
        {
            lock (this.actionLock)
            {
                // Saving under a new name moves the lock to the new path, and copies the Mappings
                // folder, when there is one (a new file has none yet), into the new data folder.
                if (!Equals(filePath, this.FilePath))
                {
                    // The new path is locked first (SaveAsAction reports a file locked by another
                    // post), so a refused lock leaves the current file as it was. A lock Open
                    // released is no longer this session's and is kept.
                    this.GetFileLock(filePath);
                    if (!this.lockReleased)
                        this.ReleaseFileLock(this.FilePath);
                    this.lockReleased = false;
                    // oldDir is computed before SetFilePath changes ClientDataDirectory; after
                    // that call, the same expression names the new folder.
                    var oldDir = Path.Combine(this.ClientDataDirectory, "Mappings");
                    this.SetFilePath(filePath);
                    var dd = Path.Combine(this.ClientDataDirectory, "Mappings");
                    Directory.CreateDirectory(dd);

                    // Files are copied, not moved, and existing ones in the new folder are
                    // overwritten; subfolders of Mappings are not copied. Paths are compared with
                    // ordinal string equality, so the same path spelled differently counts as a
                    // new one.
                    if (Directory.Exists(oldDir))
                    foreach (var sourceFile in Directory.GetFiles(oldDir))
                        File.Copy(sourceFile, Path.Combine(dd, Path.GetFileName(sourceFile)), true);
                }

                // Data is written under the active year's folder, using the file names from the
                // descriptor.
                var clientDataFile = Path.Combine(this.ClientDataYearDirectory, this.FileInformations.ClientFile);
                var chiffrierDataFile = Path.Combine(this.ClientDataYearDirectory, this.FileInformations.ChiffrierFile);

                // The descriptor goes to FilePath. A failure in either database is shown in a
                // message box inside Save and not rethrown, so the steps below still run.
                this.Save(this.FilePath, clientDataFile, chiffrierDataFile);
                this.autosave.Start();

                // IDDossier is set after the databases are written, so it reaches disk only with
                // the next save.
                this.entrepriseClientManager.EntrepriseClient.IDDossier = Path.GetFileNameWithoutExtension(filePath);
                this.applicationStateChanger.SetApplicationState(ApplicationState.ClientOpened);

                // After every explicit save the packaged autosaves are deleted, keeping
                // recent01.zip, so a later Open does not offer them.
                ClearAutosaves();
            }
        }

        /// <summary>
        /// Save the client.
        /// </summary>
        private void Save(string fileInfoFilePath, string clientFilePath, string chiffrierFilePath, bool autosave = false)
        {
            // Taken on the instance itself, nested inside the actionLock that SaveAs and Autosave
            // already hold.
            lock (this)
            {
                // Stored names may begin with "./", which is removed before any path is used.
                clientFilePath = clientFilePath.Replace("./", "");
                chiffrierFilePath = chiffrierFilePath.Replace("./", "");

                var stopWatch = new System.Diagnostics.Stopwatch();
                stopWatch.Start();

                var chiffrierEvent = new System.Threading.ManualResetEvent(false);
                var clientEvent = new System.Threading.ManualResetEvent(false);

                // For a regular save the previous files are kept. For example,
                // "...\2025\chiffrier.data" is copied to "chiffrier.data.tmp" before rewriting,
                // and on success to "...\2025\Last\chiffrier.data". Autosaves write into a temp
                // folder and skip all of this.
                var chiffrierTempFilePath = autosave ? "" : chiffrierFilePath + ".tmp";
                var chiffrierLastFilePath = autosave ? "" : Path.GetDirectoryName(chiffrierFilePath) + "\\Last\\" + Path.GetFileName(chiffrierFilePath);
                var clientTempFilePath = autosave ? "" : clientFilePath + ".tmp";
                var clientLastFilePath = autosave ? "" : Path.GetDirectoryName(clientFilePath) + "\\Last\\" + Path.GetFileName(clientFilePath);
                // Both databases must already exist for either to be backed up. On a first save,
                // as from New, there is no .tmp copy and so nothing to restore on failure.
                var doesTheFileExiste = (File.Exists(chiffrierFilePath) && File.Exists(clientFilePath));

                #region Sauvegarde Chiffrier
                try
                {
                    if (!autosave & doesTheFileExiste)
                        File.Copy(chiffrierFilePath, chiffrierTempFilePath, true);

                    // The provider is reset, pointed at the target path and initialized with
                    // CreateScript before the managers write their data.
                    this.chiffrierDatabaseManagerProvider.Reset(false);
                    this.chiffrierDatabaseManagerProvider.Location = chiffrierFilePath;
                    this.chiffrierDatabaseManagerProvider.InitializeDatabase(this.chiffrierDatabaseScriptsProvider.CreateScript);
                    this.chiffrierDatabaseManagerProvider.Open();

                    // Chiffrier, feuilles maîtresses, linked files and fiscal data go to the
                    // chiffrier database; the other managers write to the client database below.
                    this.chiffrierManager.Save();
                    this.feuilleMaitresseManager.Save();
                    this.linkedFilesManager.Save();
                    this.fiscalManager.Save();

                    this.chiffrierDatabaseManagerProvider.Save();
                    this.chiffrierDatabaseManagerProvider.Close();

                    chiffrierEvent.Set();

                    // reset datafile (it still needs to be opened to complete the whole save)
                    this.chiffrierDatabaseManagerProvider.Reset(false);

                    // The pre-save copy becomes the Last version only after the new file has been
                    // saved and closed.
                    if (!autosave & doesTheFileExiste)
                    {
                        if (!Directory.Exists(Path.GetDirectoryName(chiffrierLastFilePath)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(chiffrierLastFilePath));
                        }
                        File.Copy(chiffrierTempFilePath, chiffrierLastFilePath, true);
                        File.Delete(chiffrierTempFilePath);
                    }
                }
                catch (Exception ex)
                {
                    // On failure the pre-save copy is put back, so the file on disk stays as it
                    // was before this save. The error is shown and not rethrown, and the client
                    // part below still runs.
                    this.chiffrierDatabaseManagerProvider.Close();

                    chiffrierEvent.Set();

                    if (!autosave & doesTheFileExiste)
                    {
                        File.Copy(chiffrierTempFilePath, chiffrierFilePath, true);
                        File.Delete(chiffrierTempFilePath);
                    }

                    System.Windows.Forms.MessageBox.Show(string.Format("Problème lors de la sauvegarde de :\r\n\r\n{0}\r\n\r\nAncienne sauvegarde récupérée\r\n\r\n{1}", chiffrierFilePath, ex.Message), "ZENBELIO", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                #endregion

                #region Sauvegarde Client
                try
                {
                    if (!autosave & doesTheFileExiste)
                        File.Copy(clientFilePath, clientTempFilePath, true);

                    // Ensures the client database's folder exists before the descriptor and
                    // database are written.
                    ZENBELIOAppPaths.CreateFolderPath(Path.GetDirectoryName(clientFilePath));

                    // save file informations if required
                    if (!string.IsNullOrEmpty(fileInfoFilePath))
                    {
                        // Only regular saves pass a descriptor path; autosaves pass null, so the
                        // descriptor on disk is left untouched.
                        var clientFileInformationsData = new InfFile();
                        this.SaveFileInformations(clientFileInformationsData);
                        clientFileInformationsData.Write(fileInfoFilePath);
                    }

                    this.clientDatabaseManagerProvider.Reset(false);
                    this.clientDatabaseManagerProvider.Location = clientFilePath;
                    this.clientDatabaseManagerProvider.InitializeDatabase(this.clientDatabaseScriptsProvider.CreateScript);
                    this.clientDatabaseManagerProvider.Open();

                    this.entrepriseClientManager.Save();
                    this.agricoleManager.Save();
                    this.notesOrderManager.Save();
                    this.lettresManager.Save();
                    this.etatsManager.Save();
                    this.importManager.Save();

                    // Registered managers write into the client database.
                    this.managers.ForEach(m => m.Save());

                    this.clientDatabaseManagerProvider.Save();
                    this.clientDatabaseManagerProvider.Close();

                    clientEvent.Set();

                    if (!autosave & doesTheFileExiste)
                    {
                        if (!Directory.Exists(Path.GetDirectoryName(clientLastFilePath)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(clientLastFilePath));
                        }
                        File.Copy(clientTempFilePath, clientLastFilePath, true);
                        File.Delete(clientTempFilePath);
                    }

                }
                catch (Exception ex)
                {
                    // Same recovery as for the chiffrier: the pre-save copy is restored when there
                    // is one, and the error is reported without rethrowing.
                    this.clientDatabaseManagerProvider.Close();

                    clientEvent.Set();
                    if (!autosave & doesTheFileExiste)
                    {
                        File.Copy(clientTempFilePath, clientFilePath, true);
                        File.Delete(clientTempFilePath);
                    }
                    System.Windows.Forms.MessageBox.Show(string.Format("Problème lors de la sauvegarde de :\r\n\r\n{0}\r\n\r\nAncienne sauvegarde récupérée\r\n\r\n{1}", clientFilePath, ex.Message), "ZENBELIO", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                #endregion

                stopWatch.Stop();
                Console.WriteLine(string.Format("Save time : {0} ms", stopWatch.ElapsedMilliseconds));
            }
        }

        /// <summary>
        /// Autosave the client.
        /// </summary>
        public void Autosave()
        {
            // Keeps older packages, so their number can grow until an AutoSave request prunes them
            // or an explicit save clears them.
            this.Autosave(false);
        }

        /// <summary>
        /// Saves both databases to a random temp folder without touching the descriptor or the Last
        /// copies. It packs them into a randomly named file in the Autosave folder, mirrors that to
        /// recent01.zip, optionally prunes, then removes the temp folder. Needs an open client,
        /// since FileInformations and the path properties must be set.
        /// </summary>
        private void Autosave(bool deleteOldest)
        {
            lock (this.actionLock)
            {
                // create temporary files and save
                var tempDir = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
                ZENBELIOAppPaths.CreateFolderPath(tempDir);

                var clientTempDir = Path.Combine(tempDir, this.FileInformations.ClientFile);
                var chiffrierTempDir = Path.Combine(tempDir, this.FileInformations.ChiffrierFile);

                this.Save(null, clientTempDir, chiffrierTempDir, true);

                // generate random autosave file path
                var tempFilePath = Path.Combine(this.ClientAutosaveDirectory, Path.GetRandomFileName());
                ZENBELIOAppPaths.CreateFolderPath(Path.GetDirectoryName(tempFilePath));

                // pack files to desired autosave file path
                using (var filePackage = FilePackage.Create(tempFilePath))
                {
                    filePackage.PackageFile(clientTempDir);
                    filePackage.PackageFile(chiffrierTempDir);
                    filePackage.SaveAndClose();
                }

                // copy to recent file
                var recentFilePath = Path.Combine(this.ClientAutosaveDirectory, "recent01.zip");
                // recent01.zip is overwritten each time; because of its .zip extension it is never
                // counted, offered for recovery or cleared.
                File.Copy(tempFilePath, recentFilePath, true);

                // delete oldest autosave(s)
                if (deleteOldest)
                    this.DeleteOldestAutosave();

                // delete temporary files
                Directory.Delete(tempDir, true);
            }
        }

        /// <summary>
        /// Validate if an autosave exists.
        /// </summary>
        private bool HasAutosave()
        {
            // Counts only non-.zip files, which are the packaged autosaves. The Autosave folder
            // must exist; SetFilePath creates it for the active year.
            var autosaveDirectoryInfo = new DirectoryInfo(this.ClientAutosaveDirectory);
            return autosaveDirectoryInfo.GetFiles().Where(f => f.Extension != ".zip").Count() > 0;
        }

        /// <summary>
        /// Get the first autosave file.
        /// </summary>
        private FileInfo GetFirstAutosaveBefore(DateTime before)
        {
            // Returns the newest autosave whose creation time is strictly before the given time, or
            // null if there is none.
            var directoryInfo = new DirectoryInfo(this.ClientAutosaveDirectory);
            // Keeps the newest file strictly older than before. With files created at 10:00, 10:05
            // and 10:10 and before at 10:07, the 10:05 file is returned; a file created exactly at
            // before is skipped.
            var opendate = DateTime.MinValue;
            FileInfo openedfileinfo = null;

            foreach (var fileInfo in directoryInfo.GetFiles().Where(f => f.Extension != ".zip"))
            {
                if (fileInfo.CreationTime < before && fileInfo.CreationTime > opendate)
                {
                    opendate = fileInfo.CreationTime;
                    openedfileinfo = fileInfo;
                }
            }
            return openedfileinfo;
        }

        /// <summary>
        /// Delete the oldest autosave file.
        /// </summary>
        private void DeleteOldestAutosave()
        {
            // Removes the oldest package by creation time, one per pass, until FilesToKeep remain:
            // with five packages, three are deleted.
            var directoryInfo = new DirectoryInfo(this.ClientAutosaveDirectory);
            //delete only if there is more that "FilesToKeep" files (we exclude the .zip zip archive)
            while (directoryInfo.GetFiles().Where(f => f.Extension != ".zip").Count() > FilesToKeep)
            {
                DateTime moinsVieux = DateTime.MaxValue;
                string fichierMoisVieux = string.Empty;
                foreach (var fileInfo in directoryInfo.GetFiles().Where(f => f.Extension != ".zip"))
                {
                    if (fileInfo.CreationTime < moinsVieux)
                    {
                        moinsVieux = fileInfo.CreationTime;
                        fichierMoisVieux = fileInfo.FullName;
                    }
                }
                // Ends the loop if no file was chosen, so it cannot spin forever.
                if (string.IsNullOrEmpty(fichierMoisVieux))
                    break;
                File.Delete(fichierMoisVieux);
            }
        }

        /// <summary>
        /// Deletes every packaged autosave in the active year's Autosave folder, keeping
        /// recent01.zip, and returns quietly when that folder does not exist.
        /// </summary>
        private void ClearAutosaves()
        {
            var directoryInfo = new DirectoryInfo(this.ClientAutosaveDirectory);
            if (!directoryInfo.Exists)
                return;
            foreach (var fileInfo in directoryInfo.GetFiles().Where(f => f.Extension != ".zip"))
            {
                File.Delete(fileInfo.FullName);
            }
        }

        /// <summary>
        /// Close the current client.
        /// </summary>
        private void CloseInternal(bool delete)
        {
            // Closes without a pending open, so the state ends at NoClientOpened.
            this.CloseInternal(delete, false);
        }

        /// <summary>
        /// Close the current client.
        /// </summary>
        private void CloseInternal(bool delete, bool pendingOpen)
        {
            // Autosave is stopped before any data is closed.
            this.autosave.Stop();

            // A regular close discards the packaged autosaves, so only a session that ends without
            // closing leaves some for the next Open to offer.
            if (this.opened)
            {
                this.ClearAutosaves();
            }

            // Managers close roughly in the reverse of their load order, with the registered ones
            // last.
            this.notesOrderManager.Close();
            this.etatsManager.Close();
            this.lettresManager.Close();
            this.linkedFilesManager.Close();
            this.feuilleMaitresseManager.Close();
            this.agricoleManager.Close();
            this.fiscalManager.Close();
            this.chiffrierManager.Close();
            this.entrepriseClientManager.Close();
            this.importManager.Close();

            this.managers.ForEach(m => m.Close());

            // Reset(true) and the empty Locations leave both providers pointing at no file.
            this.clientDatabaseManagerProvider.Reset(true);
            this.chiffrierDatabaseManagerProvider.Reset(true);

            this.clientDatabaseManagerProvider.Location = string.Empty;
            this.chiffrierDatabaseManagerProvider.Location = string.Empty;

            this.WriteAccess = false;

            // The lock is released while the state is still the session's own. ReleaseFileLock
            // does nothing in ReadOnlyClientOpened, so a read-only session never deletes another
            // session's lock. Skipped when Open already released it for a previous-year file.
            if (!this.lockReleased)
                this.ReleaseFileLock(this.FilePath);

            if (!string.IsNullOrEmpty(this.FilePath))
            {
                if (!this.lockReleased)
                    this.ReleaseFileLock(this.FilePath);
                // Delete removes the client file and the descriptor's year folder; other years,
                // Mappings and backup.zip in the data folder remain.
                if (delete)
                {
                    File.Delete(this.FilePath);

                    // Built from FilesDirectory, the year folder the descriptor names, for example
                    // "X\Dossier\2025".
                    var extractDirectory = Path.Combine(Path.GetDirectoryName(this.FilePath), Path.Combine(this.FileName, this.FileInformations.FilesDirectory));
                    if (Directory.Exists(extractDirectory))
                        Directory.Delete(extractDirectory, true);
                }
            }
            // Opening when New or Open follows, so the state does not pass through NoClientOpened.
            this.applicationStateChanger.SetApplicationState(
                                                        pendingOpen
                                                            ? ApplicationState.Opening
                                                            : ApplicationState.NoClientOpened);

            // Clearing FilePath empties every path property; SetFilePath creates nothing for null.
            this.SetFilePath(null);
            this.FileInformations = null;

            this.opened = false;
            this.lockReleased = false;
        }

        /// <summary>
        /// Close the current client.
        /// </summary>
        public void Close()
        {
            lock (this.actionLock)
            {
                this.CloseInternal(false);
            }
        }

        /// <summary>
        /// Delete the current client.
        /// </summary>
        public void Delete()
        {
            lock (this.actionLock)
            {
                // With no client open there is no path, so nothing is deleted.
                this.CloseInternal(true);
            }
        }

        // Manager

        /// <summary>
        /// Manage the specified manager.
        /// </summary>
        public void Register(IManager manager)
        {
            // Registered managers join New, Load, Save and Close after the built-in managers. The list
            // is never cleared, so a manager stays registered across clients.
            this.managers.Add(manager);
        }

        // Archive

        public string CreateArchive()
        {
            // Saves first so the archive holds current data. The zip is written to the temp folder
            // as "<FileName>.zip", replacing any earlier one; File.Delete does not throw when the
            // file is absent. It holds the whole data folder under the file name, plus the client
            // file at the root. The caller gets its path.
            this.Save();

            var archiveFile = Path.Combine(Path.GetTempPath(), this.FileName + ".zip");
            File.Delete(archiveFile);

            using (var zipFile = new ZipFile())
            {
                zipFile.AddDirectory(this.ClientDataDirectory, this.FileName);
                zipFile.AddFile(this.FilePath, @"\");
                zipFile.Save(archiveFile);
            }

            return archiveFile;
        }

        /// <summary>
        /// Indicate if Final archive exists for the desired client file
        /// </summary>
        public bool FinalExists()
        {
            // Looks only in the active year's folder.
            return File.Exists(Path.Combine(this.ClientDataYearDirectory, this.FileName + "-final.zip"));
        }

        /// <summary>
        /// Save the current client to make a final archive.
        /// </summary>
        public void CreateArchiveFinal()
        {
            // The final archive lives inside the year folder it packs. The earlier archive is
            // deleted before zipping, so it is not packed into the new one.
            var filename = Path.Combine(this.ClientDataYearDirectory, this.FileName + "-final.zip");

            this.Save();

            if (File.Exists(filename))
            {
                File.Delete(filename);
            }

            using (var zipFile = new ZipFile())
            {
                // Entries are laid out as "<FileName>\<Year>\..." with the client file at the
                // root, so extracting into ClientDirectory restores them in place.
                zipFile.AddDirectory(this.ClientDataYearDirectory, this.FileName + "\\" + this.activeYearProvider.Year);
                zipFile.AddFile(this.FilePath, @"\");
                zipFile.Save(filename);
            }
        }

        /// <summary>
        /// Open the current client archive.
        /// </summary>
        public void LoadArchiveFinal()
        {
            // The paths are taken before Close, because Close clears FilePath and every derived
            // path.
            var filename = Path.Combine(this.ClientDataYearDirectory, this.FileName + "-final.zip");

            var directory = this.ClientDirectory;

            if (File.Exists(filename))
            {
                // Only when the archive exists is the client closed. The extraction overwrites the
                // client file and the year folder, and the client is not reopened.
                this.Close();

                using (var zipFile = ZipFile.Read(filename))
                {
                    zipFile.ExtractAll(directory, ExtractExistingFileAction.OverwriteSilently);
                }
            }
        }

        public void BackupRemove()
        {
            File.Delete(Path.Combine(this.ClientDataDirectory, "backup.zip"));
        }

        public bool BackupExists()
        {
            return File.Exists(Path.Combine(this.ClientDataDirectory, "backup.zip"));
        }

        /// <summary>
        /// Packs one year folder of the data directory plus the client file into backup.zip in the
        /// data directory, replacing the previous backup. Open calls it with the descriptor's year.
        /// </summary>
        public void CreateArchiveBackup(string year)
        {
            string filename = Path.Combine(this.ClientDataDirectory, "backup.zip");
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
            using (var zipFile = new ZipFile())
            {
                zipFile.AddDirectory(this.ClientDataDirectory + "\\" + year, this.FileName + "\\" + year);
                zipFile.AddFile(this.FilePath, @"\");
                zipFile.Save(filename);
            }
        }

        /// <summary>
        /// Extracts backup.zip over ClientDirectory, overwriting the client file and that year's
        /// folder; the data already loaded in memory is not reloaded. Does nothing without a
        /// backup.
        /// </summary>
        public void LoadArchiveBackup()
        {
            string filename = Path.Combine(this.ClientDataDirectory, "backup.zip");
            var directory = this.ClientDirectory;

            if (File.Exists(filename))
            {
                using (var zipFile = ZipFile.Read(filename))
                {
                    zipFile.ExtractAll(directory, ExtractExistingFileAction.OverwriteSilently);
                }
            }
        }

        /// <summary>
        /// Load client file informations (client and chiffrier file name, directory)
        /// </summary>
        private static ClientFileInformations LoadFileInformations(InfFile fileInformationsData)
        {
            // Missing keys fall back to defaults: version "1.0", conversion stage "0",
            // "client.data", "chiffrier.data", and an empty year folder, which puts the databases
            // directly in the data folder. SaveFileInformations writes the same sections and keys,
            // so the two must change together.
            var FileInformations = new ClientFileInformations();

            FileInformations.Version = fileInformationsData.GetValue("Versions", "Data", "1.0");
            FileInformations.ConversionStage = fileInformationsData.GetValue("Conversion", "ConversionStage", "0");
            FileInformations.ClientFile = fileInformationsData.GetValue("Files", "Client", "client.data");
            FileInformations.ChiffrierFile = fileInformationsData.GetValue("Files", "Chiffrier", "chiffrier.data");
            FileInformations.FilesDirectory = fileInformationsData.GetValue("Files", "Directory", "");
            FileInformations.ConversionClientFile = fileInformationsData.GetValue("Conversion", "ClientFile", "");
            FileInformations.ConversionCabinetFile = fileInformationsData.GetValue("Conversion", "CabinetFile", "");
            FileInformations.ConversionCommonDataFile = fileInformationsData.GetValue("Conversion", "CommonDataFile", "");
            return FileInformations;
        }

        /// <summary>
        /// Save the current client file informations (client and chiffrier file name, directory)
        /// </summary>
        private void SaveFileInformations(InfFile fileInformationsData)
        {
            fileInformationsData.SetValue("Versions", "Data", this.FileInformations.Version);
            fileInformationsData.SetValue("Conversion", "ConversionStage", this.FileInformations.ConversionStage);
            fileInformationsData.SetValue("Files", "Client", this.FileInformations.ClientFile);
            fileInformationsData.SetValue("Files", "Chiffrier", this.FileInformations.ChiffrierFile);
            fileInformationsData.SetValue("Files", "Directory", this.FileInformations.FilesDirectory);
            fileInformationsData.SetValue("Conversion", "ClientFile", this.FileInformations.ConversionClientFile);
            fileInformationsData.SetValue("Conversion", "CabinetFile", this.FileInformations.ConversionCabinetFile);
            fileInformationsData.SetValue("Conversion", "CommonDataFile", this.FileInformations.ConversionCommonDataFile);
        }

        public void GetFileLock(string filePath)
        {
            // No path means no lock is checked or taken.
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            string directory = Path.GetDirectoryName(filePath);
            string fileName = Path.GetFileName(filePath);
            string lockFilePath = Path.Combine(directory, string.Format(FileLockFormat, fileName));

            // An existing lock is read with FileShare.ReadWrite so that an open handle elsewhere
            // does not block the read. Its text is "machine;user;synced".
            if (File.Exists(lockFilePath))
            {
                string[] lockData = null;
                using (var lockFile = File.Open(lockFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (var streamReader = new StreamReader(lockFile))
                    {
                        var data = streamReader.ReadToEnd();
                        lockData = data.Split(';');
                    }
                    lockFile.Close();
                }

                // Content with fewer than two fields, such as an empty file that splits into one,
                // is not treated as a lock; execution falls through and the file is taken over
                // below.
                if (lockData != null && lockData.Length >= 2)
                {
                    string machine = lockData[0];
                    string username = lockData[1];
                    bool synced = false;
                    if (lockData.Length >= 3)
                    {
                        synced = lockData[2] == "true";
                    }
                    // The time shown in the message is the lock file's creation time.
                    string date = File.GetCreationTime(lockFilePath).ToString("yyyy-MM-dd (HH:mm)");

                    string msg;
                    // A synced lock gives FileLockedException with the offline-sync message. A
                    // lock by this user on this machine gives FileLockedCurrentUserException. Any
                    // other owner gives FileLockedException. A refusal never changes the lock
                    // file.
                    if (synced)
                    {
                        msg = string.Format("Ce dossier a été synchronisé hors connexion par {0} sur le poste {1} en date du {2}.\r\n\r\nPour toutes modifications, ce dossier devra être retourner sur le serveur.", username, machine, date);
                    }
                    else
                    {
                        // Both names are compared with ordinal equality, and the user name must be
                        // non-empty.
                        if (!string.IsNullOrEmpty(username) && username.Equals(Environment.UserName) && machine.Equals(Environment.MachineName))
                        {
                            msg = string.Format("Le fichier a été verrouillé sur ce poste par vous le {0}.\r\n\r\nAttention: il est possible qu'il soit ouvert dans une autre instance de ZENBELIO actuellement.", date);
                            throw new FileLockedCurrentUserException(msg);
                        }
                        else
                        {
                            msg = string.Format("Le fichier a été verrouillé par {0} sur le poste {1} le {2}", username, machine, date);
                        }
                    }

                    throw new FileLockedException(msg);
                }
            }

            // Writes "machine;user;false" and closes the file at once. The lock is the file's
            // existence, not an open handle, so a session that ends without releasing it leaves it
            // behind; the next open by the same user on this machine gets
            // FileLockedCurrentUserException.
            var lockFileStream = new FileStream(lockFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            File.SetAttributes(lockFilePath, File.GetAttributes(lockFilePath));
            var streamWriter = new StreamWriter(lockFileStream);
            streamWriter.Write(string.Join(";", new string[] { Environment.MachineName, Environment.UserName, "false" }));
            streamWriter.Flush();
            streamWriter.Close();
            lockFileStream.Close();
            lockFileStream.Dispose();
            lockFileStream = null;
        }

        /// <summary>
        /// Returns true only when a lock file exists beside filePath and its third field is "true",
        /// the synced flag. A missing path, a missing lock or shorter content gives false.
        /// </summary>
        public bool IsLockSameUser(string filePath)
        {
            bool synced = false;
            if (string.IsNullOrEmpty(filePath))
            {
                return synced;
            }

            string directory = Path.GetDirectoryName(filePath);
            string fileName = Path.GetFileName(filePath);
            string lockFilePath = Path.Combine(directory, string.Format(FileLockFormat, fileName));

            if (File.Exists(lockFilePath))
            {
                string[] lockData = null;
                using (var lockFile = File.Open(lockFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (var streamReader = new StreamReader(lockFile))
                    {
                        var data = streamReader.ReadToEnd();
                        lockData = data.Split(';');
                    }
                    lockFile.Close();
                }

                if (lockData != null && lockData.Length >= 3)
                {
                    synced = lockData[2] == "true";
                }
            }

            return synced;
        }

        /// <summary>
        /// Release the specified file opening lock.
        /// </summary>
        public void ReleaseFileLock(string filePath)
        {
            // Does nothing in a read-only session or for an empty path. File.Delete does not throw
            // when the lock file is already gone, so releasing twice does nothing more.
            if (this.applicationStateChanger.CurrentState == ApplicationState.ReadOnlyClientOpened || string.IsNullOrEmpty(filePath))
            {
                return;
            }

            string directory = Path.GetDirectoryName(filePath);
            string fileName = Path.GetFileName(filePath);

            File.Delete(Path.Combine(directory, string.Format(FileLockFormat, fileName)));
        }
        #region Annee Change

        public bool IsPreviousYear
        {
            // Compares the year of the current period's end with the active year: a period ending
            // in year N-1 while the active year is N counts as previous. Needs a loaded entreprise
            // client.
            get { return this.entrepriseClientManager.EntrepriseClient.Periodes.Courant.Fin.Year < int.Parse(this.activeYearProvider.Year); }
        }

        /// <summary>
        /// Rolls the open dossier forward into the active year in memory, then saves it under the
        /// new year's extension.
        /// </summary>
        public void DecalerAnnee(IStatusReporter statusReporter)
        {
            if (statusReporter != null)
            {
                statusReporter.SetStatus("Conversion d'année en cours");
            }

            // The single-fiscal-year flag is cleared before the managers shift, and again in
            // UpdateEntrepriseClient.
            this.entrepriseClientManager.EntrepriseClient.Periodes.AnneeFiscaleUnique = false;

            // UpdateChiffrier runs before UpdateEntrepriseClient, so the chiffrier is shifted
            // using the current period's start as it was before the periods move.
            this.UpdateEtats();
            this.UpdateCeduleFiscal();
            this.UpdateChiffrier();
            this.UpdateEntrepriseClient();
            this.UpdateFeuillesMaitresses();
            this.importManager.DecalerAnnee();

            // FilePath is assigned directly, not through SetFilePath: with Year "2025",
            // "X\Dossier.g24" becomes "X\Dossier.g25". Because the path has already changed, the
            // Save below reaches SaveAs with an equal path and writes the new file and the active
            // year's folder.
            this.FilePath = $"{Path.Combine(this.ClientDirectory, Path.GetFileNameWithoutExtension(this.FilePath))}{this.FileExtension}";
            // The next Open then reads the databases from the active year's folder.
            this.FileInformations.FilesDirectory = this.activeYearProvider.Year;

            if (statusReporter != null)
            {
                statusReporter.SetStatus("Conversion d'année terminée!");
            }

            // Through SaveAs this also restarts autosave, clears the packaged autosaves and sets
            // IDDossier from the new file name.
            this.Save();
        }

        private void UpdateFeuillesMaitresses()
        {
            this.feuilleMaitresseManager.DecalerAnnee();
            this.linkedFilesManager.DecalerAnnee();
        }

        private void UpdateCeduleFiscal()
        {
            this.fiscalManager.DecalerAnnee();
        }

        private void UpdateEtats()
        {
            this.etatsManager.DecalerAnnee();
        }

        /// <summary>
        /// The current period becomes the previous one, and the new current period starts the day
        /// after it ended, with its end capped at 31 December of the active year.
        /// </summary>
        private void UpdateEntrepriseClient()
        {
            var client = this.entrepriseClientManager.EntrepriseClient;
            var periodes = client.Periodes;
            periodes.Precedent.Debut = periodes.Courant.Debut;
            periodes.Precedent.Fin = periodes.Courant.Fin;

            // When GetMonths is not 12, the new period lasts one year from its start, capped. A
            // period ending 30 June of N-1 with active year N gives 1 July N-1 to 30 June N; one
            // ending 30 September N gives 1 October N, whose end is capped to 31 December N.
            if (periodes.Courant.GetMonths() != 12)
            {
                periodes.Courant.Debut = periodes.Precedent.Fin.AddDays(1);                 
                periodes.Courant.Fin = (periodes.Courant.Debut.AddYears(1).AddDays(-1) > new DateTime(int.Parse(this.activeYearProvider.Year), 12, 31))
                    ? new DateTime(int.Parse(this.activeYearProvider.Year), 12, 31)
                    : periodes.Courant.Debut.AddYears(1).AddDays(-1);
            }
            else
            {
                // For a twelve-month period the old end moves forward one year: 1 January to 31
                // December of N-1 with active year N gives 1 January to 31 December N. Courant.Fin
                // still holds the old end here, because only Debut has been reassigned.
                periodes.Courant.Debut = periodes.Precedent.Fin.AddDays(1);             
                periodes.Courant.Fin = (periodes.Courant.Fin.AddYears(1) > new DateTime(int.Parse(this.activeYearProvider.Year), 12, 31))
                    ? new DateTime(int.Parse(this.activeYearProvider.Year), 12, 31)
                    : periodes.Courant.Fin.AddYears(1);
            }

            periodes.AnneeFiscaleUnique = false;
            // The signature dates reset to DateTime.MinValue and the FournisseursTravaux list is
            // emptied for the new year.
            client.SignatureDalteRio = DateTime.MinValue;
            client.SignatureResolutionsAnnuelles = DateTime.MinValue;
            client.SignatureDateReelleProduction = DateTime.MinValue;
            client.FournisseursTravaux.Clear();

            var ups = this.agricoleManager.UniteProductivesClient;
            // Current quantities and values of the productive units become the previous ones; the
            // current quantity restarts at zero and the current value is kept.
            foreach (UniteProductiveClient up in ups)
            {
                up.ValeurPrecedent = up.ValeurCourant;
                up.QuantitePrecedent = up.QuantiteCourant;
                up.QuantiteCourant = 0;
            }
        }

        private void UpdateChiffrier()
        {
            // The chiffrier is shifted for every nature; the stock-variation details below are
            // added only for non-agricultural dossiers.
            this.chiffrierManager.DecalerAnnee(this.entrepriseClientManager.EntrepriseClient.Periodes.Courant.Debut);

            // If firm is agricultural, then we can't update the debt and stock variation
            if (this.entrepriseClientManager.EntrepriseClient.NatureActivites == NatureActivites.Agricole)
                return; // NOTHING TO DO

            // Update the variation of debt stock. We have no need to check if some amount is set for the next year as we perfom
            // a year changing

            // Update first the charge side (Debitrice side)
            var chiffrierFormulas = new ChiffrierFormulas(this.chiffrierManager, this.entrepriseClientManager);
            // vd sums BalanceVerificationDebit over the lines selected by the formula key
            // "s140000"; Entreprise dossiers also add the Courant amounts for "s150000".
            var vd = chiffrierFormulas.GetLignes("s140000").Sum(ligne => ligne.BalanceVerificationDebit.Value);
            
            if (this.entrepriseClientManager.EntrepriseClient.NatureActivites == NatureActivites.Entreprise)
                vd += chiffrierFormulas.GetLignes("s150000").Sum(ligne => ligne.Courant.Value);

            // The line pair depends on nature and mandate. Entreprise picks it by
            // CoutMarchandisesVendues; any other nature checks CoutMarchandisesVendues, then
            // TransformationFabrication, and otherwise uses the services pair.
            string noLigneStockDebut;
            string noLigneStockFin;
            if (this.entrepriseClientManager.EntrepriseClient.NatureActivites == NatureActivites.Entreprise)
            {
                //Variation de stock
                if (!this.entrepriseClientManager.EntrepriseClient.Mandat.CoutMarchandisesVendues)
                {
                    noLigneStockDebut = "468000";
                    noLigneStockFin = "468500";
                }
                else
                {
                    noLigneStockDebut = "500200";
                    noLigneStockFin = "505000";
                }
            }
            else if (this.entrepriseClientManager.EntrepriseClient.Mandat.CoutMarchandisesVendues)
            {
                noLigneStockDebut = "700100";
                noLigneStockFin = "709500";
            }
            else if (this.entrepriseClientManager.EntrepriseClient.Mandat.TransformationFabrication)
            {
                noLigneStockDebut = "610100";
                noLigneStockFin = "619500";
            }
            else //Services
            {
                noLigneStockDebut = "604500";
                noLigneStockFin = "605000";
            }

            // Update the debt side
            var ligneStock = this.chiffrierManager.Chiffrier.Lignes.FirstOrDefault(l => l.NoLigne == noLigneStockDebut);
            // A missing line, or a line without sub-lines, is skipped silently. Otherwise a new
            // detail on the first sub-line takes vd as a debit, and the end line below gets the
            // same amount as a credit.
            if (ligneStock != null)
            {
                var detail = ligneStock.SousLignes.FirstOrDefault();
                if (detail != null)
                    ((DetailDefault)detail.Details.CreateDetail(detail.Libelle)).Debit = (Montant)vd;
            }

            // Update the "Credit side"
            ligneStock = this.chiffrierManager.Chiffrier.Lignes.FirstOrDefault(l => l.NoLigne == noLigneStockFin);
            if (ligneStock != null)
            {
                var detail = ligneStock.SousLignes.FirstOrDefault();
                if (detail != null)
                    ((DetailDefault)detail.Details.CreateDetail(detail.Libelle)).Credit = (Montant)vd;
            }
        }
        #endregion

        #region IDisposable
        protected void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
