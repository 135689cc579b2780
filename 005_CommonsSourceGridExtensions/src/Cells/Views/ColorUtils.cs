using System.Drawing;

namespace Commons.SourceGridExtensions.Cells.Views;

/// <summary>
/// Colour helpers for the grid views (GlassView, the grid styles).
/// </summary>
public static class ColorUtils
{
    /// <summary>
    /// The opaque colour a semi-transparent colour shows over a white background. Example: black at
    /// alpha 192 gives (63, 63, 63).
    /// </summary>
    public static Color ToOpaque(this Color color)
    {
        float alpha = color.A / 255f;
        return Color.FromArgb(255,
            (int)(color.R * alpha + 255 * (1 - alpha)),
            (int)(color.G * alpha + 255 * (1 - alpha)),
            (int)(color.B * alpha + 255 * (1 - alpha)));
    }
}
