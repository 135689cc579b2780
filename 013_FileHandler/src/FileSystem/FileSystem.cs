/*
 * Gives one shared set of file and folder managers plus path helpers. The static constructor
 * creates each manager once. The static properties and the instance properties return those same
 * objects, so a FileSystem instance is only another way to reach them. GetNetworkPath turns a path
 * on a mapped drive letter into its network form through the Windows WNetGetConnection call, and
 * IsNetworkPath builds on it.
 */
using FileHandler.FileSystem.Folders;
using FileHandler.FileSystem.Files;
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace FileHandler.FileSystem
{
	public class FileSystem
	{
		#region Fields
		protected static FolderManager _FolderManager;
		protected static BinaryFileManager _BinaryFileManager;
		protected static TextFileManager _TextFileManager;
		protected static SerializedXmlFileManager _SerializedXmlFileManager;
		protected static XmlFileSystem _XmlFileManager;
		protected static SpecialFolders _SpecialFolders;

		#endregion

		#region DLL Imports
        /// <summary>
        /// Asks Windows for the remote name behind a local device name such as "Z:". It returns 0
        /// on success and writes the name into the buffer; length gives the buffer size in
        /// characters.
        /// </summary>
        [DllImport("mpr.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int WNetGetConnection(
            [MarshalAs(UnmanagedType.LPTStr)] string localName,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder remoteName,
            ref int length);

		#endregion

		#region Properties
		public static FolderManager FolderManager { get { return _FolderManager; } }
		public static BinaryFileManager BinaryFileManager { get { return _BinaryFileManager; } }
		public static TextFileManager TextFileManager { get { return _TextFileManager; } }
		public static SerializedXmlFileManager SerializedXmlFileManager { get { return FileSystem._SerializedXmlFileManager; } }
		public static XmlFileSystem XmlFileManager { get { return FileSystem._XmlFileManager; } }
		public static SpecialFolders SpecialFolders { get { return FileSystem._SpecialFolders; } }

		public FolderManager Folders { get { return _FolderManager; } }
		public BinaryFileManager BinaryFiles { get { return _BinaryFileManager; } }
		public TextFileManager TextFiles { get { return _TextFileManager; } }
		public SerializedXmlFileManager SerializedXmlFiles { get { return _SerializedXmlFileManager; } }
		public XmlFileSystem XmlFiles { get { return _XmlFileManager; } }
		public SpecialFolders SpecFolders { get { return _SpecialFolders; } }

		#endregion

		#region Static Functions

		public static String GetNetworkPath(String _path)
		{
			// Only paths of the form letter, colon, more are tried: "Z:\data" passes, while "Z:"
			// alone (length 2) or a relative path is returned unchanged.
			if (_path.Length > 2 && _path[1] == ':')
			{
				if ( (_path[0] >= 'a' && _path[0] <= 'z') || (_path[0] >= 'A' && _path[0] <= 'Z') )
				{
					StringBuilder p_uncPath = new StringBuilder(512);
					int p_uncPathSize = p_uncPath.Capacity;

					// Only the drive part, e.g. "Z:", is passed; any non-zero result falls through
					// to return the path as given.
					int p_result = WNetGetConnection(_path.Substring(0, 2), p_uncPath, ref p_uncPathSize);
					if (p_result == 0)
					{
						DirectoryInfo p_dir = new DirectoryInfo(_path);
						// Strips the root from the full path, e.g. "Z:\data\a.txt" gives
						// "data\a.txt", which is then joined to the remote name to form a path
						// like "\\server\share\data\a.txt".
						string p_uncDirPath = Path.GetFullPath(_path).Substring(Path.GetPathRoot(_path).Length);
						return Path.Combine(p_uncPath.ToString().TrimEnd(), p_uncDirPath);
					}
				}
			}
			return _path;
		}
		/// <summary>
		/// A path counts as network when its mapped form starts with two backslashes, so an
		/// existing UNC path also returns true.
		/// </summary>
		public static Boolean IsNetworkPath(String _path) { if (GetNetworkPath(_path).StartsWith("\\\\")) return true; else return false; }
		public static Boolean IsRemovablePath(String _path)
		{
			// Any failure, such as a path with no root or an unknown drive, is reported as not
			// removable.
			try{	if (new DriveInfo(Path.GetPathRoot(_path)).DriveType == DriveType.Removable) return true; return false; }
			catch{ return false; }
		}

		#endregion

		#region Constructors
		/// <summary>
		/// Runs once before the class is first used, so every manager exists before any property is
		/// read; building SpecialFolders here also creates its folders on disk.
		/// </summary>
		static FileSystem()
		{
			FileSystem._FolderManager = new FolderManager();
			FileSystem._BinaryFileManager = new BinaryFileManager();
			FileSystem._TextFileManager = new TextFileManager();
			FileSystem._SerializedXmlFileManager = new SerializedXmlFileManager();
			FileSystem._XmlFileManager = new XmlFileSystem();
			FileSystem._SpecialFolders = new SpecialFolders();
		}

		public FileSystem() { }
		#endregion
	}

}
