/*
 * Cell view that paints a two-color linear gradient at a given angle over the normal cell
 * background.
 */
using System.Drawing;
using System.Windows.Forms;
using DevComponents.WinForms.Drawing;
using SourceGrid3;
using SourceGrid3.Cells.Views;

namespace Commons.SourceGridExtensions.Cells.Views;

/// <summary>
/// A View that draws a gradient
/// </summary>
public class GradientView : Cell
{
    private readonly GradientFill _gradientFill;

    public GradientView(Color start, Color end, float angle)
    {
        this._gradientFill = CreateFill(start, end, angle);
    }

    public GradientView(Cell pSource, Color start, Color end, float angle) : base(pSource)
    {
        this._gradientFill = CreateFill(start, end, angle);
    }

    /// <summary>
    /// Shares the source's fill object rather than creating a new one.
    /// </summary>
    public GradientView(GradientView pSource) : base(pSource)
    {
        this._gradientFill = pSource._gradientFill;
    }

    private static GradientFill CreateFill(Color start, Color end, float angle)
    {
        return new GradientFill(start, end, angle);
    }

    /// <summary>
    /// The base background is drawn first, and the gradient is filled over the full client
    /// rectangle after it.
    /// </summary>
    protected override void DrawCell_Background(CellContext cellContext, PaintEventArgs e, Rectangle pClientRectangle)
    {
        base.DrawCell_Background(cellContext, e, pClientRectangle);
        e.Graphics.FillRectangle(this._gradientFill.CreateBrush(pClientRectangle), pClientRectangle);
    }
}
