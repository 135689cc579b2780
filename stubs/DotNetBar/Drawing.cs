// Stands in for DevComponents DotNetBar (commercial, not served): the gradient fill of
// DevComponents.WinForms.Drawing, used by the grid cell views to paint their backgrounds.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace DevComponents.WinForms.Drawing
{
    /// <summary>A colour at a position between 0 and 1 along a gradient.</summary>
    public class ColorStop
    {
        public ColorStop(Color color, float position) { Color = color; Position = position; }

        public Color Color { get; set; }
        public float Position { get; set; }
    }

    /// <summary>A linear gradient through colour stops, at an angle in degrees.</summary>
    public class GradientFill
    {
        private readonly ColorStop[] stops;
        private readonly float angle;

        public GradientFill(Color start, Color end, float angle)
            : this(new[] { new ColorStop(start, 0), new ColorStop(end, 1) }, angle) { }

        public GradientFill(ColorStop[] colorStops, int angle)
            : this(colorStops, (float) angle) { }

        private GradientFill(ColorStop[] colorStops, float angle)
        {
            stops = colorStops.OrderBy(s => s.Position).ToArray();
            this.angle = angle;
        }

        public Brush CreateBrush(Rectangle bounds)
        {
            // A gradient brush needs an area; an empty cell still gets a 1x1 one.
            var r = new Rectangle(bounds.X, bounds.Y, System.Math.Max(1, bounds.Width), System.Math.Max(1, bounds.Height));
            var brush = new LinearGradientBrush(r, stops[0].Color, stops[stops.Length - 1].Color, angle);
            if (stops.Length > 2)
                brush.InterpolationColors = new ColorBlend
                {
                    Colors = stops.Select(s => s.Color).ToArray(),
                    Positions = stops.Select(s => s.Position).ToArray()
                };
            return brush;
        }
    }
}
