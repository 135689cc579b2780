using System.Collections.Generic;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance.Parser
{
    /// <summary>
    /// The columns of a trial balance file, in the order they stand on each line.
    /// </summary>
    public class ColumnFileReaderConfiguration
    {
        private readonly List<ColumnInfo> columnInfos = new List<ColumnInfo>();

        /// <summary>
        /// The columns are cut by their widths rather than at separators.
        /// </summary>
        public bool HasFixedColumnWidth { get; set; }

        /// <summary>
        /// Lines skipped at the top of the file before the accounts.
        /// </summary>
        public int HeaderRowCount { get; set; }

        public List<ColumnInfo> ColumnInfos
        {
            get { return columnInfos; }
        }
    }
}
