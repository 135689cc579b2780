/*
 * Drawing surface for printing code, built on System.Drawing types. It exposes the Graphics object
 * and the resolution. It draws lines, rectangles, plain and justified text, and images, and it
 * measures text, translates and rotates.
 */
using System.Drawing;

namespace Commons.Print.Printers
{
    public interface IPrinter
    {
        Graphics Graphics { get; }
        float Dpi { get; }

        void DrawLine(Pen pen, Point p1, Point p2);
        void DrawRectangle(Pen pen, Rectangle rectangle);
        void DrawString(Font font, Rectangle rectangle, Brush brush, string text);
        void DrawString(Font font, Rectangle rectangle, Brush brush, string text, StringAlignment horizontalAlignment, StringAlignment verticalAlignement);
        void DrawJustifiedString(Font font, Rectangle rectangle, Brush brush, string text, float lineSpacing);
        void FillRectangle(Brush brush, Rectangle rectangle);
        void Translate(float x, float y);
        /// <summary>
        /// SaveState returns an untyped state object; in this interface, its only use is as the
        /// argument to RestoreState.
        /// </summary>
        object SaveState();
        void RestoreState(object state);
        void DrawImage(Image image, Rectangle rectangle);
        void DrawImage(Image image, Rectangle srcRectangle, Rectangle destRectangle);
        void DrawString(Font font, Point p, Brush brush, string text);
        /// <summary>
        /// Measures text wrapped to the given width with the given line spacing, matching the
        /// parameters of DrawJustifiedString.
        /// </summary>
        Size MeasureString(string text, Font font, int width, float lineSpacing);
        void Rotate(double angle);
    }
}
