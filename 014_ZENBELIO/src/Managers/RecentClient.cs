using System;
using System.IO;

namespace ZENBELIO.Managers
{
    /// <summary>
    /// One recently opened client file, as kept in RecentClient.xml: folder name (file number),
    /// company name, when it was last opened and the path of its .g25 file. Two entries are the
    /// same client when they name the same file.
    /// </summary>
    [Serializable]
    public class RecentClient
    {
        /// <summary>
        /// For the XML serializer.
        /// </summary>
        public RecentClient()
        {
        }

        public RecentClient(string folderName, string corporateName, DateTime lastOpened, string filePath)
        {
            FolderName = folderName;
            CorporateName = corporateName;
            LastOpened = lastOpened;
            FilePath = filePath;
        }

        public string FolderName { get; set; }

        public string CorporateName { get; set; }

        public DateTime LastOpened { get; set; }

        public string FilePath { get; set; }

        /// <summary>
        /// When the client file was last written; the time it was last opened when the file is not
        /// there.
        /// </summary>
        public DateTime LastModified
        {
            get
            {
                return !string.IsNullOrEmpty(FilePath) && File.Exists(FilePath)
                    ? File.GetLastWriteTime(FilePath)
                    : LastOpened;
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as RecentClient;
            return other != null && string.Equals(FilePath, other.FilePath, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return FilePath == null ? 0 : FilePath.ToUpperInvariant().GetHashCode();
        }
    }
}
