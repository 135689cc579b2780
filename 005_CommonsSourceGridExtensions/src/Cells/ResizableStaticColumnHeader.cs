using System;
using DevAge.Drawing;
using SourceGrid3;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Editors;

namespace Commons.SourceGridExtensions.Cells;

/// <summary>
/// Column Header Cell when you should not be able to edit or select it, but you can still adjust its width.
/// </summary>
public class ResizableStaticColumnHeader : StaticColumnHeader
{
    #region Constructors

    public ResizableStaticColumnHeader()
    {
        this.Initialize();
    }

    public ResizableStaticColumnHeader(object cellValue)
            : base(cellValue)
    {
        this.Initialize();
    }

    public ResizableStaticColumnHeader(object cellValue, EditorBase pEditor)
            : base(cellValue, pEditor)
    {
        this.Initialize();
    }

    public ResizableStaticColumnHeader(object cellValue, Type pType)
            : base(cellValue, pType)
    {
        this.Initialize();
    }

    #endregion

    #region Private Methods

    private void Initialize()
    {
        // Runs after the base constructor, so the Unselectable controller is already present.
        this.AddController(Resizable.ResizeWidth);
    }

    #endregion
}
