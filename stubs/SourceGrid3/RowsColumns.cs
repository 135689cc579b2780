// Stands in for SourceGrid3 rows and columns (RowInfo, ColumnInfo and their collections), written from the project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using SourceGrid3.Cells;

namespace SourceGrid3
{
    /// <summary>A row or a column: its index in the grid and its size in pixels.</summary>
    public abstract class LineInfo
    {
        private int _size;

        protected LineInfo(GridVirtual grid, int size)
        {
            Grid = grid;
            _size = size;
        }

        internal GridVirtual Grid { get; }

        /// <summary>Index in the grid; -1 once removed.</summary>
        public int Index { get; internal set; } = -1;

        internal int Size
        {
            get { return _size; }
            set
            {
                if (value < 0) value = 0;
                if (_size == value) return;
                _size = value;
                OnSizeChanged();
            }
        }

        protected abstract void OnSizeChanged();
    }

    public class RowInfo : LineInfo
    {
        internal readonly Dictionary<ColumnInfo, ICell> Cells = new Dictionary<ColumnInfo, ICell>();

        public RowInfo(GridVirtual grid) : base(grid, grid.DefaultHeight) { }

        public int Height
        {
            get { return Size; }
            set { Size = value; }
        }

        protected override void OnSizeChanged()
        {
            if (Index >= 0) Grid.Rows.OnSizeChanged();
        }
    }

    public class ColumnInfo : LineInfo
    {
        public ColumnInfo(GridVirtual grid) : base(grid, grid.DefaultWidth) { }

        public int Width
        {
            get { return Size; }
            set { Size = value; }
        }

        protected override void OnSizeChanged()
        {
            if (Index >= 0) Grid.Columns.OnSizeChanged(this);
        }
    }

    /// <summary>The ordered lines of one dimension, with cached offsets for layout.</summary>
    public abstract class LinesBase<T> : IEnumerable<T> where T : LineInfo
    {
        protected readonly List<T> Lines = new List<T>();
        private int[] _offsets;
        private int _suspended;
        private bool _changedWhileSuspended;

        protected LinesBase(GridVirtual grid) { Grid = grid; }

        internal GridVirtual Grid { get; }
        public int Count => Lines.Count;
        public T this[int index] => Lines[index];

        protected abstract T CreateLine();

        internal int GetSize(int index) => Lines[index].Size;
        internal void SetSize(int index, int size) => Lines[index].Size = size;

        /// <summary>Pixel position of the start of the line, from the first line.</summary>
        internal int GetOffset(int index)
        {
            if (_offsets == null)
            {
                _offsets = new int[Lines.Count + 1];
                for (int i = 0; i < Lines.Count; i++) _offsets[i + 1] = _offsets[i] + Lines[i].Size;
            }
            return _offsets[Math.Max(0, Math.Min(index, Lines.Count))];
        }

        /// <summary>Index of the line covering the pixel offset, or -1.</summary>
        internal int IndexAtOffset(int offset)
        {
            if (offset < 0 || offset >= GetOffset(Lines.Count)) return -1;
            int lo = 0, hi = Lines.Count - 1;
            while (lo < hi)
            {
                int mid = (lo + hi + 1) / 2;
                if (GetOffset(mid) <= offset) lo = mid; else hi = mid - 1;
            }
            return lo;
        }

        public void SuspendLayout() => _suspended++;

        public void ResumeLayout()
        {
            if (_suspended > 0 && --_suspended == 0 && _changedWhileSuspended)
            {
                _changedWhileSuspended = false;
                Grid.OnLayoutChanged();
            }
        }

        internal void OnSizeChanged()
        {
            _offsets = null;
            if (_suspended > 0) _changedWhileSuspended = true;
            else Grid.OnLayoutChanged();
        }

        private void Renumber(int from)
        {
            for (int i = from; i < Lines.Count; i++) Lines[i].Index = i;
            OnSizeChanged();
        }

        protected void InsertLines(int index, int count)
        {
            if (count <= 0) return;
            var added = new List<T>();
            for (int i = 0; i < count; i++) added.Add(CreateLine());
            Lines.InsertRange(index, added);
            Renumber(index);
            OnLinesAdded(new IndexRangeEventArgs(index, count));
        }

        protected void RemoveLines(int index, int count)
        {
            if (count <= 0) return;
            var removed = Lines.GetRange(index, count);
            Lines.RemoveRange(index, count);
            foreach (var line in removed) line.Index = -1;
            OnLinesRemoving(removed);
            Renumber(index);
            OnLinesRemoved(new IndexRangeEventArgs(index, count));
        }

        protected void MoveLine(int from, int to)
        {
            var line = Lines[from];
            Lines.RemoveAt(from);
            Lines.Insert(to, line);
            Renumber(Math.Min(from, to));
        }

        protected virtual void OnLinesRemoving(List<T> removed) { }
        protected abstract void OnLinesAdded(IndexRangeEventArgs e);
        protected abstract void OnLinesRemoved(IndexRangeEventArgs e);

        public IEnumerator<T> GetEnumerator() => Lines.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => Lines.GetEnumerator();
    }

    public class RowsBase : LinesBase<RowInfo>
    {
        public RowsBase(GridVirtual grid) : base(grid) { }

        public event EventHandler<IndexRangeEventArgs> RowsAdded;

        public int GetHeight(int row) => GetSize(row);
        public void SetHeight(int row, int height) => SetSize(row, height);

        protected override RowInfo CreateLine() => new RowInfo(Grid);
        protected override void OnLinesAdded(IndexRangeEventArgs e) => RowsAdded?.Invoke(this, e);
        protected override void OnLinesRemoved(IndexRangeEventArgs e) { }
    }

    public class ColumnsBase : LinesBase<ColumnInfo>
    {
        public ColumnsBase(GridVirtual grid) : base(grid) { }

        public event EventHandler<IndexRangeEventArgs> ColumnsAdded;
        public event EventHandler<IndexRangeEventArgs> ColumnsRemoved;
        public event EventHandler ColumnWidthChanged;

        internal void OnSizeChanged(ColumnInfo column)
        {
            OnSizeChanged();
            ColumnWidthChanged?.Invoke(column, EventArgs.Empty);
        }

        protected override ColumnInfo CreateLine() => new ColumnInfo(Grid);
        protected override void OnLinesAdded(IndexRangeEventArgs e) => ColumnsAdded?.Invoke(this, e);
        protected override void OnLinesRemoved(IndexRangeEventArgs e) => ColumnsRemoved?.Invoke(this, e);

        protected override void OnLinesRemoving(List<ColumnInfo> removed)
        {
            foreach (RowInfo row in Grid.Rows)
                foreach (var column in removed)
                    row.Cells.Remove(column);
        }
    }

    /// <summary>The rows of a Grid, which can be inserted, removed and moved with their cells.</summary>
    public class GridRows : RowsBase
    {
        public GridRows(GridVirtual grid) : base(grid) { }

        public void Insert(int index) => InsertLines(index, 1);
        public void InsertRange(int index, int count) => InsertLines(index, count);
        public void Remove(int index) => RemoveLines(index, 1);
        public void RemoveRange(int index, int count) => RemoveLines(index, count);
        public void Move(int from, int to) => MoveLine(from, to);
        public void Clear() => RemoveLines(0, Count);
    }

    public class GridColumns : ColumnsBase
    {
        public GridColumns(GridVirtual grid) : base(grid) { }

        internal void InsertRange(int index, int count) => InsertLines(index, count);
        public void Remove(int index) => RemoveLines(index, 1);
        internal void RemoveRange(int index, int count) => RemoveLines(index, count);
        public void Clear() => RemoveLines(0, Count);
    }
}
