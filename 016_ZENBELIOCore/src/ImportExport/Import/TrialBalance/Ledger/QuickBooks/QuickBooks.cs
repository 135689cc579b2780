/*
 * QuickBooks importer for text rows: the ledger-code column uses a middle-dot separator and the
 * other three columns use tabs.
 */
using System.Drawing;
using ZENBELIO.Core.ImportExport.Import.TrialBalance.Parser;
using ZENBELIO.Core.Properties;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance.Ledger.QuickBooks
{
    [Importer(id: "QuickBooks", type: typeof(QuickBooks))]
    class QuickBooks : ColumnImporter
    {
        internal const string Id = "QuickBooks";

  
        /// <summary>
        /// Name is private, unlike Id here and the Name constants of the other importers.
        /// </summary>
        private const string Name = "Quick Books";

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
            get { return Resources.Quickbooks; }
        }

        public override string FileFilters
        {
            get { return FileFilterTxt; }
        }

        public override string SupportedFileType
        {
            get { return SupporterFileTypeTxt; }
        }

        public QuickBooks()
        {
            // Only the GL column uses the middle dot "·"; description, debit and credit use a tab.
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("GL", ColumnType.LedgeBookCode, "·"));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Description", ColumnType.Description, "\t"));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Debit", ColumnType.DebitItem, "\t"));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Credit", ColumnType.CreditItem, "\t"));
        }
    }
}
