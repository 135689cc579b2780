/*
 * Draws a signature block at the bottom right of the page: a Section box at the far right, with
 * Révisé par and Préparé par boxes to its left. Each box holds a small label with the form's value
 * below it. The element reports a fixed height of 50, takes the full context width and returns no
 * split pieces.
 */
namespace ZENBELIO.Documents.MissionExamen.Print.Element
{
    using System;
    using Commons.Print.Documents;
    using Commons.Print.Elements;
    using Commons.Print.Printers;
    using Commons.Print.PrintEngines;
    using ZENBELIO.Core.Print;
    using ZENBELIO.Documents.Etats.Styles;
    using System.Drawing;

    internal class FormFooter : PrintableElementBase
    {
        #region Fields

        private readonly Form form;
        /// <summary>
        /// Horizontal gap between boxes, so each step left or right moves by 150 + 5 = 155.
        /// </summary>
        private const int BoxPadding = 5;
        private const string ReviseParText = "Révisé par";
        private const string PrepareParText = "Préparé par";
        private const string SectionText = "Section";

        #endregion

        #region Constructors

        public FormFooter(Form form)
        {
            this.form = form;
        }

        #endregion

        #region PrintableElementBase

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            return 50;
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            var state = printer.SaveState();
            using (var brush = new SolidBrush(Color.Black))
            using (var pen = new Pen(brush))
            {
                // Box height is one small label line plus one regular line measured on the section
                // text.
                var footerHeight = (int)Math.Round((double)context.Printer.MeasureString(ReviseParText, TitreSmall, context.Width, 1.0f).Height);
                var firstRowHeigit = (int)Math.Round((double)context.Printer.MeasureString(form.Section, Regular, context.Width, 1.0f).Height);
                // The section box is as wide as the section text plus 15, so it grows with the
                // text while the other two boxes stay 150 wide.
                var firstRowWidth = printer.MeasureString(form.Section, Regular, context.Width, 1.0f).Width + 15;
                var rowHeight = footerHeight + firstRowHeigit;

                var firstRowBox = new Rectangle(0, 0, firstRowWidth, rowHeight);
                var boxRectangle = new Rectangle(0, 0, 150, rowHeight);

                // Puts the section box flush with the right edge and its bottom at the bottom
                // margin. With a width of 700 and a section box 60 wide, it starts at x 640,
                // Révisé par at 485 and Préparé par at 330.
                printer.Translate(context.Width - firstRowBox.Width, context.CurrentPage.MasterPage.PageProperties.Margins.Bottom - rowHeight);

                printer.DrawRectangle(pen, firstRowBox);
                printer.DrawString(TitreSmall, firstRowBox, brush, SectionText, StringAlignment.Near, StringAlignment.Near);

                printer.Translate(-(boxRectangle.Width + BoxPadding), 0);
                printer.DrawString(TitreSmall, boxRectangle, brush, ReviseParText, StringAlignment.Near, StringAlignment.Near);
                printer.DrawRectangle(pen, boxRectangle);

                printer.Translate(-(boxRectangle.Width + BoxPadding), 0);
                printer.DrawString(TitreSmall, boxRectangle, brush, PrepareParText, StringAlignment.Near, StringAlignment.Near);
                printer.DrawRectangle(pen, boxRectangle);

                // Moves down 8 to place values under the labels, then steps back right through the
                // same boxes in reverse order: PreparedBy, then RevisedBy, then the section
                // centred.
                printer.Translate(0, 8);
                printer.DrawString(Regular, boxRectangle, brush, form.PreparedBy, StringAlignment.Near, StringAlignment.Near);
                printer.Translate(boxRectangle.Width + BoxPadding, 0);
                printer.DrawString(Regular, boxRectangle, brush, form.RevisedBy, StringAlignment.Near, StringAlignment.Near);
                printer.Translate(boxRectangle.Width + BoxPadding, 0);
                printer.DrawString(Regular, firstRowBox, brush, form.Section, StringAlignment.Center, StringAlignment.Near);
            }
            // Restores the saved origin so later elements are not shifted by the translations
            // above.
            printer.RestoreState(state);
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return new IElement[0];
        }

        #endregion

        #region Class methods

        private static readonly Font TitreSmall = new Font(Style.Default.Font.FontFamily, 8);
        private static readonly Font Regular = Style.Default.Font;

        #endregion
    }
}
