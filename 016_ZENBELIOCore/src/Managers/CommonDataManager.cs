/*
 * Keeps the single shared cabinet record and the list of salutations in a database file in the
 * CommonData folder, next to a .info file that names the data file and stores its conversion stage
 * and version. Loading is lazy: Cabinet calls Open, which does work only while opened is false. It
 * migrates old-named files, runs the update step, and copies the data file to a temporary path to
 * load from; when no data file exists, it builds a new one with the default salutations instead. A
 * FileSystemWatcher and a CommonData path-change handler clear opened so the next access reloads.
 * Save rewrites the real file from memory, and two nested providers expose accountants and
 * salutations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Commons;
using Commons.Serialization.Database;
using Commons.Serialization.DAO;
using ZENBELIO.Core.Config;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Dao.Entreprises;
using ZENBELIO.Data.Dao.Personnes;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Update;

namespace ZENBELIO.Core.Managers
{
	public class CommonDataManager : ICommonDataManager
	{
		/// <summary>
		/// Name of the current .info file; the older name below is read only when this one is
		/// missing, to migrate it.
		/// </summary>
		const string CommonDataFileInfosFile = "commonv2.info";
		const string CommonDataFileInfosFileOld = "common.info";
		/// <summary>
		/// Shared by reference with personneAppellationProvider, so provider edits are what
		/// SaveToTemp writes, and reloads in OpenInternal refill what the provider returns.
		/// </summary>
		private readonly List<Appellation> appellations;
		private readonly IDatabaseScriptsProvider databaseScriptsProvider;
		private readonly IDatabaseManagerProvider databaseManagerProvider;
		private readonly ICabinetDao cabinetDao;
		private readonly IAppellationDao appellationDao;
		private readonly IGEFConfigManager configManager;
		private readonly IDataUpdateManager dataUpdateManager;
		/// <summary>
		/// False until a load succeeds; the watcher and a CommonData path change clear it so that
		/// the next Open reloads everything.
		/// </summary>
		private bool opened;
		private ICabinet cabinet;
		private readonly CabinetComptableProvider cabinetComptableProvider;
		private readonly PersonneAppellationProvider personneAppellationProvider;
		private const int MaxRetryCount = 10;
		/// <summary>
		/// Serializes OpenInternal and Save so a reload cannot run while the file is being
		/// rewritten.
		/// </summary>
		private readonly object actionLock = new object();

		public CommonDataManager(IDatabaseScriptsProvider commonDatabaseScriptsProvider, IDatabaseManagerProvider commonDatabaseManagerProvider,
			ICabinetDao cabinetDao, IAppellationDao appellationDao, IGEFConfigManager configManager, IDataUpdateManager dataUpdateManager)
		{
			databaseScriptsProvider = commonDatabaseScriptsProvider;
			databaseManagerProvider = commonDatabaseManagerProvider;
			this.cabinetDao = cabinetDao;
			this.appellationDao = appellationDao;
			this.configManager = configManager;
			this.dataUpdateManager = dataUpdateManager;
			// A change to the CommonData folder triggers a full reload through
			// AppPathsPathChanged.
			this.configManager.Config.AppPaths.PathChanged += AppPathsPathChanged;

			opened = false;
			cabinet = null;
			appellations = new List<Appellation>();
			cabinetComptableProvider = new CabinetComptableProvider(this);
			personneAppellationProvider = new PersonneAppellationProvider(appellations);
			// Stays null until the first Open, so CommonDataFile and CommonDataFileOld cannot be
			// read before then.
			FileInformations = null;
		}

		private void AppPathsPathChanged(object sender, ZENBELIOPathChangedEventArgs e)
		{
			if (e.AppPath == AppPaths.CommonData)
			{
				// Clear the flag first so the Open below reloads from the new folder instead of
				// returning at once; CabinetChanged then makes the comptable provider announce new
				// values.
				lock (this)
					opened = false;
				Open();
				OnCabinetChanged(EventArgs.Empty);
			}
		}

		public ICabinet Cabinet
		{
			get
			{
				// Every read goes through Open, which does nothing once loaded but reloads from
				// disk after the watched file changes or the folder moves.
				Open();
				return cabinet;
			}
		}

		public IComptableProvider ComptableProvider
		{
			get { return cabinetComptableProvider; }
		}

		public IAppellationProvider AppellationProvider
		{
			get { return personneAppellationProvider; }
		}

		public CommonDataFileInformations FileInformations { get; private set; }

		/// <summary>
		/// Fixed key of the one cabinet row: registered when a new file is built, checked and
		/// fetched on load.
		/// </summary>
		private static readonly Guid CabinetGuid = new Guid("6702eabd-ffa2-441f-8c3d-71d7f37621d3");

		private FileSystemWatcher fileSystemWatcher;
		/// <summary>
		/// Returns true when a new file had to be built or the CommonData folder was not found, and
		/// false after a normal load or when already open.
		/// </summary>
		public bool Open()
		{
			return OpenInternal();
		}

		public event EventHandler CabinetChanged;
		protected virtual void OnCabinetChanged(EventArgs e)
		{
			if (CabinetChanged != null)
				CabinetChanged(this, e);
		}

		private bool OpenInternal()
		{
			var recreated = false;
			lock (actionLock)
				try
				{
					if (!opened)
					{
						/* Toujours partir de la version la plus à jour même si le fichier n'existe pas */
						FileInformations = new CommonDataFileInformations { Version = dataUpdateManager.LatestCabinetVersion() };

						/* Upgrade si nécessaire */
						if (!File.Exists(CommonDataFileInfos) && File.Exists(CommonDataFileInfosOld))
						{
							// At this point FileInformations holds only the version, so both file
							// names come from the freshly built object rather than from any .info
							// file; the copied .info is then patched to name the new data file.
							File.Copy(CommonDataFileInfosOld, CommonDataFileInfos);
							File.Copy(CommonDataFileOld, CommonDataFile);
							//Renommer le fichier dans le .info
							var fileInfosOld = new InfFile();
							fileInfosOld.Read(CommonDataFileInfos);
							UpgradeFileInformations(fileInfosOld);
							fileInfosOld.Write(CommonDataFileInfos);
						}
						if (File.Exists(CommonDataFileInfos))
						{
							var fileInfos = new InfFile();
							fileInfos.Read(CommonDataFileInfos);
							LoadFileInformations(fileInfos);
							// Runs after the values are loaded; when the data file exists, the
							// .info file is read a second time below, after this step.
							dataUpdateManager.UpdateCabinet(CommonDataFileInfos);
						}

						/* Ouvre le fichier de cabinet */
						databaseManagerProvider.Reset(true);
						// Location stays on this temp path after loading; SaveToTemp switches to
						// the real file only while writing and then restores it.
						var dbFile = Path.GetTempFileName();
						databaseManagerProvider.Location = dbFile;
						if (File.Exists(CommonDataFile))
						{
							// Copy or read failures are swallowed, but the finally block still
							// requires the cabinet row and throws ApplicationException when it is
							// absent.
							try
							{
								/* Travail dans un fichier temporaire pour éviter le verrou */
								File.Copy(CommonDataFile, dbFile, true);
								/* Lire les nouvelles infos que les données soient compatibles ou non */
								var fileInfos = new InfFile();
								fileInfos.Read(CommonDataFileInfos);
								LoadFileInformations(fileInfos);
							}
							catch
							{ }
							finally
							{
								if (!cabinetDao.Exists(CabinetGuid))
									throw new ApplicationException("Impossible de charge le fichier de cabinet: " + CommonDataFile);
								// Clear before refilling so a reload replaces the salutations
								// instead of appending to them.
								appellations.Clear();
								appellations.AddRange(appellationDao.GetAll());
								cabinet = cabinetDao.Get(CabinetGuid);
							}
						}
						else
						{
							// No data file: the empty temp file is deleted and a new schema is
							// created at that path. A fresh cabinet with the two default
							// salutations is then written out at once.
							recreated = true;
							File.Delete(dbFile);
							databaseManagerProvider.InitializeDatabase(databaseScriptsProvider.CreateScript);
							if (cabinet != null)
							{
								// Detach from the previous cabinet's accountant list before
								// replacing it, so its events no longer reach this manager.
								cabinet.Comptables.ComptableAdded -= ComptablesComptableAdded;
								cabinet.Comptables.ComptableRemoved -= ComptablesComptableRemoved;
							}
							cabinet = new Cabinet();
							cabinetDao.RegisterCabinetGuid(cabinet, CabinetGuid);

							appellations.Add(Appellation.DefaultMale);
							appellations.Add(Appellation.DefaultFemale);

							// Writes both the data file and the .info file, so the next open takes
							// the load branch.
							SaveInternal();
						}
						// Relays the cabinet's accountant events through ComptableAdded and
						// ComptableRemoved, which the comptable provider listens to.
						cabinet.Comptables.ComptableAdded += ComptablesComptableAdded;
						cabinet.Comptables.ComptableRemoved += ComptablesComptableRemoved;
						opened = true;

						// Closed after loading; SaveToTemp reopens the database on the real file
						// when writing.
						databaseManagerProvider.Close();
						// Rebuilt on every reload so its folder and filter follow the current
						// CommonDataFile; only LastWrite changes are watched.
						if (fileSystemWatcher != null)
						{
							fileSystemWatcher.Dispose();
							fileSystemWatcher = null;
						}
						fileSystemWatcher = new FileSystemWatcher
						{
							Path = Path.GetDirectoryName(CommonDataFile),
							Filter = Path.GetFileName(CommonDataFile),
							NotifyFilter = NotifyFilters.LastWrite,
						};
						fileSystemWatcher.Changed += FileSystemWatcherChanged;
						fileSystemWatcher.EnableRaisingEvents = true;
					}
				}
				catch (DirectoryNotFoundException)
				{
					// Counted as recreated; if the user picks a folder, it is stored as the
					// CommonData path.
					recreated = true;
					FolderBrowserDialog folderDialog = new FolderBrowserDialog();
					folderDialog.Description = "Le dossier CommonData n'est pas trouvé, il a pu être modifié ou déplacé." + Environment.NewLine +
											   " Veuillez spécifier le dossier:";
					if (folderDialog.ShowDialog() == DialogResult.OK)
					{
						configManager.Config.AppPaths.SetPath(AppPaths.CommonData, folderDialog.SelectedPath);
					}
				}
			return recreated;
		}

		/// <summary>
		/// Only clears the flag; the reload itself happens on the next Cabinet or Open call. Save
		/// turns off raising while it writes, so its own write does not land here.
		/// </summary>
		private void FileSystemWatcherChanged(object sender, FileSystemEventArgs e)
		{
			lock (this)
				opened = false;
		}

		public string CommonDataFile
		{
			get { return Path.Combine(configManager.Config.AppPaths.GetPath(AppPaths.CommonData), FileInformations.CommonDataFile); }
		}

		public string CommonDataFileOld
		{
			get { return Path.Combine(configManager.Config.AppPaths.GetPath(AppPaths.CommonData), FileInformations.CommonDataFileOld); }
		}

		private string CommonDataFileInfos
		{
			get { return Path.Combine(configManager.Config.AppPaths.GetPath(AppPaths.CommonData), CommonDataFileInfosFile); }
		}

		private string CommonDataFileInfosOld
		{
			get { return Path.Combine(configManager.Config.AppPaths.GetPath(AppPaths.CommonData), CommonDataFileInfosFileOld); }
		}

		private void LoadFileInformations(InfFile fileInfos)
		{
			// Reads the same three section/key pairs that SaveFileInformations writes, so the two
			// must stay in step.
			FileInformations.CommonDataFile = fileInfos.GetValue("Files", "CommonData", "commonv2.data");
			FileInformations.ConversionStage = fileInfos.GetValue("Conversion", "Stage", "0");
			FileInformations.Version = fileInfos.GetValue("Versions", "CommonData", "1.0");
		}

		private void SaveFileInformations(InfFile fileInfos)
		{
			fileInfos.SetValue("Files", "CommonData", FileInformations.CommonDataFile);
			fileInfos.SetValue("Conversion", "Stage", FileInformations.ConversionStage);
			fileInfos.SetValue("Versions", "CommonData", FileInformations.Version);
		}

		private void UpgradeFileInformations(InfFile fileInfos)
		{
			// Only the data file name is rewritten during migration; stage and version keep the
			// values copied from the old .info file.
			fileInfos.SetValue("Files", "CommonData", FileInformations.CommonDataFile);
		}

		public void Save()
		{
			lock (actionLock)
			{
				if (!opened)
				{
					/* Rien n'a été ouvert, aucun changement réaliser alors on sort */
					return;
				}
				// Suppress the watcher while writing so this manager's own write does not clear
				// opened and force a reload; finally turns it back on even if saving throws.
				fileSystemWatcher.EnableRaisingEvents = false;
				try
				{
					SaveInternal();
				}
				finally
				{
					fileSystemWatcher.EnableRaisingEvents = true;
				}
			}
		}

		private void SaveInternal()
		{
			// The data file is written before the .info file, so a failure in SaveToTemp leaves
			// the previous .info file as it was.
			SaveToTemp();
			/* Sauvegarde du fichier des informations */
			var file = new InfFile();
			// The .info file is built from a new InfFile holding only the three keys set by
			// SaveFileInformations.
			SaveFileInformations(file);
			file.Write(CommonDataFileInfos);
		}

		/// <summary>
		/// Rebuilds the shared file from scratch: delete, recreate the schema, write every
		/// salutation and the cabinet, then switch the database back to the temporary copy. Any
		/// failure switches the database back to the temporary copy and is passed to the caller.
		/// </summary>
		private void SaveToTemp()
		{
			/* Sauvegarde des document a propres */
			var oldPath = databaseManagerProvider.Location;
			try
			{
				databaseManagerProvider.Reset(false);
				File.Delete(CommonDataFile);
				databaseManagerProvider.Location = CommonDataFile;
				databaseManagerProvider.InitializeDatabase(databaseScriptsProvider.CreateScript);

				// Salutations are written before the cabinet, in list order.
				foreach (var appellation in appellations)
					appellationDao.Save(appellation);

				cabinetDao.Save(cabinet);
				databaseManagerProvider.Save();
				databaseManagerProvider.Close();
				// Restoring oldPath, which is the temp copy set in OpenInternal, keeps later reads
				// off the shared file.
				databaseManagerProvider.Location = oldPath;
			}
			catch (Exception)
			{
				databaseManagerProvider.Location = oldPath;
				throw;
			}
		}

		void ComptablesComptableAdded(object sender, ComptableEventArgs e)
		{
			// Forwards with the original sender unchanged rather than substituting this manager.
			ComptableAdded.Raise(sender, e);
		}

		void ComptablesComptableRemoved(object sender, ComptableEventArgs e)
		{
			ComptableRemoved.Raise(sender, e);
		}

		private event EventHandler<ComptableEventArgs> ComptableAdded;
		private event EventHandler<ComptableEventArgs> ComptableRemoved;

		/// <summary>
		/// Exposes the current cabinet's accountants; every member goes through manager.Cabinet, so
		/// any call may trigger a reload first.
		/// </summary>
		private class CabinetComptableProvider : IComptableProvider
		{
			private readonly CommonDataManager manager;

			public CabinetComptableProvider(CommonDataManager manager)
			{
				if (manager == null)
					throw new ArgumentNullException("manager");
				this.manager = manager;
				// Turns a cabinet swap as well as single accountant adds and removes into one
				// ProviderValuesChanged event.
				this.manager.CabinetChanged += ManagerCabinetChanged;
				this.manager.ComptableAdded += CabinetComptableChanged;
				this.manager.ComptableRemoved += CabinetComptableChanged;
			}

			private void ManagerCabinetChanged(object sender, EventArgs e)
			{
				ProviderValuesChanged.Raise(this);
			}

			~CabinetComptableProvider()
			{
				manager.ComptableAdded -= CabinetComptableChanged;
				manager.ComptableRemoved -= CabinetComptableChanged;
			}

			public IEnumerable<IComptable> Values
			{
				get { return manager.Cabinet.Comptables; }
			}

			public void Add(IComptable item)
			{
				manager.Cabinet.Comptables.Add(item);
			}

			public void Remove(IComptable item)
			{
				manager.Cabinet.Comptables.Remove(item);
			}

			public event EventHandler ProviderValuesChanged;

			private void CabinetComptableChanged(object sender, ComptableEventArgs e)
			{
				ProviderValuesChanged.Raise(this);
			}
		}

		/// <summary>
		/// Wraps the manager's own list, not a copy, so Values reflects reloads, and Add and Remove
		/// change what the next save writes.
		/// </summary>
		internal class PersonneAppellationProvider : IAppellationProvider
		{
			private readonly List<Appellation> items;

			public PersonneAppellationProvider(List<Appellation> items)
			{
				this.items = items;
			}

			public IEnumerable<Appellation> Values
			{
				get { return items; }
			}

			public void Add(Appellation item)
			{
                if (item == null) throw new ArgumentNullException("item");
                // Duplicates are not checked: the same salutation can be added twice and is then
                // passed to appellationDao.Save twice.
                items.Add(item);
				ProviderValuesChanged.Raise(this);
			}

			public void Remove(Appellation item)
			{
                if (item == null) throw new ArgumentNullException("item");
                // The event is raised even when List.Remove finds nothing to remove.
                items.Remove(item);
				ProviderValuesChanged.Raise(this);
			}

			public event EventHandler ProviderValuesChanged;
		}
	}
}
