/*
 * Renders a Document to a PDF file with PDFsharp, one PDF page per document page, and saves it to
 * FilePath. The base class supplies the page queue. Print peeks at each page to size and orient a
 * new PDF page, and draws a cover or background image stretched over it. It then hands an
 * XGraphicsPrinter at 100 DPI to PrintNextPage, which dequeues the page and draws its content. The
 * two image path properties load their XImage when set, and Dispose releases both. FilePath must
 * be set before Print is called.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Commons.Print.Documents;
using Commons.Print.Printers;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using Image = System.Drawing.Image;

namespace Commons.Print.PrintEngines
{
    public class PdfDocumentPrintEngine : PrintEngineBase, IDisposable
    {
        /// <summary>
        /// Resolution handed to each XGraphicsPrinter created in Print.
        /// </summary>
        private const int DpiResolution = 100;
        private string backgroundImageFilePath;
        private XImage backgroundImage;

        private XImage coverImage;
        private string coverImageFilePath;

        public string FilePath { get; set; }

        /// <summary>
        /// Always selects every page of the document; with fromPage 0 the base starts
        /// CurrentPageNumber at 0.
        /// </summary>
        public PdfDocumentPrintEngine(System.Drawing.Printing.PrinterSettings objSettings, Document document)
            : base(document, true, 0, 0)
        {
        }

        public string BackgroundImageFilePath
        {
            get
            {
                return this.backgroundImageFilePath;
            }
            set
            {
                // Setting the same path again keeps the loaded image. A new path disposes the old
                // image first. The image stays null when the path is empty or the file does not
                // exist, and then no background is drawn.
                if (Equals(value, this.backgroundImageFilePath)) return;
                this.backgroundImageFilePath = value;
                if (this.backgroundImage != null)
                {
                    this.backgroundImage.Dispose();
                    this.backgroundImage = null;
                }

                if (!string.IsNullOrEmpty(value) && File.Exists(value))
                {
                    this.backgroundImage = XImage.FromFile(value);
                }
            }
        }

        public string CoverImageFilePath
        {
            get
            {
                return this.coverImageFilePath;
            }
            set
            {
                // Same loading rules as the background. A null cover lets the first page get the
                // background instead.
                if (Equals(value, this.coverImageFilePath)) return;
                this.coverImageFilePath = value;
                if (this.coverImage != null)
                {
                    this.coverImage.Dispose();
                    this.coverImage = null;
                }

                if (!string.IsNullOrEmpty(value) && File.Exists(value))
                {
                    this.coverImage = XImage.FromFile(value);
                }
            }
        }

        public override void Print()
        {
            using (PdfDocument dest = new PdfDocument())
            {
                // Counts the PDF pages produced so far, starting at 1, so the cover lands on the
                // first output page.
                int i = 1;
                while (HasMorePages())
                {
                    // Only peeks at the page; PrintNextPage below removes it, which is what lets
                    // the loop end.
                    Page page = this.CurrentPage;

                    if (page != null)
                    {
                        PdfPage statementPage = dest.AddPage();

                        statementPage.Orientation = page.PageProperties.Layout == PageLayout.Portrait
                            ? PageOrientation.Portrait
                            : PageOrientation.Landscape;

                        // Page size in points comes straight from Document.PaperSize; landscape
                        // swaps width and height. PDFsharp derives Orientation from the sizes, so
                        // the layout is read from the page properties.
                        statementPage.Width = page.PageProperties.Layout == PageLayout.Portrait ? Document.PaperSize.Width : Document.PaperSize.Height;
                        statementPage.Height = page.PageProperties.Layout == PageLayout.Portrait ? Document.PaperSize.Height : Document.PaperSize.Width;

                        using (XGraphics xGraphics = XGraphics.FromPdfPage(statementPage))
                        {
                            // Loads the background at print time if its file did not exist when
                            // the path was set.
                            if (this.backgroundImage == null && File.Exists(this.BackgroundImageFilePath))
                            {
                                this.backgroundImage = XImage.FromFile(this.BackgroundImageFilePath);
                            }

                            // The cover replaces the background on the first page only; both are
                            // stretched to the full page.
                            if (i == 1 && this.coverImage != null)
                            {
                                xGraphics.DrawImage(this.coverImage, new XRect(0, 0, statementPage.Width, statementPage.Height),
                                    new XRect(0, 0, this.coverImage.PixelWidth, this.coverImage.PixelHeight), XGraphicsUnit.Point);
                            }
                            else if (this.backgroundImage != null)
                            {
                                xGraphics.DrawImage(this.backgroundImage, new XRect(0, 0, statementPage.Width, statementPage.Height),
                                    new XRect(0, 0, this.backgroundImage.PixelWidth, this.backgroundImage.PixelHeight), XGraphicsUnit.Point);
                            }

                            // Page content is drawn over the image just painted, in the same
                            // graphics.
                            using (XGraphicsPrinter printer = new XGraphicsPrinter(xGraphics, DpiResolution))
                            {
                                PrintNextPage(printer);
                            }
                            i++;
                        }
                    }
                }

                // Any existing file is deleted first. If it is locked, an error box is shown and
                // Print returns without saving; the PdfDocument is still disposed by the using
                // block.
                try
                {
                    if (File.Exists(this.FilePath))
                    {
                        File.Delete(this.FilePath);
                    }
                }
                catch (IOException)
                {
                    MessageBox.Show("Impossible de générer le document PDF car le fichier est en cours d'utilisation par un autre programme.", "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The whole document is written at once, after every page has been rendered.
                dest.Save(this.FilePath);
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path releases the two XImages; there is no finalizer here, so a false
        /// argument does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.coverImage != null)
                {
                    this.coverImage.Dispose();
                }

                if (this.backgroundImage != null)
                {
                    this.backgroundImage.Dispose();
                }
            }
        }
    }
}
