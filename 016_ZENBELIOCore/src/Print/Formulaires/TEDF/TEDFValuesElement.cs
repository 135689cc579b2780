/*
 * Prints the codes of a TEDFValues and their amounts as a table with Code and Montant cells. It
 * fills the context's height and wraps into further table columns to the right when one is full.
 * Print computes the row height from the font. PrintHeader and PrintItem each draw one row and
 * advance a shared y offset passed by reference. Printer state is saved before the column shifts
 * and restored after.
 */
using System;
using System.Drawing;
using Commons.Print.Elements;
using Commons.Print.Printers;
using Commons.Print.PrintEngines;
using ZENBELIO.Core.ImportExport.Export.TEDF;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.Print.Formulaires.TEDF
{
    public class TEDFValuesElement : PrintableElementBase
    {
        private TEDFValues _Values;
        private Font _Font;
        private Font _FontBold;
        /// <summary>
        /// Set only in Print, so PrintHeader and PrintItem depend on Print having computed it
        /// first.
        /// </summary>
        private int _FontHeight;

        private const int _Width_Code = 60;
        private const int _Width_Montant = 90;
        /// <summary>
        /// Pitch between table columns: 60 + 90 = 150, leaving a 7-unit gap.
        /// </summary>
        private const int _Width_Col = 157;


        public TEDFValuesElement(TEDFValues _Values, Font _Font)
        {
            this._Values = _Values;
            this._Font = _Font;
            this._FontBold = new Font(_Font, FontStyle.Bold);
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            // Claims the whole context height, which Print also uses as the length of each table
            // column.
            return context.Height;
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            // Font height at the printer's DPI, rounded. Each row is this plus 2.
            this._FontHeight = (int)Math.Round(this._Font.GetHeight(printer.Dpi));
            Object state = printer.SaveState();
            
            Int32 _Y = 0;
            PrintHeader(printer, ref _Y);

            foreach (CodeTEDF _Code in this._Values.CodesTEDF)
            {
                // Tests the font height, not the full row height. With height 1000 and font height
                // 14, a row at y = 976 passes (990 ≤ 1000). The next, at y = 992, triggers a new
                // column with its own header, shifted another 157 to the right.
                if (_Y + _FontHeight > GetHeight(context))
                {
                    printer.Translate(_Width_Col, 0);
                    _Y = 0;
                    PrintHeader(printer, ref _Y);
                }
                PrintItem(printer, _Code, ref _Y);
            }
            printer.RestoreState(state);
        }

        private void PrintHeader(IPrinter printer, ref int _Y)
        {
            Rectangle _Code = new Rectangle(0, _Y, _Width_Code, _FontHeight + 2);
            // The text rectangle is inset 1 unit from the cell borders; PrintItem insets its text
            // by 2.
            Rectangle _CodeCenter = new Rectangle(1, _Y, _Width_Code - 2, _FontHeight + 2);
            Rectangle _Montant = new Rectangle(_Width_Code, _Y, _Width_Montant, _FontHeight + 2);
            Rectangle _MontantCenter = new Rectangle(_Width_Code + 1, _Y, _Width_Montant - 2, _FontHeight + 2);

            printer.FillRectangle(Brushes.LightGray, _Code);
            printer.FillRectangle(Brushes.LightGray, _Montant);
            printer.DrawRectangle(Pens.Black, _Code);
            printer.DrawRectangle(Pens.Black, _Montant);
            printer.DrawString(_Font, _CodeCenter, Brushes.Black, "Code", StringAlignment.Center, StringAlignment.Center);
            printer.DrawString(_Font, _MontantCenter, Brushes.Black, "Montant",
                StringAlignment.Center, StringAlignment.Center);

            _Y = _Y + _FontHeight + 2;
        }

        private void PrintItem(IPrinter printer, CodeTEDF _Code, ref int _Y)
        {
            Int32 _H = _FontHeight + 2;
            Rectangle _Seg = new Rectangle(0, _Y, _Width_Code, _H);
            Rectangle _SegCenter = new Rectangle(2, _Y, _Width_Code - 4, _H);
            Rectangle _Montant = new Rectangle(_Width_Code, _Y, _Width_Montant, _H);
            Rectangle _SMontantCenter = new Rectangle(_Width_Code + 2, _Y, _Width_Montant - 4, _H);

            printer.DrawRectangle(Pens.Black, _Seg);
            printer.DrawRectangle(Pens.Black, _Montant);
            // The code is left-aligned in its cell, and the amount is right-aligned in the next.
            printer.DrawString(_Font, _SegCenter, Brushes.Black, _Code.ToString(), StringAlignment.Near, StringAlignment.Center);
            // The amount is looked up through the TEDFValues indexer for this code.
            printer.DrawString(_Font, _SMontantCenter, Brushes.Black, _Values[_Code].ToString(),
                StringAlignment.Far, StringAlignment.Center);

            _Y = _Y + _FontHeight + 2;
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }
    }
}
