/*
 * Lets arrow keys pressed in a cell editor's control end the edit and move grid focus. Registering
 * an editor hooks its control's PreviewKeyDown. The handler ends the active cell's edit, then
 * steps from that cell in the arrow's direction until the grid's selection accepts focus on a
 * cell.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using SourceGrid3;
using SourceGrid3.Cells.Editors;

namespace Commons.SourceGridExtensions;

public class EditorKeyEndEditHelper
{
    private readonly GridVirtual _grid;
    private readonly HashSet<EditorControlBase> _editors;

    public EditorKeyEndEditHelper(GridVirtual grid)
    {
        _grid = grid;
        _editors = new HashSet<EditorControlBase>();
    }

    ~EditorKeyEndEditHelper()
    {
        foreach (EditorControlBase editor in _editors)
        {
            UnregisterEvents(editor);
        }

        _editors.Clear();
    }

    public void Register(EditorControlBase editor)
    {
        // The set stops a second Register of the same editor from attaching the handler twice.
        // Unregister detaches only editors that were registered.
        if (_editors.Add(editor))
        {
            RegisterEvents(editor);
        }
    }

    public void Unregister(EditorControlBase editor)
    {
        if (_editors.Remove(editor))
        {
            UnregisterEvents(editor);
        }
    }

    private void RegisterEvents(EditorControlBase editor)
    {
        editor.Control.PreviewKeyDown += EditorPreviewKeyDown;
    }

    private void UnregisterEvents(EditorControlBase editor)
    {
        editor.Control.PreviewKeyDown -= EditorPreviewKeyDown;
    }

    private void EditorPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
        Position active = _grid.Selection.ActivePosition;
        // With no active cell there is nothing to end or move from, so the key is ignored here.
        if (active.IsEmpty())
        {
            return;
        }

        int row = active.Row;
        int column = active.Column;
        switch (e.KeyCode)
        {
            case Keys.Up:
                // The edit is ended before any focus change is tried.
                new CellContext(_grid, active).EndEdit(false);
                // Each row above is tried in turn until Focus returns true, stopping before the
                // fixed rows. Example: active row 5 with one fixed row tries rows 4, 3, 2 and 1.
                // If none accepts focus, the loop moves nothing.
                while (--row >= _grid.FixedRows)
                {
                    if (_grid.Selection.Focus(new Position(row, column)))
                    {
                        break;
                    }
                }

                return;
            case Keys.Down:
                new CellContext(_grid, active).EndEdit(false);
                // Down and Right search up to the last row or column. Left mirrors Up and stops
                // before the fixed columns.
                while (++row < _grid.Rows.Count)
                {
                    if (_grid.Selection.Focus(new Position(row, column)))
                    {
                        break;
                    }
                }

                return;
            case Keys.Left:
                new CellContext(_grid, active).EndEdit(false);
                while (--column >= _grid.FixedColumns)
                {
                    if (_grid.Selection.Focus(new Position(row, column)))
                    {
                        break;
                    }
                }

                return;
            case Keys.Right:
                new CellContext(_grid, active).EndEdit(false);
                while (++column < _grid.Columns.Count)
                {
                    if (_grid.Selection.Focus(new Position(row, column)))
                    {
                        break;
                    }
                }

                break;
        }
    }
}
