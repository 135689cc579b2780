using System.Drawing;

namespace ZENBELIO.Documents.Etats.Styles
{
    /// <summary>
    /// Look of a statement cell or row, read from a CSS class rule; Default is used where no
    /// class is given.
    /// </summary>
    public class Style
    {
        private const string DefaultFontFamily = "Arial";
        private const float DefaultFontSize = 10f;

        public static readonly Style Default = new Style(string.Empty);

        public Style(string name)
        {
            Name = name;
            FontFamily = DefaultFontFamily;
            FontSize = DefaultFontSize;
            FontStyle = FontStyle.Regular;
            Color = Color.Black;
            BackColor = Color.Empty;
            WidthType = SizeType.Automatic;
            HorizontalAlignement = HorizontalAlignement.Gauche;
            VerticalAlignement = VerticalAlignement.Centre;
            WordWrap = true;
            TopBorder = new BorderLineStyle();
            BottomBorder = new BorderLineStyle();
            LeftBorder = new BorderLineStyle();
            RightBorder = new BorderLineStyle();
        }

        /// <summary>
        /// A copy of this style under another name (used to start a rule from the defaults).
        /// </summary>
        public Style Copy(string name)
        {
            var style = (Style)MemberwiseClone();
            style.Name = name;
            style.font = null;
            style.TopBorder = TopBorder.Clone();
            style.BottomBorder = BottomBorder.Clone();
            style.LeftBorder = LeftBorder.Clone();
            style.RightBorder = RightBorder.Clone();
            return style;
        }

        public string Name { get; private set; }

        public string FontFamily { get; set; }

        /// <summary>
        /// Size in points.
        /// </summary>
        public float FontSize { get; set; }

        public FontStyle FontStyle { get; set; }

        private Font font;

        public Font Font
        {
            get { return font ?? (font = new Font(FontFamily, FontSize, FontStyle, GraphicsUnit.Point)); }
        }

        public Color Color { get; set; }

        public Color BackColor { get; set; }

        /// <summary>
        /// Relative widths are fractions of the row (0.25 for 25%); absolute ones are pixels.
        /// </summary>
        public double Width { get; set; }

        public SizeType WidthType { get; set; }

        public float Height { get; set; }

        /// <summary>
        /// Left indent in pixels.
        /// </summary>
        public int IndentPx { get; set; }

        public HorizontalAlignement HorizontalAlignement { get; set; }

        public VerticalAlignement VerticalAlignement { get; set; }

        /// <summary>
        /// The horizontal alignment as an Alignement value (Bord gives Justify).
        /// </summary>
        public Alignement Alignement
        {
            get { return (Alignement)HorizontalAlignement; }
        }

        public bool WordWrap { get; set; }

        public BorderLineStyle TopBorder { get; set; }

        public BorderLineStyle BottomBorder { get; set; }

        public BorderLineStyle LeftBorder { get; set; }

        public BorderLineStyle RightBorder { get; set; }

        internal void ResetFont()
        {
            font = null;
        }

        public override string ToString()
        {
            return "Style " + Name;
        }
    }
}
