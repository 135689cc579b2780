// Stands in for SourceGrid3.GridVirtual (the painted, scrolling grid control: layout, fixed rows and columns,
// mouse and keyboard dispatch to controllers, key navigation, editing), written from the project's calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Editors;

namespace SourceGrid3
{
    public delegate void GridKeyEventHandler(GridVirtual sender, KeyEventArgs e);

    public abstract class GridVirtual : Control
    {
        private int _fixedRows, _fixedColumns;
        private Position _mouseDownPosition = Position.Empty, _hoverPosition = Position.Empty;
        private bool _mouseDownOnActive;
        private EditorControlBase _activeEditor;
        private readonly ToolTip _toolTip = new ToolTip();
        private bool _inLayout;

        protected GridVirtual()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
                     | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            TabStop = true;
            DefaultHeight = 20;
            DefaultWidth = 50;
            Rows = CreateRows();
            Columns = CreateColumns();
            Controller = new GridController();
            Selection = new Selection(this);
            VScrollBar = new VScrollBar { Visible = false };
            HScrollBar = new HScrollBar { Visible = false };
            VScrollBar.ValueChanged += (s, e) => OnScrolled();
            HScrollBar.ValueChanged += (s, e) => OnScrolled();
            Controls.Add(VScrollBar);
            Controls.Add(HScrollBar);
        }

        protected abstract RowsBase CreateRows();
        protected abstract ColumnsBase CreateColumns();

        /// <summary>The cell covering the position (the spanning cell when the position lies inside a span), or null.</summary>
        public abstract ICellVirtual GetCell(Position position);

        public RowsBase Rows { get; }
        public ColumnsBase Columns { get; }
        public int RowsCount => Rows.Count;
        public int ColumnsCount => Columns.Count;
        public GridController Controller { get; }
        public Selection Selection { get; }
        public GridSpecialKeys SpecialKeys { get; set; } = GridSpecialKeys.Default;
        public LinkedControlsList LinkedControls { get; } = new LinkedControlsList();
        public VScrollBar VScrollBar { get; }
        internal HScrollBar HScrollBar { get; }
        public bool VScrollBarVisible => VScrollBar.Visible;
        /// <summary>Size of rows and columns added afterwards.</summary>
        public int DefaultHeight { get; set; }
        public int DefaultWidth { get; set; }
        /// <summary>When on, hovering a cell whose text does not fit shows the whole text in a tooltip.</summary>
        public bool GridToolTipActive { get; set; }
        /// <summary>Style sheet applied to the grid; null keeps the views' own looks.</summary>
        public object StyleGrid { get; set; }
        /// <summary>GrowAndShrink makes AutoSize() also fit the control to its rows and columns.</summary>
        public AutoSizeMode AutoSizeMode { get; set; } = AutoSizeMode.GrowOnly;

        /// <summary>Rows above this index stay at the top, outside scrolling.</summary>
        public int FixedRows
        {
            get { return _fixedRows; }
            set { _fixedRows = Math.Max(0, value); OnLayoutChanged(); }
        }

        public int FixedColumns
        {
            get { return _fixedColumns; }
            set { _fixedColumns = Math.Max(0, value); OnLayoutChanged(); }
        }

        #region Layout and scrolling

        private int FixedHeight => Rows.GetOffset(Math.Min(_fixedRows, Rows.Count));
        private int FixedWidth => Columns.GetOffset(Math.Min(_fixedColumns, Columns.Count));

        /// <summary>The client area left for cells, without the scroll bars.</summary>
        protected Rectangle CellsArea => new Rectangle(0, 0,
            ClientSize.Width - (VScrollBar.Visible ? VScrollBar.Width : 0),
            ClientSize.Height - (HScrollBar.Visible ? HScrollBar.Height : 0));

        internal void OnLayoutChanged()
        {
            if (_inLayout) return;
            _inLayout = true;
            try
            {
                UpdateScrollBars();
                if (_activeEditor != null && _activeEditor.IsEditing && _activeEditor.EditCellContext.Cell is ICell edited && edited.Row < 0)
                    _activeEditor.EndEdit(true);
                PlaceEditor();
                ArrangeLinkedControls();
                Invalidate();
            }
            finally
            {
                _inLayout = false;
            }
        }

        public override Size GetPreferredSize(Size proposedSize) =>
            new Size(Columns.GetOffset(Columns.Count), Rows.GetOffset(Rows.Count));

        private void UpdateScrollBars()
        {
            int contentHeight = Rows.GetOffset(Rows.Count) - FixedHeight;
            int contentWidth = Columns.GetOffset(Columns.Count) - FixedWidth;
            int barWidth = SystemInformation.VerticalScrollBarWidth, barHeight = SystemInformation.HorizontalScrollBarHeight;
            bool v = false, h = false;
            for (int i = 0; i < 2; i++)
            {
                v = contentHeight > ClientSize.Height - FixedHeight - (h ? barHeight : 0);
                h = contentWidth > ClientSize.Width - FixedWidth - (v ? barWidth : 0);
            }
            SetScrollBar(VScrollBar, v, contentHeight, ClientSize.Height - FixedHeight - (h ? barHeight : 0), DefaultHeight);
            SetScrollBar(HScrollBar, h, contentWidth, ClientSize.Width - FixedWidth - (v ? barWidth : 0), DefaultWidth);
            VScrollBar.Bounds = new Rectangle(ClientSize.Width - barWidth, 0, barWidth, Math.Max(0, ClientSize.Height - (h ? barHeight : 0)));
            HScrollBar.Bounds = new Rectangle(0, ClientSize.Height - barHeight, Math.Max(0, ClientSize.Width - (v ? barWidth : 0)), barHeight);
        }

        /// <summary>The area cells are drawn in: the client area without the visible scroll bars.</summary>
        public override Rectangle DisplayRectangle => CellsArea;

        /// <summary>Sizes every visible column to its widest cell, then every visible row to its highest
        /// cell at that width (cells spanning several lines are left out); with AutoSizeMode GrowAndShrink
        /// the control then takes the size of its cells.</summary>
        public new void AutoSize()
        {
            Rows.SuspendLayout();
            Columns.SuspendLayout();
            for (int column = 0; column < Columns.Count; column++)
                if (Columns[column].Width > 0) Columns[column].Width = Math.Max(1, MeasureLine(column, false));
            for (int row = 0; row < Rows.Count; row++)
                if (Rows[row].Height > 0) Rows[row].Height = Math.Max(1, MeasureLine(row, true));
            Columns.ResumeLayout();
            Rows.ResumeLayout();
            if (AutoSizeMode == AutoSizeMode.GrowAndShrink) ClientSize = GetPreferredSize(Size.Empty);
        }

        private int MeasureLine(int index, bool isRow)
        {
            int size = 0;
            int count = isRow ? Columns.Count : Rows.Count;
            for (int i = 0; i < count; i++)
            {
                var position = isRow ? new Position(index, i) : new Position(i, index);
                var cell = GetCell(position) as ICell;
                if (cell?.View == null || cell.Row != position.Row || cell.Column != position.Column || cell.RowSpan > 1 || cell.ColumnSpan > 1) continue;
                var context = new CellContext(this, position, cell);
                var measured = cell.View.Measure(context, isRow ? new Size(Columns[i].Width, 0) : Size.Empty);
                size = Math.Max(size, isRow ? measured.Height : measured.Width);
            }
            return size == 0 ? (isRow ? DefaultHeight : DefaultWidth) : size;
        }

        private static void SetScrollBar(ScrollBar bar, bool visible, int content, int view, int smallChange)
        {
            view = Math.Max(1, view);
            if (!visible) bar.Value = 0;
            bar.Minimum = 0;
            bar.Maximum = Math.Max(0, content - 1);
            bar.LargeChange = view;
            bar.SmallChange = Math.Max(1, smallChange);
            bar.Value = Math.Max(0, Math.Min(bar.Value, MaxValue(bar)));
            bar.Visible = visible;
        }

        private static int MaxValue(ScrollBar bar) => Math.Max(0, bar.Maximum - bar.LargeChange + 1);

        private void OnScrolled()
        {
            if (_inLayout) return;
            PlaceEditor();
            ArrangeLinkedControls();
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            OnLayoutChanged();
        }

        public void CustomScrollPageDown() => VScrollBar.Value = Math.Min(MaxValue(VScrollBar), VScrollBar.Value + VScrollBar.LargeChange);
        public void CustomScrollPageUp() => VScrollBar.Value = Math.Max(0, VScrollBar.Value - VScrollBar.LargeChange);

        private int RowToDisplay(int row) => Rows.GetOffset(row) - (row < _fixedRows ? 0 : VScrollBar.Value);
        private int ColumnToDisplay(int column) => Columns.GetOffset(column) - (column < _fixedColumns ? 0 : HScrollBar.Value);

        private Range CellRange(Position position) =>
            GetCell(position) is ICell cell ? cell.Range : new Range(position, position);

        /// <summary>The rectangle of the cell at the position (all of it when spanned), in client coordinates.</summary>
        public Rectangle PositionToDisplayRect(Position position)
        {
            if (position.IsEmpty() || position.Row >= Rows.Count || position.Column >= Columns.Count) return Rectangle.Empty;
            var range = CellRange(position);
            int endRow = Math.Min(range.End.Row, Rows.Count - 1), endColumn = Math.Min(range.End.Column, Columns.Count - 1);
            int x = ColumnToDisplay(range.Start.Column), y = RowToDisplay(range.Start.Row);
            return new Rectangle(x, y, Columns.GetOffset(endColumn + 1) - Columns.GetOffset(range.Start.Column),
                                 Rows.GetOffset(endRow + 1) - Rows.GetOffset(range.Start.Row));
        }

        /// <summary>The position of the cell under the client point (its first cell when spanned), or Empty.</summary>
        public Position PositionAtPoint(Point point)
        {
            var area = CellsArea;
            if (!area.Contains(point)) return Position.Empty;
            int row = point.Y < FixedHeight ? Rows.IndexAtOffset(point.Y) : Rows.IndexAtOffset(point.Y + VScrollBar.Value);
            int column = point.X < FixedWidth ? Columns.IndexAtOffset(point.X) : Columns.IndexAtOffset(point.X + HScrollBar.Value);
            if (row < 0 || column < 0) return Position.Empty;
            if (point.Y >= FixedHeight && row < _fixedRows) return Position.Empty;
            if (point.X >= FixedWidth && column < _fixedColumns) return Position.Empty;
            return CellRange(new Position(row, column)).Start;
        }

        /// <summary>Scrolls until the cell is in view; false when it cannot be shown (no such cell, or a hidden row or column).</summary>
        public bool ShowCell(Position position)
        {
            if (position.IsEmpty() || position.Row >= Rows.Count || position.Column >= Columns.Count) return false;
            var range = CellRange(position);
            if (position.Row >= _fixedRows)
            {
                int top = Rows.GetOffset(range.Start.Row) - FixedHeight;
                int bottom = Rows.GetOffset(Math.Min(range.End.Row, Rows.Count - 1) + 1) - FixedHeight;
                if (bottom <= top) return false;
                ScrollInto(VScrollBar, top, bottom);
            }
            if (position.Column >= _fixedColumns)
            {
                int left = Columns.GetOffset(range.Start.Column) - FixedWidth;
                int right = Columns.GetOffset(Math.Min(range.End.Column, Columns.Count - 1) + 1) - FixedWidth;
                if (right <= left) return false;
                ScrollInto(HScrollBar, left, right);
            }
            return true;
        }

        private static void ScrollInto(ScrollBar bar, int start, int end)
        {
            if (!bar.Visible) return;
            int value = bar.Value;
            if (start < value) value = start;
            else if (end > value + bar.LargeChange) value = Math.Min(start, end - bar.LargeChange);
            bar.Value = Math.Max(0, Math.Min(value, MaxValue(bar)));
        }

        private void ArrangeLinkedControls()
        {
            foreach (var pair in LinkedControls)
            {
                if (pair.Key.Parent != this) Controls.Add(pair.Key);
                // The control takes the cell's area beside the cell's own text (a link stays shown and clickable),
                // at the far end, at most as wide as it was added.
                if (pair.Value.Width == 0) pair.Value.Width = pair.Key.Width;
                var cell = PositionToDisplayRect(pair.Value.Position);
                var context = new CellContext(this, pair.Value.Position);
                string text = context.GetDisplayText();
                int textWidth = string.IsNullOrEmpty(text) ? 0 : TextRenderer.MeasureText(text, context.Cell.View.GetDrawingFont(this)).Width;
                int width = Math.Max(0, Math.Min(pair.Value.Width, cell.Width - textWidth));
                var rect = new Rectangle(cell.Right - width, cell.Top, width, cell.Height);
                if (pair.Key.Bounds != rect) pair.Key.Bounds = rect;
            }
        }

        internal void PlaceEditor(EditorControlBase editor)
        {
            _activeEditor = editor;
            PlaceEditor();
        }

        private void PlaceEditor()
        {
            if (_activeEditor == null || !_activeEditor.IsEditing) return;
            var context = _activeEditor.EditCellContext;
            var rect = PositionToDisplayRect(context.Cell is ICell cell ? new Position(cell.Row, cell.Column) : context.Position);
            if (_activeEditor.Control.Bounds != rect) _activeEditor.Control.Bounds = rect;
        }

        #endregion

        #region Invalidation

        public void InvalidateCell(Position position)
        {
            var rect = PositionToDisplayRect(position);
            if (!rect.IsEmpty) Invalidate(Rectangle.Inflate(rect, 1, 1));
        }

        public void InvalidateRange(Range range)
        {
            var rect = Rectangle.Union(PositionToDisplayRect(range.Start), PositionToDisplayRect(range.End));
            Invalidate(Rectangle.Inflate(rect, 1, 1));
        }

        public void InvalidateCells() => Invalidate();

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ArrangeLinkedControls();
            var area = CellsArea;
            int fixedHeight = Math.Min(FixedHeight, area.Height), fixedWidth = Math.Min(FixedWidth, area.Width);
            int firstRow = Math.Max(_fixedRows, Rows.IndexAtOffset(FixedHeight + VScrollBar.Value));
            int lastRow = Rows.IndexAtOffset(FixedHeight + VScrollBar.Value + area.Height - fixedHeight);
            if (lastRow < 0) lastRow = Rows.Count - 1;
            int firstColumn = Math.Max(_fixedColumns, Columns.IndexAtOffset(FixedWidth + HScrollBar.Value));
            int lastColumn = Columns.IndexAtOffset(FixedWidth + HScrollBar.Value + area.Width - fixedWidth);
            if (lastColumn < 0) lastColumn = Columns.Count - 1;
            if (Rows.IndexAtOffset(FixedHeight + VScrollBar.Value) < 0) firstRow = Rows.Count;
            if (Columns.IndexAtOffset(FixedWidth + HScrollBar.Value) < 0) firstColumn = Columns.Count;

            var state = e.Graphics.Save();
            PaintRegion(e, Rectangle.FromLTRB(fixedWidth, fixedHeight, area.Right, area.Bottom), firstRow, lastRow, firstColumn, lastColumn);
            PaintRegion(e, Rectangle.FromLTRB(fixedWidth, 0, area.Right, fixedHeight), 0, _fixedRows - 1, firstColumn, lastColumn);
            PaintRegion(e, Rectangle.FromLTRB(0, fixedHeight, fixedWidth, area.Bottom), firstRow, lastRow, 0, _fixedColumns - 1);
            PaintRegion(e, Rectangle.FromLTRB(0, 0, fixedWidth, fixedHeight), 0, _fixedRows - 1, 0, _fixedColumns - 1);
            e.Graphics.Restore(state);
        }

        private void PaintRegion(PaintEventArgs e, Rectangle region, int firstRow, int lastRow, int firstColumn, int lastColumn)
        {
            if (region.Width <= 0 || region.Height <= 0 || !region.IntersectsWith(e.ClipRectangle)) return;
            e.Graphics.SetClip(region);
            var drawn = new HashSet<ICellVirtual>();
            for (int row = Math.Max(0, firstRow); row <= Math.Min(lastRow, Rows.Count - 1); row++)
            {
                if (Rows[row].Height <= 0) continue;
                for (int column = Math.Max(0, firstColumn); column <= Math.Min(lastColumn, Columns.Count - 1); column++)
                {
                    var cell = GetCell(new Position(row, column));
                    if (cell == null || !drawn.Add(cell)) continue;
                    var origin = CellRange(new Position(row, column)).Start;
                    var rect = PositionToDisplayRect(origin);
                    if (rect.Width <= 0 || rect.Height <= 0 || !rect.IntersectsWith(e.ClipRectangle)) continue;
                    var context = new CellContext(this, origin, cell);
                    cell.View?.DrawCell(context, e, rect);
                    PaintSelection(e.Graphics, context, rect);
                }
            }
        }

        private void PaintSelection(Graphics g, CellContext context, Rectangle rect)
        {
            var active = Selection.ActivePosition;
            bool isActive = !active.IsEmpty() && (Selection.SelectionMode == GridSelectionMode.Row ? active.Row == context.Position.Row : active == context.Position);
            Color color = isActive ? Selection.FocusBackColor : Selection.IsSelectedCell(context.Position) ? Selection.BackColor : Color.Empty;
            if (color.A > 0)
                using (var brush = new SolidBrush(color))
                    g.FillRectangle(brush, rect);
            if (active == context.Position && context.Cell.View != null && !context.Cell.View.OwnerDrawSelectionBorder)
                Selection.Border.Draw(g, rect);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        #endregion

        #region Mouse

        private CellContext ContextAt(Position position) => position.IsEmpty() ? null : new CellContext(this, position);

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!Focused && !ContainsFocus) Focus();
            var position = PositionAtPoint(e.Location);
            _mouseDownPosition = position;
            var context = ContextAt(position);
            if (context?.Cell == null) return;
            _mouseDownOnActive = position == Selection.ActivePosition;
            Controller.OnMouseDown(context, e);
            bool extend = (ModifierKeys & (Keys.Control | Keys.Shift)) != 0 && Selection.EnableMultiSelection;
            Selection.Focus(position, !extend);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var down = _mouseDownPosition;
            _mouseDownPosition = Position.Empty;
            var context = ContextAt(down);
            if (context?.Cell == null) return;
            Controller.OnMouseUp(context, e);
            if (e.Button == MouseButtons.Left && PositionAtPoint(e.Location) == down)
            {
                Controller.OnClick(context, EventArgs.Empty);
                if (_mouseDownOnActive && Selection.ActivePosition == down) StartEdit(context, null);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button != MouseButtons.None && !_mouseDownPosition.IsEmpty())
            {
                var downContext = ContextAt(_mouseDownPosition);
                if (downContext.Cell != null) Controller.OnMouseMove(downContext, e);
                return;
            }
            var position = PositionAtPoint(e.Location);
            if (position != _hoverPosition)
            {
                var old = ContextAt(_hoverPosition);
                if (old?.Cell != null) Controller.OnMouseLeave(old, EventArgs.Empty);
                _hoverPosition = position;
                var entered = ContextAt(position);
                if (entered?.Cell != null) Controller.OnMouseEnter(entered, EventArgs.Empty);
                UpdateToolTip(entered);
            }
            var context = ContextAt(position);
            if (context?.Cell != null) Controller.OnMouseMove(context, e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            var old = ContextAt(_hoverPosition);
            _hoverPosition = Position.Empty;
            if (old?.Cell != null) Controller.OnMouseLeave(old, e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            var context = ContextAt(PositionAtPoint(PointToClient(MousePosition)));
            if (context?.Cell == null) return;
            Controller.OnDoubleClick(context, e);
            if (context.Cell.Editor != null && !context.Cell.Editor.IsEditing && Selection.ActivePosition == context.Position)
                StartEdit(context, null);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!VScrollBar.Visible) return;
            int value = VScrollBar.Value - e.Delta / 120 * 3 * VScrollBar.SmallChange;
            VScrollBar.Value = Math.Max(0, Math.Min(MaxValue(VScrollBar), value));
        }

        private void UpdateToolTip(CellContext context)
        {
            if (!GridToolTipActive) return;
            string text = null;
            if (context?.Cell?.View != null)
            {
                var rect = PositionToDisplayRect(context.Position);
                text = context.GetDisplayText();
                if (string.IsNullOrEmpty(text) || context.Cell.View.Measure(context, new Size(rect.Width, 0)).Height <= rect.Height
                    && context.Cell.View.Measure(context, Size.Empty).Width <= rect.Width)
                    text = null;
            }
            _toolTip.SetToolTip(this, text);
        }

        #endregion

        #region Keyboard and editing

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
                case Keys.PageUp: case Keys.PageDown: case Keys.Home: case Keys.End:
                    return true;
                case Keys.Enter:
                    return (SpecialKeys & GridSpecialKeys.Enter) != 0;
                case Keys.Tab:
                    return (SpecialKeys & GridSpecialKeys.Tab) != 0 && (keyData & Keys.Control) == 0;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>Typed characters go to the cells (they start an edit): Mono gives the characters a
        /// control does not claim to the menus' mnemonics, without Alt.</summary>
        protected override bool IsInputChar(char charCode) => true;

        /// <summary>Raised for every key pressed on the grid, before the cell controllers get it.</summary>
        public new event GridKeyEventHandler KeyDown;
        public new event GridKeyEventHandler KeyUp;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            KeyDown?.Invoke(this, e);
            if (e.Handled) return;
            var before = Selection.ActivePosition;
            int scrolled = VScrollBar.Value;
            var context = ContextAt(before);
            if (context?.Cell != null) Controller.OnKeyDown(context, e);
            // A controller that moved the focus or scrolled has acted on the key, even without setting Handled.
            if (!e.Handled && Selection.ActivePosition == before && VScrollBar.Value == scrolled) e.Handled = ProcessSpecialKeys(e);
            if (!e.Handled && e.KeyCode == Keys.Tab && Parent != null)
                e.Handled = Parent.SelectNextControl(this, !e.Shift, true, true, true);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            KeyUp?.Invoke(this, e);
            var context = ContextAt(Selection.ActivePosition);
            if (context?.Cell != null) Controller.OnKeyUp(context, e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            var context = ContextAt(Selection.ActivePosition);
            if (context?.Cell == null || e.Handled) return;
            Controller.OnKeyPress(context, e);
            if (!e.Handled && !char.IsControl(e.KeyChar) && context.Cell.Editor is EditorControlBase)
                e.Handled = StartEdit(context, e.KeyChar);
        }

        private bool Has(GridSpecialKeys key) => (SpecialKeys & key) == key;

        private bool ProcessSpecialKeys(KeyEventArgs e)
        {
            var active = Selection.ActivePosition;
            bool jump = e.Control || e.Alt;
            bool extend = e.Shift && Has(GridSpecialKeys.Shift) && Selection.EnableMultiSelection;
            switch (e.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
                    var flag = e.KeyCode == Keys.Up ? GridSpecialKeys.ArrowUp : e.KeyCode == Keys.Down ? GridSpecialKeys.ArrowDown
                        : e.KeyCode == Keys.Left ? GridSpecialKeys.ArrowLeft : GridSpecialKeys.ArrowRight;
                    if (!Has(flag) || (jump && !Has(GridSpecialKeys.Control)) || (e.Shift && !extend && !jump)) return false;
                    if (active.IsEmpty()) return FocusFirst();
                    int dr = e.KeyCode == Keys.Up ? -1 : e.KeyCode == Keys.Down ? 1 : 0;
                    int dc = e.KeyCode == Keys.Left ? -1 : e.KeyCode == Keys.Right ? 1 : 0;
                    return Move(active, dr, dc, jump, !extend);
                case Keys.Tab:
                    if (!Has(GridSpecialKeys.Tab) || e.Control) return false;
                    return active.IsEmpty() ? FocusFirst() : MoveTab(active, !e.Shift);
                case Keys.PageDown:
                case Keys.PageUp:
                    if (!Has(e.KeyCode == Keys.PageDown ? GridSpecialKeys.PageDown : GridSpecialKeys.PageUp)) return false;
                    if (jump && !Has(GridSpecialKeys.Control)) return false;
                    return MovePage(active, e.KeyCode == Keys.PageDown);
                case Keys.Enter:
                case Keys.F2:
                    if (e.KeyCode == Keys.Enter && !Has(GridSpecialKeys.Enter)) return false;
                    return !active.IsEmpty() && StartEdit(new CellContext(this, active), null);
                case Keys.Delete:
                    if (!Has(GridSpecialKeys.Delete) || active.IsEmpty()) return false;
                    var context = new CellContext(this, active);
                    if (context.Cell?.Editor == null || !context.Cell.Editor.EnableEdit) return false;
                    context.Cell.Editor.ClearCell(context);
                    InvalidateCell(active);
                    return true;
            }
            return false;
        }

        private bool FocusFirst()
        {
            for (int row = _fixedRows; row < Rows.Count; row++)
                if (Selection.FocusRow(row)) return true;
            return false;
        }

        /// <summary>Moves the focus one focusable cell in the direction, or with jump to the farthest one.</summary>
        private bool Move(Position from, int dr, int dc, bool jump, bool resetSelection)
        {
            var range = CellRange(from);
            int row = dr > 0 ? range.End.Row + 1 : dr < 0 ? range.Start.Row - 1 : from.Row;
            int column = dc > 0 ? range.End.Column + 1 : dc < 0 ? range.Start.Column - 1 : from.Column;
            if (jump)
            {
                int edgeRow = dr > 0 ? Rows.Count - 1 : dr < 0 ? _fixedRows : from.Row;
                int edgeColumn = dc > 0 ? Columns.Count - 1 : dc < 0 ? _fixedColumns : from.Column;
                for (int r = edgeRow, c = edgeColumn; (dr == 0 || (dr > 0 ? r >= row : r <= row)) && (dc == 0 || (dc > 0 ? c >= column : c <= column)); r -= dr, c -= dc)
                    if (Selection.Focus(new Position(r, c), resetSelection)) return true;
                return false;
            }
            for (; row >= _fixedRows && row < Rows.Count && column >= _fixedColumns && column < Columns.Count; row += dr, column += dc)
                if (Selection.Focus(new Position(row, column), resetSelection)) return true;
            return false;
        }

        /// <summary>Moves to the next (or previous) focusable cell in reading order.</summary>
        internal bool MoveTab(Position from, bool forward)
        {
            var current = GetCell(from);
            int columns = Columns.Count - _fixedColumns;
            if (columns <= 0) return false;
            int index = (from.Row - _fixedRows) * columns + (from.Column - _fixedColumns);
            int total = (Rows.Count - _fixedRows) * columns;
            for (index += forward ? 1 : -1; index >= 0 && index < total; index += forward ? 1 : -1)
            {
                var position = new Position(_fixedRows + index / columns, _fixedColumns + index % columns);
                if (GetCell(position) == current) continue;
                if (Selection.Focus(position)) return true;
            }
            return false;
        }

        private bool MovePage(Position from, bool down)
        {
            if (from.IsEmpty()) return FocusFirst();
            int height = Math.Max(DefaultHeight, CellsArea.Height - FixedHeight);
            int target = from.Row, travelled = 0;
            while (travelled < height && (down ? target < Rows.Count - 1 : target > _fixedRows))
            {
                target += down ? 1 : -1;
                travelled += Rows[target].Height;
            }
            if (down) CustomScrollPageDown(); else CustomScrollPageUp();
            for (int row = target; row >= _fixedRows && row < Rows.Count; row += down ? -1 : 1)
            {
                if (row == from.Row) return true;
                if (Selection.Focus(new Position(row, from.Column))) return true;
            }
            return true;
        }

        /// <summary>Starts editing the cell with its editor (focusing it first); key is a typed character
        /// that replaces the value.</summary>
        internal bool StartEdit(CellContext context, char? key)
        {
            var editor = context.Cell?.Editor;
            if (editor == null || !editor.EnableEdit || editor.IsEditing) return false;
            if (Selection.ActivePosition != context.Position && !Selection.Focus(context.Position)) return false;
            return editor.StartEdit(context, key);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing) _toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
