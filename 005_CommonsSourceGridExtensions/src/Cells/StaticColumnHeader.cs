/*
 * Builds a column header cell that cannot be selected. Each constructor passes its value, editor
 * or type to the base cell, then assigns the shared header view and attaches the Unselectable
 * controller.
 */
using System;
using Commons.SourceGridExtensions.Cells.Views;
using SourceGrid3;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Editors;

namespace Commons.SourceGridExtensions.Cells;

/// <summary>
/// Column Header Cell when you should not be able to edit or select it.
/// </summary>
public class StaticColumnHeader : SourceGrid3.Cells.Real.Cell
{
    #region Constructors

    public StaticColumnHeader()
    {
        this.Initialize();
    }

    public StaticColumnHeader(object cellValue)
            : base(cellValue)
    {
        this.Initialize();
    }

    public StaticColumnHeader(object cellValue, EditorBase pEditor)
            : base(cellValue, pEditor)
    {
        this.Initialize();
    }

    public StaticColumnHeader(object cellValue, Type pType)
            : base(cellValue, pType)
    {
        this.Initialize();
    }

    #endregion

    #region Private Methods

    private void Initialize()
    {
        // Every instance gets the same Default view object, so a change to that view's properties
        // shows on all of these headers.
        this.View = SourceGridExtensions.Cells.Views.StaticColumnHeader.Default;
        this.AddController(Unselectable.Default);
    }

    #endregion
}
