/*
 * Represents a cell spread across a dynamic column: it lazily builds one Cell for each concrete
 * column of its container column through the cell factory, passing its own model, style and
 * formulas to each. Child ValueChanged events are re-raised and mark the aggregated value dirty.
 * When the column raises PreColumnsChanged, the children are disposed and dropped, and they are
 * rebuilt on the next access to Cells. Values are read only through an aggregator that folds the
 * non-null child values, and emptiness is derived from the children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Documents.Etats.Factories;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Modeles;
using ZENBELIO.Documents.Etats.Styles;

namespace ZENBELIO.Documents.Etats
{
    public class DynamicCell : CellElement, ICell
    {
        #region value
        private readonly List<Cell> _cells;

        internal override IEnumerable<Cell> Cells
        {
            get
            {
                // Any read of Cells, including through IsManual, IsEmpty or Invalidate, builds the
                // children if they are missing.
                if (!this._cellsCreated)
                {
                    this.CreateCells();
                }
                return this._cells;
            }
        }

        private Row _containerRow;

        private ColumnElement _containerColumn;

        private readonly ICellFactory _cellFactory;

        private readonly ColumnElement _column;

        private bool _cellsCreated;

        internal override bool IsDynamicCell
        {
            get { return true; }
        }

        /// <summary>
        /// Cached result of the last aggregation, reused until isValueDirty is set again.
        /// </summary>
        private object value;

        public T GetValue<T>()
        {
            // Without an aggregator the child values cannot be combined, so only the aggregating
            // overload is supported.
            throw new NotSupportedException();
        }

        private bool isValueDirty = true;
        public T GetValue<T>(Func<T, T, T> aggregator)
        {
            if (isValueDirty)
            {
                // Folds the non-null child values starting from default(T). For example, summing
                // ints over children 2, null and 5 gives 0+2+5 = 7; each value is cast to T.
                IEnumerable<object> values = Cells.Where(c => c.Value != null).Select(c => c.Value);
                value = values.Aggregate(default(T), (o1, o2) => aggregator(o1, (T)o2));
                isValueDirty = false;
            }
            return (T)value;
        }

        public DynamicCell(Row row, ColumnElement column, CellModel cellModel, CellFormulas cellFormulas, Style cellStyle, ICellFactory cellFactory)
            : base(row, cellModel, cellStyle, cellFormulas)
        {
            if (row == null)
            {
                throw new ArgumentNullException("row");
            }

            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            if (cellFactory == null)
            {
                throw new ArgumentNullException("cellFactory");
            }

            this._containerRow = row;
            this._column = column;
            this._containerColumn = column;
            this._cellFactory = cellFactory;
            this._cells = new List<Cell>();
            // Listens for the notice sent before the structure changes, so stale children are
            // released early.
            this._column.PreColumnsChanged += this.ColumnColumnsChanged;

            this._cellsCreated = false;
        }

        ~DynamicCell()
        {
            this.Dispose();
        }

        /// <summary>
        /// Is the value manual or automatic
        /// </summary>
        public bool IsManual
        {
            get { return this.Cells.Any(c => c.IsManual); }
        }

        #endregion

        #region IsEmptyValue

        public override EmptyValue IsEmptyValue
        {
            get
            {
                // Worked cases: Ignored and NotEmpty give NotEmpty; Ignored and Empty give Empty;
                // no children makes All true, giving Ignored.
                IEnumerable<EmptyValue> results = this.Cells.Select(c => c.IsEmptyValue);

                if (results.All(v => v == EmptyValue.Ignored))
                {
                    return EmptyValue.Ignored;
                }
                else if (results.Any(v => v == EmptyValue.NotEmpty))
                {
                    return EmptyValue.NotEmpty;
                }
                return EmptyValue.Empty;
            }
        }

        #endregion

        public bool IsColumnVisible(VisibleState requestedState)
        {
            return this._column == null || this._column.IsVisible(requestedState);
        }

        public void Invalidate()
        {
            this.isValueDirty = true;
            // ToList builds the children if needed before each one clears its last reported value.
            this.Cells.ToList().ForEach(c => c.Invalidate());
        }

        private void ColumnColumnsChanged(object sender, EventArgs e)
        {
            // Children are not rebuilt here; the next access to Cells recreates them from the new
            // columns.
            this.ClearCells();
            this.isValueDirty = true;
        }

        private void CreateCells()
        {
            this.ClearCells();
            foreach (Column column in this._containerColumn.Columns)
            {
                // The style is passed only when one was supplied, so children keep HasStyle false
                // otherwise; every child receives this cell's Formulas instance.
                this._cells.Add(this._cellFactory.BuildCell(this._containerRow, column, Model, this.HasStyle ? this.Style : null, this.Formulas));
            }
            foreach (Cell cell in this._cells)
            {
                cell.ValueChanged += this.OnValueChanged;
            }
            this._cellsCreated = true;
            this.isValueDirty = true;
        }

        protected override void OnValueChanged(object sender, EventArgs e)
        {
            base.OnValueChanged(sender, e);
            // Any change in a child invalidates the cached aggregate.
            this.isValueDirty = true;
        }

        private void ClearCells()
        {
            foreach (Cell cell in this._cells)
            {
                // Each child is unsubscribed before being disposed, so it stops feeding this cell.
                cell.ValueChanged -= this.OnValueChanged;
                cell.Dispose();
            }
            this._cells.Clear();
            this._cellsCreated = false;
        }

        public override bool IsEmpty
        {
            // With no children, All returns true and the cell counts as empty.
            get { return Cells.All(c => c.IsEmpty); }
        }

        public override void Dispose()
        {
            // A constructor that threw on a null argument left the column unset.
            if (this._column == null)
                return;
            base.Dispose();
            this._containerRow = null;
            this._containerColumn = null;
            // Detaching from the column stops it from rebuilding children after disposal.
            this._column.PreColumnsChanged -= this.ColumnColumnsChanged;
            this.ClearCells();
        }
    }
}
