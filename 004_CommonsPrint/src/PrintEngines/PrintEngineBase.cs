/*
 * Base for print engines: it selects the pages to print from a Document into a queue and keeps one
 * PrintContext for them. A subclass's Print loops while HasMorePages is true and calls
 * PrintNextPage with an IPrinter for each output page. That call dequeues the page and draws the
 * background, header, body elements, footer and foreground in that order. It moves the printer's
 * origin between these parts and advances the page number for counted pages.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using Commons.Print.Documents;
using Commons.Print.Printers;

namespace Commons.Print.PrintEngines
{
    public abstract class PrintEngineBase : IPrintEngine
    {
        private readonly Document document;

        protected Document Document
        {
            get { return this.document; }
        }

        private Queue<Page> pages;
        private readonly bool allPages;
        private readonly int fromPage;
        private readonly int toPage;
        private PrintContext context;
        private int pagesCount;

        protected PrintEngineBase(Document document, bool allPages, int fromPage, int toPage)
        {
            this.document = document;
            this.allPages = allPages;
            this.fromPage = fromPage;
            this.toPage = toPage;
            this.pages = new Queue<Page>();
            this.InitializeContext();
        }

        protected void InitializeContext()
        {
            this.pagesCount = this.Document.Pages.Count();
            // Example: fromPage 3 and toPage 5 skip two pages and take three, so pages 3 to 5 are
            // printed. With allPages set, the range arguments are ignored.
            this.pages = new Queue<Page>(this.Document.Pages.Skip(this.allPages ? 0 : this.fromPage - 1).Take(this.allPages ? this.pagesCount : this.toPage - this.fromPage + 1));
            // TotalPages counts only pages whose CountPage is set. Example for the start number:
            // fromPage 3 with one uncounted page among pages 1 and 2 gives 3 - (1 + 1) = 1.
            this.context = new PrintContext(this.Document.Pages.Count(p => p.CountPage))
            {
                // Zero-based, as the footers read it: a range starts at the count of the counted
                // pages before its first page.
                CurrentPageNumber = this.fromPage - (this.allPages ?0 :1 + this.Document.Pages.Take(this.fromPage - 1).Count(p => !p.CountPage))
            };
        }

        /// <summary>
        /// Empties the engine's state; InitializeContext must run again before any page can be
        /// printed.
        /// </summary>
        protected void CloseContext()
        {
            this.pages = null;
            this.context = null;
            this.pagesCount = 0;
        }

        protected Margins GetCurrentPageMargins()
        {
            // Margins of the next page to print, or a default Margins when no pages are left.
            return this.pages.Count <= 0 ? new Margins() : this.pages.Peek().PageProperties.Margins;
        }

        public abstract void Print();

        protected void PrintNextPage(IPrinter printer)
        {
            // State is saved before any translation, so the margin and body offsets can be undone
            // before the footer is drawn.
            object state = printer.SaveState();
            Page page = this.pages.Dequeue();
            MasterPage masterPage = page.MasterPage;
            this.context.Printer = printer;
            this.context.CurrentPage = page;
            // The background is drawn with the origin at the paper corner and the paper size as
            // its area.
            this.context.Width = this.Document.PaperSize.Width;
            this.context.Height = this.Document.PaperSize.Height;

            if (this.Document.Background != null)
            {
                this.Document.Background.Print(this.context, printer);
            }

            this.context.Width = masterPage.PrintableSize.Width;
            this.context.Height = masterPage.PrintableSize.Height;
            printer.Translate(masterPage.PageProperties.Margins.Left, masterPage.PageProperties.Margins.Top);
            page.PageProperties.Header.Print(this.context, printer);
            // The body starts below the header, inside the margins, and has the height the header
            // leaves.
            int headerHeight = page.PageProperties.Header.GetHeight(this.context);
            printer.Translate(0, headerHeight);
            this.context.Height -= headerHeight;

            foreach (Elements.IElement element in page)
            {
                // Each element's height is read before its Print call, then subtracted from the
                // space left and used to move the origin down, so elements stack. Example: a
                // printable height of 1000 with a header of 100 and elements of 300 and 200 leaves
                // 400.
                int heightBefore = element.GetHeight(this.context);
                element.Print(this.context, printer);
                this.context.Height -= heightBefore;
                printer.Translate(0, heightBefore);
            }

            printer.RestoreState(state);
            state = printer.SaveState();
            // The footer origin is the left margin on the bottom margin line of the oriented
            // paper. Example: portrait paper 1169 high with a bottom margin of 50 puts it at y
            // 1119.
            int height = masterPage.PageProperties.Layout == PageLayout.Portrait ? this.document.PaperSize.Height : this.document.PaperSize.Width;
            printer.Translate(masterPage.PageProperties.Margins.Left, height - masterPage.PageProperties.Margins.Bottom);
            masterPage.PageProperties.Footer.Print(this.context, printer);

            if (this.Document.Foreground != null)
            {
                // Restores the state saved just before the footer, which is the untranslated page,
                // and sizes the area to the oriented paper.
                printer.RestoreState(state);
                this.context.Width = masterPage.PageProperties.Layout == PageLayout.Portrait ? this.Document.PaperSize.Width : this.Document.PaperSize.Height;
                this.context.Height = masterPage.PageProperties.Layout == PageLayout.Portrait ? this.Document.PaperSize.Height : this.Document.PaperSize.Width;
                this.Document.Foreground.Print(this.context, printer);
            }

            // Numbering advances only after the footer and foreground are drawn, so both see this
            // page's number; uncounted pages leave it unchanged.
            if (page.CountPage)
            {
                this.context.NextPage();
            }
        }

        protected bool HasMorePages()
        {
            return this.pages.Any();
        }

        protected Page CurrentPage
        {
            get {
                // Peeks without removing the page; returns null once the queue is empty.
                return !HasMorePages() ? null : this.pages.Peek();
            }
        }

    }
}
