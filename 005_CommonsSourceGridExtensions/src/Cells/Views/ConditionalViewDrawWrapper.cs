/*
 * Base for views that forward every IView member to one wrapped view and that also hold a
 * condition. Property reads and writes go straight to the wrapped view, so the wrapper keeps no
 * drawing state of its own. DrawCell, GetDrawingFont and Measure are virtual, so subclasses can
 * paint extra marks after the wrapped view has drawn. Cloning is left to each subclass.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevAge.Drawing;
using SourceGrid3;
using SourceGrid3.Cells.Views;

namespace Commons.SourceGridExtensions.Cells.Views;

/// <summary>
/// Wrapper View that can define a condition for which a cell is drawn.
/// So when the cell doesn't show the condition, the default will be shown.
/// </summary>
public abstract class ConditionalViewDrawWrapper : IView, ICloneable
{
    private readonly Func<bool> _condition;
    private readonly IView _internalView;

    public abstract object Clone();

    protected ConditionalViewDrawWrapper(IView internalView) : this(internalView, null)
    {
    }

    protected ConditionalViewDrawWrapper(IView internalView, Func<bool> condition)
    {
        // A wrapped view is required because every member forwards to it, but a null condition is
        // allowed.
        if (internalView == null)
        {
            throw new ArgumentNullException(nameof(internalView));
        }

        this._internalView = internalView;
        // With no condition given, the wrapper acts as if the condition always holds.
        this._condition = condition ?? (() => true);
    }

    protected Func<bool> Condition => this._condition;

    protected IView InternalView => this._internalView;

    /// <summary>
    /// Calls the condition on every read, so its result can change from one paint to the next.
    /// </summary>
    public bool ConditionApplies => this._condition();

    #region IView Members

    public Color BackColor
    {
        get { return this._internalView.BackColor; }
        set { this._internalView.BackColor = value; }
    }

    public RectangleBorder Border
    {
        get { return this._internalView.Border; }
        set { this._internalView.Border = value; }
    }

    /// <summary>
    /// Subclasses call this first and then draw over the same rectangle.
    /// </summary>
    public virtual void DrawCell(CellContext cellContext, PaintEventArgs e, Rectangle rectangle)
    {
        this._internalView.DrawCell(cellContext, e, rectangle);
    }

    public Font Font
    {
        get { return this._internalView.Font; }
        set { this._internalView.Font = value; }
    }

    public Color ForeColor
    {
        get { return this._internalView.ForeColor; }
        set { this._internalView.ForeColor = value; }
    }

    public bool OwnerDrawSelectionBorder
    {
        get { return this._internalView.OwnerDrawSelectionBorder; }
        set { this._internalView.OwnerDrawSelectionBorder = value; }
    }

    public virtual Font GetDrawingFont(GridVirtual grid)
    {
        return this._internalView.GetDrawingFont(grid);
    }

    public virtual Size Measure(CellContext cellContext, Size maxLayoutArea)
    {
        return this._internalView.Measure(cellContext, maxLayoutArea);
    }

    public DevAge.Drawing.ContentAlignment TextAlignment
    {
        get { return this._internalView.TextAlignment; }
        set { this._internalView.TextAlignment = value; }
    }

    public bool WordWrap
    {
        get { return this._internalView.WordWrap; }
        set { this._internalView.WordWrap = value; }
    }

    #endregion
}
