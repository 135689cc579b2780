/*
 * Footer element that takes no layout space, since its width and height are both zero. It prints a
 * print-time stamp in 8-point text, centred in a band as wide as the context and as tall as the
 * current page's bottom margin.
 */
using Commons.Print.Documents;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;
using System;
using System.Drawing;
using ZENBELIO.Documents.Etats.Styles;

namespace ZENBELIO.Core.Print.Documents.Etats
{
    /// <summary>
    /// Element permettant d'afficher une mention "[Imprimé le dd/mm/yyyy à hh:mm]" en bas de l'état
    /// </summary>
    public class MentionFooter : PrintableElementBase
    {
        public override int GetWidth(IPrintContext context)
        {
            return 0;
        }

        public override int GetHeight(IPrintContext context)
        {
            return 0;
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            using (Brush textBrush = new SolidBrush(Color.Black))
            {
                // DateTime.Now is read once for the date and again for the time, so the two parts
                // come from two separate readings of the clock.
                printer.DrawString(new Font(Style.Default.Font.FontFamily, 8), 
                    new Rectangle(0, 0, context.Width, context.CurrentPage.PageProperties.Margins.Bottom), 
                    textBrush, 
                    $"[Imprimé le {ToLongDateStringOrdinal(DateTime.Now)} à {DateTime.Now.ToString("HH:mm")}]", 
                    StringAlignment.Center, 
                    StringAlignment.Center);
            }
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            // Returns an empty array rather than parts, since there is nothing to split.
            return new IElement[0];
        }
    }
}
