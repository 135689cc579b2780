// Stands in for DevComponents DotNetBar (commercial, not served): the style bags (ElementStyle,
// ItemStyle, ItemStyleColor), the colour scheme they resolve against, and the button shape.
// The values are stored; PanelEx and ExpandablePanel paint themselves from an ItemStyle.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevComponents.DotNetBar
{
    /// <summary>The colours that an eColorSchemePart stands for (an Office 2007 blue scheme).</summary>
    public class ColorScheme
    {
        public Color PanelBackground { get; set; } = Color.FromArgb(227, 239, 255);
        public Color PanelBackground2 { get; set; } = Color.FromArgb(175, 210, 255);
        public Color PanelBorder { get; set; } = Color.FromArgb(101, 147, 207);
        public Color PanelText { get; set; } = Color.FromArgb(21, 66, 139);
        public Color ItemText { get; set; } = Color.Black;
        public Color BarDockedBorder { get; set; } = Color.FromArgb(101, 147, 207);
        public Color BarBackground2 { get; set; } = Color.FromArgb(175, 210, 255);
        public Color ItemPressedBackground { get; set; } = Color.FromArgb(251, 140, 60);

        /// <summary>
        /// Any part not listed here gives Color.Empty in this stub, so a style colour bound to
        /// another scheme part paints nothing, whereas DotNetBar's ColorScheme holds a colour for
        /// each of its parts.
        /// </summary>
        internal Color this[eColorSchemePart part]
        {
            get
            {
                switch (part)
                {
                    case eColorSchemePart.PanelBackground: return PanelBackground;
                    case eColorSchemePart.PanelBackground2: return PanelBackground2;
                    case eColorSchemePart.PanelBorder: return PanelBorder;
                    case eColorSchemePart.PanelText: return PanelText;
                    case eColorSchemePart.ItemText: return ItemText;
                    case eColorSchemePart.BarDockedBorder: return BarDockedBorder;
                    case eColorSchemePart.BarBackground2: return BarBackground2;
                    case eColorSchemePart.ItemPressedBackground: return ItemPressedBackground;
                    default: return Color.Empty;
                }
            }
        }
    }

    /// <summary>A colour given either directly or as a part of the colour scheme, with an optional alpha.</summary>
    public class ItemStyleColor
    {
        public Color Color { get; set; } = Color.Empty;
        public eColorSchemePart ColorSchemePart { get; set; }
        public int Alpha { get; set; } = 255;

        internal Color Resolve(ColorScheme scheme)
        {
            Color c = !Color.IsEmpty ? Color : scheme[ColorSchemePart];
            return c.IsEmpty || Alpha >= 255 ? c : Color.FromArgb(Alpha, c);
        }
    }

    /// <summary>Style of a panel or panel title: gradient background, border and text.</summary>
    public class ItemStyle
    {
        public StringAlignment Alignment { get; set; } = StringAlignment.Near;
        public ItemStyleColor BackColor1 { get; } = new ItemStyleColor();
        public ItemStyleColor BackColor2 { get; } = new ItemStyleColor();
        public ItemStyleColor BorderColor { get; } = new ItemStyleColor();
        public ItemStyleColor ForeColor { get; } = new ItemStyleColor();
        public eBorderType Border { get; set; }
        public eBorderSide BorderSide { get; set; } = eBorderSide.All;
        /// <summary>
        /// CornerDiameter and CornerType are stored, but Paint never reads them, so this stub
        /// always paints square corners, whereas DotNetBar rounds a panel's corners when CornerType
        /// asks for it.
        /// </summary>
        public int CornerDiameter { get; set; }
        public eCornerType CornerType { get; set; }
        public int GradientAngle { get; set; }

        /// <summary>Paints background, border and text into the rectangle; returns the text colour used.</summary>
        internal void Paint(Graphics g, Rectangle r, string text, Font font, ColorScheme scheme)
        {
            if (r.Width <= 0 || r.Height <= 0) return;
            Color c1 = BackColor1.Resolve(scheme), c2 = BackColor2.Resolve(scheme);
            if (!c1.IsEmpty)
            {
                using (Brush b = c2.IsEmpty ? (Brush) new SolidBrush(c1) : new LinearGradientBrush(r, c1, c2, GradientAngle))
                    g.FillRectangle(b, r);
            }
            Color border = BorderColor.Resolve(scheme);
            if (Border != eBorderType.None && !border.IsEmpty)
            {
                using (var pen = new Pen(border))
                {
                    int right = r.Right - 1, bottom = r.Bottom - 1;
                    if ((BorderSide & eBorderSide.Left) != 0) g.DrawLine(pen, r.Left, r.Top, r.Left, bottom);
                    if ((BorderSide & eBorderSide.Right) != 0) g.DrawLine(pen, right, r.Top, right, bottom);
                    if ((BorderSide & eBorderSide.Top) != 0) g.DrawLine(pen, r.Left, r.Top, right, r.Top);
                    if ((BorderSide & eBorderSide.Bottom) != 0) g.DrawLine(pen, r.Left, bottom, right, bottom);
                }
                if (Border == eBorderType.RaisedInner)
                    using (var pen = new Pen(Color.FromArgb(128, Color.White)))
                        g.DrawLine(pen, r.Left + 1, r.Top + 1, r.Right - 2, r.Top + 1);
            }
            if (string.IsNullOrEmpty(text)) return;
            Color fore = ForeColor.Resolve(scheme);
            using (var brush = new SolidBrush(fore.IsEmpty ? SystemColors.ControlText : fore))
            using (var format = new StringFormat { Alignment = Alignment, LineAlignment = StringAlignment.Center })
                g.DrawString(text, font, brush, r, format);
        }
    }

    /// <summary>Background/border style of a control or tree node.</summary>
    public class ElementStyle
    {
        public string Name { get; set; }
        public string Class { get; set; } = "";
        public eCornerType CornerType { get; set; }
        public Color BackColor { get; set; } = Color.Empty;
        public Color BackColor2 { get; set; } = Color.Empty;
        public eColorSchemePart BackColorSchemePart { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public int BackColorGradientAngle { get; set; }
        public Color TextColor { get; set; } = Color.Empty;
    }

    /// <summary>Rounded-rectangle button shape with the given corner size.</summary>
    public class RoundRectangleShapeDescriptor
    {
        public RoundRectangleShapeDescriptor(int cornerSize) { CornerSize = cornerSize; }
        public int CornerSize { get; }
    }
}
