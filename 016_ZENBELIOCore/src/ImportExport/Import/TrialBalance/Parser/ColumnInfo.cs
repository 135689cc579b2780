namespace ZENBELIO.Core.ImportExport.Import.TrialBalance.Parser
{
    /// <summary>
    /// One column of a trial balance text file: its name, what it holds, and either the text that
    /// ends it on the line (the last column may also end at the end of the line) or, in a file of
    /// fixed-width columns, its width in characters.
    /// </summary>
    public class ColumnInfo
    {
        public ColumnInfo(string name, ColumnType type, string separator)
        {
            Name = name;
            Type = type;
            Separator = separator;
        }

        public ColumnInfo(string name, ColumnType type, int width)
        {
            Name = name;
            Type = type;
            Width = width;
        }

        public string Name { get; private set; }

        public ColumnType Type { get; private set; }

        public string Separator { get; private set; }

        public int Width { get; private set; }
    }
}
