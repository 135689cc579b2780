/*
 * MG3 importer for semicolon-separated CSV with a ledger code, a description and one combined
 * debit/credit column.
 */
using System.Drawing;
using ZENBELIO.Core.ImportExport.Import.TrialBalance.Parser;
using ZENBELIO.Core.Properties;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance.Ledger.Generic
{
    [Importer(id: "MG3", type: typeof(MG3))]
    class MG3 : ColumnImporter
    {
        public const string Id = "MG3";

        public const string Name = "MG3";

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
            get { return Resources.MG3; }
        }

        public override string FileFilters
        {
            get { return FileFilterCsv; }
        }

        public override string SupportedFileType
        {
            get { return SupporterFileTypeCsv; }
        }

        /// <summary>
        /// Internal constructor, so only code in this assembly can create an MG3.
        /// </summary>
        internal MG3()
        {
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("GL", ColumnType.LedgeBookCode, ";"));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Description", ColumnType.Description, ";"));
            // A single DebitCreditItem column replaces the separate debit and credit columns the
            // other importers declare.
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("DtCt", ColumnType.DebitCreditItem, ";"));
        }
    }
}
