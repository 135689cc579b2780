/*
 * Prints one model line in the complete layout. The cells are a bold line-number cell 70 wide, an
 * IGRF cell 48 wide, a TEDF cell 60 wide only when isAgricole, and then the description in the
 * width GetDescriptionWidth gives. The row height is computed once in GetHeight, and every cell in
 * Print uses it, so all the cells share one height.
 */
using System;
using System.Drawing;

namespace ZENBELIO.Core.Print.FeuillesTravail.Chiffrier
{
    internal class LigneModelCompletElement : CompletElementBase
    {
        private readonly string _noLigne;
        private readonly string _noIGRF;
        private readonly string _noTEDF;
        private readonly string _libelle;
        /// <summary>
        /// This is kept locally as well as passed to the base; Print uses it to decide whether the
        /// TEDF cell appears.
        /// </summary>
        private readonly bool isAgricole;
        private readonly Font _fontBold;

        /// <summary>
        /// Int32.MinValue means not yet measured; the first GetHeight call fixes the value for all
        /// later calls.
        /// </summary>
        private int height = Int32.MinValue;

        public LigneModelCompletElement(string noLigne, string noIGRF, string noTEDF, string libelle, bool isAgricole)
            : base(isAgricole)
        {
            _fontBold = new Font(BaseFont, FontStyle.Bold);
            _libelle = libelle;
            this.isAgricole = isAgricole;
            _noLigne = noLigne;
            _noIGRF = noIGRF;
            _noTEDF = noTEDF;
        }

        public override int GetHeight(Commons.Print.PrintEngines.IPrintContext context)
        {
            if (height == Int32.MinValue)
            {
                // Adds 4 to the height of the libellé measured at the description width; a text
                // measuring 26 gives 30.
                height = 4 + MeasureStringHeight(_libelle, BaseFont, GetDescriptionWidth(context), context.Printer);
            }

            return height;
        }

        public override void Print(Commons.Print.PrintEngines.IPrintContext context, Commons.Print.Printers.IPrinter printer)
        {
            var currentX = 0;
            var currentHeight = GetHeight(context);

            // The cells start at x = 0, and each one advances currentX by its width. The
            // description therefore starts at 178 with isAgricole and at 118 without it.
            var noLigneRectangle = new Rectangle(currentX, 0, 70, currentHeight);
            printer.DrawRectangle(Pens.Black, noLigneRectangle);
            printer.DrawString(_fontBold, noLigneRectangle, Brushes.Black, _noLigne, StringAlignment.Center, StringAlignment.Center);
            currentX += 70;

            var noIGRFRectangle = new Rectangle(currentX, 0, 48, currentHeight);
            printer.DrawRectangle(Pens.Black, noIGRFRectangle);
            printer.DrawString(BaseFont, noIGRFRectangle, Brushes.Black, _noIGRF, StringAlignment.Center, StringAlignment.Center);
            currentX += noIGRFRectangle.Width;

            if (isAgricole)
            {
                var noTEDFRectangle = new Rectangle(currentX, 0, 60, currentHeight); 
                printer.DrawRectangle(Pens.Black, noTEDFRectangle);
                printer.DrawString(BaseFont, noTEDFRectangle, Brushes.Black, _noTEDF, StringAlignment.Center, StringAlignment.Center);
                currentX += noTEDFRectangle.Width;
            }

            var descriptionRectangle = new Rectangle(currentX, 0, GetDescriptionWidth(context), currentHeight);
            printer.DrawRectangle(Pens.Black, descriptionRectangle);
            // The libellé is drawn with the printer's default alignment, unlike the centred number
            // cells, inside the same width used to measure it in GetHeight.
            printer.DrawString(BaseFont, descriptionRectangle, Brushes.Black, _libelle);
        }
    }
}
