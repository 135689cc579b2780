/*
 * Collects report formulas by id: cell value formulas, row and column visibility and item-list
 * formulas, and the etat activation, title and diagnostic formulas. Each Set method looks up or
 * creates the entry for its id and fills only the parts whose argument is non-null, so repeated
 * calls for one id accumulate and a later non-null formula replaces an earlier one. Typed formulas
 * are wrapped into object-based delegates, with item arguments cast back to their types at call
 * time. All setters except the two void SetCell overloads return this for chaining.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace ZENBELIO.Documents.Etats.Formules
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class FormulasProvider : IFormulasProvider
    {
        /// <summary>
        /// Rows and columns live in separate Items maps, so a row and a column may share an id
        /// without clashing.
        /// </summary>
        private readonly Items rows;
        private readonly Items columns;
        private readonly Cells cells;
        private bool AddRow;
        /// <summary>
        /// These three etat-level holders are created once and reused; SetEtat and SetDiagnostic
        /// only overwrite the formulas inside them.
        /// </summary>
        private readonly EtatActivatedFormulas etatActivatedFormulas;
        private readonly EtatTitreFormulas etatTitreFormula;
        private readonly EtatDiagnosticFormulas etatDiagnosticFormulas;
        public FormulasProvider()
        {
            rows = new Items();
            columns = new Items();
            cells = new Cells();
            AddRow = false;
            etatActivatedFormulas = new EtatActivatedFormulas();
            etatTitreFormula = new EtatTitreFormulas();
            etatDiagnosticFormulas = new EtatDiagnosticFormulas();
        }

        public Items Rows { get { return rows; } }
        public Items Columns { get { return columns; } }
        public Cells Cells { get { return cells; } }
        public EtatActivatedFormulas EtatActivatedFormulas { get { return etatActivatedFormulas; } }
        public EtatTitreFormulas EtatTitreFormula { get { return etatTitreFormula; } }
        public EtatDiagnosticFormulas EtatDiagnosticFormulas { get { return etatDiagnosticFormulas; } }

        public void SetCell<T>(string cellId)
        {
            // Registers a cell whose value is always default(T), for example 0 for int or null for
            // string, through the Value<T> overload.
            SetCell<T>(cellId, new Value<T>(new AppliedValueFormula<T>(delegate { return default(T); })));
        }

        public IFormulasProvider SetCell<TReturn>(string cellId, Value<TReturn> formula)
        {
            CellFormulas cellFormulas = GetOrAddCell(cellId);
            // A null formula still creates the cell entry and leaves any earlier formula on it
            // untouched.
            if (formula != null)
            {
                // The wrapper turns the typed result into the untyped object form CellFormulas
                // stores, boxing value types such as int.
                cellFormulas.AppliedValueFormula = delegate { return formula.Method(); };
                // The formula's own Register and Unregister are handed over so the cell can attach
                // to its change source and later detach from it.
                cellFormulas.SetValueChangedHandler(formula.Register, formula.Unregister);
                // The recorded type is the declared TReturn, not the runtime type of any value
                // produced.
                cellFormulas.SetValueType(typeof(TReturn));
            }
            return this;
        }

        /// <summary>
        /// Sets a constant string value; unlike the typed overloads, no change handler is
        /// registered and nothing is returned for chaining.
        /// </summary>
        public void SetCell(string cellId, string value)
        {
            CellFormulas cellFormulas = GetOrAddCell(cellId);
            // A null value creates the entry without setting any formula.
            if (value != null)
            {
                cellFormulas.AppliedValueFormula = ()=> value;
                cellFormulas.SetValueType(typeof(string));
            }
        }

        public IFormulasProvider SetCell<TReturn>(string cellId, Value<TReturn> formula, SetFormula<TReturn> setMethod)
        {
            CellFormulas cellFormulas = GetOrAddCell(cellId);
            if (formula != null)
            {
                cellFormulas.AppliedValueFormula = delegate { return formula.Method(); };
                cellFormulas.SetValueChangedHandler(formula.Register, formula.Unregister);
                cellFormulas.SetValueType(typeof(TReturn));
            }
            // The setter casts the incoming object to TReturn: a value of another type throws
            // InvalidCastException, and null for a value-type TReturn throws
            // NullReferenceException.
            if (setMethod != null)
                cellFormulas.SetFormula = delegate(object o) { setMethod((TReturn)o); };
            return this;
        }

        public IFormulasProvider SetCell<TReturn, TItem>(string cellId, Value<TReturn, TItem> formula)
        {
            CellFormulas cellFormulas = GetOrAddCell(cellId);
            if (formula != null)
            {
                // A null item becomes default(TItem), e.g. 0 when TItem is int; any other item
                // must be a TItem, or the cast throws InvalidCastException.
                cellFormulas.ItemValueFormula = delegate(object value) { return formula.Method(value == null ? default(TItem) : (TItem) value); };
                cellFormulas.SetValueChangedHandler(formula.Register, formula.Unregister);
                cellFormulas.SetValueType(typeof(TReturn));
            }
            return this;
        }

        public IFormulasProvider SetCell<TReturn, TItem1, TItem2>(string cellId, Value<TReturn, TItem1, TItem2> formula)
        {
            CellFormulas cellFormulas = GetOrAddCell(cellId);
            if (formula != null)
            {
                // The first argument maps to TItem1 and the second to TItem2, each with the same
                // null-to-default rule.
                cellFormulas.DoubleItemValueFormula = delegate(object value1, object value2) { return formula.Method(value1 == null ? default(TItem1) : (TItem1) value1, value2 == null ? default(TItem2) : (TItem2) value2); };
                cellFormulas.SetValueChangedHandler(formula.Register, formula.Unregister);
                cellFormulas.SetValueType(typeof(TReturn));
            }
            return this;
        }

        public IFormulasProvider SetCell<TReturn, TItem>(string cellId, ValueApplicator<TReturn, TItem> formula)
        {
            CellFormulas cellFormulas = GetOrAddCell(cellId);
            if (formula != null)
            {
                // formula.Method runs once per applicator call and binds the item; the returned
                // delegate calls applied each time it is evaluated and returns its result as
                // object.
                cellFormulas.ItemValueFormulaApplicator = delegate(object value) { AppliedValueFormula<TReturn> applied = formula.Method(value == null ? default(TItem) : (TItem) value); return delegate { return applied(); }; };
                cellFormulas.SetValueChangedHandler(formula.Register, formula.Unregister);
                cellFormulas.SetValueType(typeof(TReturn));
            }
            return this;
        }

        public IFormulasProvider SetCell<TReturn, TItem1, TItem2>(string cellId, ValueApplicator<TReturn, TItem1, TItem2> formula)
        {
            CellFormulas cellFormulas = GetOrAddCell(cellId);
            if (formula != null)
            {
                // Two-item applicator: both items are bound when the applicator is called, and the
                // value is produced each time the returned delegate runs.
                cellFormulas.DoubleItemValueFormulaApplicator = delegate(object value1, object value2)
                                                                    {
                                                                        AppliedValueFormula<TReturn> applied =
                                                                            formula.Method(value1 == null ? default(TItem1) : (TItem1) value1,
                                                                                value2 == null ? default(TItem2) : (TItem2) value2);
                                                                        return delegate { return applied(); };
                                                                    };
                cellFormulas.SetValueChangedHandler(formula.Register, formula.Unregister);
                cellFormulas.SetValueType(typeof(TReturn));
            }
            return this;
        }

        /// <summary>
        /// Fills ItemValueFormula the same way as the SetCell overload taking Value&lt;TReturn,
        /// TItem&gt;, including the null-to-default item rule.
        /// </summary>
        public IFormulasProvider SetCellAddRowDynamique<TReturn, TItem>(string cellId, Value<TReturn, TItem> formula)
        {
            CellFormulas cellFormulas = GetOrAddCell(cellId);
            if (formula != null)
            {
                cellFormulas.ItemValueFormula = delegate(object value)
                                                    {
                                                        return formula.Method(value == null ? default(TItem) : (TItem) value);
                                                    };
                cellFormulas.SetValueChangedHandler(formula.Register, formula.Unregister);
                cellFormulas.SetValueType(typeof(TReturn));
            }
            return this;
        }

        public IFormulasProvider SetRow(string rowId, Visibility formula)
        {
            // Delegates to the generic overload with TItem = object and no items formula, so only
            // visibility is set.
            return SetRow<object>(rowId, formula, null);
        }

        public IFormulasProvider SetRow(string [] rowIds, Visibility formula)
        {
            // The same formula is applied to each id and each row gets its own change
            // subscription; a null array throws NullReferenceException, an empty one changes
            // nothing.
            foreach(string s in rowIds)
            {
                SetRow(s, formula);
            }
            return this;
        }

        public IFormulasProvider SetRow<TItem>(string rowId, Items<TItem> formula)
        {
            // The cast picks the overload taking a non-generic Visibility; a bare null would be
            // ambiguous with the Visibility<TItem> overload.
            return SetRow(rowId, (Visibility) null, formula);
        }

        public IFormulasProvider SetRow<TItem>(string rowId, Visibility visibilityFormula, Items<TItem> itemsFormula)
        {
            // Example: SetRow("R1", vis) followed by SetRow("R1", items) leaves R1 with both
            // formulas, because both calls reach the same ItemsFormulas.
            ItemsFormulas itemsFormulas = GetOrAddRow(rowId);
            if (visibilityFormula != null)
            {
                // This visibility ignores the item argument and depends on the row alone.
                itemsFormulas.VisibilityFormula = (r, i) => visibilityFormula.Method(r);
                itemsFormulas.SetVisibilityChangedHandler(visibilityFormula.Register, visibilityFormula.Unregister);
            }

            if (itemsFormula != null)
            {
                // itemsFormula.Method is called again on every read of Items, and Cast<object> is
                // lazy and boxes value-type items.
                itemsFormulas.ItemsFormula = () => itemsFormula.Method().Cast<object>();
                itemsFormulas.SetItemsChangedHandler(itemsFormula.Register, itemsFormula.Unregister);
            }
            return this;
        }

        public IFormulasProvider SetRow<TItem>(string rowId, Visibility<TItem> visibilityFormula, Items<TItem> itemsFormula)
        {
            ItemsFormulas itemsFormulas = GetOrAddRow(rowId);
            if (visibilityFormula != null)
            {
                // The item is cast straight to TItem with no null-to-default mapping: a null item
                // for a value-type TItem throws NullReferenceException, a mismatched one
                // InvalidCastException.
                itemsFormulas.VisibilityFormula = (r, i) => visibilityFormula.Method(r, (TItem) i);
                itemsFormulas.SetVisibilityChangedHandler(visibilityFormula.Register, visibilityFormula.Unregister);
            }

            if (itemsFormula != null)
            {
                itemsFormulas.ItemsFormula = () => itemsFormula.Method().Cast<object>();
                itemsFormulas.SetItemsChangedHandler(itemsFormula.Register, itemsFormula.Unregister);
            }
            return this;
        }

        public IFormulasProvider SetFixedRow(string rowId)
        {
            // Creates the row entry if needed; only the FixedRow flag changes, and formulas
            // already set stay in place.
            GetOrAddRow(rowId).FixedRow = true;
            return this;
        }

        public IFormulasProvider SetColumn(string columnId, Visibility formula)
        {
            return SetColumn<object>(columnId, formula, null);
        }

        public IFormulasProvider SetColumn(string[] columnIds, Visibility formula)
        {
            foreach(string s in columnIds)
            {
                SetColumn<object>(s, formula, null);
            }
            return this;
        }

        public IFormulasProvider SetColumn<TItem>(string columnId, Items<TItem> formula)
        {
            // With a single three-argument SetColumn overload, the bare null needs no cast here.
            return SetColumn(columnId, null, formula);
        }

        public IFormulasProvider SetColumn<TItem>(string columnId, Visibility visibilityFormula, Items<TItem> itemsFormula)
        {
            ItemsFormulas itemsFormulas = GetOrAddColumn(columnId);
            if (visibilityFormula != null)
            {
                // As for rows, this visibility ignores the item and uses only the first argument.
                itemsFormulas.VisibilityFormula = (col, i) => visibilityFormula.Method(col);
                itemsFormulas.SetVisibilityChangedHandler(visibilityFormula.Register, visibilityFormula.Unregister);
            }

            if (itemsFormula != null)
            {
                itemsFormulas.ItemsFormula = () => itemsFormula.Method().Cast<object>();
                itemsFormulas.SetItemsChangedHandler(itemsFormula.Register, itemsFormula.Unregister);
            }
            return this;
        }

        public IFormulasProvider SetEtat(Activated activatedFormula, Titre titreFormula)
        {
            // Each formula is optional: a null leaves the previous activation or title formula in
            // place, so one can be changed without the other.
            if (activatedFormula != null)
            {
                etatActivatedFormulas.ActivatedFormula = activatedFormula.Method;
                etatActivatedFormulas.SetApplyChangedEvents(activatedFormula.Register, activatedFormula.Unregister);
            }

            if (titreFormula != null)
            {
                etatTitreFormula.TitreFormula = titreFormula.Method;
                etatTitreFormula.SetApplyChangedEvents(titreFormula.Register, titreFormula.Unregister);
            }
            return this;
        }

        /// <summary>
        /// Returns the stored CellFormulas for id, or a new one on first use, and leaves it stored
        /// in cells.
        /// </summary>
        private CellFormulas GetOrAddCell(string id)
        {
            CellFormulas cellFormulas;
            // TryGetValue takes the entry out, so it is put back.
            if (!cells.TryGetValue(id, out cellFormulas))
            {
                cellFormulas = new CellFormulas(id);
            }
            cells.Add(cellFormulas);
            return cellFormulas;
        }

        private ItemsFormulas GetOrAddRow(string id)
        {
            ItemsFormulas itemsFormulas;
            // Items.TryGetValue removes the entry it finds, and Items.Add throws ArgumentException
            // on a duplicate id, so the entry must be taken out before Add stores it again.
            if (!rows.TryGetValue(id, out itemsFormulas))
            {
                itemsFormulas = new ItemsFormulas(id);
            }
            rows.Add(itemsFormulas);
            return itemsFormulas;
        }

        private ItemsFormulas GetOrAddColumn(string id)
        {
            ItemsFormulas itemsFormulas;
            if (!columns.TryGetValue(id, out itemsFormulas))
            {
                itemsFormulas = new ItemsFormulas(id);
            }
            columns.Add(itemsFormulas);
            return itemsFormulas;
        }

        public IFormulasProvider SetDiagnostic(Diagnostic diagnosticFormula)
        {
            // A null diagnostic leaves the previous one in place.
            if (diagnosticFormula != null)
            {
                etatDiagnosticFormulas.DiagnosticFormula = diagnosticFormula.Method;
                etatDiagnosticFormulas.SetApplyChangedEvents(diagnosticFormula.Register, diagnosticFormula.Unregister);
            }
            return this;
        }
    }

    /// <summary>
    /// Map from id to ItemsFormulas used for rows and columns; reading an entry through the indexer
    /// or TryGetValue removes it, while Contains and enumeration leave the map unchanged.
    /// </summary>
    public class Items : IEnumerable<ItemsFormulas>
    {
        private readonly Dictionary<string, ItemsFormulas> _rows;

        internal Items()
        {
            _rows = new Dictionary<string, ItemsFormulas>();
        }

        /// <summary>
        /// Keyed by rowFormulas.Id: a null argument throws ArgumentNullException, a duplicate id
        /// throws ArgumentException from Dictionary.Add, and a null Id throws
        /// ArgumentNullException.
        /// </summary>
        internal void Add(ItemsFormulas rowFormulas)
        {
            if (rowFormulas == null)
                throw new System.ArgumentNullException("rowFormulas");
            _rows.Add(rowFormulas.Id, rowFormulas);
        }

        /// <summary>
        /// Each successful read removes the entry, so a second read of the same id throws
        /// KeyNotFoundException until the entry is added again.
        /// </summary>
        public ItemsFormulas this[string id]
        {
            get
            {
                ItemsFormulas value;
                if (_rows.TryGetValue(id, out value))
                {
                    _rows.Remove(id);
                    return value;
                }
                throw new KeyNotFoundException(id);
            }
        }

        public bool TryGetValue(string id, out ItemsFormulas rowFormulas)
        {
            bool containsKey = _rows.TryGetValue(id, out rowFormulas);
            if (containsKey)
                _rows.Remove(id);
            return containsKey;
        }

        /// <summary>
        /// Matches by value through ItemsFormulas.Equals, that is by id, scanning all entries.
        /// </summary>
        public bool Contains(ItemsFormulas rowFormulas)
        {
            return _rows.ContainsValue(rowFormulas);
        }

        public bool Contains(string id)
        {
            return _rows.ContainsKey(id);
        }

        /// <summary>
        /// Enumerates the dictionary values live; an Add during enumeration makes the enumerator
        /// throw InvalidOperationException.
        /// </summary>
        public IEnumerator<ItemsFormulas> GetEnumerator()
        {
            return _rows.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
