using System;
using System.IO;
using Ionic.Zip;

namespace ZENBELIO.Core
{
    /// <summary>
    /// A set of files packed together in one zip file (the client autosaves). Files are stored
    /// under their own name, without folders.
    /// </summary>
    public sealed class FilePackage : IDisposable
    {
        private readonly string fileName;
        private ZipFile zipFile;

        private FilePackage(string fileName, ZipFile zipFile)
        {
            this.fileName = fileName;
            this.zipFile = zipFile;
        }

        /// <summary>
        /// Starts a new package, written to the file by SaveAndClose.
        /// </summary>
        public static FilePackage Create(string fileName)
        {
            return new FilePackage(fileName, new ZipFile());
        }

        /// <summary>
        /// Opens an existing package for unpacking.
        /// </summary>
        public static FilePackage Open(string fileName)
        {
            return new FilePackage(fileName, ZipFile.Read(fileName));
        }

        public void PackageFile(string filePath)
        {
            zipFile.AddFile(filePath, string.Empty);
        }

        public void SaveAndClose()
        {
            zipFile.Save(fileName);
            Dispose();
        }

        /// <summary>
        /// Extracts every file of the package into the folder, replacing files of the same name.
        /// </summary>
        public void Unpack(string directory)
        {
            zipFile.ExtractAll(directory, ExtractExistingFileAction.OverwriteSilently);
        }

        public void Dispose()
        {
            if (zipFile != null)
            {
                zipFile.Dispose();
                zipFile = null;
            }
        }
    }
}
