/*
 * Prints a single bordered box sized to one "X" in the default style font, with the X drawn
 * centred inside when Checked is true, which it is by default. The font, its height and the width
 * of the X are measured once in the static constructor, without a printer, and every instance
 * reuses them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;
using ZENBELIO.Documents.Etats.Styles;

namespace ZENBELIO.Core.Print.Formulaires.Elements
{
    internal class CheckboxElement : PrintableElementBase
    {
        private const string ContentText = "X";
        private static readonly Font TextFont;

        static CheckboxElement()
        {
            // The static readonly fields are assigned here, before any instance exists; the width
            // is measured with a null printer.
            TextFont = Style.Default.Font;
            FontHeight = (int) TextFont.GetHeight();
            ContentWidth = MeasureStringWidth(ContentText, TextFont, null);
        }

        public bool Checked
        {
            get { return _Checked; }
            set { _Checked = value; }
        }

        private static readonly int FontHeight;
        private static readonly int ContentWidth;
        private bool _Checked = true;


        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            // When a printer is present, the reported height reflects its DPI; otherwise the
            // height measured at type load is used. Print always draws the box with the type-load
            // sizes.
            if (context.Printer != null)
            {
                return (int) TextFont.GetHeight(context.Printer.Dpi);
            }
            return FontHeight;
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            var _Rectangle = new Rectangle(0,0, ContentWidth, FontHeight);
            if (_Checked)
            {
                // The X is drawn before the border, so the border lines are painted over it.
                printer.DrawString(TextFont, _Rectangle, Brushes.Black, ContentText, StringAlignment.Center, StringAlignment.Center);
            }
            
            printer.PrintBorder(ElementBorders.DefaultSingleNormalAllSides, _Rectangle);
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }
    }
}
