/*
 * Prints a page header with the bold "Feuille de travail - " label followed by the document title
 * on the left and the form's section right-aligned on the same line. Below it, a small
 * right-aligned "Page x de y" line is drawn. The reported height is a fixed 50, whatever the
 * measured text.
 */
namespace ZENBELIO.Documents.MissionExamen.Print.Element
{
    using System.Drawing;
    using Commons.Print.Elements;
    using Commons.Print.PrintEngines;
    using Commons.Print.Printers;
    using ZENBELIO.Core.Print;
    using ZENBELIO.Documents.Etats.Styles;

    internal class FormHeader : PrintableElementBase
    {
        #region Fields

        private readonly Form form;
        private const string HeaderText = "Feuille de travail - ";
        private static readonly Font TitreBoldFont = new Font(Style.Default.Font.FontFamily, 14, FontStyle.Bold);
        private static readonly Font TitreRegular = new Font(Style.Default.Font.FontFamily, 14);
        private static readonly Font TitreSmall = new Font(Style.Default.Font.FontFamily, 8);
        private const string PageTextFormat = "Page {0} de {1}";

        #endregion

        #region Constructors

        public FormHeader(Form form)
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
            var height = context.Printer.MeasureString(HeaderText, TitreBoldFont, context.Width, 1.0f).Height;
            // Measured with unlimited width so the label stays on one line; this width is the
            // offset where the title starts.
            var width = context.Printer.MeasureString(HeaderText, TitreBoldFont, int.MaxValue, 1.0f).Width;
            var box = new Rectangle(0, 0, context.Width, height);
            using (Brush brush = new SolidBrush(Color.Black))
            {
                printer.DrawString(TitreBoldFont, box, brush, HeaderText, StringAlignment.Near, StringAlignment.Near);
                // Drawn before the translation, so the right alignment uses the full-width box at
                // the page's left origin.
                printer.DrawString(TitreBoldFont, box, brush, form.Section, StringAlignment.Far, StringAlignment.Near);
                printer.Translate(width, 0);
                printer.DrawString(TitreRegular, box, brush, form.Document.Titre);
                // Resets the origin to the top left before moving down one line for the page
                // number; saved again so the final restore finds it on the PDF printer's stack too.
                printer.RestoreState(state);
                state = printer.SaveState();
                printer.Translate(0, height);
                // Adds one to CurrentPageNumber, so a value of 0 prints as "Page 1 de 3" when
                // TotalPages is 3.
                printer.DrawString(TitreSmall, box, brush, string.Format(PageTextFormat, context.CurrentPageNumber + 1, context.TotalPages), StringAlignment.Far, StringAlignment.Near);
            }
            printer.RestoreState(state);
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            // Returns no pieces to split into.
            return new IElement[0];
        }

        #endregion
    }
}
