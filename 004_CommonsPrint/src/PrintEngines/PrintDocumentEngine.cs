using System.Drawing.Printing;
using System.Linq;
using Commons.Print.Documents;
using Commons.Print.Printers;

namespace Commons.Print.PrintEngines
{
    /// <summary>
    /// Prints a document through a System.Drawing PrintDocument, to a printer or into a print
    /// preview. Each page gets its own orientation; the printer settings' page range is honoured.
    /// </summary>
    public class PrintDocumentEngine : PrintEngineBase
    {
        private readonly PrintDocument printDocument;
        private readonly float dpi;

        public PrintDocumentEngine(Document document, PrinterSettings printerSettings, float dpi)
            : base(document, printerSettings.PrintRange != PrintRange.SomePages, printerSettings.FromPage, printerSettings.ToPage)
        {
            this.dpi = dpi;
            printDocument = new PrintDocument { PrinterSettings = printerSettings, DocumentName = document.Name ?? string.Empty };
            printDocument.DefaultPageSettings.PaperSize = document.PaperSize;
            // Mono prints the whole document on one graphics context made from DefaultPageSettings,
            // so the first page's paper is set there too.
            Page first = document.Pages.FirstOrDefault();
            if (first != null && first.PageProperties.Layout == PageLayout.Landscape)
                printDocument.DefaultPageSettings.PaperSize = TurnedPaper;
            printDocument.BeginPrint += (sender, e) => InitializeContext();
            printDocument.QueryPageSettings += OnQueryPageSettings;
            printDocument.PrintPage += OnPrintPage;
        }

        public PrintDocument PrintDocument
        {
            get { return printDocument; }
        }

        /// <summary>
        /// Draws from the corner of the sheet instead of the corner of the printer's printable
        /// area.
        /// </summary>
        public bool RemovePrinterHardMargins { get; set; }

        public override void Print()
        {
            printDocument.Print();
        }

        private PaperSize TurnedPaper
        {
            get { return new PaperSize(Document.PaperSize.PaperName, Document.PaperSize.Height, Document.PaperSize.Width); }
        }

        private void OnQueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
            Page page = CurrentPage;
            if (page != null)
            {
                // Mono's preview draws each page on its paper size whatever Landscape says, and its
                // printer pages after the first came out turned back to portrait (cut after the
                // 2025 column of a lead sheet): a landscape page is set on the paper turned.
                e.PageSettings.Landscape = false;
                e.PageSettings.PaperSize = page.PageProperties.Layout == PageLayout.Landscape ? TurnedPaper : Document.PaperSize;
            }
        }

        private void OnPrintPage(object sender, PrintPageEventArgs e)
        {
            // Mono hands every printer page the same graphics: each page's transforms are undone after it.
            System.Drawing.Drawing2D.GraphicsState state = e.Graphics.Save();
            if (!printDocument.PrintController.IsPreview)
            {
                // A printer's page is drawn in hundredths of an inch through points, which is the
                // same scale: Mono's PostScript printer graphics draws text in points whatever its
                // page unit, so with Display the text came out 100/72 larger and further right.
                e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Point;
                e.Graphics.ScaleTransform(72f / 100, 72f / 100);
            }
            if (RemovePrinterHardMargins)
            {
                e.Graphics.TranslateTransform(-e.PageSettings.HardMarginX, -e.PageSettings.HardMarginY);
            }

            PrintNextPage(new GraphicsPrinter(e.Graphics, dpi));
            e.Graphics.Restore(state);
            // Mono's preview never disposes a page's graphics and disposes the page's image when
            // it closes: the finalizer then deleted the graphics of a freed image (SIGSEGV).
            if (printDocument.PrintController.IsPreview)
                e.Graphics.Dispose();
            e.HasMorePages = HasMorePages();
        }
    }
}
