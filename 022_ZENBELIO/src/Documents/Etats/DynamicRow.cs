/*
 * Expands one row model into one Row per item of the items formula, each built by the row factory
 * with the same cell formulas. The list is cached until the formula reports new items, and the old
 * rows are then disposed. Questions are answered from the built rows: widths are concatenated, the
 * row is empty only if every row is, and visible if any is. A cell asked for by id comes back as
 * an AggregateCell over that cell in every row, so callers see one row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Documents.Etats.Factories;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Modeles;

namespace ZENBELIO.Documents.Etats
{
    /// <summary>
    /// A template row repeated once per item of its items formula. The rows are built on first
    /// use and rebuilt after the items change.
    /// </summary>
    public class DynamicRow : RowElement, IRow
    {
        private readonly ItemsFormulas _formulas;
        private readonly List<CellFormulas> _cellFormulas;
        private readonly IRowFactory _rowFactory;
        private List<Row> _rows;
        private readonly Dictionary<string, ICell> _cells = new Dictionary<string, ICell>();

        internal DynamicRow(Section section, RowModel model, ItemsFormulas formulas, IEnumerable<CellFormulas> cellFormulas, IRowFactory rowFactory)
            : base(model, section)
        {
            if (formulas == null)
                throw new ArgumentNullException("formulas");
            if (cellFormulas == null)
                throw new ArgumentNullException("cellFormulas");
            if (rowFactory == null)
                throw new ArgumentNullException("rowFactory");
            _formulas = formulas;
            // Taken once: the cell formulas are removed from the provider as they are read.
            _cellFormulas = cellFormulas.ToList();
            _rowFactory = rowFactory;
            _formulas.ItemsChanged += FormulasItemsChanged;
        }

        public override IEnumerable<Row> Rows
        {
            get
            {
                if (_rows == null)
                    _rows = _formulas.Items.Select(item => _rowFactory.BuildRow(Section, Model, _formulas, item, _cellFormulas)).ToList();
                return _rows;
            }
        }

        internal override bool IsDynamicRow
        {
            get { return true; }
        }

        internal override IEnumerable<float> ColumnsWidths(VisibleState requestedState)
        {
            // Widths follow one another in row order: two rows of three widths each give six
            // widths.
            return Rows.SelectMany(r => r.ColumnsWidths(requestedState).ToList());
        }

        public override bool IsEmpty
        {
            get { return Rows.All(r => r.IsEmpty); }
        }

        public override ICell GetCell(string cellId)
        {
            // The AggregateCell for an id is created once and reused. Because it reads Rows
            // through a delegate, it follows the rows rebuilt after an items change. A null id
            // gives null and is never stored.
            if (cellId != null && !_cells.ContainsKey(cellId))
                _cells.Add(cellId, new AggregateCell(() => Rows.Select(r => r.GetCell(cellId))));
            return cellId == null ? null : _cells[cellId];
        }

        public override ICell GetCell(string cellId, object item)
        {
            if (item == null)
                return GetCell(cellId);
            // With an item, the first row whose RowItem is Equal to it is picked. If no row
            // matches, the result is null, not an aggregate.
            var row = Rows.FirstOrDefault(r => Equals(r.RowItem, item));
            return row == null ? null : row.GetCell(cellId);
        }

        public override bool IsVisible(VisibleState requestedState)
        {
            return Rows.Any(r => r.IsVisible(requestedState));
        }

        public bool IsActivable
        {
            get { return false; }
        }

        public bool IsFixedRow
        {
            get { return _formulas.FixedRow; }
        }

        public void Invalidate()
        {
            Rows.ToList().ForEach(r => r.Invalidate());
        }

        public event EventHandler VisibilityChanged
        {
            add { _formulas.VisibilityChanged += value; }
            remove { _formulas.VisibilityChanged -= value; }
        }

        private void FormulasItemsChanged(object sender, EventArgs e)
        {
            ClearRows();
            OnRowsChanged(this, e);
        }

        private void ClearRows()
        {
            // The old rows are disposed before the cache is dropped, so the next read of Rows
            // builds new ones from the formula's current items.
            if (_rows != null)
                _rows.ForEach(r => r.Dispose());
            _rows = null;
        }

        public override string ToString()
        {
            return "DynamicRow " + FullId;
        }

        public override void Dispose()
        {
            // Detached first, so an items change arriving during disposal no longer reaches this
            // row.
            _formulas.ItemsChanged -= FormulasItemsChanged;
            ClearRows();
            base.Dispose();
        }
    }
}
