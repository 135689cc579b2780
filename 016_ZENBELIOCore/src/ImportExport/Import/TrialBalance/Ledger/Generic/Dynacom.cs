/*
 * Dynacom importer for semicolon-separated CSV rows of seven columns, three of which are
 * placeholders typed Unknown.
 */
using System.Drawing;
using ZENBELIO.Core.ImportExport.Import.TrialBalance.Parser;
using ZENBELIO.Core.Properties;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance.Ledger.Generic
{
    /// <summary>
    /// The attribute's id matches Id, the value ImportTask uses as ImporterId to create this
    /// importer.
    /// </summary>
    [Importer(id: "Dynacom", type: typeof(Dynacom))]
    class Dynacom : ColumnImporter
    {
        internal const string Id = "Dynacom";

        internal const string Name = "Dynacom";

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
            get { return Resources.Dynacom; }
        }

        public override string FileFilters
        {
            get { return FileFilterCsv; }
        }

        public override string SupportedFileType
        {
            get { return SupporterFileTypeCsv; }
        }

        public Dynacom()
        {
            // Empty1 to Empty3, typed Unknown, fill the positions between the code, description,
            // debit and credit columns so the named ones line up; the verbatim @";" is the same
            // string as ";".
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("GL", ColumnType.LedgeBookCode, @";"));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Empty1", ColumnType.Unknown, ";"));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Description", ColumnType.Description, ";"));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Empty2", ColumnType.Unknown, ";"));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Debit", ColumnType.DebitItem, @";"));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Empty3", ColumnType.Unknown, @";"));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Credit", ColumnType.CreditItem, ";"));
        }
    }
}
