namespace ZENBELIO.Core.ImportExport.Import.TrialBalance.Parser
{
    /// <summary>
    /// One column of a trial balance text file: its name, what it holds, and the text that ends
    /// it on the line (the last column may also end at the end of the line).
    /// </summary>
    public class ColumnInfo
    {
        public ColumnInfo(string name, ColumnType type, string separator)
        {
            Name = name;
            Type = type;
            Separator = separator;
        }

        public string Name { get; private set; }

        public ColumnType Type { get; private set; }

        public string Separator { get; private set; }
    }
}
