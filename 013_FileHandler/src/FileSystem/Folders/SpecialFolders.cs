/*
 * Caches common folder paths from the environment, each ending in a backslash so file names can be
 * appended directly. Refresh, run by the constructor, recomputes every path. It also creates the
 * two application subfolders under Documents and common application data when they are missing, so
 * constructing an instance writes to disk. GetSpecialFolderPath reads a path on each call and
 * caches nothing.
 */
namespace FileHandler.FileSystem.Folders
{
	using System;
	using System.IO;

	/// <summary>
	/// Contains the paths of the most commonly used folders.
	/// </summary>
	public class SpecialFolders
	{
		#region Folders
		protected String _MyDocuments;
		protected String _ZENBELIOMyDocuments;
		protected String _ApplicationData;
		protected String _CommonApplicationData;
		protected String _LocalApplicationData;
		protected String _Desktop;
		protected String _ProgramFiles;
		protected String _ZENBELIOCommonData;

		public String MyDocuments { get { return _MyDocuments; } }
		public String ZENBELIOMyDocuments { get { return _ZENBELIOMyDocuments; } }
		public String ZENBELIOCommonData { get { return _ZENBELIOCommonData; } }
		public String ApplicationData { get { return _ApplicationData; } }
		public String CommonApplicationData { get { return _CommonApplicationData; } }
		public String LocalApplicationData { get { return _LocalApplicationData; } }
		public String Desktop { get { return _Desktop; } }
		public String ProgramFiles { get { return _ProgramFiles; } }

		#endregion

		#region Constructors
		public SpecialFolders() { Refresh(); }
		#endregion

		#region Functions
		public void Refresh()
		{
			// GetFolderPath returns an empty string when a folder is unavailable, so the stored
			// value is then just a backslash.
			this._ApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\";
			this._Desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + @"\";
			this._LocalApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\";
			this._ProgramFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\";
			this._MyDocuments = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\";
			// Built from the documents path, so that path must be set first.
			this._ZENBELIOMyDocuments = this._MyDocuments + @"ZENBELIO\";
			// CreateDirectory also creates missing parents; a failure such as denied access
			// escapes from Refresh and so from the constructor.
			if (!Directory.Exists(this._ZENBELIOMyDocuments)) Directory.CreateDirectory(this._ZENBELIOMyDocuments);
			this._CommonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\";
			this._ZENBELIOCommonData = this._CommonApplicationData + @"ZENBELIO\";
			if (!Directory.Exists(this._ZENBELIOCommonData)) Directory.CreateDirectory(this._ZENBELIOCommonData);
		}
		/// <summary>
		/// Gets the special file path from an Environment special folder field
		/// </summary>
		/// <param name="_specialfolder">Special File index.</param>
		/// <returns>Special file's path</returns>
		public String GetSpecialFolderPath(Environment.SpecialFolder _specialfolder)
		{
			// Unlike the cached properties, this reads the current path on every call.
			return Environment.GetFolderPath(_specialfolder) + @"\";
		}
		#endregion
	}
}
