/*
 * Expands one column model into one Column per item of the items formula, built by the column
 * factory with that item attached. The list is cached until the formula reports new items. The
 * group's visibility is asked of the formulas with no row or column item, while each built column
 * asks with its own item.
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
    /// A col of the template repeated once per item of its items formula. The columns are built
    /// on first use and rebuilt after the items change.
    /// </summary>
    public class DynamicColumn : ColumnElement
    {
        private readonly Section _section;
        private readonly ColumnModel _model;
        private readonly ItemsFormulas _formulas;
        private readonly IColumnFactory _columnFactory;
        private List<Column> _columns;

        internal DynamicColumn(Section section, ColumnModel model, ItemsFormulas formulas, IColumnFactory columnFactory)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            if (formulas == null)
                throw new ArgumentNullException("formulas");
            if (columnFactory == null)
                throw new ArgumentNullException("columnFactory");
            _section = section;
            _model = model;
            _formulas = formulas;
            _columnFactory = columnFactory;
            _formulas.ItemsChanged += FormulasItemsChanged;
            _formulas.VisibilityChanged += OnColumnsChanged;
        }

        public ColumnModel Model
        {
            get { return _model; }
        }

        internal override IEnumerable<Column> Columns
        {
            get
            {
                // An empty items list gives an empty list, which is cached like any other.
                if (_columns == null)
                    _columns = _formulas.Items.Select(item => _columnFactory.BuildColumn(_section, _model, item, _formulas)).ToList();
                return _columns;
            }
        }

        internal override bool IsDynamicColumn
        {
            get { return true; }
        }

        public override bool IsVisible(VisibleState requestedState)
        {
            return _formulas.IsVisible(null, null) >= requestedState;
        }

        private void FormulasItemsChanged(object sender, EventArgs e)
        {
            // The pre-change notice is sent while the old columns are still cached, so listeners
            // can still walk them. Clearing the cache makes the next read of Columns rebuild from
            // the new items, and only then is the change announced.
            OnPreColumnsChanged(this, e);
            _columns = null;
            OnColumnsChanged(this, e);
        }
    }
}
