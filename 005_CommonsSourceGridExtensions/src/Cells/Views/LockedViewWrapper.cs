/*
 * Draws a steel-blue triangle in the cell's top-left corner over the wrapped view's normal drawing
 * whenever the condition holds. When the condition is false, the cell looks exactly like the
 * wrapped view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid3;
using SourceGrid3.Cells.Views;

namespace Commons.SourceGridExtensions.Cells.Views;

/// <summary>
/// Draws a little hook in the top-left corner of the cell to indicate that the cell is locked.
/// </summary>
public class LockedViewWrapper : ConditionalViewDrawWrapper
{
    /// <summary>
    /// Length in pixels of the triangle's sides along the top and left edges.
    /// </summary>
    private const int Size = 7;

    public LockedViewWrapper(IView internalView, Func<bool> condition) : base(internalView, condition)
    {
    }

    public override void DrawCell(CellContext cellContext, PaintEventArgs e, Rectangle rectangle)
    {
        // The wrapped view paints first, so the mark stays on top of its background and content.
        base.DrawCell(cellContext, e, rectangle);
        if (this.ConditionApplies)
        {
            e.Graphics.FillPolygon(Brushes.SteelBlue, new[]
                                                                              {
                                                                                  new Point(rectangle.Left, rectangle.Top),
                                                                                  new Point(rectangle.Left + Size, rectangle.Top),
                                                                                  new Point(rectangle.Left, rectangle.Top + Size),
                                                                              });
        }
    }

    public override object Clone()
    {
        // Copies the wrapped view, which must implement ICloneable, and keeps the same condition
        // delegate.
        return new LockedViewWrapper((IView)((ICloneable)this.InternalView).Clone(), this.Condition);
    }
}
