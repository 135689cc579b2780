// Stands in for SourceGrid3.Grid (a grid whose cells are real objects placed at row/column, with spans),
// written from the project's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using SourceGrid3.Cells;

namespace SourceGrid3
{
    public class Grid : GridVirtual
    {
        private int _maxRowSpan = 1, _maxColumnSpan = 1;

        protected override RowsBase CreateRows() => new GridRows(this);
        protected override ColumnsBase CreateColumns() => new GridColumns(this);

        public new GridRows Rows => (GridRows)base.Rows;
        public new GridColumns Columns => (GridColumns)base.Columns;

        /// <summary>Sets the number of rows and columns, adding or removing at the end.</summary>
        public void Redim(int rows, int columns)
        {
            Rows.SuspendLayout();
            Columns.SuspendLayout();
            if (Columns.Count < columns) Columns.InsertRange(Columns.Count, columns - Columns.Count);
            else if (Columns.Count > columns) Columns.RemoveRange(columns, Columns.Count - columns);
            if (Rows.Count < rows) Rows.InsertRange(Rows.Count, rows - Rows.Count);
            else if (Rows.Count > rows) Rows.RemoveRange(rows, Rows.Count - rows);
            Columns.ResumeLayout();
            Rows.ResumeLayout();
        }

        /// <summary>The cell placed at the row and column (not a cell spanning over it), or null. Setting
        /// places the cell there, replacing the one before.</summary>
        public ICell this[int row, int column]
        {
            get { return Rows[row].Cells.TryGetValue(Columns[column], out ICell cell) ? cell : null; }
            set
            {
                var rowInfo = Rows[row];
                var columnInfo = Columns[column];
                if (rowInfo.Cells.TryGetValue(columnInfo, out ICell old) && old is Cells.Real.Cell oldCell)
                {
                    oldCell.Grid = null;
                    oldCell.RowInfo = null;
                    oldCell.ColumnInfo = null;
                }
                if (value == null)
                {
                    rowInfo.Cells.Remove(columnInfo);
                }
                else
                {
                    var cell = (Cells.Real.Cell)value;
                    cell.Grid = this;
                    cell.RowInfo = rowInfo;
                    cell.ColumnInfo = columnInfo;
                    rowInfo.Cells[columnInfo] = cell;
                    OnSpanChanged(cell);
                }
                InvalidateCell(new Position(row, column));
            }
        }

        internal void OnSpanChanged(Cells.Real.Cell cell)
        {
            _maxRowSpan = Math.Max(_maxRowSpan, cell.RowSpan);
            _maxColumnSpan = Math.Max(_maxColumnSpan, cell.ColumnSpan);
            if (cell.RowSpan > 1 || cell.ColumnSpan > 1) Invalidate();
        }

        public override ICellVirtual GetCell(Position position) => GetCell(position.Row, position.Column);

        public ICell GetCell(int row, int column)
        {
            if (row < 0 || column < 0 || row >= Rows.Count || column >= Columns.Count) return null;
            for (int r = Math.Max(0, row - _maxRowSpan + 1); r <= row; r++)
                for (int c = Math.Max(0, column - _maxColumnSpan + 1); c <= column; c++)
                {
                    if (r == row && c == column) continue;
                    var cell = this[r, c];
                    if (cell != null && r + cell.RowSpan > row && c + cell.ColumnSpan > column) return cell;
                }
            return this[row, column];
        }

        /// <summary>The cells placed in the row, in column order.</summary>
        public ICell[] GetCellsAtRow(int row) =>
            Rows[row].Cells.OrderBy(pair => pair.Key.Index).Select(pair => pair.Value).ToArray();
    }
}
