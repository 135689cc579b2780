// Stands in for DevAge.Drawing / DevAge.ComponentModel / DevAge.Windows.Forms (shipped with SourceGrid3),
// written from the project's calls: alignments, cell borders, value-conversion events and the editor text box.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevAge.Drawing
{
    /// <summary>Same values as System.Drawing.ContentAlignment.</summary>
    public enum ContentAlignment
    {
        TopLeft = 1, TopCenter = 2, TopRight = 4,
        MiddleLeft = 16, MiddleCenter = 32, MiddleRight = 64,
        BottomLeft = 256, BottomCenter = 512, BottomRight = 1024
    }

    /// <summary>One side of a cell border: a colour and a width in pixels (0 = no line).</summary>
    public struct Border
    {
        public static readonly Border NoBorder = new Border(Color.Transparent, 0);

        public Border(Color color) : this(color, 1) { }

        public Border(Color color, int width) : this(color, width, DashStyle.Solid) { }

        public Border(Color color, int width, DashStyle dashStyle)
        {
            Color = color;
            Width = width;
            DashStyle = dashStyle;
        }

        public Color Color { get; set; }
        public int Width { get; set; }
        public DashStyle DashStyle { get; set; }

        /// <summary>Draws the line from (x1, y1) to (x2, y2) as a band Width pixels thick below / right of it.</summary>
        internal void Draw(Graphics g, int x1, int y1, int x2, int y2)
        {
            if (Width <= 0 || Color.A == 0) return;
            var band = new Rectangle(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(Math.Abs(x2 - x1), Width), Math.Max(Math.Abs(y2 - y1), Width));
            if (DashStyle == DashStyle.Solid)
            {
                using (var brush = new SolidBrush(Color))
                    g.FillRectangle(brush, band);
                return;
            }
            using (var pen = new Pen(Color, Width) { DashStyle = DashStyle == DashStyle.Custom ? DashStyle.Solid : DashStyle })
            {
                if (band.Width >= band.Height) g.DrawLine(pen, band.Left, band.Top + Width / 2f, band.Right, band.Top + Width / 2f);
                else g.DrawLine(pen, band.Left + Width / 2f, band.Top, band.Left + Width / 2f, band.Bottom);
            }
        }
    }

    /// <summary>The four sides of a cell border, drawn inside the cell rectangle.</summary>
    public struct RectangleBorder
    {
        public static readonly RectangleBorder NoBorder = new RectangleBorder(Border.NoBorder);
        public static readonly RectangleBorder RectangleBlack1Width = new RectangleBorder(new Border(Color.Black, 1));

        public RectangleBorder(Border all) : this(all, all, all, all) { }

        /// <summary>First border for top and bottom, second for left and right.</summary>
        public RectangleBorder(Border horizontal, Border vertical) : this(horizontal, horizontal, vertical, vertical) { }

        public RectangleBorder(Border top, Border bottom, Border left, Border right)
        {
            Top = top;
            Bottom = bottom;
            Left = left;
            Right = right;
        }

        public Border Top { get; set; }
        public Border Bottom { get; set; }
        public Border Left { get; set; }
        public Border Right { get; set; }

        public void SetWidth(int width)
        {
            Top = new Border(Top.Color, width);
            Bottom = new Border(Bottom.Color, width);
            Left = new Border(Left.Color, width);
            Right = new Border(Right.Color, width);
        }

        /// <summary>The rectangle left inside the border lines.</summary>
        internal Rectangle GetContentRectangle(Rectangle r)
        {
            return Rectangle.FromLTRB(r.Left + Left.Width, r.Top + Top.Width, r.Right - Right.Width, r.Bottom - Bottom.Width);
        }

        internal void Draw(Graphics g, Rectangle r)
        {
            Top.Draw(g, r.Left, r.Top, r.Right, r.Top);
            Bottom.Draw(g, r.Left, r.Bottom - Bottom.Width, r.Right, r.Bottom - Bottom.Width);
            Left.Draw(g, r.Left, r.Top, r.Left, r.Bottom);
            Right.Draw(g, r.Right - Right.Width, r.Top, r.Right - Right.Width, r.Bottom);
        }
    }

    /// <summary>Drawing helpers.</summary>
    public static class Utilities
    {
        /// <summary>Draws a second bottom line, two pixels above the border's bottom line, so the cell ends
        /// with a double underline (as under totals).</summary>
        public static void DrawBorderDoubleBottom(Graphics graphics, Rectangle rectangle, RectangleBorder border)
        {
            var line = border.Bottom.Width > 0 ? border.Bottom : new Border(Color.Black, 1);
            int y = rectangle.Bottom - line.Width * 2 - 2;
            line.Draw(graphics, rectangle.Left, y, rectangle.Right, y);
        }

        internal static bool IsLeft(ContentAlignment a) => a == ContentAlignment.TopLeft || a == ContentAlignment.MiddleLeft || a == ContentAlignment.BottomLeft;
        internal static bool IsRight(ContentAlignment a) => a == ContentAlignment.TopRight || a == ContentAlignment.MiddleRight || a == ContentAlignment.BottomRight;
        internal static bool IsTop(ContentAlignment a) => a == ContentAlignment.TopLeft || a == ContentAlignment.TopCenter || a == ContentAlignment.TopRight;
        internal static bool IsBottom(ContentAlignment a) => a == ContentAlignment.BottomLeft || a == ContentAlignment.BottomCenter || a == ContentAlignment.BottomRight;

        /// <summary>Places an item of the given size inside the rectangle.</summary>
        internal static Rectangle Align(Rectangle r, Size size, ContentAlignment a)
        {
            int x = IsLeft(a) ? r.Left : IsRight(a) ? r.Right - size.Width : r.Left + (r.Width - size.Width) / 2;
            int y = IsTop(a) ? r.Top : IsBottom(a) ? r.Bottom - size.Height : r.Top + (r.Height - size.Height) / 2;
            return new Rectangle(x, y, size.Width, size.Height);
        }

        internal static StringFormat StringFormat(ContentAlignment a, bool wordWrap)
        {
            var f = new StringFormat(wordWrap ? 0 : StringFormatFlags.NoWrap)
            {
                Alignment = IsLeft(a) ? StringAlignment.Near : IsRight(a) ? StringAlignment.Far : StringAlignment.Center,
                LineAlignment = IsTop(a) ? StringAlignment.Near : IsBottom(a) ? StringAlignment.Far : StringAlignment.Center,
                Trimming = wordWrap ? StringTrimming.Word : StringTrimming.EllipsisCharacter
            };
            return f;
        }
    }
}

namespace DevAge.Drawing.VisualElements
{
    /// <summary>Marker for the visual elements namespace that some views import.</summary>
    public interface IVisualElement
    {
        void Draw(Graphics graphics, Rectangle area);
    }
}

namespace DevAge.ComponentModel
{
    /// <summary>
    /// State of a value conversion raised by an editor. Standard and Converting leave the editor to
    /// do its own conversion afterwards; Completed takes Value as the result; Error rejects it.
    /// </summary>
    public enum ConvertingStatus
    {
        Standard,
        Converting,
        Completed,
        Error
    }

    public class ConvertingObjectEventArgs : EventArgs
    {
        public ConvertingObjectEventArgs(object value, Type destinationType)
        {
            Value = value;
            DestinationType = destinationType;
            ConvertingStatus = ConvertingStatus.Standard;
        }

        public object Value { get; set; }
        public Type DestinationType { get; private set; }
        public ConvertingStatus ConvertingStatus { get; set; }
    }

    public delegate void ConvertingObjectEventHandler(object sender, ConvertingObjectEventArgs e);

    public class ValueEventArgs : EventArgs
    {
        public ValueEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }
}

namespace DevAge.Windows.Forms
{
    /// <summary>The text box hosted by the grid's text editors.</summary>
    public class TextBoxBase : System.Windows.Forms.TextBox
    {
        public TextBoxBase()
        {
            BorderStyle = System.Windows.Forms.BorderStyle.None;
            AutoSize = false;
        }
    }
}
