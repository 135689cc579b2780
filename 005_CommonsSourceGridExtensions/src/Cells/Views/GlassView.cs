/*
 * Paints a cell background with a vertical glass-style gradient built from a dark and a light
 * color. The stops run light, dark at alpha 192 made opaque, then a hard step to dark at 0.5, dark
 * until 0.8, and light at 1. The start and end arguments cut out the part of that gradient between
 * two fractions and stretch it over the whole cell, with the colors at both cut points
 * interpolated. Copy constructors either share the parent's fill or rebuild it from the parent's
 * colors with a new range.
 */
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.WinForms.Drawing;
using SourceGrid3;
using SourceGrid3.Cells.Views;
using ColorStop = DevComponents.WinForms.Drawing.ColorStop;

namespace Commons.SourceGridExtensions.Cells.Views;

public class GlassView : Cell
{
    private readonly GradientFill _fill;
    private readonly Color _dark;
    private readonly Color _light;
    // this contains two values between each color stop that looks like a gap
    private readonly float[] _positions = { 0, 0.5f, 0.5f, 0.8f, 1 };

    public GlassView(Color darkColor, Color lightColor)
    {
        this._dark = darkColor;
        this._light = lightColor;
        this._fill = this.CreateGlassFill(darkColor, lightColor, 0, 1);
    }

    public GlassView(Color darkColor, Color lightColor, float start, float end)
    {
        this._dark = darkColor;
        this._light = lightColor;
        this._fill = this.CreateGlassFill(darkColor, lightColor, start, end);
    }

    /// <summary>
    /// Shares the parent's fill object rather than building a new one.
    /// </summary>
    public GlassView(GlassView parent) : base(parent)
    {
        this._dark = parent._dark;
        this._light = parent._light;
        this._fill = parent._fill;
    }

    public GlassView(GlassView parent, float start, float end) : base(parent)
    {
        this._dark = parent._dark;
        this._light = parent._light;
        this._fill = this.CreateGlassFill(parent._dark, parent._light, start, end);
    }

    public GlassView(GlassView parent, Color darkColor, Color lightColor) : base(parent)
    {
        this._dark = darkColor;
        this._light = lightColor;
        this._fill = this.CreateGlassFill(darkColor, lightColor, 0, 1);
    }

    public GlassView(GlassView parent, Color darkColor, Color lightColor, float start, float end) : base(parent)
    {
        this._dark = darkColor;
        this._light = lightColor;
        this._fill = this.CreateGlassFill(darkColor, lightColor, start, end);
    }

    /// <summary>
    /// Crops the fixed stop list to [start, end] and rescales it to [0, 1]. Example: for start 0.25
    /// and end 0.75, the result is a 50/50 blend of light and semi-dark at 0, semi-dark and dark at
    /// 0.5, and dark at 1. For start 0 and end 1, the stops come back unchanged.
    /// </summary>
    private GradientFill CreateGlassFill(Color dark, Color light, float start, float end)
    {
        Color semiTransparentDark = ColorUtils.ToOpaque(Color.FromArgb(192, dark));
        Color before = light;
        Color after = light;
        Color beforeFinal = light;
        Color afterFinal = light;
        float beforeStart = 0;
        float afterEnd = 1;
        float beforeStartFinal = 0;
        float afterEndFinal = 0;
        ColorStop[] colors = new[] {
            new ColorStop(light, this._positions[0]),
            new ColorStop(semiTransparentDark, this._positions[1]),
            new ColorStop(dark, this._positions[2]),
            new ColorStop(dark, this._positions[3]),
            new ColorStop(light, this._positions[4]),
        };
        ColorStop[] colorStops = colors;
        int i = 0;
        bool hasBefore = false;
        bool hasAfter = false;
        // The first stop at or after start gives the upper bound for the start color, and the last
        // stop before start gives the lower bound. End is bracketed the same way, and the loop
        // stops as soon as a stop at or after end is found.
        for (; i < colorStops.Length && !hasAfter; i++)
        {
            if (colorStops[i].Position < start)
            {
                before = colorStops[i].Color;
                beforeStart = colorStops[i].Position;
            }
            else if (!hasBefore)
            {
                after = colorStops[i].Color;
                afterEnd = colorStops[i].Position;
                hasBefore = true;
            }

            if (colorStops[i].Position < end)
            {
                beforeFinal = colorStops[i].Color;
                beforeStartFinal = colorStops[i].Position;
            }
            else
            {
                afterFinal = colorStops[i].Color;
                afterEndFinal = colorStops[i].Position;
                hasAfter = true;
            }
        }
        // These give the fraction of the way from the lower stop to the upper one. When start
        // falls exactly on a stop, both bounds can be the same position and 0/0 gives NaN, which
        // the checks below turn into 0.
        float positionOfStart = (start - beforeStart) / (afterEnd - beforeStart);
        float positionOfEnd = (end - beforeStartFinal) / (afterEndFinal - beforeStartFinal);
        // weirdness that fixes divide by 0
        if (float.IsNaN(positionOfStart))
        {
            positionOfStart = 0;
        }

        if (float.IsNaN(positionOfEnd))
        {
            positionOfEnd = 0;
        }

        Color startColor = Blend(before, after, positionOfStart);
        Color endColor = Blend(beforeFinal, afterFinal, positionOfEnd);
        // Stops on or outside the cut points are removed, with j stepped back so the next element
        // is not skipped. The remaining stops are rescaled, so with start 0.25 and end 0.75, a
        // stop at 0.5 stays at 0.5.
        for (int j = 0; j < colors.Count(); j++)
        {
            if (colors[j].Position <= start || colors[j].Position >= end)
            {
                colors = colors.Where((color, index) => index != j).ToArray();
                j--;
            }
            else
            {
                colors[j].Position = (colors[j].Position - start) / (end - start);
            }
        }
        // The interpolated cut-point colors become the new first and last stops.
        colors = new[]
        {
                new ColorStop(startColor, 0)
            }
.Concat(colors).Concat(new[]
        {
                new ColorStop(endColor, 1)
            }).ToArray();
        return new GradientFill(colors, 90);
    }

    /// <summary>
    /// Mixes the two colors linearly per channel and truncates each result. Ratio 0 gives color1,
    /// ratio 1 gives color2, and channels of 200 and 100 at 0.5 give 150.
    /// </summary>
    private static Color Blend(Color color1, Color color2, float ratio)
    {
        float invRatio = 1f - ratio;
        int a = (int)(color1.A * invRatio + color2.A * ratio);
        int r = (int)(color1.R * invRatio + color2.R * ratio);
        int g = (int)(color1.G * invRatio + color2.G * ratio);
        int b = (int)(color1.B * invRatio + color2.B * ratio);
        return Color.FromArgb(a, r, g, b);
    }

    /// <summary>
    /// The base background is drawn first, and the glass fill is then painted over the whole client
    /// rectangle.
    /// </summary>
    protected override void DrawCell_Background(CellContext cellContext, PaintEventArgs e, Rectangle pClientRectangle)
    {
        base.DrawCell_Background(cellContext, e, pClientRectangle);
        e.Graphics.FillRectangle(this._fill.CreateBrush(pClientRectangle), pClientRectangle);
    }
}
