/*
 * Carries the per-page state that headers, bodies, footers and other elements read while printing:
 * the drawing area size, the current page and its number, the total count and the printer in use.
 * CurrentPageNumber starts at 1, and only NextPage advances it.
 */
using Commons.Print.Documents;
using Commons.Print.Elements;
using Commons.Print.Printers;

namespace Commons.Print.PrintEngines
{
    public class PrintContext : IPrintContext
    {
        private const int FirstPage = 1;

        public int Width { get; set; }

        public int Height { get; set; }

        public int CurrentPageNumber { get; set; }

        public Page CurrentPage { get; set; }

        public int TotalPages { get; private set; }

        public IPrinter Printer { get; set; }

        public PrintContext(int totalPages)
            : this(width:0, height:0, totalPages:totalPages)
        {
        }

        public PrintContext(int width, int height, int totalPages)
        {
            this.Width = width;
            this.Height = height;
            this.TotalPages = totalPages;
            this.CurrentPageNumber = FirstPage;
        }

        public void NextPage()
        {
            this.CurrentPageNumber++;
        }
    }
}
