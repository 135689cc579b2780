using System;
using System.Collections.Generic;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Modeles;

namespace ZENBELIO.Documents.Etats
{
    /// <summary>
    /// One column of a section, optionally bound to a column item (one of the columns of a
    /// dynamic column). Its visibility comes from the column formulas.
    /// </summary>
    public class Column : ColumnElement
    {
        private readonly ItemsFormulas _formulas;

        internal Column(Section section, ColumnModel model, object columnItem, ItemsFormulas formulas)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            Section = section;
            Model = model;
            ColumnItem = columnItem;
            _formulas = formulas;
            if (_formulas != null)
                _formulas.VisibilityChanged += OnColumnsChanged;
        }

        public Section Section { get; private set; }

        public ColumnModel Model { get; private set; }

        internal object ColumnItem { get; private set; }

        internal override IEnumerable<Column> Columns
        {
            get { yield return this; }
        }

        internal override bool IsDynamicColumn
        {
            get { return false; }
        }

        public override bool IsVisible(VisibleState requestedState)
        {
            return _formulas == null || _formulas.IsVisible(null, ColumnItem) >= requestedState;
        }
    }
}
