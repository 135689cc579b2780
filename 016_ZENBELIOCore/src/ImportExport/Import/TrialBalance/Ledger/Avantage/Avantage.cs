/*
 * Avantage importer that reads fixed-width text rows of four columns: ledger code, description,
 * debit and credit.
 */
using System.Drawing;
using ZENBELIO.Core.ImportExport.Import.TrialBalance.Parser;
using ZENBELIO.Core.Properties;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance.Ledger.Avantage
{
    /// <summary>
    /// The attribute's id matches Id, the value that ImportTask passes as ImporterId to
    /// ImporterFactory.Create.
    /// </summary>
    [Importer(id: "Avantage", type: typeof(Avantage))]
    class Avantage : ColumnImporter
    {
        public const string Id = "Avantage";

        public const string Name = "Avantage";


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
            get { return Resources.Avantage; }
        }

        public override string FileFilters
        {
            get { return FileFilterTxt; }
        }

        public override string SupportedFileType
        {
            get { return SupporterFileTypeTxt; }
        }

        public Avantage()
        {
            // Fixed Header
            ReaderConfig.HasFixedColumnWidth = true;

            ReaderConfig.ColumnInfos.Add(new ColumnInfo("GL", ColumnType.LedgeBookCode, 7));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Description", ColumnType.Description, 40));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Debit", ColumnType.DebitItem, 15));
            ReaderConfig.ColumnInfos.Add(new ColumnInfo("Credit", ColumnType.CreditItem, 18));
        }
    }
}
