using System;
using System.Drawing;
using System.Linq;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace Commons.Print.Elements
{
    /// <summary>
    /// Base of the elements that take room on a page. They have no behaviour to apply, a copy is
    /// a shallow clone, and text is measured on the given printer or, without one, on a scratch
    /// 100 DPI graphics (one unit = 1/100 inch, the unit pages are laid out in).
    /// </summary>
    public abstract class PrintableElementBase : ElementBase
    {
        internal const int LayoutDpi = 100;

        protected static readonly Graphics DummyGraphics;

        internal static readonly IPrinter MeasuringPrinter;

        private static readonly System.Globalization.CultureInfo French = new System.Globalization.CultureInfo("fr-CA");

        static PrintableElementBase()
        {
            var bitmap = new Bitmap(1, 1);
            bitmap.SetResolution(LayoutDpi, LayoutDpi);
            DummyGraphics = Graphics.FromImage(bitmap);
            MeasuringPrinter = new GraphicsPrinter(Graphics.FromImage(bitmap), LayoutDpi);
        }

        public override void ApplyBehaviour(IPrintManager manager)
        {
        }

        public override IElement Clone()
        {
            return (IElement)MemberwiseClone();
        }

        /// <summary>
        /// The date in French words with an ordinal first day: "1er janvier 2021", "31 décembre
        /// 2021".
        /// </summary>
        protected static string ToLongDateStringOrdinal(DateTime date)
        {
            return string.Format("{0} {1} {2}", date.Day == 1 ? "1er" : date.Day.ToString(),
                French.DateTimeFormat.GetMonthName(date.Month), date.Year);
        }

        public static int MeasureStringHeight(string text, Font font, IPrinter printer)
        {
            return MeasureStringHeight(text, font, int.MaxValue, 1f, printer);
        }

        public static int MeasureStringHeight(string text, Font font, int width, IPrinter printer)
        {
            return MeasureStringHeight(text, font, width, 1f, printer);
        }

        public static int MeasureStringHeight(string text, Font font, float lineSpacing, IPrinter printer)
        {
            return MeasureStringHeight(text, font, int.MaxValue, lineSpacing, printer);
        }

        public static int MeasureStringHeight(string text, Font font, int width, float lineSpacing, IPrinter printer)
        {
            return (printer ?? MeasuringPrinter).MeasureString(text, font, width, lineSpacing).Height;
        }

        public static int MeasureStringWidth(string text, Font font, IPrinter printer)
        {
            return (printer ?? MeasuringPrinter).MeasureString(text, font, int.MaxValue, 1f).Width;
        }

        /// <summary>
        /// Height of text drawn by IPrinter.DrawJustifiedString: words are wrapped greedily to the
        /// width, each line break in the text starts a new line, and every line is one font height
        /// times lineSpacing.
        /// </summary>
        public int MeasureJustifiedStringHeight(string text, Font font, int width, float lineSpacing, IPrinter printer)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }

            IPrinter measurer = printer ?? MeasuringPrinter;
            int lineHeight = (int)Math.Ceiling(font.GetHeight(measurer.Dpi) * lineSpacing);
            int lines = 0;
            foreach (string paragraph in text.Split(new[] { Environment.NewLine }, StringSplitOptions.None))
            {
                string line = string.Empty;
                lines++;
                foreach (string word in paragraph.Split(' ').Where(w => w.Length > 0))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && MeasureStringWidth(candidate, font, measurer) >= width)
                    {
                        lines++;
                        candidate = word;
                    }

                    line = candidate;
                }
            }

            return lines * lineHeight;
        }
    }
}
