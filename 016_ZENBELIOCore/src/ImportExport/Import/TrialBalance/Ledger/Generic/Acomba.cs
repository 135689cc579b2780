/*
 * Acomba importer whose four columns (ledger code, description, debit and credit) each use a tab,
 * offered under the text-file filter.
 */
using System.Drawing;
using ZENBELIO.Core.ImportExport.Import.TrialBalance.Parser;
using ZENBELIO.Core.Properties;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance.Ledger.Generic
{
    /// <summary>
    /// The attribute's id matches Id, which is the value ImportTask looks up through
    /// ImporterFactory.
    /// </summary>
    [Importer(id: "Acomba", type: typeof(Acomba))]
    class Acomba : ColumnImporter
    {
        internal const string Id = "Acomba";

        internal const string Name = "Acomba";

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
            get { return Resources.Acomba; }
        }

        public override string FileFilters
        {
            get { return FileFilterTxt; }
        }

        public override string SupportedFileType
        {
            get { return SupporterFileTypeTxt; }
        }

        public Acomba()
        {
            // Columns are added in the order they appear in a row, and no header rows are
            // configured, unlike SigaFinance.
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("GL", ColumnType.LedgeBookCode, "\t"));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Description", ColumnType.Description, "\t"));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Debit", ColumnType.DebitItem, "\t"));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Credit", ColumnType.CreditItem, "\t"));
        }
    }
}
