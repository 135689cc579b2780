/*
 * Simple Comptable importer that chooses between three reader configurations with the same four
 * columns but different separators. Files with a .txt extension use tabs; all others use
 * semicolons, and they fall back to commas when the semicolon read returns no rows. It overrides
 * ColumnImport to make this choice for each file, building a new ColumnFileReader for each read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using ZENBELIO.Core.ImportExport.Import.TrialBalance.Parser;
using ZENBELIO.Core.Properties;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance.Ledger.SimpleComptable
{
    [Importer(id: "SimpleComptable", type: typeof(SimpleComptable))]
    public class SimpleComptable : ColumnImporter
    {
        internal const string Id = "SimpleComptable";

        internal const string Name = "Simple Comptable";

        public override string UniqueId
        {
            get { return Id; }
        }

        public override string AccountingSoftwareName
        {
            get { return Name; }
        }

        public override Image AccountingSoftwareLogo
        {
            get { return Resources.SimpleComptable; }
        }

        public override string FileFilters
        {
            get { return FileFilterCsv; }
        }

        public override string SupportedFileType
        {
            get
            {
                return SupporterFileTypeCsv;
            }
        }

        // Simple Comptable Does not recognize words with '/' char like "1000/2000" or "2010/2100" and use the 
        // "," char (comma) as the column separator (in version 3.4.0.8) if they are located in the Credit or Debit columns.
        // So we use a backup config with the "," (comma) separator to workaround that bug.
        private readonly ColumnFileReaderConfiguration backupReaderConfig = new ColumnFileReaderConfiguration();
        /// <summary>
        /// Tab-separated layout, used only for files whose extension is exactly ".txt".
        /// </summary>
        private readonly ColumnFileReaderConfiguration textFileReaderConfig = new ColumnFileReaderConfiguration();

        /// <summary>
        /// All three configurations list code, description, debit and credit in that order; only
        /// the separator differs.
        /// </summary>
        public SimpleComptable()
        {
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("GL", ColumnType.LedgeBookCode, ";"));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Description", ColumnType.Description, ";"));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Debit", ColumnType.DebitItem, ";"));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Credit", ColumnType.CreditItem, ";"));
            
            backupReaderConfig.ColumnInfos.Add(new ColumnInfo("GL", ColumnType.LedgeBookCode, ","));
            backupReaderConfig.ColumnInfos.Add(new ColumnInfo("Description", ColumnType.Description, ","));
            backupReaderConfig.ColumnInfos.Add(new ColumnInfo("Debit", ColumnType.DebitItem, ","));
            backupReaderConfig.ColumnInfos.Add(new ColumnInfo("Credit", ColumnType.CreditItem, ","));

            textFileReaderConfig.ColumnInfos.Add(new ColumnInfo("GL", ColumnType.LedgeBookCode, "\t"));
            textFileReaderConfig.ColumnInfos.Add(new ColumnInfo("Description", ColumnType.Description, "\t"));
            textFileReaderConfig.ColumnInfos.Add(new ColumnInfo("Debit", ColumnType.DebitItem, "\t"));
            textFileReaderConfig.ColumnInfos.Add(new ColumnInfo("Credit", ColumnType.CreditItem, "\t"));

        }

        protected override List<Item> ColumnImport(string fileName)
        {
            // An empty name throws ArgumentNullException just as null does.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            // Path.GetExtension includes the dot, and the comparison is case-sensitive, so
            // "data.TXT" takes the semicolon path; a .txt file never falls back to commas.
            if (Path.GetExtension(fileName) == ".txt")
            {
                return new ColumnFileReader(textFileReaderConfig).ReadAll(fileName);
            }

            List<Item> items = new ColumnFileReader(ReaderConfig).ReadAll(fileName);
            // The comma read runs only when the semicolon read returns no rows at all; partial
            // results are kept, and the comma read may itself return an empty list.
            if (items.Count == 0)
            {
                items = new ColumnFileReader(backupReaderConfig).ReadAll(fileName);
            }
            return items;
        }
    }
}
