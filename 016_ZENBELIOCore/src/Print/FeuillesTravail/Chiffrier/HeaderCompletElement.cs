/*
 * Draws the heading block of the complete chiffrier listing: a 14-point title naming the kind of
 * chiffrier, a horizontal rule, then a grey row of bold column headings whose widths come from
 * CompletElementBase. GetHeight measures the same pieces that Print draws and caches the total.
 * The TEDF heading appears only for agricultural clients, which matches the columns of the row
 * elements.
 */
using Commons.Print.PrintEngines;
using Commons.Print.Printers;
using ZENBELIO.Data.Entreprises.Clients;
using System;
using System.Drawing;

namespace ZENBELIO.Core.Print.FeuillesTravail.Chiffrier
{
    public class HeaderCompletElement : CompletElementBase
    {
        private readonly string _type;
        private const int LineSpacing = 15;
        private const int HeaderSpacing = 10;
        private readonly Font _textFont;
        private readonly Font _boldFont;
        /// <summary>
        /// The base class keeps its own private flag of the same name; this one is set only in the
        /// Agricole case, so the two agree.
        /// </summary>
        private bool isAgricole;
        /// <summary>
        /// int.MinValue marks a height that has not been measured yet.
        /// </summary>
        private int height = int.MinValue;

        /// <summary>
        /// The base receives the agricultural flag directly, and any value outside the three cases
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public HeaderCompletElement(NatureActivites natureActivites) : base(natureActivites == NatureActivites.Agricole)
        {
            switch (natureActivites)
            {
                case NatureActivites.Agricole:
                    _type = "agricole";
                    isAgricole = true;
                    break;
                case NatureActivites.Entreprise:
                    _type = "entreprise";
                    break;
                case NatureActivites.Location:
                    _type = "location";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("natureActivites");
            }

            _textFont = new Font(BaseFont.FontFamily, 14);
            _boldFont = new Font(BaseFont, FontStyle.Bold);
        }

        public override int GetHeight(IPrintContext context)
        {
            if (height == int.MinValue)
            {
                // The height is measured once and cached, so the first context's width fixes it
                // for later calls. For example, a 22-high title and 16-high headings give 2*15 +
                // 10 + 22 + 16 = 78. Print puts the rule at 37 and the headings from 52 to 68,
                // which leaves HeaderSpacing below them.
                height = 2 * LineSpacing + HeaderSpacing + MeasureStringHeight(this.ChiffrierType, this._textFont, context.Width, context.Printer) + MeasureStringHeight("-", this._boldFont, context.Width, context.Printer);
            }
            return height;
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            var header1Height = MeasureStringHeight(this.ChiffrierType, this._textFont, context.Width, context.Printer);
            var lineY = header1Height + LineSpacing;

            var header1Rect = new Rectangle(0, 0, context.Width, header1Height);
            printer.DrawString(_textFont, header1Rect, Brushes.Black, this.ChiffrierType);

            printer.DrawLine(Pens.Black, new Point(0, lineY), new Point(context.Width, lineY));

            var columnHeadingY = lineY + LineSpacing;
            // Measuring "-" gives the height of one line of bold text, which sets the heading
            // row's height.
            var columnHeadingHeight = MeasureStringHeight("-", this._boldFont, context.Width, context.Printer);
            var xPos = 0;

            var noLigneRect = new Rectangle(xPos, columnHeadingY, NoLigneWidth, columnHeadingHeight);
            printer.FillRectangle(Brushes.LightGray, noLigneRect);
            printer.DrawRectangle(Pens.Black, noLigneRect);
            printer.DrawString(this._boldFont, noLigneRect, Brushes.Black, "No Ligne", StringAlignment.Center, StringAlignment.Center);
            xPos += NoLigneWidth;

            var igrfRect = new Rectangle(xPos, columnHeadingY, NoIGRFWidth, columnHeadingHeight);
            printer.FillRectangle(Brushes.LightGray, igrfRect);
            printer.DrawRectangle(Pens.Black, igrfRect);
            printer.DrawString(this._boldFont, igrfRect, Brushes.Black, "IGRF", StringAlignment.Center, StringAlignment.Center);
            xPos += NoIGRFWidth;

            if (isAgricole)
            {
                var tedfRect = new Rectangle(xPos, columnHeadingY, NoTEDFWidth, columnHeadingHeight);
                printer.FillRectangle(Brushes.LightGray, tedfRect);
                printer.DrawRectangle(Pens.Black, tedfRect);
                printer.DrawString(this._boldFont, tedfRect, Brushes.Black, "TEDF", StringAlignment.Center, StringAlignment.Center);
                xPos += NoTEDFWidth;
            }

            // The label heading takes the width left after the earlier columns; xPos has added the
            // same widths that GetDescriptionWidth subtracts, so the two agree.
            var libelleRect = new Rectangle(xPos, columnHeadingY, context.Width - xPos, columnHeadingHeight);
            printer.FillRectangle(Brushes.LightGray, libelleRect);
            printer.DrawRectangle(Pens.Black, libelleRect);
            printer.DrawString(this._boldFont, libelleRect, Brushes.Black, "Libellé");
        }

        private string ChiffrierType
        {
            get
            {
                // For an agricultural client this gives "Chiffrier complet agricole".
                return $"Chiffrier complet {this._type}";
            }
        }
    }
}
