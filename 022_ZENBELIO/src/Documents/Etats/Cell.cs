/*
 * Represents a single report cell whose value comes from one of three sources, tried in order: a
 * manual entry, then a converted manual value, then a value formula bound to the cell's row and
 * column items. The Value getter computes that result and keeps it in a cached value obtained from
 * the report's cache manager. The setter sends a new value to the set formula when one exists, and
 * otherwise to the manual value store. Notifications from the formulas and from the manual value
 * both pass through OnValueChanged, which raises ValueChanged only when the value differs from the
 * last one reported. Dispose detaches these handlers and disposes the formulas.
 */
using Commons;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using ZENBELIO.Documents.Etats.Modeles;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Factories;
using ZENBELIO.Documents.Etats.Styles;

namespace ZENBELIO.Documents.Etats
{
    public class Cell : CellElement, ICell
    {
        /// <summary>
        /// Holds the computed value between reads; Dispose sets it to null, after which Value
        /// returns null.
        /// </summary>
        private ISessionCacheValue<object> valueCache;

        private ColumnElement containerColumn;

        private readonly Object rowItem;

        private readonly Object columnItem;

        private readonly IManualValue manualValue;

        private readonly bool hasFormulas;

        private readonly bool isSectionActivationCell;

        private readonly AppliedValueFormula getValueFormula;

        private readonly SetFormula setValueFormula;

        private readonly AppliedValueListFormula valueListFormula;

        private readonly IIdentifierProvider identificationProvider;

        /// <summary>
        /// Last value reported through ValueChanged; OnValueChanged compares against it to drop
        /// notifications where the value is unchanged. It is null until the first report or after
        /// Invalidate.
        /// </summary>
        private object oldValue;

        internal Cell(Row containerRow, ColumnElement containerColumn, CellModel model, Style style, object rowItem, object columnItem, CellFormulas formulas, IManualValue manualValue, IIdentifierProvider identificationProvider)
            : base(containerRow, model, style, formulas)
        {
            if (containerRow == null)
            {
                throw new ArgumentNullException("containerRow");
            }

            if (containerColumn == null)
            {
                throw new ArgumentNullException("containerColumn");
            }

            if (identificationProvider == null)
            {
                throw new ArgumentNullException("identificationProvider");
            }

            this.containerColumn = containerColumn;
            this.identificationProvider = identificationProvider;
            // Each cell gets its own cached value, reached through the row, its section and the
            // report's cache manager.
            this.valueCache = containerRow.Section.Etat.CacheManager.BuildChachedValue<object>();
            this.rowItem = rowItem;
            this.columnItem = columnItem;

            // Recorded before the base class substitutes default formulas, so IsEmpty can tell
            // whether formulas were really supplied; this.Formulas itself is never null.
            this.hasFormulas = (formulas != null);

            // A null manual value is replaced by an in-memory store, so the rest of the class
            // never has to null-check it.
            this.manualValue = manualValue ?? new DummyManualValue();

            // Formula changes only propagate while no manual value overrides them; see
            // FormulaValueChanged.
            this.Formulas.ValueChanged += this.FormulaValueChanged;

            // The formulas are bound once to this cell's row and column items, and the returned
            // delegates are invoked later by GetValue and ValueList.
            this.getValueFormula = this.Formulas.ValueFormula(this.rowItem, this.columnItem);
            this.setValueFormula = this.Formulas.SetFormula;
            this.valueListFormula = this.Formulas.ValueListFormula(this.rowItem, this.columnItem);

            CellModel sectionActivationCell = containerRow.Section.SectionModel.ActivationCell;
            // The cell is the section's activation cell only when its model equals the section
            // model's ActivationCell.
            this.isSectionActivationCell = (sectionActivationCell != null) && sectionActivationCell.Equals(model);

            oldValue = null;
            this.manualValue.ValueChanged += OnValueChanged;
        }

        ~Cell()
        {
            this.Dispose();
        }

        public string Id
        {
            get
            {
                // Cells built from the same model for different column items need distinct ids, so
                // the column item's identification is appended. For example, model "C1" with a
                // column item identified as "Q3" gives "C1-Q3".
                return this.columnItem == null
                           ? this.Model.ID
                           : string.Format("{0}-{1}", this.Model.ID, this.identificationProvider.GetIdentification(this.columnItem));
            }
        }

        /// <summary>
        /// Is the cell editable
        /// </summary>
        public bool IsEditable
        {
            get { return this.Model.Editable; }
        }

        /// <summary>
        /// Type of the value
        /// </summary>
        public Type ValueType
        {
            get { return this.Formulas.ValueType; }
        }

        /// <summary>
        /// Subscriptions are forwarded to the formulas, so handlers attach directly to their
        /// ValueListChanged.
        /// </summary>
        public event EventHandler ValueListChanged
        {
            add { this.Formulas.ValueListChanged += value; }
            remove { this.Formulas.ValueListChanged -= value; }
        }

        /// <summary>
        /// value of the cell
        /// </summary>
        public object Value
        {
            get
            {
                if (this.valueCache == null)
                {
                    return null;
                }

                // When the cache is stale, the value is recomputed through GetValue, stored, and
                // the stored value is returned.
                if (!this.valueCache.IsValueValid)
                {
                    return this.valueCache.CacheValue(this.GetValue());
                }

                return this.valueCache.Value;
            }

            set
            {
                // Comparing against the current value makes assigning an equal value a no-op: no
                // formula call, no store write and no event.
                if (!object.Equals(this.Value, value))
                {
                    // A set formula takes precedence, so cells that have one never record a manual
                    // override through this setter.
                    if (setValueFormula != null)
                    {
                        setValueFormula(value);
                    }
                    else
                    {
                        manualValue.Value = value;
                    }

                    // Goes through the filtered OnValueChanged, which compares against oldValue,
                    // so repeated notifications for the same value are dropped.
                    this.OnValueChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Priority is manual value, then converted value, then formula. For example, with no
        /// manual value, a converted value of 12 and a formula giving 10, the result is 12.
        /// </summary>
        private object GetValue()
        {
            if (this.manualValue.HasValue)
            {
                return this.manualValue.Value;
            }

            if (this.manualValue.HasConvertedValue)
            {
                return this.manualValue.ConvertedValue;
            }

            return this.getValueFormula();
        }

        /// <summary>
        /// Caption of the cell
        /// </summary>
        public string Caption
        {
            get { return this.Model.Caption; }
        }

        /// <summary>
        /// returns the list of possible values
        /// </summary>
        public IEnumerable<object> ValueList
        {
            // The list formula is evaluated on every read and is not cached.
            get { return this.valueListFormula(); }
        }

        /// <summary>
        /// Returns the value of the cell considered as the given type
        /// </summary>
        public T GetValue<T>()
        {
            object value = this.Value;
            // Returns default(T) when the value is null or of another type. For example,
            // GetValue<int>() on the string "5" yields 0, not 5.
            if (value != null && value is T)
            {
                return (T)value;
            }
            return default(T);
        }

        /// <summary>
        /// A single cell has nothing to combine, so this returns the same result as
        /// GetValue&lt;T&gt;().
        /// </summary>
        public T GetValue<T>(Func<T, T, T> aggregator)
        {
            return this.GetValue<T>();
        }

        /// <summary>
        /// Is the value manual or automatic
        /// </summary>
        public bool IsManual
        {
            // Only a direct manual value counts; a converted value alone leaves IsManual false.
            get { return this.manualValue.HasValue; }
        }

        public bool IsSectionActivationCell
        {
            get { return this.isSectionActivationCell; }
        }

        internal override IEnumerable<Cell> Cells
        {
            // A plain cell enumerates as just itself, so callers can treat Cell and DynamicCell
            // alike through Cells.
            get { yield return this; }
        }

        internal object RowItem
        {
            get { return this.rowItem; }
        }

        internal object ColumnItem
        {
            get { return this.columnItem; }
        }

        public bool HasMultipleValues
        {
            get
            {
                return this.Model.CellType == CellType.MultipleValues;
            }
        }

        public bool IsBooleanValue
        {
            get
            {
                return this.Model.CellType == CellType.Boolean;
            }
        }

        public override bool IsEmpty
        {
            // A non-string value such as 0 also passes the last test, because "as string" turns it
            // into null.
            get { return !this.HasStyle && !this.IsEditable && !this.hasFormulas && string.IsNullOrEmpty(Value as string); }
        }

        public bool IsColumnVisible(VisibleState requestedState)
        {
            // A null column, as after Dispose, counts as visible.
            return this.containerColumn == null || this.containerColumn.IsVisible(requestedState);
        }

        public void Invalidate()
        {
            // Clearing oldValue means the next OnValueChanged call with a non-null value raises
            // the event.
            this.oldValue = null;
        }

        #region IsEmptyValue

        public override EmptyValue IsEmptyValue
        {
            get
            {
                if (this.ValueType == typeof(string) || (this.ValueType == typeof(object) && Value is string))
                {
                    // it is the type of the value (that is the type of the formula result), not of this.Value.

                    // string values are not taken into account.
                    return EmptyValue.Ignored;
                }
                // For an int-typed cell, 0 is Empty and 3 is NotEmpty; for a reference type, null
                // is Empty.
                return !object.Equals(this.Value, this.DefaultValue) ? EmptyValue.NotEmpty : EmptyValue.Empty;
            }
        }

        private object DefaultValue
        {
            get
            {
                // Value types yield their zero value through parameterless construction; reference
                // types yield null.
                return this.ValueType.IsValueType ? Activator.CreateInstance(this.ValueType) : null;
            }
        }

        #endregion

        public void DeleteValue()
        {
            // With the manual value deleted, GetValue falls back to the converted value or the
            // formula, and the event fires only if the resulting value differs.
            this.manualValue.DeleteValue();
            this.OnValueChanged(this, EventArgs.Empty);
        }

        private void FormulaValueChanged(object sender, EventArgs e)
        {
            // While a manual value overrides the formula, formula changes cannot alter the cell's
            // value, so they are not reported.
            if (!this.manualValue.HasValue)
            {
                this.OnValueChanged(sender, e);
            }
        }

        public override string ToString()
        {
            return "Cell " + this.FullId;
        }

        protected override void OnValueChanged(object sender, EventArgs e)
        {
            if (!object.Equals(this.oldValue, this.Value))
            {
                // Stored before the base raises the event, so a re-entrant call from a handler
                // sees the new value as already reported.
                this.oldValue = this.Value;
                base.OnValueChanged(sender, e);
            }
        }

        public override void Dispose()
        {
            // A constructor that threw on a null argument left the manual value unset.
            if (this.manualValue == null)
                return;
            this.containerColumn = null;
            this.valueCache = null;
            // The handler is detached before the formulas are disposed.
            this.Formulas.ValueChanged -= FormulaValueChanged;
            this.Formulas.Dispose();
            this.manualValue.ValueChanged -= OnValueChanged;
        }

        /// <summary>
        /// In-memory fallback used when no IManualValue is supplied; HasValue and HasConvertedValue
        /// simply test the stored values for non-null.
        /// </summary>
        private class DummyManualValue : IManualValue
        {
            public object Value
            {
                get;
                set;
            }

            public object ConvertedValue
            {
                get;
                set;
            }

            public bool HasValue
            {
                get { return this.Value != null; }
            }

            public bool HasConvertedValue
            {
                get { return this.ConvertedValue != null; }
            }

            public void DeleteValue()
            {
                this.Value = null;
            }

            public void DeleteConvertedValue()
            {
                this.ConvertedValue = null;
            }

            public event EventHandler ValueChanged;
        }
    }
}
