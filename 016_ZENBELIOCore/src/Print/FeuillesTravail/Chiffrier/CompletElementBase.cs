/*
 * Abstract base for the rows of the complete chiffrier listing. It fixes the widths of the
 * line-number, IGRF and TEDF columns, always spans the full context width, and gives the label
 * column whatever remains.
 */
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using ZENBELIO.Documents.Etats.Styles;
using System.Drawing;

namespace ZENBELIO.Core.Print.FeuillesTravail.Chiffrier
{
    public abstract class CompletElementBase : PrintableElementBase
    {
        private readonly bool isAgricole;
        protected const int NoLigneWidth = 70;
        protected const int NoIGRFWidth = 48;
        protected const int NoTEDFWidth = 60;
        protected const int RowSpacing = 4;
        private readonly Font _baseFont;

        protected CompletElementBase(bool isAgricole)
        {
            this.isAgricole = isAgricole;
            // The 10-point font in the default style's family is exposed to derived elements
            // through BaseFont.
            _baseFont = new Font(Style.Default.Font.FontFamily, 10);
        }

        public sealed override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public sealed override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }

        protected Font BaseFont
        {
            get
            {
                return _baseFont;
            }
        }

        /// <summary>
        /// With a context width of 700, an agricultural layout leaves 700 - 70 - 48 - 60 = 522 for
        /// the label, and any other layout leaves 582.
        /// </summary>
        protected int GetDescriptionWidth(IPrintContext context)
        {
            return context.Width - NoLigneWidth - NoIGRFWidth - (isAgricole ? NoTEDFWidth : 0);
        }
    }
}
