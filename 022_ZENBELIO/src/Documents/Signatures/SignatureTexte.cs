/*
 * Signature block with a caption placed either to the right of the signing line or beneath it,
 * above a fixed space for the signature itself. Setting Text, Font or Under zeros the stored text
 * size when there is nothing to draw, but the size is measured only in GetHeight. Draw and the
 * line paddings read that stored size, so GetHeight must run before Draw, as SignatureTable does.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using Commons.Print.Printers;

namespace ZENBELIO.Documents.Signatures
{
    public class SignatureTexte : Signature
    {

        private string text;
        private Font font;
        private bool under;

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                Update();
            }
        }

        public Font Font
        {
            get { return font; }
            set
            {
                font = value;
                Update();
            }
        }

        public bool Under
        {
            get { return under; }
            set
            {
                under = value;
                Update();
            }
        }

        public int SignatureSpace
        {
            get { return signatureSpace; }
            set { signatureSpace = value; }
        }

        private int textHeight;
        private int textWidth;

        private const int TextPadding = 2;

        private int signatureSpace = 30;

        public override int GetHeight(IPrinter printer)
        {
            if (printer == null)
                throw new ArgumentNullException("printer");
            // Without a font the size is empty, so the block is only TopOffset plus SignatureSpace
            // high.
            Size size = font == null ? Size.Empty : printer.MeasureString(text, font, int.MaxValue, 1.0f);
            textHeight = size.Height;
            textWidth = size.Width;
            return GetHeight();
        }

        public override int GetHeight(Graphics graphics)
        {
            if (graphics == null)
                throw new ArgumentNullException("graphics");

            // This hint stays set on the caller's Graphics after the call returns.
            graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            SizeF size = font == null ? SizeF.Empty : graphics.MeasureString(text, font, new PointF(0, 0), StringFormat.GenericTypographic);
            textHeight = (int)size.Height;
            textWidth = (int)size.Width;
            return GetHeight();
        }

        private int GetHeight()
        {
            if (string.IsNullOrEmpty(text))
                return TopOffset + SignatureSpace;

            // Both remaining branches give the same total; the caption adds its height whether it
            // sits beside the line or under it.
            if (under)
                return TopOffset + textHeight + SignatureSpace;

            return textHeight + TopOffset + SignatureSpace;

        }

        public override int LineRightPadding
        {
            // Beside the line, the line stops textWidth + 2 short of the right edge to leave room
            // for the caption. Under it, the line runs the full width.
            get { return under ? 0 : textWidth + TextPadding; }
        }

        public override int LineBottomPadding
        {
            // Under the line, the line is raised by textHeight + 4 so the caption fits below it.
            // With TopOffset 0, textHeight 14 and a rectangle at Y 0 of height 44, the line sits
            // at 26 and the caption starts at 32.
            get { return under ? textHeight + DefaultLineBottomPadding + TextPadding : DefaultLineBottomPadding; }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public override void Draw(IPrinter printer, Rectangle rect)
        {
            // The caption's X is taken from rect.X + MaxWidth, so it meets the line's right end
            // only in a MaxWidth-wide rectangle, which is what SignatureTable passes.
            if (!string.IsNullOrEmpty(text) && font != null)
                printer.DrawString(font, under ? new Point(rect.X, rect.Y + SignatureSpace + TextPadding) : new Point(rect.X + MaxWidth - LineRightPadding, rect.Y + SignatureSpace + 2), Brushes.Black, text);
            base.Draw(printer, rect);
        }

        public override void Draw(Graphics graphics, Rectangle rect)
        {
            if (!string.IsNullOrEmpty(text) && font != null)
                graphics.DrawString(text, font, Brushes.Black,  under ? new Point(rect.X, rect.Y + SignatureSpace + TextPadding) : new Point(rect.X + MaxWidth - LineRightPadding, rect.Y + SignatureSpace + 2));
            base.Draw(graphics, rect);
        }

        private void Update()
        {
            if (string.IsNullOrEmpty(text) || font == null)
            {
                textHeight = 0;
                textWidth = 0;
                return;
            }
        }
    }
}
