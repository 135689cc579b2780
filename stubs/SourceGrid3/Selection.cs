// Stands in for SourceGrid3.Selection (active cell, selected cells/rows, focus moves with controller events),
// written from the project's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevAge.Drawing;
using SourceGrid3.Cells;

namespace SourceGrid3
{
    /// <summary>The grid's active (focused) cell and its selected cells, rows or columns. Rows and columns
    /// are tracked by reference, so the selection follows them when lines are inserted or removed.</summary>
    public class Selection
    {
        private readonly GridVirtual _grid;
        private RowInfo _activeRow;
        private ColumnInfo _activeColumn;
        private readonly HashSet<RowInfo> _rows = new HashSet<RowInfo>();
        private readonly HashSet<ColumnInfo> _columns = new HashSet<ColumnInfo>();
        private readonly HashSet<Tuple<RowInfo, ColumnInfo>> _cells = new HashSet<Tuple<RowInfo, ColumnInfo>>();

        public Selection(GridVirtual grid)
        {
            _grid = grid;
            BackColor = Color.FromArgb(60, SystemColors.Highlight);
            FocusBackColor = Color.FromArgb(90, SystemColors.Highlight);
            Border = new RectangleBorder(new DevAge.Drawing.Border(SystemColors.Highlight, 2));
        }

        public GridSelectionMode SelectionMode { get; set; } = GridSelectionMode.Cell;
        public bool EnableMultiSelection { get; set; } = true;
        public Color BackColor { get; set; }
        public Color FocusBackColor { get; set; }
        public RectangleBorder Border { get; set; }

        /// <summary>Raised when the focus moves to another row, with the new row.</summary>
        public event EventHandler<RowEventArgs> FocusRowEntered;

        public Position ActivePosition =>
            _activeRow != null && _activeColumn != null && _activeRow.Index >= 0 && _activeColumn.Index >= 0
                ? new Position(_activeRow.Index, _activeColumn.Index) : Position.Empty;

        /// <summary>Moves the focus to the cell at the position (its first cell when spanned). Returns false
        /// when the cell cannot take the focus, or when the current cell will not give it up.</summary>
        public bool Focus(Position position) => Focus(position, true);

        internal bool Focus(Position position, bool resetSelection)
        {
            var old = ActivePosition;
            var oldContext = old.IsEmpty() ? null : new CellContext(_grid, old);
            if (position.IsEmpty())
            {
                if (oldContext == null) return true;
                if (!Leave(oldContext)) return false;
                _activeRow = null;
                _activeColumn = null;
                _grid.Controller.OnFocusLeft(oldContext, EventArgs.Empty);
                _grid.Invalidate();
                return true;
            }
            if (position.Row >= _grid.Rows.Count || position.Column >= _grid.Columns.Count) return false;
            var cell = _grid.GetCell(position);
            if (cell == null) return false;
            var origin = cell is ICell c ? new Position(c.Row, c.Column) : position;
            var context = new CellContext(_grid, origin, cell);
            if (!_grid.Controller.CanReceiveFocus(context, EventArgs.Empty)) return false;
            if (old == origin)
            {
                _grid.ShowCell(origin);
                return true;
            }
            if (oldContext != null && !Leave(oldContext)) return false;
            var entering = new CancelEventArgs();
            _grid.Controller.OnFocusEntering(context, entering);
            if (entering.Cancel) return false;

            _activeRow = _grid.Rows[origin.Row];
            _activeColumn = _grid.Columns[origin.Column];
            if (oldContext != null) _grid.Controller.OnFocusLeft(oldContext, EventArgs.Empty);
            if (resetSelection || !EnableMultiSelection) ClearSelected();
            Select(origin, true);
            _grid.ShowCell(origin);
            _grid.Controller.OnFocusEntered(context, EventArgs.Empty);
            if (old.Row != origin.Row) FocusRowEntered?.Invoke(this, new RowEventArgs(origin.Row));
            _grid.Invalidate();
            return true;
        }

        private bool Leave(CellContext oldContext)
        {
            if (!oldContext.EndEdit(false)) return false;
            var leaving = new CancelEventArgs();
            _grid.Controller.OnFocusLeaving(oldContext, leaving);
            return !leaving.Cancel;
        }

        /// <summary>Focuses the first cell of the row that takes the focus.</summary>
        public bool FocusRow(int row)
        {
            if (row < 0 || row >= _grid.Rows.Count) return false;
            for (int column = _grid.FixedColumns; column < _grid.Columns.Count; column++)
                if (Focus(new Position(row, column))) return true;
            return false;
        }

        public void SelectRow(int row, bool select)
        {
            if (row < 0 || row >= _grid.Rows.Count) return;
            if (select)
            {
                if (!EnableMultiSelection) ClearSelected();
                _rows.Add(_grid.Rows[row]);
            }
            else _rows.Remove(_grid.Rows[row]);
            _grid.Invalidate();
        }

        internal void SelectCell(Position position, bool select)
        {
            if (position.IsEmpty()) return;
            if (select && !EnableMultiSelection) ClearSelected();
            Select(position, select);
            _grid.Invalidate();
        }

        private void Select(Position position, bool select)
        {
            var row = _grid.Rows[position.Row];
            var column = _grid.Columns[position.Column];
            if (SelectionMode == GridSelectionMode.Row) { if (select) _rows.Add(row); else _rows.Remove(row); }
            else if (SelectionMode == GridSelectionMode.Column) { if (select) _columns.Add(column); else _columns.Remove(column); }
            else if (select) _cells.Add(Tuple.Create(row, column));
            else _cells.Remove(Tuple.Create(row, column));
        }

        internal bool IsSelectedCell(Position position)
        {
            if (position.IsEmpty() || position.Row >= _grid.Rows.Count || position.Column >= _grid.Columns.Count) return false;
            var row = _grid.Rows[position.Row];
            var column = _grid.Columns[position.Column];
            return _rows.Contains(row) || _columns.Contains(column) || _cells.Contains(Tuple.Create(row, column));
        }

        private void ClearSelected()
        {
            _rows.Clear();
            _columns.Clear();
            _cells.Clear();
        }

        /// <summary>Unselects everything; the active cell stays.</summary>
        public void Clear()
        {
            ClearSelected();
            _grid.Invalidate();
        }

        /// <summary>Unselects everything and leaves no active cell.</summary>
        public void Reset()
        {
            Focus(Position.Empty);
            Clear();
        }
    }
}
