/*
 * Draws a text mention across the page along its diagonal, from the bottom-left corner upward. Its
 * reported width and height are zero, so it takes no room in the layout. Print measures the text
 * against the diagonal's length and derives the tilt from the page size. It saves the printer
 * state before moving and rotating, and restores it afterwards.
 */
using Commons.Print.Documents;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZENBELIO.Core.Print.Documents.Etats
{
    public class MentionElement : PrintableElementBase
    {
        private readonly string text;
        private readonly Color textColor;
        private readonly Font textFont;

        public MentionElement(string text, Color textColor, Font textFont)
        {
            this.text = text;
            this.textColor = textColor;
            this.textFont = textFont;
        }

        public override int GetWidth(IPrintContext context)
        {
            return 0;
        }

        public override int GetHeight(IPrintContext context)
        {
            return 0;
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            object data = printer.SaveState();
            var pageHeight = context.Height;
            var pageWidth = context.Width;
            // Diagonal length of the printable area. For a 600 × 800 area it is 1000, and it is
            // also the width the text is measured and centred in.
            var lecn = Math.Sqrt(Math.Pow(pageWidth, 2) + Math.Pow(pageHeight, 2));
            var textSize = printer.MeasureString(text, textFont, (int)lecn, 1f);
            var textHeight = textSize.Height;
            // Law of cosines gives the angle between the bottom edge and the diagonal, in degrees.
            // With 600, 1000 and 800: (360000 + 1000000 − 640000) / 1200000 = 0.6, which is about
            // 53.13°.
            double angleA = Math.Acos((Math.Pow(pageWidth, 2) + Math.Pow(lecn, 2) - Math.Pow(pageHeight, 2)) / (2 * pageWidth * lecn)) * (180 / Math.PI);
            printer.Translate(0, (float)(pageHeight - context.CurrentPage.PageProperties.Margins.Bottom));
            // Together with the previous translation, the net shift is the full page height, which
            // puts the origin at the bottom-left corner.
            printer.Translate(0, ((float)context.CurrentPage.PageProperties.Margins.Bottom));
            printer.Rotate(-angleA);

            using (System.Drawing.Brush br = new SolidBrush(textColor))
            {
                // The rectangle starts half a text height above the rotated axis, so the line of
                // text is centred on the diagonal.
                printer.DrawString(
                    textFont,
                    new Rectangle(0, -(textHeight / 2), (int)lecn, textHeight),
                    br,
                    text,
                    StringAlignment.Center,
                    StringAlignment.Center
                    );
            }

            printer.RestoreState(data);
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return new IElement[0];
        }
    }
}
