/*
 * Prints two signature fields side by side, one labelled for the client's signature and one for
 * the date, each marked by a single border side and placed 35 units below the element's top. The
 * height is the font line height plus that 35-unit gap, using printer DPI when a printer is
 * present.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace ZENBELIO.Core.Print.Formulaires.Elements
{
    internal class SignatureElement : PrintableElementBase
    {
        private const int LinePadding = 35;
        private const float LineWidthPercentage = 0.40f;
        private const float LineSpacingPercentage = 0.05f;
        private readonly Font _font;
        private readonly ElementBorders _borders;

        public SignatureElement()
        {
            _font = new Font(FontFamily.GenericSansSerif, 10f);
            // Only the first of the four sides is a single line; the other three are none.
            _borders = new ElementBorders(
                new BorderSide(BorderStyle.Single, Color.Black, BorderWeight.Normal),
                new BorderSide(BorderStyle.None, Color.Black, BorderWeight.Normal),
                new BorderSide(BorderStyle.None, Color.Black, BorderWeight.Normal),
                new BorderSide(BorderStyle.None, Color.Black, BorderWeight.Normal));
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            if (context.Printer != null)
            {
                return (int)(_font.GetHeight(context.Printer.Dpi) + LinePadding);
            }
            return (int)(_font.GetHeight() + LinePadding);
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            // Each field is 35 percent of the width. With 600 units, the signature field starts at
            // 30 and the date field at 600 - 210 - 30 = 360, which mirrors the 5 percent inset on
            // the right.
            int signatureWith = (int)(GetWidth(context) * 0.35f);

            // The field height is GetHeight minus the 35-unit gap, which leaves exactly one font
            // line for the centred label.
            var signature = new Rectangle((int)(GetWidth(context) * LineSpacingPercentage), LinePadding, signatureWith, GetHeight(context) - LinePadding);
            var date = new Rectangle((int)(GetWidth(context) - signatureWith - GetWidth(context) * LineSpacingPercentage), LinePadding, signatureWith, GetHeight(context) - LinePadding);
            
            printer.PrintBorder(_borders, signature);
            printer.PrintBorder(_borders, date);
            
            printer.DrawString(_font, signature, Brushes.Black, "Signature du client", StringAlignment.Center, StringAlignment.Center);
            
            printer.DrawString(_font, date, Brushes.Black, "Date", StringAlignment.Center, StringAlignment.Center);
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }
    }
}
