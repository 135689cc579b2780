/*
 * Lays out and draws one letter paragraph part in its padding box, with three modes chosen by how
 * the resolved text starts. Text starting with "• " is cut into bullet items, each drawn on its
 * own line with a bullet glyph and an indent. Text starting with "    • " is drawn as one nested
 * bullet. Anything else is drawn as a single block. GetHeight adds paragraph spacing between
 * bullet items so the reserved height matches what Print lays out.
 */
using System;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;
using ZENBELIO.Documents.Lettres;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZENBELIO.Core.Print.Documents.Lettres
{
    class ParagraphePartElement : PrintableElementBase
    {
        /// <summary>
        /// Vertical gap in units of the element's coordinates, added before the part when
        /// ParagrapheSpacing is set and between bullet items.
        /// </summary>
        private const int ParagrapheSpacing = 10;
        /// <summary>
        /// Horizontal shift applied to bullet text; nested bullets use it twice.
        /// </summary>
        private const int Indent = 15;
        private readonly ParagraphePart part;

        public ParagraphePartElement(ParagraphePart part)
        {
            if (part == null) { throw new System.ArgumentNullException("part"); }
            this.part = part;
        }

        public override int GetWidth(IPrintContext context)
        {
            // Any "• " anywhere in the text narrows the width by Indent. Example: width 500 with
            // 20 padding on each side gives 460, or 445 with bullets.
            return context.Width - part.Padding.Left - part.Padding.Right - (part.ResolvedText.Contains("• ") ? Indent : 0);
        }

        public override int GetHeight(IPrintContext context)
        {
            // Normalises line breaks the same way Print does, so both measure the same string.
            var text = part.ResolvedText.Replace("\r\r", "\r").Replace("\n", Environment.NewLine);
            // Counts the non-empty pieces around "• ". Text without bullets gives 1 and adds no
            // spacing; "• a• b" gives 2 and adds one gap of 10. Empty text gives 0 and also adds
            // none.
            int numerPoints = text.Split(new string[] { "• " }, StringSplitOptions.RemoveEmptyEntries).Length;
            return (part.ParagrapheSpacing ? ParagrapheSpacing : 0) + MeasureStringHeight(text, part.Font, GetWidth(context), context.Printer)
                    + part.Padding.Top + part.Padding.Bottom + 
                    (numerPoints >= 1 ? (numerPoints - 1) * ParagrapheSpacing : 0);
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            var text = part.ResolvedText.Replace("\r\r", "\r").Replace("\n", Environment.NewLine);
            // Default box for the non-bullet mode: placed at the padding origin and sized to the
            // whole normalised text.
            Rectangle rect = new Rectangle(part.Padding.Left, part.Padding.Top,
                                  GetWidth(context),
                                  MeasureStringHeight(text, part.Font, GetWidth(context), 1.0f, context.Printer));
            if (text.StartsWith("• "))
            {
                string[] strs = text.Split(new string[] {"• "}, StringSplitOptions.RemoveEmptyEntries);
                // Running vertical position; each drawn item advances it, skipped blank pieces do
                // not.
                int top = part.Padding.Top;
                foreach(var str in strs)
                {
                    // Drops any remaining "• " markers and surrounding whitespace. Pieces that end
                    // up empty are skipped entirely, so no bullet glyph is drawn for them.
                    var str2 = str.Replace("• ", "").Trim();
                    if(!string.IsNullOrEmpty(str2))
                    {
                        rect = new Rectangle(part.Padding.Left, top,
                                  GetWidth(context),
                                  MeasureStringHeight(str2, part.Font, GetWidth(context), 1.0f, context.Printer));
                        printer.DrawString(part.Font, rect, Brushes.Black, "•", StringAlignment.Near, StringAlignment.Near);
                        rect.X += Indent;
                        // Re-measures the item against the width left after the indent, because
                        // the text now starts at padding.Left + Indent.
                        rect.Height = MeasureStringHeight(str2, part.Font, GetWidth(context) - rect.X, 1.0f, context.Printer);
                        // With an alignment outside these four cases, only the bullet glyph of the
                        // item is drawn.
                        switch (part.Alignment)
                        {

                            case ParagrapheAlignment.Left:
                                printer.DrawString(part.Font, rect, Brushes.Black, str2, StringAlignment.Near, StringAlignment.Center);
                                break;
                            case ParagrapheAlignment.Center:
                                printer.DrawString(part.Font, rect, Brushes.Black, str2, StringAlignment.Center, StringAlignment.Center);
                                break;
                            case ParagrapheAlignment.Right:
                                printer.DrawString(part.Font, rect, Brushes.Black, str2, StringAlignment.Far, StringAlignment.Center);
                                break;
                            case ParagrapheAlignment.Justified:
                                printer.DrawJustifiedString(part.Font, rect, Brushes.Black, str2, 1.0f);
                                break;
                        }
                        // The next item starts below this one, after the
                        // paragraph spacing.
                        top += rect.Height + ParagrapheSpacing;
                    }
                }
            }
            else if (text.StartsWith("    • "))
            {
                // A nested bullet starts one Indent in, and its box is narrowed to match.
                rect.X += Indent;
                rect.Width -= Indent;
                printer.DrawString(part.Font, rect, Brushes.Black, "•", StringAlignment.Near, StringAlignment.Near);
                // The text then moves a second Indent past the glyph.
                rect.X += Indent;
                // Removes every "    • " in the text, not just the leading one.
                text = text.Replace("    • ", "");
                rect.Height = MeasureStringHeight(text, part.Font, GetWidth(context) - rect.X, 1.0f, context.Printer);
                switch (part.Alignment)
                {
                    
                    case ParagrapheAlignment.Left:
                        printer.DrawString(part.Font, rect, Brushes.Black, text, StringAlignment.Near, StringAlignment.Center);
                        break;
                    case ParagrapheAlignment.Center:
                        printer.DrawString(part.Font, rect, Brushes.Black, text, StringAlignment.Center, StringAlignment.Center);
                        break;
                    case ParagrapheAlignment.Right:
                        printer.DrawString(part.Font, rect, Brushes.Black, text, StringAlignment.Far, StringAlignment.Center);
                        break;
                    case ParagrapheAlignment.Justified:
                        printer.DrawJustifiedString(part.Font, rect, Brushes.Black, text, 1.0f);
                        break;
                }
            }
            else
            {
                // Plain text is drawn in the box measured at the start; the vertical centring
                // applies within that measured height.
                switch (part.Alignment)
                {

                    case ParagrapheAlignment.Left:
                        printer.DrawString(part.Font, rect, Brushes.Black, text, StringAlignment.Near, StringAlignment.Center);
                        break;
                    case ParagrapheAlignment.Center:
                        printer.DrawString(part.Font, rect, Brushes.Black, text, StringAlignment.Center, StringAlignment.Center);
                        break;
                    case ParagrapheAlignment.Right:
                        printer.DrawString(part.Font, rect, Brushes.Black, text, StringAlignment.Far, StringAlignment.Center);
                        break;
                    case ParagrapheAlignment.Justified:
                        printer.DrawJustifiedString(part.Font, rect, Brushes.Black, text, 1.0f);
                        break;
                }
            }
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }
    }
}
