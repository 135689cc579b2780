/*
 * Keeps one folder per AppPaths key, loads and saves them in the Paths section of an InfFile, and
 * builds file and folder paths under them. Reset fills the dictionary with defaults, and Load then
 * replaces each entry with its stored value. On the Renteza domain, Load switches to fixed synchro
 * folders under C:\ if the stored client folder is missing, and it keeps the stored strings so
 * Save can write them back unchanged. Only SetPath and the indexer setter raise PathChanged. Save
 * also creates any missing folders among Pdf, Import, Clients and CommonData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Commons;
using Commons.Utils;

namespace ZENBELIO.Core.Config
{
	public class ZENBELIOAppPaths
	{
		/// <summary>
		/// Path.Combine omits zero-length parts, so off the Renteza domain this ends at the
		/// ZENBELIO folder with no "Data" subfolder.
		/// </summary>
		private static readonly string DefaultClientPath =
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ZENBELIO", (SecurityUtils.IsDomainRenteza ? "Data" : ""));

		private static readonly string DefaultCommonDataPath =
			Environment.GetFolderPath(Environment.SpecialFolder.Personal)
			+ Path.DirectorySeparatorChar + "ZENBELIO" + Path.DirectorySeparatorChar + "CommonData";

		/// <summary>
		/// These fixed locations are used only when Load selects synchro mode.
		/// </summary>
		private static readonly string SynchroClientPath =
		    Path.Combine("C:\\", "Voute", "ZENBELIO", (SecurityUtils.IsDomainRenteza ? "Data" : ""));

		private static readonly string SynchroCommonDataPath =
			Path.Combine("C:\\", "Voute", "ZENBELIO", "CommonData");

		private static readonly string DefaultImportPath =
			Environment.GetFolderPath(Environment.SpecialFolder.Personal);

		private static readonly string DefaultPdfPath =
			Environment.GetFolderPath(Environment.SpecialFolder.Personal)
			+ Path.DirectorySeparatorChar + "ZENBELIO" + Path.DirectorySeparatorChar + "Pdf";

		/// <summary>
		/// Reset fills the seven keys listed there, and a lookup of any other key throws
		/// KeyNotFoundException.
		/// </summary>
		private readonly Dictionary<AppPaths, string> paths;
		/// <summary>
		/// Set by Load. When true, Save writes the loaded strings instead of the synchro paths now
		/// held in the dictionary.
		/// </summary>
		private bool isSynchro;
		public static void CreateFolderPath(string path)
		{
			if (Directory.Exists(path))
				return;
			
			Directory.CreateDirectory(path);
		}

		public string this[AppPaths appPath]
		{
			get { return GetPath(appPath); }
			set { SetPath(appPath, value); }
		}

		public event EventHandler<ZENBELIOPathChangedEventArgs> PathChanged;

		/// <summary>
		/// These hold the raw Clients and Common_Data values from the file, which fall back to the
		/// defaults when the keys are absent.
		/// </summary>
		private string strClientPath = "";
		private string strCommonPath = "";
		public ZENBELIOAppPaths()
		{
			paths = new Dictionary<AppPaths, string>();
			Reset();
		}

		public string GetPath(AppPaths appPath)
		{
			return paths[appPath];
		}

		public void SetPath(AppPaths appPath, string path)
		{
			paths[appPath] = path;
			PathChanged.Raise(this, new ZENBELIOPathChangedEventArgs(appPath, path));
		}

		/// <summary>
		/// Creates the parent directory of the combined path, so a fileName such as "sub/a.pdf"
		/// also creates "sub". If fileName is rooted, Path.Combine returns it unchanged.
		/// </summary>
		public string BuildFilePath(AppPaths appPath, string fileName)
		{
			String filePath = Path.Combine(paths[appPath], fileName);
			CreateFolderPath(Path.GetDirectoryName(filePath));
			return filePath;
		}

		public string BuildFolderPath(AppPaths appPath, string folderName)
		{
			String folderPath = Path.Combine(paths[appPath], folderName);
			CreateFolderPath(folderPath);
			return folderPath;
		}

		/// <summary>
		/// The Old* entries start empty, so Load falls back to an empty string when their keys are
		/// missing.
		/// </summary>
		private void Reset()
		{
			paths[AppPaths.Clients] = DefaultClientPath;
			paths[AppPaths.CommonData] = DefaultCommonDataPath;
			paths[AppPaths.Import] = DefaultImportPath;
			paths[AppPaths.Pdf] = DefaultPdfPath;

			paths[AppPaths.OldClients] = string.Empty;
			paths[AppPaths.OldCabinet] = string.Empty;
			paths[AppPaths.OldCommonData] = string.Empty;
		}

		internal void Load(InfFile inf)
		{
			strClientPath = inf.GetValue("Paths", "Clients", paths[AppPaths.Clients]);

			strCommonPath = inf.GetValue("Paths", "Common_Data", paths[AppPaths.CommonData]);

			// Synchro mode needs both conditions: a stored client folder that does not exist and
			// the Renteza domain. In every other case the stored values are used as they are, even
			// if the folder is missing.
			if (!Directory.Exists(strClientPath) && SecurityUtils.IsDomainRenteza)
			{
				isSynchro = true;

				//Sync
				paths[AppPaths.Clients] = SynchroClientPath;
				paths[AppPaths.CommonData] = SynchroCommonDataPath;
			}
			else
			{
				isSynchro = false;

				paths[AppPaths.Clients] = strClientPath;
				paths[AppPaths.CommonData] = strCommonPath;
			}

			paths[AppPaths.Import] = inf.GetValue("Paths", "Import", paths[AppPaths.Import]);
			paths[AppPaths.Pdf] = inf.GetValue("Paths", "Pdf", paths[AppPaths.Pdf]);

			paths[AppPaths.OldClients] = inf.GetValue("Paths", "OldClients", paths[AppPaths.OldClients]);
			paths[AppPaths.OldCabinet] = inf.GetValue("Paths", "OldCabinet", paths[AppPaths.OldCabinet]);
			paths[AppPaths.OldCommonData] = inf.GetValue("Paths", "OldCommonData", paths[AppPaths.OldCommonData]);
		}

		/// <summary>
		/// Returns false only on UnauthorizedAccessException. Any other IO error is not caught and
		/// propagates to the caller.
		/// </summary>
		private bool SafeCreateDirectory(string folderPath)
		{
			try
			{
				Directory.CreateDirectory(folderPath);
				return true;
			}
			catch (UnauthorizedAccessException)
			{
				return false;
			}
		}

		internal void Save(InfFile inf)
		{
			// Writing the loaded strings keeps the C:\ synchro folders out of the file, so the
			// next Load checks the original client folder again.
			if (isSynchro)
			{
				inf.SetValue("Paths", "Clients", strClientPath);
				inf.SetValue("Paths", "Common_Data", strCommonPath);
			}
			else
			{
				inf.SetValue("Paths", "Clients", paths[AppPaths.Clients]);
				inf.SetValue("Paths", "Common_Data", paths[AppPaths.CommonData]);
			}

			inf.SetValue("Paths", "Import", paths[AppPaths.Import]);
			inf.SetValue("Paths", "Pdf", paths[AppPaths.Pdf]);

			inf.SetValue("Paths", "OldClients", paths[AppPaths.OldClients]);
			inf.SetValue("Paths", "OldCabinet", paths[AppPaths.OldCabinet]);
			inf.SetValue("Paths", "OldCommonData", paths[AppPaths.OldCommonData]);

			// The folders are created after all values are written, so a folder that cannot be
			// created does not stop the settings from being saved.
			if (!Directory.Exists(paths[AppPaths.Pdf]))
				SafeCreateDirectory(paths[AppPaths.Pdf]);
			if (!Directory.Exists(paths[AppPaths.Import]))
				SafeCreateDirectory(paths[AppPaths.Import]);
			if (!Directory.Exists(paths[AppPaths.Clients]))
				SafeCreateDirectory(paths[AppPaths.Clients]);
			if (!Directory.Exists(paths[AppPaths.CommonData]))
				SafeCreateDirectory(paths[AppPaths.CommonData]);

		}
	}

	public class ZENBELIOPathChangedEventArgs : EventArgs
	{
		private readonly AppPaths appPath;
		public AppPaths AppPath { get { return appPath; } }

		private readonly string path;
		public string Path { get { return path; } }

		public ZENBELIOPathChangedEventArgs(AppPaths appPath, string path)
		{
			this.appPath = appPath;
			this.path = path;
		}
	}
}
