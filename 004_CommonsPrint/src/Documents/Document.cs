using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Linq;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;

namespace Commons.Print.Documents
{
    /// <summary>
    /// What a print task writes: elements in order, grouped in master pages by page breaks, with
    /// table of contents entries, sections kept together and rows repeated on each new page. It
    /// is laid out in printed pages on first read of Pages, and again after any change.
    /// </summary>
    public class Document : IPrintManager
    {
        private readonly PaperSize paperSize;
        private readonly ILayer foreground;
        private readonly ILayer background;
        private readonly List<MasterPage> masterPages = new List<MasterPage>();
        private readonly List<TOCEntry> tableOfContent = new List<TOCEntry>();
        private readonly Stack<TOCEntry> openEntries = new Stack<TOCEntry>();
        private List<Page> pages;

        public Document(PaperSize paperSize)
            : this(paperSize, null, null)
        {
        }

        /// <summary>
        /// The foreground layer is drawn over each page's content, the background layer under it.
        /// </summary>
        public Document(PaperSize paperSize, ILayer foreground, ILayer background)
        {
            this.paperSize = paperSize;
            this.foreground = foreground;
            this.background = background;
        }

        public string Name { get; set; }

        public PaperSize PaperSize
        {
            get { return paperSize; }
        }

        public ILayer Foreground
        {
            get { return foreground; }
        }

        public ILayer Background
        {
            get { return background; }
        }

        public IEnumerable<Page> Pages
        {
            get { return pages ?? (pages = new Layout(this).Run()); }
        }

        public bool Empty
        {
            get { return !Pages.Any(); }
        }

        private MasterPage CurrentMasterPage
        {
            get
            {
                if (masterPages.Count == 0)
                {
                    PageBreak(new PageProperties { Margins = new Margins() });
                }

                return masterPages[masterPages.Count - 1];
            }
        }

        #region Content

        /// <summary>
        /// A non-printable element applies its behaviour to the document here (a page break
        /// element starts a new page); any other element goes on the current master page.
        /// </summary>
        public void Add(IElement element)
        {
            if (element is INonPrintableElement)
            {
                element.ApplyBehaviour(this);
                return;
            }

            Append(element);
        }

        public void AddRange(IEnumerable<IElement> elements)
        {
            foreach (IElement element in elements)
            {
                Add(element);
            }
        }

        /// <summary>
        /// A signature block is never split over two pages.
        /// </summary>
        public void AddSignature(IElement signature)
        {
            OpenUnbreakableSection(false, 1f, 1f);
            Add(signature);
            CloseUnbreakableSection();
        }

        private void Append(IElement element)
        {
            CurrentMasterPage.Add(element);
            pages = null;
        }

        #endregion

        #region Page breaks

        /// <summary>
        /// Starts a new page with the current page properties; nothing happens while the current
        /// master page has nothing printable yet, so no blank page is made.
        /// </summary>
        public void PageBreak()
        {
            if (masterPages.Count > 0 && !CurrentMasterPage.HasPrintableElements)
            {
                return;
            }

            PageBreak(CurrentMasterPage.CountPages);
        }

        public void PageBreak(bool countPages)
        {
            PageBreak(CurrentMasterPage.PageProperties, countPages);
        }

        public void PageBreak(PageProperties pageProperties)
        {
            PageBreak(pageProperties, true);
        }

        /// <summary>
        /// Starts a new master page; repeatable sections still open carry over to it.
        /// </summary>
        public void PageBreak(PageProperties pageProperties, bool countPages)
        {
            MasterPage previous = masterPages.Count > 0 ? masterPages[masterPages.Count - 1] : null;
            masterPages.Add(new MasterPage(this, pageProperties, countPages, previous));
            pages = null;
        }

        public void CreatePage(PageProperties pageProperties)
        {
            PageBreak(pageProperties);
        }

        #endregion

        #region Repeated elements

        public void StartPageRepeatElements()
        {
            CurrentMasterPage.StartPageRepeatElements();
        }

        public void EndPageRepeatElements()
        {
            CurrentMasterPage.EndPageRepeatElements();
            pages = null;
        }

        public void RemoveLatestPageRepeatElements()
        {
            CurrentMasterPage.RemoveLatestPageRepeatElements();
            pages = null;
        }

        public void ClearPageRepeatElements()
        {
            CurrentMasterPage.ClearPageRepeatElements();
            pages = null;
        }

        #endregion

        #region Table of contents

        public void OpenTableOfContentEntry(string description)
        {
            OpenTableOfContentEntry(description, false);
        }

        /// <summary>
        /// The entry nests under the entries still open and covers the pages of what is added
        /// until it is closed.
        /// </summary>
        public void OpenTableOfContentEntry(string description, bool emptyRowAfter)
        {
            if (openEntries.Count > 0)
            {
                openEntries.Peek().HasSubElements = true;
            }

            var entry = new TOCEntry(this, description, openEntries.Count, emptyRowAfter);
            tableOfContent.Add(entry);
            openEntries.Push(entry);
            Append(new TableOfContentMark(entry, true));
        }

        public void CloseTableOfContentEntry()
        {
            Append(new TableOfContentMark(openEntries.Pop(), false));
        }

        public void CloseAllOpenTableOfContentEntries()
        {
            while (openEntries.Count > 0)
            {
                CloseTableOfContentEntry();
            }
        }

        /// <summary>
        /// Leaves a blank line after the entry opened last.
        /// </summary>
        public void AddEmptyTOCEntry()
        {
            openEntries.Peek().HasEmptyRow = true;
        }

        /// <summary>
        /// All entries in order; the collection follows entries added later, so a table of
        /// contents placed first still lists what comes after it.
        /// </summary>
        public IEnumerable<TOCEntry> GetTableOfContent()
        {
            return new ReadOnlyCollection<TOCEntry>(tableOfContent);
        }

        #endregion

        #region Unbreakable sections

        /// <summary>
        /// What is added until the matching close stays on one page when it fits there. When it
        /// does not fit in the room left, it moves to a new page, unless it may break and either
        /// at least minimumRemainingPagePercentage of the page height is left or the section is
        /// taller than maximumRemainingPagePercentage of a page.
        /// </summary>
        public void OpenUnbreakableSection(bool canBreak, float minimumRemainingPagePercentage, float maximumRemainingPagePercentage)
        {
            Append(new SectionMark(true, canBreak, minimumRemainingPagePercentage, maximumRemainingPagePercentage));
        }

        public void CloseUnbreakableSection()
        {
            Append(new SectionMark(false, false, 0, 0));
        }

        #endregion

        internal int GetPageNumber(Page page)
        {
            int number = 0;
            foreach (Page p in Pages)
            {
                if (p.CountPage)
                {
                    number++;
                }

                if (ReferenceEquals(p, page))
                {
                    break;
                }
            }

            return number;
        }

        private sealed class TableOfContentMark : NonPrintableElementBase
        {
            public TableOfContentMark(TOCEntry entry, bool open)
            {
                Entry = entry;
                Open = open;
            }

            public TOCEntry Entry { get; private set; }

            public bool Open { get; private set; }

            public override void ApplyBehaviour(IPrintManager manager)
            {
            }
        }

        private sealed class SectionMark : NonPrintableElementBase
        {
            public SectionMark(bool open, bool canBreak, float minimum, float maximum)
            {
                Open = open;
                CanBreak = canBreak;
                Minimum = minimum;
                Maximum = maximum;
            }

            public bool Open { get; private set; }

            public bool CanBreak { get; private set; }

            public float Minimum { get; private set; }

            public float Maximum { get; private set; }

            public override void ApplyBehaviour(IPrintManager manager)
            {
            }
        }

        /// <summary>
        /// Fills printed pages from the master pages, measuring with a 100 DPI printer.
        /// </summary>
        private sealed class Layout
        {
            private readonly Document document;
            private readonly List<Page> result = new List<Page>();
            private readonly List<TOCEntry> entriesWaitingForContent = new List<TOCEntry>();
            private readonly PrintContext context = new PrintContext(0) { Printer = PrintableElementBase.MeasuringPrinter };
            private MasterPage masterPage;
            private Page page;
            private Page lastPageWithContent;
            private int bodyHeight;
            private int remaining;
            private bool pageHasContent;

            public Layout(Document document)
            {
                this.document = document;
            }

            public List<Page> Run()
            {
                foreach (MasterPage master in document.masterPages)
                {
                    masterPage = master;
                    context.Width = master.PrintableSize.Width;
                    context.Height = master.PrintableSize.Height;
                    bodyHeight = master.PrintableSize.Height - master.PageProperties.Header.GetHeight(context);

                    var flow = master.Flow.ToList();
                    var first = flow.FirstOrDefault(e => !(e.Key is INonPrintableElement));
                    NewPage(first.Value ?? Enumerable.Empty<IElement>());
                    for (int i = 0; i < flow.Count; i++)
                    {
                        IElement element = flow[i].Key;
                        var sectionMark = element as SectionMark;
                        var tocMark = element as TableOfContentMark;
                        if (sectionMark != null)
                        {
                            if (sectionMark.Open && MustMoveSection(sectionMark, flow, i))
                            {
                                var next = flow.Skip(i + 1).FirstOrDefault(e => !(e.Key is INonPrintableElement));
                                NewPage(next.Value ?? Enumerable.Empty<IElement>());
                            }
                        }
                        else if (tocMark != null)
                        {
                            Mark(tocMark);
                        }
                        else if (!(element is INonPrintableElement))
                        {
                            Place(element, flow[i].Value);
                        }
                    }
                }

                return result;
            }

            private void Mark(TableOfContentMark mark)
            {
                if (mark.Open)
                {
                    entriesWaitingForContent.Add(mark.Entry);
                    return;
                }

                if (mark.Entry.FirstPage == null)
                {
                    entriesWaitingForContent.Remove(mark.Entry);
                    mark.Entry.FirstPage = page;
                }

                mark.Entry.LastPage = result.IndexOf(lastPageWithContent) >= result.IndexOf(mark.Entry.FirstPage)
                    ? lastPageWithContent
                    : mark.Entry.FirstPage;
            }

            private bool MustMoveSection(SectionMark mark, List<KeyValuePair<IElement, IEnumerable<IElement>>> flow, int start)
            {
                int height = 0;
                int depth = 0;
                for (int i = start + 1; i < flow.Count && depth >= 0; i++)
                {
                    var inner = flow[i].Key as SectionMark;
                    if (inner != null)
                    {
                        depth += inner.Open ? 1 : -1;
                    }
                    else if (!(flow[i].Key is INonPrintableElement))
                    {
                        context.Height = remaining;
                        height += flow[i].Key.GetHeight(context);
                    }
                }

                if (height <= remaining || !pageHasContent)
                {
                    return false;
                }

                bool mayBreakHere = mark.CanBreak && (remaining >= mark.Minimum * bodyHeight || height > mark.Maximum * bodyHeight);
                return !mayBreakHere;
            }

            /// <summary>
            /// Puts the element on the current page, or splits it or moves it to new pages when it
            /// does not fit. An element that fits no page is placed alone and overflows.
            /// </summary>
            private void Place(IElement element, IEnumerable<IElement> repeated)
            {
                while (true)
                {
                    context.Height = remaining;
                    int height = element.GetHeight(context);
                    if (height <= remaining)
                    {
                        Put(element, height);
                        return;
                    }

                    IElement[] parts = element.Split(context, remaining, bodyHeight);
                    if (parts != null && parts.Length == 2 && parts[0] != null && parts[1] != null)
                    {
                        int firstHeight = parts[0].GetHeight(context);
                        if (firstHeight <= remaining && (firstHeight > 0 || pageHasContent))
                        {
                            Put(parts[0], firstHeight);
                            NewPage(repeated);
                            element = parts[1];
                            continue;
                        }
                    }

                    if (!pageHasContent)
                    {
                        Put(element, height);
                        return;
                    }

                    NewPage(repeated);
                }
            }

            private void Put(IElement element, int height)
            {
                page.Add(element);
                remaining = System.Math.Max(0, remaining - height);
                pageHasContent = true;
                lastPageWithContent = page;
                foreach (TOCEntry entry in entriesWaitingForContent)
                {
                    entry.FirstPage = page;
                }

                entriesWaitingForContent.Clear();
            }

            /// <summary>
            /// A new page starts with copies of the repeated elements.
            /// </summary>
            private void NewPage(IEnumerable<IElement> repeated)
            {
                page = new Page(masterPage.PageProperties, masterPage);
                result.Add(page);
                context.CurrentPage = page;
                remaining = bodyHeight;
                pageHasContent = false;
                foreach (IElement element in repeated)
                {
                    IElement copy = element.Clone();
                    context.Height = remaining;
                    int height = copy.GetHeight(context);
                    page.Add(copy);
                    remaining = System.Math.Max(0, remaining - height);
                }
            }
        }
    }
}
