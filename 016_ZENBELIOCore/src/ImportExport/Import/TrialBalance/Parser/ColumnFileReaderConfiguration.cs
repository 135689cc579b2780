using System.Collections.Generic;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance.Parser
{
    /// <summary>
    /// The columns of a trial balance file, in the order they stand on each line.
    /// </summary>
    public class ColumnFileReaderConfiguration
    {
        private readonly List<ColumnInfo> columnInfos = new List<ColumnInfo>();

        public List<ColumnInfo> ColumnInfos
        {
            get { return columnInfos; }
        }
    }
}
