/*
 * Implements IPrinter on a GDI+ Graphics. Shapes and images go straight to the Graphics.
 * Translate, SaveState and RestoreState map to its transform and GraphicsState, so callers can
 * nest origins. Text drawing adds alignment handling: trailing spaces are trimmed and made up for
 * by shifting, text with tabs is placed by measuring and translating, and DrawJustifiedString
 * breaks words into lines that fill the rectangle's width. Measurements are taken on a private 1×1
 * bitmap rather than on the target Graphics, so its transform does not affect them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;

namespace Commons.Print.Printers
{
    public class GraphicsPrinter : IPrinter
    {
        private const string Space = " ";
        private const string NonBreakingSpace = "\u00A0";
        /// <summary>
        /// Wraps each newline in spaces, so that splitting on spaces in DrawJustifiedString leaves
        /// the newline as a word of its own.
        /// </summary>
        private const string NewLineReplaceFormat = " {0} ";
        private const string Tab = "\t";
        private readonly Graphics graphics;
        private readonly float screenDpi;
        private const string TabSpaces = "     ";

        /// <summary>
        /// Sets anti-aliased grid-fit text on the Graphics passed in, which changes the caller's
        /// object. screenDpi becomes Dpi, which is used for font line heights.
        /// </summary>
        public GraphicsPrinter(Graphics graphics, float screenDpi)
        {
            this.graphics = graphics;
            this.graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            this.screenDpi = screenDpi;
        }

        public Graphics Graphics
        {
            get { return this.graphics; }
        }

        public float Dpi
        {
            get { return this.screenDpi; }
        }

        public void DrawLine(Pen pen, Point p1, Point p2)
        {
            this.graphics.DrawLine(pen, p1, p2);
        }

        public void DrawRectangle(Pen pen, Rectangle rectangle)
        {
            this.graphics.DrawRectangle(pen, rectangle);
        }

        public void DrawString(Font font, Rectangle rectangle, Brush brush, string text)
        {
            // Left-aligned and vertically centred.
            this.DrawString(font, rectangle, brush, text, StringAlignment.Near, StringAlignment.Center);
        }

        /// <summary>
        /// Right-aligned format used for the last word of each justified line, so that the line
        /// ends at the rectangle's right edge.
        /// </summary>
        private static readonly StringFormat RightFormat =
            new StringFormat(StringFormat.GenericTypographic)
            {
                Alignment = StringAlignment.Far,
                LineAlignment = StringAlignment.Near
            };

        public void DrawString(Font font, Rectangle layoutRectangle, Brush brush, string text,
                               StringAlignment horizontalAlignment, StringAlignment verticalAlignement)
        {
            text = text ?? string.Empty;
            // One line of the font at Dpi, rounded up. Vertical alignment is honoured only when
            // the rectangle is at least two lines tall; otherwise the text is centred.
            int height = (int)Math.Ceiling(font.GetHeight(this.Dpi));
            // Trailing spaces are trimmed before drawing, so the rectangle is shifted left by
            // their measured width instead (half of it when centred, none when left-aligned). For
            // example, two trailing spaces at 4 px each move right-aligned text 8 px left.
            if (text.EndsWith(Space))
            {
                int trailingSpaces = 0;
                int i = text.Length - 1;
                // Counts spaces back from the end. The post-decrement moves i before the next
                // test, and i >= 0 stops an all-space string at its first character.
                while (i >= 0 && text[i--] == Space[0])
                {
                    trailingSpaces++;
                }

                float spaceWidth = this.graphics.MeasureString(Space, font).Width;
                float shiftFactor = horizontalAlignment == StringAlignment.Far ? 1f
                    : horizontalAlignment == StringAlignment.Center ? 0.5f : 0f;
                // The offset is cast to int, which drops any fraction toward zero.
                layoutRectangle.Offset((int)(-shiftFactor * trailingSpaces * spaceWidth), 0);
            }

            if (!text.Contains(Tab))
            {
                StringFormat format =
                    new StringFormat(StringFormat.GenericTypographic)
                    {
                        Alignment = horizontalAlignment,
                        LineAlignment =
                            layoutRectangle.Height >= 2 * height ? verticalAlignement : StringAlignment.Center
                    };
                // MeasureTrailingSpaces, LineLimit (only whole lines are shown) and NoClip. A new
                // format is built and disposed on every call.
                format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                format.FormatFlags |= StringFormatFlags.LineLimit;
                format.FormatFlags |= StringFormatFlags.NoClip;
                this.graphics.DrawString(text.TrimEnd(Space[0]), font, brush, layoutRectangle, format);
                format.Dispose();
            }
            else
            {
                // Text with tabs is drawn with the default format. Its size is measured and the
                // Graphics is translated to align it, inside a saved state so the translation is
                // undone after drawing.
                GraphicsState gs = this.graphics.Save();
                SizeF strSize =
                    this.MeasureStringF(text.TrimEnd(Space[0]), font, layoutRectangle.Width, 1);
                double width = Math.Round(strSize.Width);
                double textHeight = Math.Round(strSize.Height);
                switch (horizontalAlignment)
                {
                    case StringAlignment.Center:
                        // Example: a rectangle 200 wide with text 151 wide gives (int)49 / 2f =
                        // 24.5.
                        this.graphics.TranslateTransform((int)(layoutRectangle.Width - width) / 2f, 0);
                        break;
                    case StringAlignment.Far:
                        this.graphics.TranslateTransform((float)(int)(layoutRectangle.Width - width), 0);
                        break;
                    case StringAlignment.Near:
                        break;
                }

                // Same rule as the untabbed path: vertical placement applies only to rectangles of
                // two lines or more.
                if (layoutRectangle.Height >= 2*height)
                {
                    switch (verticalAlignement)
                    {
                        case StringAlignment.Center:
                            this.graphics.TranslateTransform(0, (float)(int)((layoutRectangle.Height - textHeight) / 2));
                            break;
                        case StringAlignment.Near:
                            break;
                        case StringAlignment.Far:
                            this.graphics.TranslateTransform(0, (float)(int)(layoutRectangle.Height - textHeight));
                            break;
                    }
                }

                this.graphics.DrawString(text.TrimEnd(Space[0]), font, brush, layoutRectangle);
                this.graphics.Restore(gs);
            }
        }

        private static readonly CharacterRange[] CharacterRangesArray = new CharacterRange[1];

        /// <summary>
        /// Measures text on a fresh 1×1 bitmap at the target's DPI, so the target's transform and
        /// clip play no part. The width comes from the bounds of one character range covering the
        /// whole text on a single unwrapped line, converted from pixels to hundredths of an inch
        /// and capped at width. The height comes from TextUtils.MeasureString on the same bitmap
        /// reset to 100 DPI, multiplied by dpiRatio. Empty or null text gives SizeF.Empty.
        /// </summary>
        private static SizeF MeasureStringCharacterRange(Graphics graphics, string text, Font font, int width, float lineSpacing, float dpiRatio)
        {
            if (string.IsNullOrEmpty(text))
                return SizeF.Empty;
            var bitmap = new Bitmap(1, 1);
            bitmap.SetResolution(graphics.DpiX, graphics.DpiY);

            Graphics newGraphics = Graphics.FromImage(bitmap);
            newGraphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

            graphics = newGraphics;

            text = text ?? string.Empty;
            CharacterRange[] characterRanges = { new CharacterRange(0, text.Length) };

            // Here we measure the string with a maximum width so it's accurate
            var layoutRect = new RectangleF(0, 0, width / dpiRatio, float.MaxValue);

            // Set font alignment
            var format = StringFormat.GenericTypographic.Clone() as StringFormat;
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Near;

            format.FormatFlags |= StringFormatFlags.NoWrap;
            format.FormatFlags |= StringFormatFlags.NoClip;

            // Set to use character ranges
            format.SetMeasurableCharacterRanges(characterRanges);

            // We now need to get the Region that describe the CharacterRange
            var regions = graphics.MeasureCharacterRanges(text, font, layoutRect, format);

            // If no characters, exit
            if (regions.Length == 0)
            {
                newGraphics.Dispose();
                bitmap.Dispose();
                return Size.Empty;
            }

            // then the bounds!
            var boundsCan = regions[0].GetBounds(graphics);

            // Example: 192 px at 96 DPI gives 200 hundredths of an inch.
            var tempWidth = boundsCan.Width * 100 / graphics.DpiX;

            if (tempWidth > width)
            {
                tempWidth = width;
            }

            // Each graphics is disposed before its bitmap: left to the finalizer, one could be
            // deleted after its bitmap was freed.
            regions[0].Dispose();
            format.Dispose();
            newGraphics.Dispose();

            // At 100 DPI one pixel is one hundredth of an inch, the same unit as the width.
            bitmap.SetResolution(100f, 100f);
            newGraphics = Graphics.FromImage(bitmap);
            newGraphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

            graphics = newGraphics;

            var measuredSize = TextUtils.MeasureString(text, font, width, graphics);

            var height = measuredSize.Height * dpiRatio;
            newGraphics.Dispose();
            bitmap.Dispose();

            return new SizeF(tempWidth, height);
        }

        public Size MeasureString(string text, Font font, int width, float lineSpacing)
        {
            var measureStringF = MeasureStringF(text, font, width, lineSpacing);
            // Both sides round up: 12.2 by 8.01 becomes 13 by 9.
            return new Size((int) Math.Ceiling(measureStringF.Width), (int) Math.Ceiling(measureStringF.Height));
        }

        public void Rotate(double angle)
        {
            this.graphics.RotateTransform((float)angle);
        }

        public SizeF MeasureStringF(string text, Font font, int width, float lineSpacing)
        {
            // A dpiRatio of 1 leaves both the layout width and the measured height unscaled.
            return MeasureStringCharacterRange(this.graphics, text, font, width, lineSpacing, 1);
        }

        /// <summary>
        /// Lays text out line by line, filling each full line to the rectangle's width by widening
        /// the gaps between words. The last line of each paragraph and of the text stays
        /// left-aligned. Text that fits on one line goes to DrawString instead, left-aligned and
        /// placed at the bottom of the rectangle when the rectangle is at least two lines tall.
        /// </summary>
        public void DrawJustifiedString(Font font, Rectangle rectangle, Brush brush, string text, float lineSpacing)
        {
            if (MeasureStringF(text, font, int.MaxValue, lineSpacing).Width <= rectangle.Width)
            {
                DrawString(font, new Rectangle(rectangle.Location, new Size(rectangle.Width, rectangle.Height)), brush, text, StringAlignment.Near, StringAlignment.Far);
                return;
            }

            StringFormat format =
                new StringFormat(StringFormat.GenericTypographic)
                {
                    Alignment = StringAlignment.Near,
                    LineAlignment = StringAlignment.Near
                };

            string paragraphReplace = string.Format(NewLineReplaceFormat, Environment.NewLine);
            string textToDraw = text.Replace(Environment.NewLine, paragraphReplace);
            // Double spaces are replaced once before splitting, and the newline padding leaves
            // each newline as its own word.
            string[] words = textToDraw.Replace("  ", Space).Split(Space.ToCharArray());

            List<WordWidth> buffer = new List<WordWidth>();
            // Dpi returns screenDpi, so the ratio is 1 and a line is the font height times
            // lineSpacing, rounded up.
            int height = (int)Math.Ceiling(font.GetHeight(this.Dpi) * (this.Dpi / this.screenDpi) * lineSpacing);
            // Pixels left over below the last whole line are spread one per line break. Example: a
            // rectangle 95 high with lines of 30 leaves 5, so the first five breaks step down 31.
            int remainder = rectangle.Height % height;
            RectangleF lineRectangle = new RectangleF(new PointF(rectangle.X, rectangle.Y), new SizeF(rectangle.Width, height));
            for (int i = 0; i < words.Length; i++)
            {
                string word = words[i];
                // A newline draws the buffered words unjustified at the line start and begins a
                // new line.
                if (word == Environment.NewLine)
                {
                    this.graphics.DrawString(string.Join(Space, buffer).Trim(), font, brush, lineRectangle.X, lineRectangle.Y, format);
                    buffer.Clear();
                    lineRectangle.Y += height + (remainder-- > 0 ? 1 : 0);
                    lineRectangle.X = rectangle.Left;
                    continue;
                }

                float wordWidth = MeasureStringF(word, font, int.MaxValue, lineSpacing).Width;
                // string.Join over the buffer goes through WordWidth.ToString. The candidate line
                // is the buffer plus this word; once it reaches the line width, the buffer is
                // drawn justified and this word starts the next line.
                string s = (( string.Join(Space, buffer) + Space + word) ).Trim();
                float bufferWidth = MeasureStringF(s, font, int.MaxValue, lineSpacing).Width;
                if (bufferWidth >= lineRectangle.Width && buffer.Count > 0)
                {
                    int spaces = buffer.Count - 1;
                    float charsWidth = MeasureStringF(string.Join("", buffer), font, int.MaxValue, lineSpacing).Width;
                    float spaceWidth = (rectangle.Width - charsWidth) / spaces;
                    for (int j = 0; j < (buffer.Count - 1); j++)
                    {
                        this.graphics.DrawString(buffer[j].Word.Trim(), font, brush, lineRectangle, format);
                        lineRectangle.X += MeasureStringF(buffer[j].Word.Trim(), font, int.MaxValue, lineSpacing).Width + spaceWidth;
                    }
                    RectangleF tempLineRectangle = new RectangleF(new PointF(rectangle.X, lineRectangle.Y), new SizeF(rectangle.Width, height));
                    this.graphics.DrawString(buffer[buffer.Count - 1].Word.Trim(), font, brush, tempLineRectangle, RightFormat);
                    buffer.Clear();
                    lineRectangle.Y += height + (remainder-- > 0 ? 1 : 0);
                    lineRectangle.X = rectangle.Left;
                }
                buffer.Add(new WordWidth(word, wordWidth));

                // After the last word, the remaining buffer is drawn left-aligned. A trailing
                // newline word never reaches this draw, because its branch continues first.
                if (i == words.Length - 1)
                {
                    string line = ToString(buffer);
                    this.graphics.DrawString(line, font, brush, lineRectangle.X, lineRectangle.Y, format);
                }
            }
        }

        private static string ToString(IEnumerable<WordWidth> words)
        {
            // Joins the words with single spaces, trims the end, and strips leading spaces and
            // non-breaking spaces.
            return words.Aggregate(string.Empty, (current, w) => current + w.Word + Space).TrimEnd().TrimStart(NonBreakingSpace[0], Space[0]);
        }

        public void FillRectangle(Brush brush, Rectangle rectangle)
        {
            this.graphics.FillRectangle(brush, rectangle);
        }

        public void Translate(float x, float y)
        {
            this.graphics.TranslateTransform(x, y);
        }

        public object SaveState()
        {
            return this.graphics.Save();
        }

        public void RestoreState(object state)
        {
            // state must be an object returned by SaveState on this printer; anything else fails
            // the cast.
            this.graphics.Restore((GraphicsState)state);
        }

        public void DrawImage(Image image, Rectangle rectangle)
        {
            this.graphics.DrawImage(image, rectangle);
        }

        /// <summary>
        /// Argument order differs from Graphics.DrawImage: the source comes first here, and it is
        /// read in pixels.
        /// </summary>
        public void DrawImage(Image image, Rectangle srcRectangle, Rectangle destRectangle)
        {
            this.graphics.DrawImage(image, destRectangle, srcRectangle, GraphicsUnit.Pixel);
        }

        public void DrawString(Font font, Point p, Brush brush, string text)
        {
            // Draws at the point with the default format, without the trimming or alignment
            // handling of the rectangle overloads.
            this.graphics.DrawString(text, font, brush, p);
        }

        /// <summary>
        /// Pairs a word with its measured width for the justification buffer.
        /// </summary>
        private struct WordWidth
        {
            private readonly string word;
            private readonly float wordWidth;

            public WordWidth(string word, float wordWidth)
            {
                this.word = word;
                this.wordWidth = wordWidth;
            }

            public string Word
            {
                get { return word; }
            }

            public float Width
            {
                get { return wordWidth; }
            }

            public override string ToString()
            {
                // string.Join calls this, but words split on spaces contain none, so the joined
                // text is unchanged.
                return word.Replace(Space[0], '_');
            }
        }
    }
}
