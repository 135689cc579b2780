/*
 * Resolves the common data database path from an INF file. The path is the file named by the
 * CommonData key of the Files section, common.data by default, in the INF file's own folder.
 */
using System.IO;
using Commons;

namespace ZENBELIO.Data.Update.Helpers
{
    internal sealed class CommonDataFileHelper
    {
        private const string FilesSection = "Files";
        private const string CommonDataFile = "CommonData";
        private const string DefaultCommonDataFile = "common.data";

        public static string GetCommonDataFile(string fileName)
        {
            InfFile fileInfos = GetInfFile(fileName);
            return Path.Combine(GetRootDirectory(fileName, fileInfos), fileInfos.GetValue(FilesSection, CommonDataFile, DefaultCommonDataFile));
        }

        private static InfFile GetInfFile(string fileName)
        {
            InfFile fileInfos = new InfFile();
            fileInfos.Read(fileName);
            return fileInfos;
        }

        /// <summary>
        /// Unlike ClientFilesHelper, there is no subfolder: C:\x\cab.inf gives C:\x\.
        /// </summary>
        private static string GetRootDirectory(string fileName, InfFile fileInfos)
        {
            return Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar;
        }
    }
}
