/*
 * Maps a client name to its file and lists all client names. MapClientFileNameToFilePath tries
 * candidate paths in a fixed order and returns the first file that exists, or an empty string. The
 * first two candidates are in the Clients folder; the last two are in the year folders under
 * OldClients and are tried only when the older version is installed. GetFullClientList gathers
 * names without their extension from the same places, sorts them with IdDossierComparer and
 * removes case-insensitive duplicates. Year strings are used as folder names, and their third and
 * fourth characters form the ".gYY" extension.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Managers;
using ZENBELIO.Tools.Converter;

namespace ZENBELIO
{
    /// <summary>
    /// Locates client files in the working folder and, when ZENBELIO Pro 20 is installed, in its
    /// per-year data folders.
    /// </summary>
    internal class WorkingFolder
    {
        private readonly IGEFConfigManager configManager;
        private readonly IClientManager clientManager;
        private readonly IActiveYearProvider activeYearProvider;
        private readonly ConvertManager convertManager;

        /// <summary>
        /// Watermark text and behaviour for a folder-name input, hidden once the input has focus.
        /// </summary>
        public const string WaterMarkText = @"Choisir le nom du dossier";
        public const DevComponents.DotNetBar.eWatermarkBehavior WaterMarkBehavior = DevComponents.DotNetBar.eWatermarkBehavior.HideOnFocus;
        
        public WorkingFolder(IGEFConfigManager configManager, ConvertManager convertManager, IActiveYearProvider activeYearProvider, IClientManager clientManager)
        {
            this.configManager = configManager;
            this.clientManager = clientManager;
            this.activeYearProvider = activeYearProvider;
            this.convertManager = convertManager;

            // Fields are assigned before these checks, but a thrown exception still prevents the
            // object from being used.
            if (configManager == null)
                throw new ArgumentNullException("configManager");
            if (clientManager == null)
                throw new ArgumentNullException("clientManager");
            if (activeYearProvider == null)
                throw new ArgumentNullException("activeYearProvider");
            if (convertManager == null)
                throw new ArgumentNullException("convertManager");
        }

        public string MapClientFileNameToFilePath(string clientFileName)
        {
            // Names containing characters that are not allowed in file names resolve to no file.
            if (!VerifyFileName(clientFileName))
                return string.Empty;

            // The current-format file: the Clients folder plus the name plus the manager's
            // extension.
            string filePath1 = string.Format("{0}{1}", Path.Combine(this.configManager.Config.AppPaths[AppPaths.Clients], clientFileName), this.clientManager.FileExtension);
            // The previous-year file in the Clients folder: if LastYear is "2024", "Dupont"
            // becomes "Dupont.g24".
            string filePath2 = string.Format("{0}.g{1}", Path.Combine(this.configManager.Config.AppPaths[AppPaths.Clients], clientFileName), this.activeYearProvider.LastYear.Substring(2, 2));

            if (File.Exists(filePath1))
                return filePath1;
            if (File.Exists(filePath2))
                return filePath2;

            // The OldClients year folders are searched only when the older version is detected.
            // The current year is tried before the previous year.
            if (this.convertManager.IsZenbelio20Installed)
            {
                // For Year "2025" this is OldClients\2025\name.g25.
                string filePath3 = string.Format("{0}.g{1}", Path.Combine(this.configManager.Config.AppPaths[AppPaths.OldClients], this.activeYearProvider.Year, clientFileName), this.activeYearProvider.Year.Substring(2, 2));
                if (File.Exists(filePath3))
                    return filePath3;
                string filePath4 = string.Format("{0}.g{1}", Path.Combine(this.configManager.Config.AppPaths[AppPaths.OldClients], this.activeYearProvider.LastYear, clientFileName), this.activeYearProvider.LastYear.Substring(2, 2));
                if (File.Exists(filePath4))
                    return filePath4;
            }

            return string.Empty;
        }

        public List<string> GetFullClientList()
        {
            List<string> stringList = new List<string>();
            // Returning here also skips the ZENBELIO Pro 20 folders.
            if (!Directory.Exists(this.configManager.Config.AppPaths[AppPaths.Clients]))
                return stringList;

            // GetFileNameWithoutExtension strips only the last extension, so listed names match
            // what MapClientFileNameToFilePath expects.
            stringList.AddRange(Directory.GetFiles(this.configManager.Config.AppPaths[AppPaths.Clients], string.Format("*{0}", this.clientManager.FileExtension)).Select<string, string>(new Func<string, string>(Path.GetFileNameWithoutExtension)).ToArray<string>());
            stringList.AddRange(Directory.GetFiles(this.configManager.Config.AppPaths[AppPaths.Clients], string.Format("*{0}", this.clientManager.LastYearFileExtension)).Select<string, string>(new Func<string, string>(Path.GetFileNameWithoutExtension)).ToArray<string>());

            if (this.convertManager.IsZenbelio20Installed && Directory.Exists(this.configManager.Config.AppPaths[AppPaths.OldClients]))
            {
                string lastYearFolder = Path.Combine(this.configManager.Config.AppPaths[AppPaths.OldClients], this.activeYearProvider.LastYear);
                string yearFolder = Path.Combine(this.configManager.Config.AppPaths[AppPaths.OldClients], this.activeYearProvider.Year);

                // The "*g24" pattern matches files whose names end in g24 when LastYear is "2024".
                // Missing year folders are skipped without error.
                if (Directory.Exists(lastYearFolder))
                    stringList.AddRange(Directory.GetFiles(lastYearFolder, string.Format("*g{0}", this.activeYearProvider.LastYear.Substring(2, 2))).Select<string, string>(new Func<string, string>(Path.GetFileNameWithoutExtension)).ToArray<string>());
                if (Directory.Exists(yearFolder))
                    stringList.AddRange(Directory.GetFiles(yearFolder, string.Format("*g{0}", this.activeYearProvider.Year.Substring(2, 2))).Select<string, string>(new Func<string, string>(Path.GetFileNameWithoutExtension)).ToArray<string>());
            }

            // The list is sorted before duplicates are removed. Distinct then drops a name found
            // both in the Clients folder and in a year folder, ignoring case.
            stringList.Sort(new IdDossierComparer());

            stringList = stringList.Distinct(StringComparer.CurrentCultureIgnoreCase).ToList<string>();
            return stringList;
        }

        public bool VerifyFileName(string fileName)
        {
            char[] invalidCharacters = Path.GetInvalidFileNameChars();
            // Pairs each character with each invalid character and returns true only when no pair
            // matches. An empty name passes.
            return !fileName.SelectMany(character => invalidCharacters, (character, invalidCharacter) => new { character, invalidCharacter }).Where(a => a.character == a.invalidCharacter).Select(a => a.character).Any();
        }
        
        /// <summary>
        /// Orders folder names that parse as numbers before all other names, compares numbers by
        /// value and compares the rest as text, ignoring case.
        /// </summary>
        private class IdDossierComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                int result1;
                // Leading zeros are trimmed from x, so "007" parses as 7. An all-zero name such as
                // "00" trims to empty, fails to parse and is compared as text.
                if (x != null && int.TryParse(x.TrimStart('0'), out result1))
                {
                    int result2;
                    if (int.TryParse(y, out result2))
                    {
                        if (result1 < result2)
                            return -1;
                        if (result1 == result2)
                            return 0;
                        if (result1 > result2)
                            return 1;
                    }
                    // x is numeric but y is not, so x sorts first.
                    return -1;
                }
                // x is not numeric: it sorts after a numeric y. Otherwise both names are compared
                // as text, ignoring case.
                return y != null && int.TryParse(y.TrimStart('0'), out result1) ? 1 : string.Compare(x, y, true);
            }
        }
    }
}
