using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Modeles;

namespace ZENBELIO.Documents.Etats
{
    /// <summary>
    /// A table of a statement: its columns, then its rows and sub-sections in template order. As
    /// a RowElement of its parent it yields all its rows, and as an IRow it is switched on and
    /// off by its activation checkbox (the first cell of its first row, when that is a
    /// checkbox); a section without one is always activated.
    /// </summary>
    public class Section : RowElement, IRow
    {
        private readonly Etat _etat;
        private readonly SectionModel _sectionModel;
        private readonly IManualValueProvider _manualValueProvider;
        private readonly List<ColumnElement> _columns;
        private readonly Dictionary<int, ColumnElement> _defaultColumns;
        private readonly List<RowElement> _rows;
        private readonly Dictionary<Tuple<string, object>, ICell> _cells = new Dictionary<Tuple<string, object>, ICell>();

        internal Section(Etat etat, Section parentSection, SectionModel sectionModel, IManualValueProvider manualValueProvider)
            : base(sectionModel, parentSection)
        {
            if (etat == null)
                throw new ArgumentNullException("etat");
            if (manualValueProvider == null)
                throw new ArgumentNullException("manualValueProvider");
            _etat = etat;
            _sectionModel = sectionModel;
            _manualValueProvider = manualValueProvider;
            _columns = new List<ColumnElement>();
            _defaultColumns = new Dictionary<int, ColumnElement>();
            _rows = new List<RowElement>();
        }

        public Etat Etat
        {
            get { return _etat; }
        }

        public SectionModel SectionModel
        {
            get { return _sectionModel; }
        }

        public string SectionId
        {
            get { return _sectionModel.ID; }
        }

        internal void AddColumn(ColumnElement column)
        {
            if (column == null)
                throw new ArgumentNullException("column");
            _columns.Add(column);
            column.ColumnsChanged += OnColumnsChanged;
        }

        internal void AddSection(Section section)
        {
            if (section == null)
                throw new ArgumentNullException("section");
            _rows.Add(section);
            section.RowsChanged += OnRowsChanged;
            section.ColumnsChanged += OnColumnsChanged;
        }

        /// <summary>
        /// Null rows (unused order slots) are skipped.
        /// </summary>
        internal void AddRow(RowElement row)
        {
            if (row == null)
                return;
            _rows.Add(row);
            row.RowsChanged += OnRowsChanged;
        }

        /// <summary>
        /// The column at a template position; a position past the section's col elements gets a
        /// plain always-visible column.
        /// </summary>
        internal ColumnElement GetColumnElement(int location)
        {
            if (location >= 0 && location < _columns.Count)
                return _columns[location];
            ColumnElement column;
            if (!_defaultColumns.TryGetValue(location, out column))
                _defaultColumns.Add(location, column = new Column(this, new ColumnModel(_sectionModel), null, null));
            return column;
        }

        public IEnumerable<ColumnElement> Columns
        {
            get { return _columns; }
        }

        public override IEnumerable<Row> Rows
        {
            get { return _rows.SelectMany(r => r.Rows); }
        }

        internal override IEnumerable<float> ColumnsWidths(VisibleState requestedState)
        {
            return _rows.SelectMany(r => r.ColumnsWidths(requestedState).ToList());
        }

        public override bool IsEmpty
        {
            get { return Rows.All(r => r.IsEmpty); }
        }

        public Section GetSection(string sectionId)
        {
            return sectionId == null ? null : _rows.OfType<Section>().FirstOrDefault(s => string.Equals(s.SectionId, sectionId));
        }

        public IRow GetRow(string rowId)
        {
            return rowId == null ? null : _rows.Where(r => !(r is Section)).FirstOrDefault(r => string.Equals(r.RowId, rowId)) as IRow;
        }

        public IRow GetRow(string rowId, object rowItem)
        {
            if (rowItem == null)
                return GetRow(rowId);
            return rowId == null ? null : _rows.Where(r => !(r is Section)).SelectMany(r => r.Rows)
                .FirstOrDefault(r => string.Equals(r.RowId, rowId) && Equals(r.RowItem, rowItem));
        }

        /// <summary>
        /// The cells of this id in all the rows of the section.
        /// </summary>
        public override ICell GetCell(string cellId)
        {
            return GetCell(cellId, new string[0]);
        }

        public override ICell GetCell(string cellId, object item)
        {
            if (item == null)
                return GetCell(cellId);
            var key = Tuple.Create(cellId, item);
            if (cellId != null && !_cells.ContainsKey(key))
                _cells.Add(key, new AggregateCell(() => Rows.Select(r => r.GetCell(cellId, item))));
            return cellId == null ? null : _cells[key];
        }

        /// <summary>
        /// The cells of this id in the rows of the section, leaving out the rows whose ids are
        /// listed.
        /// </summary>
        public ICell GetCell(string cellId, string[] excludedRowId)
        {
            var excluded = excludedRowId ?? new string[0];
            var key = Tuple.Create(cellId, (object)string.Join("\n", excluded));
            if (cellId != null && !_cells.ContainsKey(key))
                _cells.Add(key, new AggregateCell(() => Rows.Where(r => !excluded.Contains(r.RowId)).Select(r => r.GetCell(cellId))));
            return cellId == null ? null : _cells[key];
        }

        /// <summary>
        /// The activation cell of this section, found in its first row.
        /// </summary>
        private Cell ActivationCell
        {
            get
            {
                var model = _sectionModel.ActivationCell;
                if (model == null)
                    return null;
                var row = _rows.OfType<Row>().FirstOrDefault(r => r.Model == model.Row);
                return row == null ? null : row.Cells.FirstOrDefault(c => c.IsSectionActivationCell);
            }
        }

        public bool IsActivable
        {
            get { return _sectionModel.ActivationCell != null; }
        }

        public new bool IsActivated
        {
            get
            {
                var cell = ActivationCell;
                return cell == null || cell.GetValue<bool>();
            }
            set
            {
                var cell = ActivationCell;
                if (cell == null || cell.GetValue<bool>() == value)
                    return;
                cell.Value = value;
                var handler = VisibilityChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        public bool IsFixedRow
        {
            get { return false; }
        }

        public override bool IsVisible(VisibleState requestedState)
        {
            return IsActivated && Rows.Any(r => r.IsVisible(requestedState));
        }

        public event EventHandler VisibilityChanged;

        /// <summary>
        /// Invalidates the sub-sections; the Etat invalidates every row afterwards.
        /// </summary>
        public void Invalidate()
        {
            _rows.OfType<Section>().ToList().ForEach(s => s.Invalidate());
        }

        public override string ToString()
        {
            return "Section " + FullId;
        }

        public override void Dispose()
        {
            // A constructor that threw on a null argument left the lists unset.
            if (_rows == null)
                return;
            foreach (var column in _columns)
                column.ColumnsChanged -= OnColumnsChanged;
            foreach (var row in _rows)
            {
                row.RowsChanged -= OnRowsChanged;
                if (row is Section)
                    row.ColumnsChanged -= OnColumnsChanged;
                row.Dispose();
            }
            _rows.Clear();
            _columns.Clear();
            _defaultColumns.Clear();
            base.Dispose();
        }
    }
}
