/*
 * Draws a dark-orange triangle in the cell's top-right corner, over the wrapped view's drawing,
 * while the condition holds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid3;
using SourceGrid3.Cells.Views;

namespace Commons.SourceGridExtensions.Cells.Views;

/// <summary>
/// Draws a little hook in the top-right corner of the cell when the condition applies.
/// </summary>
public class ManualViewWrapper : ConditionalViewDrawWrapper
{
    private const int Size = 7;

    public ManualViewWrapper(IView internalView, Func<bool> condition) : base(internalView, condition)
    {
    }

    public override void DrawCell(CellContext cellContext, PaintEventArgs e, Rectangle rectangle)
    {
        base.DrawCell(cellContext, e, rectangle);
        if (this.ConditionApplies)
        {
            // The corners are the top-right point, Size pixels down the right edge, and Size
            // pixels left along the top edge.
            e.Graphics.FillPolygon(Brushes.DarkOrange, new[]
            {
                new Point(rectangle.Right, rectangle.Y),
                new Point(rectangle.Right, rectangle.Y + Size),
                new Point(rectangle.Right - Size, rectangle.Y),
            });
        }
    }

    public override object Clone()
    {
        // The wrapped view must implement ICloneable. The condition delegate is shared.
        return new ManualViewWrapper((IView)((ICloneable)this.InternalView).Clone(), this.Condition);
    }
}
