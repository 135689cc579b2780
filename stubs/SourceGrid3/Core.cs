// Stands in for SourceGrid3 (positions, ranges, cell context, event args, key flags), written from the project's calls.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SourceGrid3.Cells;

namespace SourceGrid3
{
    /// <summary>A cell address: row and column indexes. Empty is (-1, -1).</summary>
    public struct Position : IEquatable<Position>
    {
        public static readonly Position Empty = new Position(-1, -1);

        public Position(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; }
        public int Column { get; }

        public bool IsEmpty() => Row < 0 || Column < 0;

        public bool Equals(Position other) => Row == other.Row && Column == other.Column;
        public override bool Equals(object obj) => obj is Position p && Equals(p);
        public override int GetHashCode() => (Row * 397) ^ Column;
        public static bool operator ==(Position a, Position b) => a.Equals(b);
        public static bool operator !=(Position a, Position b) => !a.Equals(b);
        public override string ToString() => Row + ";" + Column;
    }

    /// <summary>A rectangle of cells, both ends included.</summary>
    public struct Range
    {
        public Range(int startRow, int startCol, int endRow, int endCol)
            : this(new Position(startRow, startCol), new Position(endRow, endCol)) { }

        public Range(Position start, Position end)
        {
            Start = new Position(Math.Min(start.Row, end.Row), Math.Min(start.Column, end.Column));
            End = new Position(Math.Max(start.Row, end.Row), Math.Max(start.Column, end.Column));
        }

        public Position Start { get; }
        public Position End { get; }

        public bool Contains(Position p) => p.Row >= Start.Row && p.Row <= End.Row && p.Column >= Start.Column && p.Column <= End.Column;
    }

    /// <summary>A cell together with its grid and position; passed to views, models, editors and controllers.</summary>
    public class CellContext
    {
        public CellContext(GridVirtual grid, Position position)
            : this(grid, position, grid?.GetCell(position)) { }

        public CellContext(GridVirtual grid, Position position, ICellVirtual cell)
        {
            Grid = grid;
            Position = position;
            Cell = cell;
        }

        public GridVirtual Grid { get; }
        public Position Position { get; }
        public ICellVirtual Cell { get; }

        internal object Value => Cell?.Model.ValueModel?.GetValue(this);

        /// <summary>The text shown in the cell: the editor's string conversion when there is an editor.</summary>
        public string GetDisplayText()
        {
            if (Cell == null) return null;
            object value = Value;
            if (value is System.Drawing.Image) return string.Empty;
            return Cell.Editor != null ? Cell.Editor.ValueToDisplayString(value) : value?.ToString() ?? string.Empty;
        }

        /// <summary>Ends the edit of this cell, applying it unless cancel; true when no edit stays open.</summary>
        public bool EndEdit(bool cancel)
        {
            var editor = Cell?.Editor;
            return editor == null || !editor.IsEditing || editor.EndEdit(cancel);
        }
    }

    /// <summary>Keys the grid handles on its own. Values chosen so the designer's raw numbers keep their sense:
    /// 2032 = Escape | Enter | Control | Arrows, and 64 (Control) is the flag that makes arrows pressed with
    /// Ctrl or Alt jump to the edge of the grid.</summary>
    [Flags]
    public enum GridSpecialKeys
    {
        None = 0,
        /// <summary>Delete clears the active cell through its editor.</summary>
        Delete = 1,
        /// <summary>Tab / Shift+Tab move to the next / previous cell, and end an edit.</summary>
        Tab = 2,
        PageDown = 4,
        PageUp = 8,
        PageDownUp = PageDown | PageUp,
        /// <summary>Escape cancels the current edit.</summary>
        Escape = 16,
        /// <summary>Enter starts an edit, or applies the current one.</summary>
        Enter = 32,
        /// <summary>Arrows pressed with Ctrl or Alt jump to the first or last focusable cell in that direction.</summary>
        Control = 64,
        ArrowUp = 128,
        ArrowDown = 256,
        ArrowLeft = 512,
        ArrowRight = 1024,
        Arrows = ArrowUp | ArrowDown | ArrowLeft | ArrowRight,
        /// <summary>Shift with arrows extends the selection when multi-selection is on.</summary>
        Shift = 2048,
        Default = Delete | Tab | PageDownUp | Escape | Enter | Control | Arrows | Shift
    }

    public enum GridSelectionMode
    {
        Cell,
        Row,
        Column
    }

    public enum SortOrder
    {
        None,
        Ascending,
        Descending
    }

    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(int row) { Row = row; }
        public int Row { get; }
    }

    public class IndexRangeEventArgs : EventArgs
    {
        public IndexRangeEventArgs(int startIndex, int count)
        {
            StartIndex = startIndex;
            Count = count;
        }

        public int StartIndex { get; }
        public int Count { get; }
    }

    public class RangeRegionEventArgs : EventArgs
    {
        public RangeRegionEventArgs(Range range) { Range = range; }
        public Range Range { get; }
    }

    public class RangeRegionChangingEventArgs : System.ComponentModel.CancelEventArgs
    {
        public RangeRegionChangingEventArgs(Range range) { Range = range; }
        public Range Range { get; }
    }

    /// <summary>Raised on a right click; the menu items can be filled before the menu shows.</summary>
    public class ContextMenuEventArgs : EventArgs
    {
        public ContextMenuEventArgs(List<MenuItem> menuItems) { MenuItems = menuItems; }
        public List<MenuItem> MenuItems { get; }
    }

    /// <summary>Where a linked control is kept: over the cell at Position, with the width it was added with.</summary>
    public class LinkedControlValue
    {
        public LinkedControlValue(Position position) { Position = position; }
        public Position Position { get; set; }
        internal int Width;
    }

    /// <summary>Controls the grid keeps placed over a cell, following scrolling and resizing.</summary>
    public class LinkedControlsList : Dictionary<Control, LinkedControlValue>
    {
    }
}
