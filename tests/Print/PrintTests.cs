/*
 * Tests the print layer from start to finish. Documents are built through Document calls (page
 * breaks, table-of-contents entries, repeated rows and unbreakable sections) and laid out into
 * pages. They are then handed to the PDF engine or the PrintDocument engine, and the result is
 * checked by reading the PDF text back, by scanning preview bitmaps, or by the page numbers that
 * elements see while printing. BuildDocument gives several tests one shared multi-page document,
 * and PageText with Collect pulls out the strings a PDF page draws. The form tests take managers
 * from the shared program container, open a freshly named client file, and close it in finally.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using Commons.Print;
using Commons.Print.Documents;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using Xunit;

namespace ZENBELIO.Tests.Print
{
    public class PrintTests
    {
        private static readonly Font TextFont = new Font("Arial", 10);
        /// <summary>
        /// Letter in hundredths of an inch, the unit PaperSize uses (850 by 1100), the page size
        /// every Document here is built on.
        /// </summary>
        private static readonly PaperSize Letter = new PaperSize("Letter", 850, 1100);

        /// <summary>
        /// A task as the print manager runs it: a title, then 60 rows of data under a table of
        /// contents entry, with a draft mention layer over every counted page.
        /// </summary>
        private static Document BuildDocument()
        {
            // The PDF test looks for this layer's word on the first page.
            var layer = new PageLayer(new TextElement("BROUILLON", TextFont), false, true);
            var document = new Document(Letter, layer, null) { Name = "Essai" };
            // Print(document) fills the prepared document with the lambda's content, so once it
            // returns the document already holds the laid-out pages that the tests count and
            // print.
            new PdfPrintTask("Essai", d =>
            {
                d.PageBreak(new PageProperties { Margins = new Margins(50, 50, 50, 50) });
                d.OpenTableOfContentEntry("Données");
                d.Add(new TextElement("Rapport annuel", TextFont));
                // Sixty rows are more than one Letter page holds, so the content flows onto later
                // pages. The row with i = 60 carries "Montant 6000" (60 × 100), which the PDF test
                // expects on the last page.
                for (int i = 1; i <= 60; i++)
                {
                    // Adding returns the row, so the chain ends in one row with a 150-wide label
                    // cell and an amount cell given no width, with 4 of spacing after each row.
                    d.Add(new DataRowElement { RowSpacing = 4 }
                        .Adding(new DataCellElement("Ligne " + i, TextFont, 150))
                        .Adding(new DataCellElement("Montant " + (i * 100), TextFont)));
                }
                // The entry is closed after the last row, so it spans every page the rows reached.
                // The table-of-contents test checks this through EndPage.
                d.CloseTableOfContentEntry();
            }).Print(document);
            return document;
        }

        /// <summary>The text a PDF page shows (the tests that print to PDF share it).</summary>
        internal static string PageText(PdfSharp.Pdf.PdfPage page)
        {
            var text = new StringBuilder();
            // ReadContent parses the page's content stream into nested PDF objects. The strings
            // are joined with no separator, so text split across operators comes out run together,
            // and the asserts use Contains on fragments.
            Collect(ContentReader.ReadContent(page), text);
            return text.ToString();
        }

        /// <summary>
        /// Walks the parsed content recursively. It appends a string, descends into an operator's
        /// operands and into nested sequences, and ignores numbers, names and any other object.
        /// </summary>
        private static void Collect(CSequence sequence, StringBuilder text)
        {
            foreach (CObject item in sequence)
            {
                if (item is CString) text.Append(((CString)item).Value);
                else if (item is COperator) Collect(((COperator)item).Operands, text);
                else if (item is CSequence) Collect((CSequence)item, text);
            }
        }

        [Fact]
        public void PdfEngine_WritesEveryPageWithItsText()
        {
            Document document = BuildDocument();
            // At least two pages, so the first and last pages read below are distinct.
            Assert.True(document.Pages.Count() >= 2);
            string path = Path.Combine(Path.GetTempPath(), "zenbelio-print-test.pdf");

            new PdfDocumentPrintEngine(new PrinterSettings(), document) { FilePath = path }.Print();

            // Import mode is enough to read the pages and their content. There must be one PDF
            // page for each laid-out page.
            using (var pdf = PdfReader.Open(path, PdfDocumentOpenMode.Import))
            {
                Assert.Equal(document.Pages.Count(), pdf.PageCount);
                string first = PageText(pdf.Pages[0]);
                string last = PageText(pdf.Pages[pdf.PageCount - 1]);
                // The title, the first row and the layer's word must all land on the first page.
                Assert.Contains("Rapport annuel", first);
                Assert.Contains("Ligne 1", first);
                Assert.Contains("BROUILLON", first);
                Assert.Contains("Montant 6000", last);
            }
        }

        [Fact]
        public void PrintDocumentEngine_PreviewsEveryPage()
        {
            Document document = BuildDocument();
            var engine = new PrintDocumentEngine(document, new PrinterSettings(), 100);
            // A PreviewPrintController renders each page to an image instead of sending it to a
            // printer. The test therefore needs no printer and can count and inspect the pages.
            var controller = new PreviewPrintController();
            engine.PrintDocument.PrintController = controller;

            engine.Print();

            PreviewPageInfo[] pages = controller.GetPreviewPageInfo();
            Assert.Equal(document.Pages.Count(), pages.Length);
            var first = (Bitmap)pages[0].Image;
            // Scans the first page image over its left quarter of width and top eighth of height
            // for any pixel whose red channel is under 128, that is, something dark was drawn
            // there.
            Assert.Contains(Enumerable.Range(0, first.Width / 4).SelectMany(x => Enumerable.Range(0, first.Height / 8).Select(y => first.GetPixel(x, y))), c => c.R < 128);
        }

        /// <summary>Notes the page number that each page's body is printed with.</summary>
        private sealed class PageNumberProbe : TextElement
        {
            /// <summary>
            /// The caller's list, which it reads after printing; each Print call adds one entry.
            /// </summary>
            private readonly List<int> numbers;

            public PageNumberProbe(List<int> numbers) : base("Page", TextFont) { this.numbers = numbers; }

            public override void Print(IPrintContext context, IPrinter printer)
            {
                // Recorded before drawing, so the list holds the number the context reports for
                // the page the probe is printed on.
                numbers.Add(context.CurrentPageNumber);
                base.Print(context, printer);
            }
        }

        /// <summary>
        /// Builds three pages with one probe each and previews them with the given settings. The
        /// first page is opened with PageBreak(..., false), which leaves it uncounted like a cover.
        /// The method returns the numbers the probes saw, in print order.
        /// </summary>
        private static List<int> PrintedNumbers(PrinterSettings settings)
        {
            var numbers = new List<int>();
            var document = new Document(Letter);
            document.PageBreak(new PageProperties { Margins = new Margins(50, 50, 50, 50) }, false);
            document.Add(new PageNumberProbe(numbers));
            for (int i = 0; i < 2; i++)
            {
                document.PageBreak(new PageProperties { Margins = new Margins(50, 50, 50, 50) });
                document.Add(new PageNumberProbe(numbers));
            }
            var engine = new PrintDocumentEngine(document, settings, 100);
            engine.PrintDocument.PrintController = new PreviewPrintController();
            engine.Print();
            return numbers;
        }

        // Page 3 printed alone, after an uncounted cover page, carries the number it
        // has when the whole document prints (the footers show it plus one).
        [Fact]
        public void PageRange_KeepsThePageNumbersOfTheWholePrint()
        {
            // Printing the whole document gives 0, 0, 1: the uncounted cover and the first counted
            // page both report 0, and the next counted page reports 1.
            Assert.Equal(new[] { 0, 0, 1 }, PrintedNumbers(new PrinterSettings()));
            // Only page 3 is printed, so only its probe runs, and it must still see 1 rather than
            // a number restarted from the range.
            Assert.Equal(new[] { 1 }, PrintedNumbers(new PrinterSettings { PrintRange = PrintRange.SomePages, FromPage = 3, ToPage = 3 }));
        }

        [Fact]
        public void TableOfContent_NumbersOnlyCountedPages()
        {
            Document document = BuildDocument();
            // The annex page is opened after the entry was closed, with false, so it does not
            // count.
            document.PageBreak(new PageProperties { Margins = new Margins() }, false);
            document.Add(new TextElement("Annexe", TextFont));

            // Single holds because BuildDocument opens exactly one entry.
            TOCEntry entry = document.GetTableOfContent().Single();
            Assert.Equal(1, entry.StartPage);
            // The uncounted annex adds a page to Pages but not to the numbering. With N pages, the
            // entry therefore ends at N − 1, the last data page.
            Assert.Equal(document.Pages.Count() - 1, entry.EndPage);
            Assert.False(document.Pages.Last().CountPage);
        }

        [Fact]
        public void RepeatedRows_StartEveryPageTheRowsFlowOnto()
        {
            var document = new Document(Letter);
            var header = new TextElement("En-tête", TextFont);
            document.PageBreak(new PageProperties { Margins = new Margins(50, 50, 50, 50) });
            // Elements added between StartPageRepeatElements and EndPageRepeatElements are
            // repeated at the top of every page that later content flows onto.
            document.StartPageRepeatElements();
            document.Add(header);
            document.EndPageRepeatElements();
            for (int i = 0; i < 80; i++)
            {
                document.Add(new TextElement("Ligne " + i, TextFont));
            }

            List<Page> pages = document.Pages.ToList();
            Assert.True(pages.Count >= 2);
            // The first element of each page, including every page created by overflow, is the
            // header text. The cast requires that element to be a TextElement.
            Assert.All(pages, p => Assert.Equal("En-tête", ((TextElement)p.First()).Text));
        }

        [Fact]
        public void UnbreakableSection_MovesToNextPageWhenItDoesNotFit()
        {
            var document = new Document(Letter);
            document.PageBreak(new PageProperties { Margins = new Margins(50, 50, 50, 50) });
            // Letter height between the 50 margins is 1100 − 100 = 1000, so this 950-high row
            // leaves about 50 on the first page.
            document.Add(new EmptyRowElement(950));
            document.OpenUnbreakableSection(false, 1f, 1f);
            var first = new TextElement("Section 1", TextFont);
            document.Add(first);
            // The section's text plus 60 more cannot fit in the roughly 50 left, so the whole
            // section moves instead of splitting.
            document.Add(new EmptyRowElement(60));
            document.CloseUnbreakableSection();

            Assert.Equal(2, document.Pages.Count());
            // The section's first element opens the second page, so no part of it stayed on the
            // first.
            Assert.Same(first, document.Pages.Last().First());
        }
        /// <summary>
        /// The labour-cost form (TP-1086) of a client whose address line holds no street number
        /// prints that line as the street (it failed on the empty number).
        /// </summary>
        [Fact]
        public void LabourCostFormPrintsAnAddressWithoutNumber()
        {
            var container = ZENBELIO.Tests.Converter.ProgramContainer.Shared;
            var clientManager = container.Resolve<ZENBELIO.Core.Managers.IClientManager>();
            // The random eight-character name keeps each run's client file distinct within the
            // test clients folder.
            clientManager.New(Path.Combine(ZENBELIO.Tests.Converter.ProgramContainer.ClientsDirectory, "PR" + System.Guid.NewGuid().ToString("N").Substring(0, 8) + ".g25"));
            string path = Path.Combine(Path.GetTempPath(), "zenbelio-tp1086-" + System.Guid.NewGuid().ToString("N") + ".pdf");
            try
            {
                // Set on the open client before printing, so the form reads an address line with
                // no leading number.
                container.Resolve<ZENBELIO.Core.Managers.IEntrepriseClientManager>().EntrepriseClient.InformationContact.Adresse.AdresseLigne1 = "Rang Saint-Joseph";
                var document = new Document(Letter);
                container.Resolve<ZENBELIO.Core.Print.Formulaires.FormulairesPrintFactory>().PrintFournisseurs().Print(document);
                new PdfDocumentPrintEngine(new PrinterSettings(), document) { FilePath = path }.Print();
                // The text of every page is joined, since the line may be printed on any page.
                using (var pdf = PdfReader.Open(path, PdfDocumentOpenMode.Import))
                    Assert.Contains("Rang Saint-Joseph", string.Concat(pdf.Pages.Cast<PdfSharp.Pdf.PdfPage>().Select(PageText)));
            }
            finally
            {
                // Closing in finally leaves the shared container with no open client for later
                // tests, even when an assert fails.
                clientManager.Close();
                File.Delete(path);
            }
        }

        /// <summary>
        /// The labour-cost form of a partnership whose partners are not entered yet prints with
        /// the partner's SIN blank (it threw on the empty partner list).
        /// </summary>
        [Fact]
        public void LabourCostFormPrintsForAPartnershipWithoutPartners()
        {
            var container = ZENBELIO.Tests.Converter.ProgramContainer.Shared;
            var clientManager = container.Resolve<ZENBELIO.Core.Managers.IClientManager>();
            clientManager.New(Path.Combine(ZENBELIO.Tests.Converter.ProgramContainer.ClientsDirectory, "PR" + System.Guid.NewGuid().ToString("N").Substring(0, 8) + ".g25"));
            try
            {
                var client = container.Resolve<ZENBELIO.Core.Managers.IEntrepriseClientManager>().EntrepriseClient;
                client.EntiteJuridique = ZENBELIO.Data.Entreprises.Clients.EntiteJuridique.Societe_Nom_Collectif;
                Assert.Empty(client.Proprietaires.GetProprietaires());
                // Record.Exception returns null when the print throws nothing, so the test fails
                // on any exception.
                Assert.Null(Record.Exception(() => container.Resolve<ZENBELIO.Core.Print.Formulaires.FormulairesPrintFactory>().PrintFournisseurs().Print(new Document(Letter))));
            }
            finally
            {
                clientManager.Close();
            }
        }

        /// <summary>
        /// A digital signature image is shrunk to fit the 280 by 120 a signature is given, keeping
        /// its shape.
        /// </summary>
        [Fact]
        public void SignatureImage_FitsTheSignatureBox()
        {
            // The flag is static, so its value is saved and restored in finally to keep the change
            // from outliving this test.
            bool wasDomain = Commons.SecurityUtils.IsDomainRenteza;
            Commons.SecurityUtils.IsDomainRenteza = true;
            try
            {
                // The small bitmap only supplies a Graphics to measure with. Fitting 400×200 into
                // 280×120 scales width by 0.7 and height by 0.6. The smaller factor, 0.6, keeps
                // the shape and gives a height of 120, with a width of 240.
                using (var bitmap = new Bitmap(10, 10))
                using (var graphics = Graphics.FromImage(bitmap))
                using (var signature = new ZENBELIO.Documents.Signatures.SignatureNumerique { Image = new Bitmap(400, 200) })
                    Assert.Equal(120, signature.GetHeight(graphics));
            }
            finally
            {
                Commons.SecurityUtils.IsDomainRenteza = wasDomain;
            }
        }

        /// <summary>
        /// A text signature with its text but no font measures as no text, on screen and on a
        /// printer, as it draws.
        /// </summary>
        [Fact]
        public void TextSignatureWithoutFont_MeasuresAsEmpty()
        {
            using (var bitmap = new Bitmap(10, 10))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var signature = new ZENBELIO.Documents.Signatures.SignatureTexte { Text = "Jean Tremblay, CPA" })
            {
                Assert.Equal(30, signature.GetHeight(graphics));
                // A GraphicsPrinter at 96 dpi over the same Graphics must measure the same 30 as
                // the bare Graphics.
                Assert.Equal(30, signature.GetHeight(new GraphicsPrinter(graphics, 96)));
            }
        }

        /// <summary>
        /// A right-aligned signature line ends at the right of its box and starts 280 before it,
        /// wherever the box sits.
        /// </summary>
        [Fact]
        public void RightAlignedSignatureLine_StaysInItsBox()
        {
            // The box starts at x 300 and is 280 wide, so a right-aligned line runs from 300 to
            // 580 near the bottom. At y 48, pixel 400 falls on the line, while pixel 100, outside
            // the box, stays the white it was cleared to.
            using (var bitmap = new Bitmap(600, 60))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var signature = new ZENBELIO.Documents.Signatures.SignatureTexte { AlignRight = true })
            {
                graphics.Clear(Color.White);
                signature.Draw(graphics, new Rectangle(300, 0, 280, 50));
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(400, 48).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(100, 48).ToArgb());
            }
        }
    }
}
