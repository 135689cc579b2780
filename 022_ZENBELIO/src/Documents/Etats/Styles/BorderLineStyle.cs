using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZENBELIO.Documents.Etats.Styles
{
    /// <summary>
    /// One side of a cell border; a width of 0 draws nothing.
    /// </summary>
    public class BorderLineStyle
    {
        public static readonly BorderLineStyle None = new BorderLineStyle();

        public BorderLineStyle()
        {
            Color = Color.Black;
            DashStyle = DashStyle.Solid;
        }

        public float Width { get; set; }

        public Color Color { get; set; }

        public DashStyle DashStyle { get; set; }

        /// <summary>
        /// Double line (CSS "double").
        /// </summary>
        public bool DoubleDash { get; set; }

        public BorderLineStyle Clone()
        {
            return (BorderLineStyle)MemberwiseClone();
        }
    }
}
