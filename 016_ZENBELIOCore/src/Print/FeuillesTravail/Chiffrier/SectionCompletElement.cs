/*
 * Prints a section heading row in the complete layout, laid out like the model line rows. It uses
 * grey cells 70 and 48 wide, plus a 60-wide cell when isAgricole, followed by the description
 * cell. Only the first cell (the model ID, in bold) and the description (the model title) carry
 * text. The IGRF and TEDF cells are grey blanks that keep the columns aligned with the line rows.
 */
using ZENBELIO.Data.Chiffrier;
using System;
using System.Drawing;

namespace ZENBELIO.Core.Print.FeuillesTravail.Chiffrier
{
    internal class SectionCompletElement : CompletElementBase
    {
        private readonly ISection _section;
        private readonly bool isAgricole;
        private readonly Font _fontBold;
        private int height = Int32.MinValue;

        public SectionCompletElement(ISection section, bool isAgricole) : base(isAgricole)
        {
            // The section is dereferenced in GetHeight and Print, so a null one is refused here.
            if (section == null)
            {
                throw new ArgumentNullException("section");
            }

            _section = section;
            this.isAgricole = isAgricole;
            _fontBold = new Font(BaseFont, FontStyle.Bold);
        }

        public override int GetHeight(Commons.Print.PrintEngines.IPrintContext context)
        {
            if (height == Int32.MinValue)
            {
                // The height is the title's height at the description width plus 4, cached in
                // height after the first call.
                height = 4 + MeasureStringHeight(_section.Model.Titre, BaseFont, GetDescriptionWidth(context), context.Printer);
            }

            return height;
        }

        public override void Print(Commons.Print.PrintEngines.IPrintContext context, Commons.Print.Printers.IPrinter printer)
        {
            var currentX = 0;
            var h = GetHeight(context);

            var modelIdRectangle = new Rectangle(currentX, 0, 70, h);
            printer.FillRectangle(Brushes.LightGray, modelIdRectangle);
            printer.DrawRectangle(Pens.Black, modelIdRectangle);
            printer.DrawString(_fontBold, modelIdRectangle, Brushes.Black, _section.Model.ModelID, StringAlignment.Center, StringAlignment.Center);
            currentX += modelIdRectangle.Width;

            // This cell has no text; it is filled and outlined only so the grid matches the rows
            // that show an IGRF number.
            var igrfRectangle = new Rectangle(currentX, 0, 48, h);
            printer.FillRectangle(Brushes.LightGray, igrfRectangle);
            printer.DrawRectangle(Pens.Black, igrfRectangle);
            currentX += igrfRectangle.Width;

            if (isAgricole)
            {
                var tedfRectangle = new Rectangle(currentX, 0, 60, h);
                printer.FillRectangle(Brushes.LightGray, tedfRectangle);
                printer.DrawRectangle(Pens.Black, tedfRectangle);
                currentX += tedfRectangle.Width;
            }

            // The description lands at the same x as in a line row: 178 with the TEDF column and
            // 118 without.
            var descriptionRectangle = new Rectangle(currentX, 0, GetDescriptionWidth(context), h);
            printer.FillRectangle(Brushes.LightGray, descriptionRectangle);
            printer.DrawRectangle(Pens.Black, descriptionRectangle);
            printer.DrawString(BaseFont, descriptionRectangle, Brushes.Black, _section.Model.Titre);
        }
    }
}
