/*
 * Resolves the client and chiffrier database paths from an INF file. Both live in a folder named
 * after the INF file, next to it, plus an optional subfolder from the Files section. Their file
 * names come from that section, or are client.data and chiffrier.data by default.
 */
using System.IO;
using Commons;

namespace ZENBELIO.Data.Update.Helpers
{
    internal static class ClientFilesHelper
    {
        private const string FilesSection = "Files";
        private const string DirectoryKey = "Directory";
        private const string ClientFile = "Client";
        private const string ChiffrierFile = "Chiffrier";
        private const string DefaultClientFile = @"client.data";
        private const string DefaultChiffrierFile = @"chiffrier.data";

        public static string GetClientFile(string fileName)
        {
            InfFile fileInfos = GetInfFile(fileName);

            // The default file names are relative; Path.Combine keeps only the rooted
            // part when the second argument is rooted, so a relative name stays under the root directory.
            return Path.Combine(GetRootDirectory(fileName, fileInfos), fileInfos.GetValue(FilesSection, ClientFile, DefaultClientFile));
        }

        public static string GetChiffrierFile(string fileName)
        {
            InfFile fileInfos = GetInfFile(fileName);

            return Path.Combine(GetRootDirectory(fileName, fileInfos), fileInfos.GetValue(FilesSection, ChiffrierFile, DefaultChiffrierFile));
        }

        /// <summary>
        /// Each public call reads the INF file anew, so changes to it are seen at once.
        /// </summary>
        private static InfFile GetInfFile(string fileName)
        {
            InfFile fileInfos = new InfFile();
            fileInfos.Read(fileName);
            return fileInfos;
        }

        /// <summary>
        /// For C:\x\dossier.inf with Directory set to data, this gives C:\x\dossier\data\, so the
        /// default client file is C:\x\dossier\data\client.data. Without a Directory key, the
        /// subfolder part defaults to a single separator.
        /// </summary>
        private static string GetRootDirectory(string fileName, InfFile fileInfos)
        {
            return Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(fileName) + Path.DirectorySeparatorChar + fileInfos.GetValue(FilesSection, DirectoryKey, Path.DirectorySeparatorChar.ToString()) + Path.DirectorySeparatorChar;
        }
    }
}
