using System.Linq;

namespace Commons.Print.Documents
{
    /// <summary>
    /// One table of contents line: a description at a nesting level and the pages it covers. The
    /// page numbers are known once the document is laid out in pages.
    /// </summary>
    public class TOCEntry
    {
        private readonly Document document;

        internal TOCEntry(Document document, string description, int level, bool hasEmptyRow)
        {
            this.document = document;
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
            get { return document.Pages.Any() && FirstPage != null ? FirstPage.PageNumber : 0; }
        }

        public int EndPage
        {
            get { return document.Pages.Any() && LastPage != null ? LastPage.PageNumber : StartPage; }
        }
    }
}
