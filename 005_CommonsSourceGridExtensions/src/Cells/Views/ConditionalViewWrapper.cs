/*
 * Chooses between two views by calling a condition on every member access. Each property getter,
 * GetDrawingFont, Measure and DrawCell asks the condition afresh and forwards to the true view or
 * the false view. The condition is called separately for each member, so if its result changes
 * between calls, Measure and DrawCell can come from different views.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevAge.Drawing;
using SourceGrid3;
using SourceGrid3.Cells.Views;

namespace Commons.SourceGridExtensions.Cells.Views;

/// <summary>
/// Wrapper View that can switch between two views on a given condition.
/// </summary>
public class ConditionalViewWrapper : IView, ICloneable
{
    private readonly IView _trueView;
    private readonly IView _falseView;
    private readonly Func<bool> _condition;

    public ConditionalViewWrapper(IView trueView, IView falseView, Func<bool> condition)
    {
        // Both views are required because either one may be chosen. A null condition defaults to
        // always true, and then only the true view is used.
        if (trueView == null)
        {
            throw new ArgumentNullException(nameof(trueView));
        }

        if (falseView == null)
        {
            throw new ArgumentNullException(nameof(falseView));
        }

        this._trueView = trueView;
        this._falseView = falseView;
        this._condition = condition ?? (() => true);
    }

    #region IView Members

    public Color BackColor
    {
        get
        {
            // No result is cached, so each read reflects the condition's result at that moment.
            // For example, while the condition returns false, BackColor comes from the false view.
            return this._condition() ? this._trueView.BackColor : this._falseView.BackColor;
        }
        set
        {
        }
    }

    public RectangleBorder Border
    {
        get
        {
            return this._condition() ? this._trueView.Border : this._falseView.Border;
        }
        set
        {
        }
    }

    /// <summary>
    /// Exactly one of the two views draws, chosen by the condition at this call.
    /// </summary>
    public void DrawCell(CellContext cellContext, PaintEventArgs e, Rectangle rectangle)
    {
        if (this._condition())
        {
            this._trueView.DrawCell(cellContext, e, rectangle);
        }
        else
        {
            this._falseView.DrawCell(cellContext, e, rectangle);
        }
    }

    public Font Font
    {
        get
        {
            return this._condition() ? this._trueView.Font : this._falseView.Font;
        }
        set
        {
        }
    }

    public Color ForeColor
    {
        get
        {
            return this._condition() ? this._trueView.ForeColor : this._falseView.ForeColor;
        }
        set
        {
        }
    }

    public bool OwnerDrawSelectionBorder
    {
        get
        {
            return this._condition() ? this._trueView.OwnerDrawSelectionBorder : this._falseView.OwnerDrawSelectionBorder;
        }
        set
        {
        }
    }

    public Font GetDrawingFont(GridVirtual grid)
    {
        return this._condition() ? this._trueView.GetDrawingFont(grid) : this._falseView.GetDrawingFont(grid);
    }

    public Size Measure(CellContext cellContext, Size maxLayoutArea)
    {
        return this._condition() ? this._trueView.Measure(cellContext, maxLayoutArea) : this._falseView.Measure(cellContext, maxLayoutArea);
    }

    public DevAge.Drawing.ContentAlignment TextAlignment
    {
        get
        {
            return this._condition() ? this._trueView.TextAlignment : this._falseView.TextAlignment;
        }
        set
        {
        }
    }

    public bool WordWrap
    {
        get
        {
            return this._condition() ? this._trueView.WordWrap : this._falseView.WordWrap;
        }
        set
        {
        }
    }

    public object Clone()
    {
        // Both wrapped views must implement ICloneable, or the casts throw. The condition delegate
        // is shared with the copy rather than copied, so both wrappers keep testing the same
        // state.
        return new ConditionalViewWrapper((IView)((ICloneable)this._trueView).Clone(), 
                                         (IView)((ICloneable)this._falseView).Clone(), 
                                         this._condition);
    }

    #endregion
}
