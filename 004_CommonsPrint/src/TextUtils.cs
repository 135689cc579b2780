using System.Drawing;

namespace Commons
{
    /// <summary>
    /// Measures text wrapped to a width with GDI+, on the given graphics or on a 1×1 scratch
    /// bitmap when none is given.
    /// </summary>
    public static class TextUtils
    {
        private static readonly Graphics ScratchGraphics = Graphics.FromImage(new Bitmap(1, 1));

        public static SizeF MeasureString(string text, Font font, int width)
        {
            return MeasureString(text, font, width, ScratchGraphics);
        }

        public static SizeF MeasureString(string text, Font font, int width, Graphics graphics)
        {
            if (string.IsNullOrEmpty(text))
            {
                return SizeF.Empty;
            }

            lock (graphics)
            {
                return graphics.MeasureString(text, font, width);
            }
        }
    }
}
