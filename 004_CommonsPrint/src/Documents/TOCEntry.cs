namespace Commons.Print.Documents
{
    /// <summary>
    /// One table of contents line: a description at a nesting level and the pages it covers. The
    /// page numbers are known once the document is laid out in pages.
    /// </summary>
    public class TOCEntry
    {
        internal TOCEntry(string description, int level, bool hasEmptyRow)
        {
            Description = description ?? string.Empty;
            Level = level;
            HasEmptyRow = hasEmptyRow;
        }

        public string Description { get; private set; }

        public int Level { get; private set; }

        /// <summary>
        /// A blank line follows this entry in the table of contents.
        /// </summary>
        public bool HasEmptyRow { get; internal set; }

        public bool HasSubElements { get; internal set; }

        internal Page FirstPage { get; set; }

        internal Page LastPage { get; set; }

        public int StartPage
        {
            get { return FirstPage == null ? 0 : FirstPage.PageNumber; }
        }

        public int EndPage
        {
            get { return LastPage == null ? StartPage : LastPage.PageNumber; }
        }
    }
}
