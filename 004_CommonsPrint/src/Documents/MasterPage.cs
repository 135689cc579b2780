using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Commons.Print.Elements;

namespace Commons.Print.Documents
{
    /// <summary>
    /// The elements added between two page breaks of a document, with the page properties they
    /// share. When the document is laid out they fill one or more printed pages.
    /// </summary>
    public class MasterPage : PageBase
    {
        private readonly Document document;
        private readonly bool countPages;

        internal MasterPage(Document document, PageProperties pageProperties, bool countPages, MasterPage previous)
            : base(pageProperties, previous)
        {
            this.document = document;
            this.countPages = countPages;
        }

        /// <summary>
        /// Whether the pages of this master page take part in the page numbering.
        /// </summary>
        public bool CountPages
        {
            get { return countPages; }
        }

        /// <summary>
        /// Size of the sheet inside the margins, for the master page's orientation.
        /// </summary>
        public Size PrintableSize
        {
            get
            {
                bool landscape = PageProperties.Layout == PageLayout.Landscape;
                int width = landscape ? document.PaperSize.Height : document.PaperSize.Width;
                int height = landscape ? document.PaperSize.Width : document.PaperSize.Height;
                return new Size(
                    width - PageProperties.Margins.Left - PageProperties.Margins.Right,
                    height - PageProperties.Margins.Top - PageProperties.Margins.Bottom);
            }
        }

        /// <summary>
        /// 1-based number of the page among the counted pages of the document.
        /// </summary>
        public int PageNumber(Page page)
        {
            return document.GetPageNumber(page);
        }

        internal bool HasPrintableElements
        {
            get { return this.Any(e => !(e is INonPrintableElement)); }
        }

        /// <summary>
        /// Each element in order, with the repeatable elements that start any new page it flows
        /// onto.
        /// </summary>
        internal IEnumerable<KeyValuePair<IElement, IEnumerable<IElement>>> Flow
        {
            get
            {
                return Elements.Select(e => new KeyValuePair<IElement, IEnumerable<IElement>>(
                    e.Element,
                    e.PageRepeat == null
                        ? Enumerable.Empty<IElement>()
                        : e.PageRepeat.Elements.Select(r => r.Element).Where(r => !(r is INonPrintableElement))));
            }
        }
    }
}
