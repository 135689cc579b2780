/*
 * Draws the printer's calls onto a PDFsharp XGraphics surface, turning System.Drawing fonts,
 * brushes, pens, rectangles and images into PDFsharp objects through GdiAdapter. Text is measured
 * on a GDI+ graphics over a 1x1 bitmap at the screen DPI, with the width replaced by PDFsharp's
 * own when the text fits. Wrapping and justification are done word by word from those
 * measurements. Fonts not in World units are scaled by a constant and re-created in World units
 * before drawing. Dispose releases only the measuring graphics and bitmap, not the XGraphics.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;

namespace Commons.Print.Printers
{
    public class XGraphicsPrinter : IPrinter, IDisposable
    {
        private const string Space = " ";
        private const string NonBreakingSpace = "\u00A0";
        /// <summary>
        /// Surrounds a line break with spaces, so splitting on spaces yields it as a token of its
        /// own.
        /// </summary>
        private const string NewLineReplaceFormat = " {0} ";

        /// <summary>
        /// Right edge, vertical centre: used for the last word of each justified line so it ends at
        /// the rectangle's right edge.
        /// </summary>
        private static readonly PdfSharp.Drawing.XStringFormat RightFormat = new PdfSharp.Drawing.XStringFormat() { Alignment = PdfSharp.Drawing.XStringAlignment.Far, LineAlignment = PdfSharp.Drawing.XLineAlignment.Center };
        private readonly PdfSharp.Drawing.XGraphics graphics;
        private readonly float screenDpi;
        /// <summary>
        /// Measuring only: it draws on a 1x1 bitmap and never reaches the PDF; the printer owns it
        /// and its bitmap.
        /// </summary>
        private readonly Graphics measureGraphics;
        private readonly Bitmap measureBitmap;

        /// <summary>
        /// Multiplied into the size of any font not in World units: a 10-unit font becomes 13.3.
        /// </summary>
        private const float FontCorrection = 1.33f;
        private const float LineSpacingCorrection = 1f;

        /// <summary>
        /// string.Join over these values uses ToString; the words come from splitting on spaces, so
        /// the underscore replacement leaves them as they are.
        /// </summary>
        private struct WordWidth
        {
            private readonly string word;
            private readonly double wordWidth;

            public WordWidth(string word, double wordWidth)
            {
                this.word = word;
                this.wordWidth = wordWidth;
            }

            public string Word => word;

            public double Width => wordWidth;

            public override string ToString()
            {
                return word.Replace(' ', '_');
            }
        }

        public XGraphicsPrinter(PdfSharp.Drawing.XGraphics graphics,  float screenDpi)
        {
            this.graphics = graphics;
            // Anti-aliasing is set on the caller's XGraphics itself and stays set after this
            // printer is gone.
            this.graphics.SmoothingMode = PdfSharp.Drawing.XSmoothingMode.AntiAlias; 
            this.screenDpi = screenDpi;
            this.measureGraphics = GdiAdapter.CreateMeasureGraphics(screenDpi, out this.measureBitmap);
        }

        /// <summary>
        /// The measuring graphics, not the PDF surface: anything drawn on it is not printed.
        /// </summary>
        public Graphics Graphics => measureGraphics;

        /// <summary>
        /// The measuring graphics is disposed before its bitmap.
        /// </summary>
        public void Dispose()
        {
            measureGraphics.Dispose();
            measureBitmap.Dispose();
        }

        public float Dpi => screenDpi;

        public void Translate(float x, float y)
        {
            // An infinite offset in either direction is replaced by float.MinValue before reaching
            // the transform.
            if (float.IsInfinity(x))
            {
                x = float.MinValue;
            }
            if (float.IsInfinity(y))
            { 
                y = float.MinValue;
            }
            graphics.TranslateTransform(x, y);
        }

        public void RestoreState(object state)
        {
            // The state must be the XGraphicsState returned by SaveState; any other type fails the
            // cast.
            graphics.Restore((PdfSharp.Drawing.XGraphicsState)state);
        }

        public object SaveState()
        {
            return graphics.Save();
        }

        public void FillRectangle(Brush brush, Rectangle rectangle)
        {
            // XGraphics.DrawRectangle with a brush fills the rectangle.
            graphics.DrawRectangle(GdiAdapter.ToXBrush(brush), GdiAdapter.ToXRect(rectangle));
        } 

        public void DrawLine(Pen pen, Point p1, Point p2)
        {
            graphics.DrawLine(GdiAdapter.ToXPen(pen), GdiAdapter.ToXPoint(p1), GdiAdapter.ToXPoint(p2));
        }

        public void DrawRectangle(Pen pen, Rectangle rectangle)
        {
            graphics.DrawRectangle(GdiAdapter.ToXPen(pen), GdiAdapter.ToXRect(rectangle));
        }

        public void DrawString(Font font, Rectangle rectangle, Brush brush, string text)
        {
            DrawString(font, rectangle, brush, text, StringAlignment.Near, StringAlignment.Center);
        } 

        /// <summary>
        /// Draws in one call when the text fits on a line; otherwise splits it into words and draws
        /// line by line, breaking where the next word would overflow or at a line break, and places
        /// the block vertically by its wrapped height.
        /// </summary>
        public void DrawString(Font font, Rectangle layoutRectangle, Brush brush, string text, StringAlignment horizontalAlignment, StringAlignment verticalAlignement)
        {
            Font convertedFont = ConvertFontToWorldUnits(font);
            double lineHeight = convertedFont.GetHeight(Dpi);

            text = text ?? string.Empty;

            // The width of one space, measured with the caller's font, sizes the shift for
            // trailing spaces.
            SizeF w = MeasureStringCharacterRange(Space, font, int.MaxValue, LineSpacingCorrection, 1);
            float spaceWidth = w.Width;

            // Whitespace-only text becomes empty, so it draws nothing and causes no shift.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(text.Trim()))
            {
                text = string.Empty;
            }
            // Trailing spaces are counted and the rectangle is shifted left by their width,
            // rounded up; three spaces of width 4 shift it 12 units. Left-aligned text is not
            // shifted, so it starts at the rectangle's left edge.
            if (text.EndsWith(Space) == true && horizontalAlignment != StringAlignment.Near)
            {
                int count = 0;
                for (int i = text.Length - 1; i >= 0; i--)
                {
                    if (text[i] == Space[0])
                    {
                        count++;
                    }
                    else
                        break;
                }
                layoutRectangle.Offset((int)Math.Ceiling(-1 * count * spaceWidth), 0);
            } 


            // StringAlignment and the PDFsharp alignments are mapped by numeric value: Near,
            // Center and Far in order.
            var stringFormat = new PdfSharp.Drawing.XStringFormat
            {
                Alignment = (PdfSharp.Drawing.XStringAlignment)horizontalAlignment,
                LineAlignment = (PdfSharp.Drawing.XLineAlignment)verticalAlignement
            };

            // Measured without a width limit, so this is the text's width on a single line.
            w = MeasureStringF(text, font, int.MaxValue, LineSpacingCorrection);
            float wrappedTextWidth = w.Width;

            PdfSharp.Drawing.XRect xLayoutRectangle = GdiAdapter.ToXRect(layoutRectangle);
            // Only text strictly narrower than the rectangle and free of line breaks is drawn
            // whole, aligned by PDFsharp within the full rectangle.
            if (wrappedTextWidth < xLayoutRectangle.Width && !text.Contains(Environment.NewLine))
            {
                graphics.DrawString(text, GdiAdapter.ToXFont(convertedFont), GdiAdapter.ToXBrush(brush), GdiAdapter.ToXRect(layoutRectangle), stringFormat);
            }
            else
            {
                List<string> buffer = new List<string>();

               
                // Each line break becomes its own word so the loop can act on it.
                text = text.Replace(Environment.NewLine, string.Format(Space + "{0}" + Space, Environment.NewLine));

                // Empty entries are dropped, so a run of spaces comes back as a single space when
                // words are rejoined.
                string[] words = text.Split(Space.ToCharArray(),StringSplitOptions.RemoveEmptyEntries);

                // One line tall, starting at the rectangle's top; it moves down one line height
                // per drawn line.
                PdfSharp.Drawing.XRect r = new PdfSharp.Drawing.XRect(layoutRectangle.X, layoutRectangle.Y, layoutRectangle.Width, lineHeight);
                var newStringFormat = new PdfSharp.Drawing.XStringFormat
                { 
                    Alignment = (PdfSharp.Drawing.XStringAlignment)horizontalAlignment,
                    LineAlignment = PdfSharp.Drawing.XLineAlignment.Center
                };

                // The whole block's wrapped height places the first line: in a 100-high rectangle,
                // text 30 high starts 35 lower when centred and 70 lower when aligned far.
                Size textSize = MeasureString(text, font, layoutRectangle.Width, LineSpacingCorrection);
                int height = textSize.Height;
                if (verticalAlignement == StringAlignment.Center)
                {
                    r.Y += (layoutRectangle.Height - height) / 2d;
                }
                else if (verticalAlignement == StringAlignment.Far)
                {
                    r.Y += layoutRectangle.Height - height;
                }

                foreach (string word in words)
                {
                    if (word == Environment.NewLine)
                    {
                        // A break flushes the buffer even when it is empty, so two breaks in a row
                        // leave a blank line.
                        graphics.DrawString(string.Join(Space, buffer), GdiAdapter.ToXFont(convertedFont), GdiAdapter.ToXBrush(brush), r , newStringFormat);
                        buffer.Clear();
                        r.Y += lineHeight;
                    }
                    else
                    { 
                        // The words already on the line plus the next one are measured together;
                        // if that is wider than the line, the buffer is drawn first and the word
                        // starts the next line.
                        var widthAccumulator = MeasureStringF((string.Join(Space, buffer) + Space + word).Trim(), font, int.MaxValue, LineSpacingCorrection).Width;

                        if (widthAccumulator > r.Width)
                        {
                            graphics.DrawString(string.Join(Space, buffer), GdiAdapter.ToXFont(convertedFont), GdiAdapter.ToXBrush(brush), r, newStringFormat);
                            buffer.Clear();
                            r.Y += lineHeight;
                        }
                        buffer.Add(word);
                    }
                }

                // Draws the last line, which has no break or overflow to flush it.
                if (buffer.Count > 0)
                {
                    graphics.DrawString(string.Join(Space, buffer), GdiAdapter.ToXFont(convertedFont), GdiAdapter.ToXBrush(brush), r, newStringFormat);
                }
            }
            // Only a font created by the conversion is disposed; a World-unit font passed in is
            // the same instance and belongs to the caller.
            if (convertedFont != font) convertedFont.Dispose();
        }

        public void Rotate(double angle)
        {
            graphics.RotateTransform(angle);
        }

        public Size MeasureString(string text, Font font, int width, float lineSpacing)
        {
            SizeF size = MeasureStringF(text, font, width, lineSpacing);

            // Each dimension is rounded up: 10.2 by 14.0 becomes 11 by 14.
            return new Size((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
        }

        public SizeF MeasureStringF(string text, Font font, int width, float lineSpacing)
        {
            return MeasureStringCharacterRange(text, font, width, lineSpacing, 1);
        }

        private SizeF MeasureStringCharacterRange(string text, Font font, int width, float lineSpacing, float dpiRatio)
        {
            // Empty text or a null font measures as zero by zero.
            if (string.IsNullOrEmpty(text) || font == null)
            {
                return SizeF.Empty;
            }

            SizeF size = measureGraphics.MeasureString(text, font, width);
            // Mono's GDI+ rounds glyph widths; text that fits the width takes the width PDFsharp
            // draws it with.
            Font worldFont = ConvertFontToWorldUnits(font);
            // PDFsharp's single-line width of the text in World units.
            double pdfWidth = graphics.MeasureString(text, GdiAdapter.ToXFont(worldFont)).Width;
            if (worldFont != font) worldFont.Dispose();
            // If that width fits within the limit it replaces GDI+'s width, with GDI+'s height
            // kept; otherwise GDI+'s wrapped size is returned. With the usual int.MaxValue limit
            // PDFsharp's width is used.
            return pdfWidth <= width ? new SizeF((float)pdfWidth, size.Height) : size;
        }

        private static string ToString(IEnumerable<WordWidth> words)
        {
            return words.Aggregate(string.Empty, (current, w) => current + w.Word).TrimEnd();
        }

        /// <summary>
        /// Fills each full line edge to edge by spacing its words evenly; lines ended by a line
        /// break and the final line are drawn left-aligned without spacing.
        /// </summary>
        public void DrawJustifiedString(Font font, Rectangle _rectangle, Brush brush, string text, float lineSpacing)
        {
            RectangleF rectangle = _rectangle;
            Font convertedFont = ConvertFontToWorldUnits(font);

            // Text that fits on one line is left-aligned and vertically centred; convertedFont is
            // already in World units, so DrawString does not scale it again.
            if (graphics.MeasureString(text, GdiAdapter.ToXFont(convertedFont)).Width <= rectangle.Width)
            {
                DrawString(convertedFont, new Rectangle(
                    new Point((int)Math.Ceiling(rectangle.X), (int)Math.Ceiling(rectangle.Y)),
                    new Size((int)Math.Ceiling(rectangle.Width), (int)Math.Ceiling(rectangle.Height))),
                    brush, text, StringAlignment.Near, StringAlignment.Center);
                return;
            }

            // Split without removing empty entries, so each extra space gives an empty word.
            var words = text.Replace(Environment.NewLine, string.Format(NewLineReplaceFormat, Environment.NewLine)).Split(Space.ToCharArray(), StringSplitOptions.None);

            List<WordWidth> buffer = new List<WordWidth>();

            float lineHeight = (float)graphics.MeasureString("1234567890", GdiAdapter.ToXFont(convertedFont)).Height;
            // The height left after whole lines is handed out one unit per wrapped line: a
            // 100-high rectangle with 14-high lines leaves 2, so the first two wrapped lines each
            // drop one extra unit.
            float extraSpace = rectangle.Height % lineHeight;

            RectangleF r = new RectangleF(new PointF(rectangle.X, rectangle.Y), new SizeF(rectangle.Width, lineHeight));
            var centeredFormat = new PdfSharp.Drawing.XStringFormat
            {
                Alignment = PdfSharp.Drawing.XStringAlignment.Near,
                LineAlignment = PdfSharp.Drawing.XLineAlignment.Center
            };

            for (int i = 0; i < words.Length; i++)
            {
                string word = words[i];
                // Lines ended by a break are drawn top-left from the current position and do not
                // use the extra units.
                if (word == Environment.NewLine)
                {
                    var topLeftFormat = new PdfSharp.Drawing.XStringFormat
                    {
                        Alignment = PdfSharp.Drawing.XStringAlignment.Near,
                        LineAlignment = PdfSharp.Drawing.XLineAlignment.Near
                    };
                    graphics.DrawString(string.Join(Space, buffer).Trim(), GdiAdapter.ToXFont(convertedFont), GdiAdapter.ToXBrush(brush), r.X, r.Y, topLeftFormat);
                    buffer.Clear();
                    r.Y += lineHeight;
                    r.X = rectangle.Left;
                }
                else
                {
                    float wordWidth = MeasureStringF(word, convertedFont, int.MaxValue, lineSpacing).Width;

                    float widthAccumulator = MeasureStringF((string.Join(Space, buffer) + Space + word).Trim(), convertedFont, int.MaxValue, LineSpacingCorrection).Width;

                    // A line is justified only when it already holds a word and adding this one
                    // reaches the width; a first word wider than the line still goes on it.
                    if (widthAccumulator >= r.Width && buffer.Count > 0)
                    {
                        int count = buffer.Count - 1;
                        float wordWidths = MeasureStringF(string.Join("", buffer), convertedFont, int.MaxValue, lineSpacing).Width;
                        // Spare width per gap: a 200-wide rectangle whose words "ab", "cd", "ef"
                        // measure 60 together gives (200 - 60) / 2 = 70.
                        float slack = (rectangle.Width - wordWidths) / count;
                        string drawnText = "";
                        var startingX = r.X;

                        // Every word but the last is drawn left at r.X; with "ab" 20 wide, "cd"
                        // lands 20 + 70 = 90 from the start.
                        for (int j = 0; j < buffer.Count - 1; j++)
                        {
                            drawnText += buffer[j].Word.Trim();
                            graphics.DrawString(buffer[j].Word.Trim(), GdiAdapter.ToXFont(convertedFont), GdiAdapter.ToXBrush(brush), GdiAdapter.ToXRect(r), centeredFormat);

                            // Each word's x is the start plus the width of the words drawn so far
                            // plus one gap after each of them.
                            r.X = startingX + MeasureStringF(drawnText.Trim(), convertedFont, int.MaxValue, lineSpacing).Width + ((j + 1) * slack);
                        }

                        var newR = new RectangleF(new PointF(rectangle.X, r.Y), new SizeF(rectangle.Width, lineHeight));
                        // The last word is drawn against the right edge of a full-width rectangle,
                        // ending the line exactly; a single buffered word is drawn this way alone.
                        graphics.DrawString(buffer[buffer.Count - 1].Word.Trim(), GdiAdapter.ToXFont(convertedFont), GdiAdapter.ToXBrush(brush), GdiAdapter.ToXRect(newR), RightFormat);
                        buffer.Clear();
                        r.Y += (lineHeight + (extraSpace > 0 ? 1 : 0));
                        r.X = rectangle.Left;
                        extraSpace--;
                    }

                    buffer.Add(new WordWidth(word, wordWidth));

                    // The final word flushes the buffer as a left-aligned, unjustified last line.
                    if (i == words.Length - 1)
                    {
                        var leftFormat = new PdfSharp.Drawing.XStringFormat
                        {
                            Alignment = PdfSharp.Drawing.XStringAlignment.Near,
                            LineAlignment = PdfSharp.Drawing.XLineAlignment.Near
                        };
                        graphics.DrawString(string.Join(Space, buffer).Trim(), GdiAdapter.ToXFont(convertedFont), GdiAdapter.ToXBrush(brush), r.X, r.Y, leftFormat);
                    }
                }
            }
        }

        public void DrawString(Font font, Point p, Brush brush, string text)
        {
            graphics.DrawString(text, GdiAdapter.ToXFont(ConvertFontToWorldUnits(font)), GdiAdapter.ToXBrush(brush), GdiAdapter.ToXPoint(p));
        }

        public void DrawImage(Image image, Rectangle rectangle)
        {
            graphics.DrawImage(GdiAdapter.ToXImage(image), GdiAdapter.ToXRect(rectangle));
        }

        public void DrawImage(Image image, Rectangle srcRectangle, Rectangle destRectangle)
        {
            // The source rectangle is given in points.
            graphics.DrawImage(GdiAdapter.ToXImage(image), GdiAdapter.ToXRect(destRectangle), GdiAdapter.ToXRect(srcRectangle), PdfSharp.Drawing.XGraphicsUnit.Point);
        }

        public static Font ConvertFontToWorldUnits(Font font)
        {
            // Null passes through as null.
            if (font == null)
            {
                return font;
            }

            // A World-unit font is returned as the same instance; any other gets a new font that
            // the caller must dispose, which is why callers compare it with the original before
            // disposing.
            return font.Unit != GraphicsUnit.World
                ? new Font(
                    font.FontFamily,
                    font.Size * FontCorrection,
                    font.Style,
                    GraphicsUnit.World)
                : font;
        }

    }
    /// <summary>
    /// Hands System.Drawing fonts, brushes, pens, images and shapes to the PDFsharp Core build,
    /// which has no GDI+ overloads, and gives the printer a GDI+ graphics to measure text on.
    /// </summary>
    internal static class GdiAdapter
    {
        public static Graphics CreateMeasureGraphics(float dpi, out Bitmap bitmap)
        {
            // PdfFontResolver.Register runs here, before the printer builds any XFont.
            PdfFontResolver.Register();
            bitmap = new Bitmap(1, 1);
            // The 1x1 bitmap gets the screen DPI so GDI+ measures text at that resolution.
            bitmap.SetResolution(dpi, dpi);
            Graphics graphics = Graphics.FromImage(bitmap);
            // Unhinted glyph widths, as PDF text has.
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            return graphics;
        }

        public static PdfSharp.Drawing.XFont ToXFont(Font font)
        {
            // The family name and size carry over as they are, and the style by its numeric flag
            // value.
            return new PdfSharp.Drawing.XFont(font.FontFamily.Name, font.Size, (PdfSharp.Drawing.XFontStyleEx)(int)font.Style);
        }

        public static PdfSharp.Drawing.XBrush ToXBrush(Brush brush)
        {
            // Only solid brushes keep their colour; any other brush becomes black.
            var solidBrush = brush as SolidBrush;
            return new PdfSharp.Drawing.XSolidBrush(PdfSharp.Drawing.XColor.FromArgb(solidBrush != null ? solidBrush.Color.ToArgb() : Color.Black.ToArgb()));
        }

        public static PdfSharp.Drawing.XPen ToXPen(Pen pen)
        {
            // Only colour and width carry over; other pen settings are dropped.
            return new PdfSharp.Drawing.XPen(PdfSharp.Drawing.XColor.FromArgb(pen.Color.ToArgb()), pen.Width);
        }

        public static PdfSharp.Drawing.XImage ToXImage(Image image)
        {
            // The image is re-encoded as PNG in memory and loaded from there; the position is
            // reset to 0 so loading reads from the start.
            var stream = new System.IO.MemoryStream();
            image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            stream.Position = 0;
            return PdfSharp.Drawing.XImage.FromStream(stream);
        }

        public static PdfSharp.Drawing.XPoint ToXPoint(PointF point)
        {
            return new PdfSharp.Drawing.XPoint(point.X, point.Y);
        }

        public static PdfSharp.Drawing.XRect ToXRect(RectangleF rectangle)
        {
            return new PdfSharp.Drawing.XRect(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }
    }

    public static class PrinterExtensions
    {
        /// <summary>
        /// Drawing is left to the borders object; a null borders throws.
        /// </summary>
        public static void PrintBorder(this IPrinter printer, Commons.Print.Elements.ElementBorders borders, Rectangle rect)
        {
            borders.Print(printer, rect);
        }
    }
}
