/*
 * Prints a signature footer across the full context width: an optional print timestamp at the left
 * and, at the right edge, a section box preceded by two 150-wide boxes for the reviewer and the
 * preparer, separated by BoxPadding. Labels use the small 8-point font at each box's top-left,
 * while names and the section use the default font. The printer state is saved before drawing and
 * restored after, so the translations used to place the boxes do not affect later output.
 */
using System;
using System.Drawing;
using Commons.Print;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;
using ZENBELIO.Documents.Etats.Styles;

namespace ZENBELIO.Documents.Etats
{
    public class ReviewedDocumentFooter : PrintableElementBase
    {
        private static readonly Font TitreSmall = new Font(Style.Default.Font.FontFamily, 8.0f);
        private static readonly Font Regular = Style.Default.Font;
        private const int BoxPadding = 5;
        private const string ReviseParText = "Révisé par";
        private const string PrepareParText = "Préparé par";
        private const string SectionText = "Section";


        public ReviewedDocumentFooter(string revisePar, string preparePar, string section)
            : this(revisePar, preparePar, section, false)
        {
        }

        public ReviewedDocumentFooter(string revisePar, string preparePar, string section, bool printDate)
        {
            this.revisePar = revisePar;
            this.preparePar = preparePar;
            this.section = section;
            this.printDate = printDate;
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        /// <summary>
        /// Reserves one small-font line plus two default-font lines, measured on DummyGraphics and
        /// truncated to int.
        /// </summary>
        public override int GetHeight(IPrintContext context)
        {
            int titreSmallHeight =
                (int) DummyGraphics.MeasureString(ReviseParText, TitreSmall, context.Width).Height;
            int defaultHeight =
                (int) DummyGraphics.MeasureString(section, Regular, context.Width).Height;


            return titreSmallHeight + (2*defaultHeight);
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            object state = printer.SaveState();

            using (var solidBrush = new SolidBrush(Color.Black))
            {
                using (var boxPen = new Pen(solidBrush))
                {
                    var printerMeasureString =
                        context.Printer.MeasureString(ReviseParText, TitreSmall, context.Width, 1);
                    // Print applies the same height formula as GetHeight but measures on the
                    // context's printer and rounds instead of truncating.
                    var titreSmallHeight = (int)Math.Round((double)printerMeasureString.Height);
                    var sinageHeightMeasure = context.Printer.MeasureString(section, Regular, context.Width, 1);
                    var sinageHeight = (int)Math.Round((double)sinageHeightMeasure.Height);
                    var sinageWidthMeasure = printer.MeasureString(SectionText, TitreSmall, context.Width, 1);
                    // The section box is as wide as its label plus 10.
                    int sinageWidth = sinageWidthMeasure.Width + 10;

                    int height = titreSmallHeight + (2*sinageHeight);
                    var sinageRect = new Rectangle(0, 0, sinageWidth, height);
                    var rect = new Rectangle(0, 0, 150, height);

                    if (printDate)
                    {
                        // Drawn at the origin before any translation, so it sits at the left edge.
                        printer.DrawString(Regular, new Point(0, 0), solidBrush,
                                           string.Format("Imprimé le {0} à {1}", DateTime.Now.ToShortDateString(),
                                                         DateTime.Now.ToString("HH:mm")));
                    }

                    // Trace with a width of 700 and a section box of 60: the origin moves to 640
                    // for the section box, then to 485 for the reviewer box, then to 330 for the
                    // preparer box. The two positive translations later return to 485 and 640 to
                    // fill in the reviewer name and the section.
                    printer.Translate(context.Width - sinageRect.Width, 0);
                    printer.DrawRectangle(boxPen, sinageRect);
                    printer.DrawString(TitreSmall, sinageRect, solidBrush, SectionText, StringAlignment.Near,
                                       StringAlignment.Near);


                    printer.Translate(-(rect.Width + BoxPadding), 0);
                    printer.DrawString(TitreSmall, rect, solidBrush, ReviseParText, StringAlignment.Near,
                                       StringAlignment.Near);
                    printer.DrawRectangle(boxPen, rect);

                    printer.Translate(-(rect.Width + BoxPadding), 0);
                    printer.DrawString(TitreSmall, rect, solidBrush, PrepareParText, StringAlignment.Near,
                                       StringAlignment.Near);
                    printer.DrawRectangle(boxPen, rect);
                    // The preparer name is drawn into the box just outlined, before the origin
                    // moves back to the right.
                    printer.DrawString(Regular, rect, solidBrush, preparePar, StringAlignment.Near,
                                       StringAlignment.Center);


                    printer.Translate(rect.Width + BoxPadding, 0);
                    printer.DrawString(Regular, rect, solidBrush, revisePar, StringAlignment.Near,
                                       StringAlignment.Center);

                    printer.Translate(rect.Width + BoxPadding, 0);
                    printer.DrawString(Regular, sinageRect, solidBrush, section, StringAlignment.Center,
                                       StringAlignment.Center);
                }
            }
            printer.RestoreState(state);
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            // No split parts are produced for this element.
            return new IElement[0];
        }

        private readonly string revisePar;
        private readonly string preparePar;
        private readonly string section;
        private readonly bool printDate;
    }
}
