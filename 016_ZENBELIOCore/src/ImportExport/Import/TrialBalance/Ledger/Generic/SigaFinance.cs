/*
 * Siga Finance importer for comma-separated text rows with one header row and six columns.
 */
using System.Drawing;
using ZENBELIO.Core.ImportExport.Import.TrialBalance.Parser;
using ZENBELIO.Core.Properties;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance.Ledger.Generic
{
	/// <summary>
	/// The attribute's id matches Id, which differs from the display Name by its missing space.
	/// </summary>
	[Importer(id: "SigaFinance", type: typeof(SigaFinance))]
	class SigaFinance : ColumnImporter
	{
		internal const string Id = "SigaFinance";

		internal const string Name = "Siga Finance";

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
			get { return Resources.Siga; }
		}

		public override string FileFilters
		{
			get { return FileFilterTxt; }
		}

		public override string SupportedFileType
		{
			get { return SupporterFileTypeTxt; }
		}

		public SigaFinance()
		{
			// A header row count is set here and in no other importer in this set.
			ReaderConfig.HeaderRowCount = 1;
			// BV and ACT/PAS are typed Unknown rather than as code, description, debit or credit,
			// yet they still take up their positions in the row.
			ReaderConfig.ColumnInfos.Add(new ColumnInfo("BV", ColumnType.Unknown, ","));
			ReaderConfig.ColumnInfos.Add(new ColumnInfo("GL", ColumnType.LedgeBookCode, ","));
			ReaderConfig.ColumnInfos.Add(new ColumnInfo("ACT/PAS", ColumnType.Unknown, ","));
			ReaderConfig.ColumnInfos.Add(new ColumnInfo("Description", ColumnType.Description, ","));
			ReaderConfig.ColumnInfos.Add(new ColumnInfo("Debit", ColumnType.DebitItem, ","));
			ReaderConfig.ColumnInfos.Add(new ColumnInfo("Credit", ColumnType.CreditItem, ","));
		}
	}
}
