/*
 * Converts a client's data from the old program's files into the new format by running an ordered
 * list of firm-wide (common data) stages and then an ordered list of client stages. Convert loads
 * the old client, creates the new client and copies the source files into a Conversion folder
 * under the new client's year directory. It then hands over to the private ConvertExisting, which
 * runs the stages. The public ConvertExisting reopens a partly converted client and resumes from
 * the stage markers stored with the client and with the common data. The constructor also reads
 * the old program's parameter file, if one is found, to fill empty old-data paths in the
 * configuration.
 */
namespace ZENBELIO.Tools.Converter
{

    using System;
    using System.IO; 
    using System.Linq;
    using ZENBELIO.Core.Managers;
    using GestionDonnees;
    using ZENBELIO.Tools.Converter.ConversionStages.CommonData;
    using ZENBELIO.Documents;
    using ZENBELIO.Data.Chiffrier;
    using ZENBELIO.Data.Chiffrier.Regularisations;
    using System.Collections.Generic;
    using System.Xml;
    using ZENBELIO.Core.Config;
    using ZENBELIO.Data.Dao.Personnes;
    using System.Text.RegularExpressions;

    public class ConvertManager
    {
        /// <summary>
        /// Name of the sub-folder of the new client's year directory that receives copies of the
        /// old source files, so a later resume can reload them from there.
        /// </summary>
        private const string ConvertDirectory = "Conversion";

        private readonly ICommonDataManager commonDataManager;
        private readonly IClientManager clientManager;
        private readonly ILettresManager lettresManager;
        private readonly ImportManager importManager;
        private readonly IActiveYearProvider activeYearProvider;
        /// <summary>
        /// Order in this list is execution order, and resuming relies on it: stages are skipped
        /// from the front while their Stage string sorts at or before the stored marker.
        /// </summary>
        private readonly List<ICommonDataConversionStage> _commonDataStages;
        /// <summary>
        /// Client stages run after all remaining common data stages, in this list's order, and are
        /// resumed the same way against the client's own marker.
        /// </summary>
        private readonly List<IClientConversionStage> _clientStages;
        /// <summary>
        /// Both mappings are created once per manager and the same instances are passed to every
        /// client stage of every conversion run by this manager.
        /// </summary>
        private readonly EtatMapping _etatMapping;
        private readonly ChiffrierMapping _chiffrierMapping;
        private readonly IEtatsManager _etatsManager;
        private readonly IChiffrierManager _chiffrierManager;
        private readonly IEntrepriseClientManager _entrepriseClientManager;
        private readonly IFiscalManager _fiscalManager;
        private readonly IFeuilleMaitresseManager _feuillesMaitressesManager;
        private readonly IDocumentsOrderManager _notesOrderManager;
        private readonly IAgricoleManager _agricoleManager;
        private readonly IRegulAutoProvider regulAutoProvider;
        private readonly IGEFConfigManager configManager;
        /// <summary>
        /// Snapshot of the converter event log taken when a conversion finishes; it stays null
        /// until the first conversion by this manager completes.
        /// </summary>
        private EventLog eventLog;
        /// <summary>
        /// Set only by DetectZenbelio20Params, after a parameter file has been found and loaded.
        /// </summary>
        private bool isZenbelio20Installed;
        private const string Zenbelio20ParametersFileName = "Parametres.xml";

        public EventLog EventLog
        {
            get
            {
                return eventLog;
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for the eight managers checked below; the other
        /// dependencies are stored as given. Construction also touches the file system, because the
        /// old program's parameter file is looked for and read here.
        /// </summary>
        public ConvertManager(IClientManager clientManager, ImportManager importManager, ICommonDataManager commonDataManager, IActiveYearProvider activeYearProvider, IAssocieDao associeDAO, ILettresManager lettresManager, IEtatsManager etatsManager,
            IChiffrierManager chiffrierManager, IEntrepriseClientManager entrepriseClientManager, IFiscalManager fiscalManager, IFeuilleMaitresseManager feuillesMaitressesManager, IDocumentsOrderManager notesOrderManager, 
            IAgricoleManager agricoleManager, IRegulAutoProvider regulAutoProvider, IGEFConfigManager configManager)
        {
            if (lettresManager == null) throw new ArgumentNullException("lettresManager");
            if (etatsManager == null) throw new ArgumentNullException("etatsManager");
            if (chiffrierManager == null) throw new ArgumentNullException("chiffrierManager");
            if (entrepriseClientManager == null) throw new ArgumentNullException("entrepriseClientManager");
            if (fiscalManager == null) throw new ArgumentNullException("fiscalManager");
            if (feuillesMaitressesManager == null) throw new ArgumentNullException("feuillesMaitressesManager");
            if (notesOrderManager == null) throw new ArgumentNullException("notesOrderManager");
            if (agricoleManager == null) throw new ArgumentNullException("agricoleManager");

            // The état mapping wraps the associate data access object given to the constructor.
            _etatMapping = new EtatMapping(associeDAO);
            _chiffrierMapping = new ChiffrierMapping();
            this.clientManager = clientManager;
            _agricoleManager = agricoleManager;
            _notesOrderManager = notesOrderManager;
            _feuillesMaitressesManager = feuillesMaitressesManager;
            _fiscalManager = fiscalManager;
            _entrepriseClientManager = entrepriseClientManager;
            _chiffrierManager = chiffrierManager;
            _etatsManager = etatsManager;
            this.lettresManager = lettresManager;
            this.importManager = importManager;
            this.commonDataManager = commonDataManager;
            this.activeYearProvider = activeYearProvider;
            this.regulAutoProvider = regulAutoProvider;
            this.configManager = configManager;

            // The stage lists must exist before BuildConversionStages fills them.
            _commonDataStages = new List<ICommonDataConversionStage>();
            _clientStages = new List<IClientConversionStage>();

            DetectZenbelio20Params();
            BuildConversionStages();
        }

        /// <summary>
        /// Returns whether or not Zenbelio 2.0 has been installed on this machine
        /// </summary>
        public bool IsZenbelio20Installed
        {
            // Reflects only what was found when this manager was constructed; the disk is not
            // checked again.
            get { return isZenbelio20Installed; }
        }

        /// <summary>
        /// Detects ZENBELIO 2.0 params and loads them in the Zenbelio 3.0 config manager
        /// </summary>
        private void DetectZenbelio20Params()
        {
            // Mono on Linux has no Program Files folder (an empty path): there the old program's
            // folder is looked for under the local application data.
            string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            if (programFiles.Length == 0) programFiles = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Four places are probed for the parameter file: this folder, the Personal ZENBELIO
            // folder, the CommonApplicationData ZENBELIO folder, and a ZENBELIO folder nested in
            // this one.
            string defaultProgramPath = Path.Combine(programFiles, "ZENBELIO");
            string defaultProgramPath2 = Path.Combine(programFiles, "ZENBELIO", "ZENBELIO");

            string basePathDir = defaultProgramPath;

            // Default cabinet / common data path is now \ZENBELIO
            string commonFilesCabinetDataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ZENBELIO");

            // If common files are configured, we use CommonApplicationData\ZENBELIO
            string commonFilesCommonDataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZENBELIO");

            string cabinetDataDir = defaultProgramPath2;

            // Parameter files found
            List<FileInfo> foundFiles = new List<FileInfo>();
            
            // Without either program folder the other locations are not looked at, so a parameter
            // file that exists only under Personal or CommonApplicationData is ignored in that
            // case.
            if (!Directory.Exists(defaultProgramPath) && !Directory.Exists(defaultProgramPath2))
            {
                return;
            }

            if (File.Exists(Path.Combine(basePathDir, Zenbelio20ParametersFileName)))
                foundFiles.Add(new FileInfo(Path.Combine(basePathDir, Zenbelio20ParametersFileName)));
            if (File.Exists(Path.Combine(commonFilesCabinetDataDir, Zenbelio20ParametersFileName)))
                foundFiles.Add(new FileInfo(Path.Combine(commonFilesCabinetDataDir, Zenbelio20ParametersFileName)));
            if (File.Exists(Path.Combine(commonFilesCommonDataDir, Zenbelio20ParametersFileName)))
                foundFiles.Add(new FileInfo(Path.Combine(commonFilesCommonDataDir, Zenbelio20ParametersFileName)));
            if (File.Exists(Path.Combine(cabinetDataDir, Zenbelio20ParametersFileName)))
                foundFiles.Add(new FileInfo(Path.Combine(cabinetDataDir, Zenbelio20ParametersFileName)));

            // If zenbelio 2.0 is not installed
            if (foundFiles.Count == 0)
            {
                return;
            }

            // If several zenbelio 2.0 files found, we need to take the most recent one
            if (foundFiles.Count > 1)
            {
                // Sorts newest first by last write time, so foundFiles[0] is the most recently
                // written parameter file; for example, a file written yesterday comes before one
                // written last year.
                foundFiles.Sort(delegate(FileInfo f1, FileInfo f2)
                {
                    return f1.LastWriteTimeUtc > f2.LastWriteTimeUtc ? -1 : 1;
                });
            }

            // We can now load the file
            XmlDocument doc = new XmlDocument();
            // If the file cannot be read or parsed, the exception leaves the constructor and no
            // ConvertManager is created.
            doc.Load(foundFiles[0].FullName);
         
            // The second top-level node is used as the parameters element, which holds when a
            // single node, such as the XML declaration, comes before the root element.
            foreach (XmlNode parameterChildNode in doc.ChildNodes[1])      
            {
                if (parameterChildNode.Name == "CheminCabinet")
                {
                    // Each of the three paths is copied only while the configuration value is
                    // still empty, so a path already configured is never overwritten by the old
                    // file.
                    if (string.IsNullOrEmpty(configManager.Config.AppPaths[AppPaths.OldCabinet]))
                        configManager.Config.AppPaths[AppPaths.OldCabinet] = parameterChildNode.InnerText;
                }

                if (parameterChildNode.Name == "CheminCommonData")
                {
                    if (string.IsNullOrEmpty(configManager.Config.AppPaths[AppPaths.OldCommonData]))
                        configManager.Config.AppPaths[AppPaths.OldCommonData] = parameterChildNode.InnerText;
                }

                if (parameterChildNode.Name == "BasePath" && string.IsNullOrEmpty(configManager.Config.AppPaths[AppPaths.OldClients]))
                    configManager.Config.AppPaths[AppPaths.OldClients] = parameterChildNode.InnerText;
            }

            // Reached only after a file was loaded; on the early returns the flag stays false.
            isZenbelio20Installed = true;
        }

        private void BuildConversionStages()
        {                     
            // Every common data stage receives the same common data manager, which is the one
            // opened and saved by the conversion.
            _commonDataStages.AddRange(new ICommonDataConversionStage[] { 
                new CommonDataStage1(commonDataManager), 
                new CommonDataStage2(commonDataManager),
                new CommonDataStage3(commonDataManager), 
                new CommonDataStage4(commonDataManager)
            });

            // Several client stages share the same managers, so a later stage can see what an
            // earlier stage wrote through them.
            _clientStages.AddRange(new IClientConversionStage[] { 
                new ConversionStages.Client.ClientStage1(_entrepriseClientManager, commonDataManager), 
                new ConversionStages.Client.ClientStage2(_entrepriseClientManager),
                new ConversionStages.Client.ClientStage3(_chiffrierManager, _entrepriseClientManager, _fiscalManager), 
                new ConversionStages.Client.ClientStage4(_chiffrierManager, importManager),
                new ConversionStages.Client.ClientStage5(lettresManager), 
                new ConversionStages.Client.ClientStage6(_chiffrierManager, regulAutoProvider, _entrepriseClientManager), 
                new ConversionStages.Client.ClientStage7(_etatsManager, _entrepriseClientManager, _chiffrierManager), 
                new ConversionStages.Client.ClientStage8(_notesOrderManager, _entrepriseClientManager), 
                new ConversionStages.Client.ClientStage9(_feuillesMaitressesManager), 
                new ConversionStages.Client.ClientStage10(_entrepriseClientManager, commonDataManager), 
                new ConversionStages.Client.ClientStage11(_entrepriseClientManager, commonDataManager),
                new ConversionStages.Client.ClientStage12(_agricoleManager), 
                new ConversionStages.Client.ClientStage13(clientManager), 
                new ConversionStages.Client.ClientStage14(_fiscalManager), 
            });
        }

        /// <summary>
        /// Runs a conversion from scratch. Any exception makes it delete the current client through
        /// the client manager and rethrow, so a failed first run does not leave a half-created
        /// client behind.
        /// </summary>
        public bool Convert(ConvertOptions options, IStatusReporter reporter)
        {
            try
            {
                if (reporter != null) reporter.SetStatus("Chargement du cabinet actuel");

                // The firm-wide data is opened before any stage runs because the common data
                // stages and the final save work on it.
                commonDataManager.Open();

                if (reporter != null) reporter.SetStatus("Chargement des fichiers source");

                Client.Client clientOld = Chargement.ChargerClientFromPath(options.ClientSourceFile, false);

                // The old client is fully loaded into clientOld at this point, so the lock taken
                // by the loader is released right away.
                Chargement.Unlock();
            
                // The new file name is built from the old client's file number and the active
                // year, as traced in GetClientFileName.
                string baseFileName = GetClientFileName(clientOld, options);

                if (reporter != null) reporter.SetStatus("Création de l'entreprise client dans le nouveau format");

                // Creates the new client; ClientDataYearDirectory and FileInformations used next
                // belong to this new client.
                clientManager.New(baseFileName);

                // Create conversion directory
                Directory.CreateDirectory(Path.Combine(clientManager.ClientDataYearDirectory, ConvertDirectory));

                // The paths recorded here are stored with the new client, so a later resume can
                // find the copied originals again through FileInformations.
                clientManager.FileInformations.ConversionClientFile = Path.Combine(clientManager.ClientDataYearDirectory, Path.Combine(ConvertDirectory, Path.GetFileName(options.ClientSourceFile)));
                clientManager.FileInformations.ConversionCommonDataFile = Path.Combine(clientManager.ClientDataYearDirectory, Path.Combine(ConvertDirectory, Path.GetFileName(options.CommonSourceFile)));
                clientManager.FileInformations.ConversionCabinetFile = Path.Combine(clientManager.ClientDataYearDirectory, Path.Combine(ConvertDirectory, Path.GetFileName(options.CabinetSourceFile)));
                
                // A source file given as an empty string is not copied; ConvertOptions turns a
                // null source path into an empty string. The client source is always copied, and
                // existing copies are overwritten.
                if (options.CabinetSourceFile != "") File.Copy(options.CabinetSourceFile, Path.Combine(options.ClientDestination, clientManager.FileInformations.ConversionCabinetFile), true);
                File.Copy(options.ClientSourceFile, Path.Combine(options.ClientDestination, clientManager.FileInformations.ConversionClientFile), true);
                if (options.CommonSourceFile != "") File.Copy(options.CommonSourceFile, Path.Combine(options.ClientDestination, clientManager.FileInformations.ConversionCommonDataFile), true);

                // From here ClientDestination holds the new client file path instead of the
                // destination folder, which is what the private ConvertExisting expects.
                options.ClientDestination = baseFileName;

                return ConvertExisting(options, reporter, true, clientOld);
            }
            catch
            {
                clientManager.Delete();
                throw;
            }
        }

        /// <summary>
        /// Resumes a partly converted client named by options.ClientDestination, which must be an
        /// existing file, otherwise ArgumentException is thrown.
        /// </summary>
        public bool ConvertExisting(ConvertOptions options, IStatusReporter reporter)
        {
            if (File.Exists(options.ClientDestination))
            {
                if (reporter != null) reporter.SetStatus("Ouverture de l'entreprise partiellement convertie");

                clientManager.Open(options.ClientDestination, true, reporter);
            }
            else throw new ArgumentException("Le fichier spécifié est introuvable");

            // The old client is reloaded from the copy kept in the Conversion folder, found
            // relative to the destination file's directory, not from its original location.
            Client.Client clientOld = Chargement.ChargerClientFromPath(GetConversionFileName(Path.GetDirectoryName(options.ClientDestination), clientManager.FileInformations.ConversionClientFile), false);

            Chargement.Unlock();
        
            return ConvertExisting(options, reporter, true, clientOld);
        }

        /// <summary>
        /// Runs the remaining common data stages only, against the given cabinet and common data
        /// files, with no status reporting. The stage marker is not written and nothing is saved in
        /// this method.
        /// </summary>
        public void ConvertCabinet(string cabinetSourceFile, string commonSourceFile, string destinationFolder)
        {
            // Read cabinet
            Cabinet.Cabinet cabinet = Chargement.ChargerCabinet(cabinetSourceFile);
            // Read institutions
            Client.InstitutionsFinancieres.Institution[] institutions = Client.InstitutionsFinancieres.Institution.ReadAll(new FileHandler.Database.SQLiteDatabase(commonSourceFile));

            // The destination is stored in the configuration before the stages run, so they work
            // against the new common data folder.
            configManager.Config.AppPaths[AppPaths.CommonData] = destinationFolder;

            // SkipWhile stops at the first stage that sorts after the stored marker, and every
            // stage from there on runs.
            foreach (ICommonDataConversionStage stage in _commonDataStages.SkipWhile(s => String.Compare(s.Stage, commonDataManager.FileInformations.ConversionStage) <= 0))
            {
                stage.Execute(cabinet, institutions, null);
            }
        }

        /// <summary>
        /// Shared stage runner. Both public entry points pass isClientOpened as true, having
        /// already opened the client and loaded the old client data.
        /// </summary>
        private bool ConvertExisting(ConvertOptions options, IStatusReporter reporter, bool isClientOpened, Client.Client clientOld)
        {
            // The log is cleared first so the snapshot taken at the end holds only this run's
            // entries.
            EventLog.GetInstance().Clear();

            string baseFileName = options.ClientDestination;
            string baseDirectory = Path.GetDirectoryName(baseFileName);

            // Callers normally open the new client first; the file is opened here only when it is
            // not yet open, and it must exist.
            if (!isClientOpened)
            {
                if (File.Exists(baseFileName))
                {
                    if (reporter != null) reporter.SetStatus("Ouverture de l'entreprise partiellement convertie");

                    clientManager.Open(baseFileName, true, reporter);
                }
                else throw new ArgumentException("Le fichier spécifié est introuvable");
            }

            // The cabinet and common data originals are read from the copies kept with the client,
            // not from the paths the user gave.
            string cabinetFileToConvert = GetConversionFileName(baseDirectory, clientManager.FileInformations.ConversionCabinetFile);
            string commonDataFileToConvert = GetConversionFileName(baseDirectory, clientManager.FileInformations.ConversionCommonDataFile);

            // Without all three references recorded in the client file, the run is refused before
            // any stage executes.
            if (String.IsNullOrEmpty(clientManager.FileInformations.ConversionCabinetFile) || String.IsNullOrEmpty(clientManager.FileInformations.ConversionClientFile) || String.IsNullOrEmpty(clientManager.FileInformations.ConversionCommonDataFile))
            {
                throw new ArgumentException("Les références vers certains fichiers originaux sont manquants.");
            }

            if (reporter != null) reporter.SetStatus("Chargement des fichiers source");
          
            // Read cabinet
            Cabinet.Cabinet cabinet = Chargement.ChargerCabinet(cabinetFileToConvert);
            // Read institutions
            Client.InstitutionsFinancieres.Institution[] institutions = Client.InstitutionsFinancieres.Institution.ReadAll(new FileHandler.Database.SQLiteDatabase(commonDataFileToConvert));

            // Counts the stages still to run in both lists. Example: with two common data stages
            // and five client stages remaining, stagesCount is 7. When it is 0 neither loop runs,
            // so no division takes place.
            int stagesCount = _clientStages.SkipWhile(s => String.Compare(s.Stage, clientManager.FileInformations.ConversionStage) <= 0).Count(), conversionsCount = 0;
            stagesCount += _commonDataStages.SkipWhile(s => String.Compare(s.Stage, commonDataManager.FileInformations.ConversionStage) <= 0).Count();

            foreach (ICommonDataConversionStage stage in _commonDataStages.SkipWhile(s => String.Compare(s.Stage, commonDataManager.FileInformations.ConversionStage) <= 0))
            {
                // The count is raised before the stage runs, so with 4 stages the reports are
                // 0.25, 0.5, 0.75 and 1.0, each issued as its stage starts.
                if (reporter != null) reporter.ChangePercentageComplete((double)++conversionsCount / (double)stagesCount);
                stage.Execute(cabinet, institutions, reporter);
            }

            // The common data stages finish before any client stage starts, so client stages can
            // rely on the firm-wide data already converted in this run.
            foreach (IClientConversionStage stage in _clientStages.SkipWhile(s => String.Compare(s.Stage, clientManager.FileInformations.ConversionStage) <= 0))
            {
                if (reporter != null) reporter.ChangePercentageComplete((double)++conversionsCount / (double)stagesCount);
                // The same options, old client, cabinet, institutions and mapping objects are
                // passed to every client stage.
                stage.Execute(options, clientOld, cabinet, institutions, _chiffrierMapping, _etatMapping, reporter);
            }

            // Both markers are set to the last stage only after every stage has returned without
            // throwing, so a failure leaves the previous marker and the next run resumes from
            // there. The firm's data that the stages changed is saved with its marker.
            commonDataManager.FileInformations.ConversionStage = _commonDataStages.Last().Stage;
            // The client marker is set in FileInformations here; the common data is saved on the
            // next line.
            clientManager.FileInformations.ConversionStage = _clientStages.Last().Stage;
            commonDataManager.Save();
            
            if (reporter != null) reporter.SetStatus("Fin de la conversion");

            // A copy is kept so that later clearing of the shared log does not change what the
            // EventLog property returns.
            eventLog = Tools.Converter.EventLog.GetInstance().Clone();

            return true;
        }      

        private string GetClientFileName(Client.Client clientOld, ConvertOptions options)
        {
            // Example: a file number of " 1234 " and an active year of "2015" give "1234.g15"
            // inside the destination folder; the active year must have at least two characters.
            return Path.Combine(options.ClientDestination, String.Format("{0}.g{1}", clientOld.identification.IdDossier.Trim(), activeYearProvider.Year.Substring(2)));
        }

        /// <summary>
        /// Reads a two-digit year from an extension such as ".g15", giving "2015". Without a match
        /// it returns the current calendar year.
        /// </summary>
        private static string GetClientYear(string clientFile)
        {
            // The pattern can match anywhere in the extension, so ".g123" also matches and gives
            // "2012".
            Regex yearRegex = new Regex(@"g(\d{2})", RegexOptions.Compiled);
            string fileExtension = Path.GetExtension(clientFile);

            if (!yearRegex.IsMatch(fileExtension))
            {
                return DateTime.Now.Year.ToString();
            }

            return String.Format("20{0}", yearRegex.Match(fileExtension).Groups[1].Value);
        }

        /// <summary>
        /// With Path.Combine, a rooted file path replaces the root instead of being appended to it.
        /// </summary>
        private static string GetConversionFileName(string root, string file)
        {
            return Path.Combine(root, file);
        }

        /// <summary>
        /// Checks whether the specified client file needs conversion or not
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool RequiresConversion(string fileName)
        {
            // A file the client manager accepts as valid is taken to be already in the new format;
            // anything else is reported as needing conversion.
            if (clientManager.IsValid(fileName))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Represents the options to use in the conversion
    /// </summary>
    public class ConvertOptions
    {              
        /// <summary>
        /// The source file of the client file to convert. Can be the old cabinet file (fcptsc.data) or the old client file (Client.data)
        /// </summary>
        public string ClientSourceFile { get; private set; }

        /// <summary>
        /// The source file of the cabinet data file (Cabinet.data)
        /// </summary>
        public string CabinetSourceFile { get; private set; }

        /// <summary>
        /// The source file of the common data file (CommonData.data)
        /// </summary>
        public string CommonSourceFile { get; private set; }

        /// <summary>
        /// The directory in which the new client file will be put (will also perform the conversion anew in this directory if a client file is already present)
        /// </summary>
        public string ClientDestination { get; set; }

        /// <summary>
        /// Returns whether or not the year conversion mode is enabled
        /// </summary>
        public bool SameYearConvertion { get; set; }    
         
        /// <summary>
        /// Convert options constructor
        /// </summary>
        /// <param name="clientSourceFile">The client source file (Client.data)</param>
        /// <param name="cabinetSourceFile">The cabinet source file (Cabinet.data)</param>
        /// <param name="commonSourceFile">The common data source file (CommonData.data)</param>
        /// <param name="clientDestinationDirectory">The client destination directory (where the final client directory will be)</param>
        /// <param name="sameYearConversion">Wether or not the year conversion mode is enabled</param>
        public ConvertOptions(string clientSourceFile, string cabinetSourceFile, string commonSourceFile, string clientDestinationDirectory, bool sameYearConversion)
        {
            // Null source paths become empty strings, which Convert treats as no file given for
            // the cabinet and common data copies.
            ClientSourceFile = clientSourceFile ?? string.Empty;
            CabinetSourceFile = cabinetSourceFile ?? string.Empty;

            // A path that does not already end in Cabinet.data, compared without case, is treated
            // as a folder. For example, C:\Old becomes C:\Old\Cabinet.data, while
            // C:\Old\cabinet.DATA is kept unchanged.
            if (!string.IsNullOrEmpty(CabinetSourceFile) && !"Cabinet.data".Equals(Path.GetFileName(CabinetSourceFile), StringComparison.InvariantCultureIgnoreCase))
            {
                CabinetSourceFile = Path.Combine(CabinetSourceFile, "Cabinet.data");
            }

            CommonSourceFile = commonSourceFile ?? string.Empty;

            // Same rule for the common data: a folder path gets CommonData.data appended.
            if (!string.IsNullOrEmpty(CommonSourceFile) && !"CommonData.data".Equals(Path.GetFileName(CommonSourceFile), StringComparison.InvariantCultureIgnoreCase))
            {
                CommonSourceFile = Path.Combine(CommonSourceFile, "CommonData.data");
            }

            SameYearConvertion = sameYearConversion;
            // This is a directory when passed to Convert, which then overwrites it with the new
            // client file path.
            ClientDestination = clientDestinationDirectory ?? string.Empty;
        }

        /// <summary>
        /// Convert options constructor, to be used only when we do not want to convert another file but only convert an existing file that is not in the converted form (ie. not restore from diff)
        /// </summary>
        /// <param name="clientDestinationFile">The client file destination</param>
        public ConvertOptions(string clientDestinationFile)
        {
            // Only the destination is set here. The source file properties stay null and
            // SameYearConvertion stays false, so these options suit the public ConvertExisting,
            // which does not read the source paths.
            ClientDestination = clientDestinationFile ?? string.Empty;
        }     
    }
}
