/*
 * Wraps a view and shifts its drawing to the right by a fixed indent. Every property and
 * GetDrawingFont pass straight through to the inner view. Only DrawCell and Measure change: the
 * drawing rectangle and the available layout width both shrink by the indent, so the inner view
 * lays out text in the width it will actually draw into.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevAge.Drawing;
using SourceGrid3;
using SourceGrid3.Cells.Views;

namespace Commons.SourceGridExtensions.Cells.Views;

/// <summary>
/// View Wrapper that allow to add indentation to a view
/// </summary>
public class IndentViewWrapper : IView, ICloneable
{
    private readonly IView _innerView;
    private readonly float _indent;

    public IndentViewWrapper(IView innerView, float indent)
    {
        this._innerView = innerView;
        this._indent = indent;
    }

    #region ICloneable Implementation

    public object Clone()
    {
        // The inner view must implement ICloneable, or the cast throws. The indent is copied as
        // is.
        return new IndentViewWrapper((IView)((ICloneable)this._innerView).Clone(), this._indent);
    }

    #endregion

    #region IView Implementation

    public Font Font
    {
        get { return this._innerView.Font; }
        set { this._innerView.Font = value; }
    }

    public Font GetDrawingFont(GridVirtual grid)
    {
        return this._innerView.GetDrawingFont(grid);
    }

    public bool WordWrap
    {
        get { return this._innerView.WordWrap; }
        set { this._innerView.WordWrap = value; }
    }

    public DevAge.Drawing.ContentAlignment TextAlignment
    {
        get { return this._innerView.TextAlignment; }
        set { this._innerView.TextAlignment = value; }
    }

    public RectangleBorder Border
    {
        get { return this._innerView.Border; }
        set { this._innerView.Border = value; }
    }

    public Color BackColor
    {
        get { return this._innerView.BackColor; }
        set { this._innerView.BackColor = value; }
    }

    public Color ForeColor
    {
        get { return this._innerView.ForeColor; }
        set { this._innerView.ForeColor = value; }
    }

    public bool OwnerDrawSelectionBorder
    {
        get { return this._innerView.OwnerDrawSelectionBorder; }
        set { this._innerView.OwnerDrawSelectionBorder = value; }
    }

    public void DrawCell(CellContext cellContext, PaintEventArgs e, Rectangle rectangle)
    {
        // Left and width are truncated separately. Example: Left 10, Width 100 and indent 15.6
        // give Left 25 and Width 84.
        rectangle = new Rectangle((int)(rectangle.Left + this._indent), rectangle.Top, (int)(rectangle.Width - this._indent), rectangle.Height);
        this._innerView.DrawCell(cellContext, e, rectangle);
    }

    public Size Measure(CellContext cellContext, Size maxLayoutArea)
    {
        // The returned size is the inner view's own measurement and does not add the indent back.
        maxLayoutArea.Width -= (int)this._indent;
        return this._innerView.Measure(cellContext, maxLayoutArea);
    }

    #endregion
}
