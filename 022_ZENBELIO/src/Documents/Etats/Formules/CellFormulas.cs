/*
 * Holds, for one cell id, at most one value formula and at most one value-list formula. Each can
 * take one of five shapes: no item, one item, two items, or an applicator that builds a
 * no-argument formula from one or two items. Callers pick a shape for a row and column item
 * through ValueFormula or ValueListFormula, then invoke it; Value and ValueList do both steps.
 * SetValueChangedHandler and SetValueListChangedHandler hook private handlers onto an outside
 * source through register and unregister delegates, and Dispose detaches them. The handlers
 * re-raise ValueChanged and ValueListChanged with the source's sender and arguments.
 */
namespace ZENBELIO.Documents.Etats.Formules
{
    using System;
    using System.Collections.Generic;

    public class CellFormulas : IDisposable
    {
        /// <summary>
        /// Shared zero-length array behind every list fallback, so an unset list formula yields an
        /// empty sequence that callers can enumerate instead of null.
        /// </summary>
        private static readonly IEnumerable<object> EmptyValueList = new object[0];

        /// <summary>
        /// Fallbacks that the getters below return when no formula of that shape is set, so no
        /// getter hands back null; NoValue, NoValueItem and NoValueDoubleItem yield null, and the
        /// list fallbacks yield EmptyValueList.
        /// </summary>
        private static readonly AppliedValueFormula NoValue = () => null;

        private static readonly ItemValueFormula NoValueItem = i => null;

        private static readonly DoubleItemValueFormula NoValueDoubleItem = (i, j) => null;

        private static readonly ItemValueFormulaApplicator NoValueItemApplicator = i => () => NoValue;

        private static readonly DoubleItemValueFormulaApplicator NoValueDoubleItemApplicator = (i, j) => () => NoValue;

        private static readonly AppliedValueListFormula NoValueList = () => EmptyValueList;

        private static readonly ItemValueListFormula NoValueListItem = i => EmptyValueList;

        private static readonly DoubleItemValueListFormula NoValueListDoubleItem = (i, j) => EmptyValueList;

        private static readonly ItemValueListFormulaApplicator NoValueListItemApplicator = i => () => EmptyValueList;

        private static readonly DoubleItemValueListFormulaApplicator NoValueListDoubleItemApplicator = (i, j) => () => EmptyValueList;

        /// <summary>
        /// Sole identity of the cell: Equals and GetHashCode look only at this, and Cells keys its
        /// dictionary by it.
        /// </summary>
        private readonly string _id;

        /// <summary>
        /// Guards only the copy of an event delegate into a local in OnValueChanged and
        /// OnValueListChanged.
        /// </summary>
        private readonly object _eventLock = new object();

        /// <summary>
        /// After a non-null assignment through its property, only that one of these five fields is
        /// set, because each setter clears the other four; assigning null clears only its own
        /// field.
        /// </summary>
        private AppliedValueFormula _appliedValueFormula;
        private ItemValueFormula _itemValueFormula;
        private DoubleItemValueFormula _doubleItemValueFormula;
        private ItemValueFormulaApplicator _itemValueFormulaApplicator;
        private DoubleItemValueFormulaApplicator _doubleItemValueFormulaApplicator;

        /// <summary>
        /// Same one-of-five rule as the value fields, but kept apart, so a cell can hold one value
        /// shape and one list shape at the same time.
        /// </summary>
        private AppliedValueListFormula _appliedValueListFormula;
        private ItemValueListFormula _itemValueListFormula;
        private DoubleItemValueListFormula _doubleItemValueListFormula;
        private ItemValueListFormulaApplicator _itemValueListFormulaApplicator;
        private DoubleItemValueListFormulaApplicator _doubleItemValueListFormulaApplicator;

        /// <summary>
        /// Null until SetValueType is called with a type; while null, ValueType reports object.
        /// </summary>
        private Type _valueType;

        /// <summary>
        /// Unregister delegate stored by the last SetValueChangedHandler call; the next such call
        /// and Dispose use it to detach OnValueChanged.
        /// </summary>
        private ApplyEventHandler _unregisterValueChangedHandler;

        private ApplyEventHandler _unregisterValueListChangedHandler;

        internal CellFormulas(string id)
        {
            _id = id;
        }

        ~CellFormulas()
        {
            Dispose();
        }

        public string Id
        {
            get { return _id; }
        }

        internal SetFormula SetFormula { get; set; }

        internal AppliedValueFormula AppliedValueFormula
        {
            get { return _appliedValueFormula ?? NoValue; }
            set
            {
                // The field is assigned before the test, so assigning null clears this shape but
                // leaves any other shape in place: setting ItemValueFormula and then
                // AppliedValueFormula = null keeps the item formula active.
                if ((_appliedValueFormula = value) != null)
                {
                    _itemValueFormula = null;
                    _doubleItemValueFormula = null;
                    _itemValueFormulaApplicator = null;
                    _doubleItemValueFormulaApplicator = null;
                }
            }
        }

        internal ItemValueFormula ItemValueFormula
        {
            get { return _itemValueFormula ?? NoValueItem; }
            set
            {
                if ((_itemValueFormula = value) != null)
                {
                    _appliedValueFormula = null;
                    _doubleItemValueFormula = null;
                    _itemValueFormulaApplicator = null;
                    _doubleItemValueFormulaApplicator = null;
                }
            }
        }

        internal DoubleItemValueFormula DoubleItemValueFormula
        {
            get { return _doubleItemValueFormula ?? NoValueDoubleItem; }
            set
            {
                if ((_doubleItemValueFormula = value) != null)
                {
                    _appliedValueFormula = null;
                    _itemValueFormula = null;
                    _itemValueFormulaApplicator = null;
                    _doubleItemValueFormulaApplicator = null;
                }
            }
        }

        /// <summary>
        /// An applicator is called once per ValueFormula request with the item and must return the
        /// no-argument formula to run; unlike the plain item shapes, it is not wrapped in a lambda.
        /// </summary>
        internal ItemValueFormulaApplicator ItemValueFormulaApplicator
        {
            get { return _itemValueFormulaApplicator ?? NoValueItemApplicator; }
            set
            {
                if ((_itemValueFormulaApplicator = value) != null)
                {
                    _appliedValueFormula = null;
                    _itemValueFormula = null;
                    _doubleItemValueFormula = null;
                    _doubleItemValueFormulaApplicator = null;
                }
            }
        }

        internal DoubleItemValueFormulaApplicator DoubleItemValueFormulaApplicator
        {
            get { return _doubleItemValueFormulaApplicator ?? NoValueDoubleItemApplicator; }
            set
            {
                if ((_doubleItemValueFormulaApplicator = value) != null)
                {
                    _appliedValueFormula = null;
                    _itemValueFormula = null;
                    _doubleItemValueFormula = null;
                    _itemValueFormulaApplicator = null;
                }
            }
        }

        /// <summary>
        /// List counterpart of AppliedValueFormula; its setter clears only list fields, so the
        /// value shape on this cell survives.
        /// </summary>
        internal AppliedValueListFormula AppliedValueListFormula
        {
            get { return _appliedValueListFormula ?? NoValueList; }
            set
            {
                if ((_appliedValueListFormula = value) != null)
                {
                    _itemValueListFormula = null;
                    _doubleItemValueListFormula = null;
                    _itemValueListFormulaApplicator = null;
                    _doubleItemValueListFormulaApplicator = null;
                }
            }
        }

        internal ItemValueListFormula ItemValueListFormula
        {
            get { return _itemValueListFormula ?? NoValueListItem; }
            set
            {
                if ((_itemValueListFormula = value) != null)
                {
                    _appliedValueListFormula = null;
                    _doubleItemValueListFormula = null;
                    _itemValueListFormulaApplicator = null;
                    _doubleItemValueListFormulaApplicator = null;
                }
            }
        }

        internal DoubleItemValueListFormula DoubleItemValueListFormula
        {
            get { return _doubleItemValueListFormula ?? NoValueListDoubleItem; }
            set
            {
                if ((_doubleItemValueListFormula = value) != null)
                {
                    _appliedValueListFormula = null;
                    _itemValueListFormula = null;
                    _itemValueListFormulaApplicator = null;
                    _doubleItemValueListFormulaApplicator = null;
                }
            }
        }

        internal ItemValueListFormulaApplicator ItemValueListFormulaApplicator
        {
            get { return _itemValueListFormulaApplicator ?? NoValueListItemApplicator; }
            set
            {
                if ((_itemValueListFormulaApplicator = value) != null)
                {
                    _appliedValueListFormula = null;
                    _itemValueListFormula = null;
                    _doubleItemValueListFormula = null;
                    _doubleItemValueListFormulaApplicator = null;
                }
            }
        }

        internal DoubleItemValueListFormulaApplicator DoubleItemValueListFormulaApplicator
        {
            get { return _doubleItemValueListFormulaApplicator ?? NoValueListDoubleItemApplicator; }
            set
            {
                if ((_doubleItemValueListFormulaApplicator = value) != null)
                {
                    _appliedValueListFormula = null;
                    _itemValueListFormula = null;
                    _doubleItemValueListFormula = null;
                    _itemValueListFormulaApplicator = null;
                }
            }
        }

        /// <summary>
        /// Detaches OnValueChanged through the previously stored unregister before attaching
        /// through the new register, so calling this again for the same source does not subscribe
        /// twice. Passing null for both only detaches. A register without an unregister leaves the
        /// new subscription with nothing Dispose can use to remove it.
        /// </summary>
        internal void SetValueChangedHandler(ApplyEventHandler register, ApplyEventHandler unregister)
        {
            if (_unregisterValueChangedHandler != null)
                _unregisterValueChangedHandler(OnValueChanged);

            if (register != null)
                register(OnValueChanged);

            _unregisterValueChangedHandler = unregister;
        }

        /// <summary>
        /// Same sequence as SetValueChangedHandler, applied to OnValueListChanged.
        /// </summary>
        internal void SetValueListChangedHandler(ApplyEventHandler register, ApplyEventHandler unregister)
        {
            if (_unregisterValueListChangedHandler != null)
                _unregisterValueListChangedHandler(OnValueListChanged);

            if (register != null)
                register(OnValueListChanged);

            _unregisterValueListChangedHandler = unregister;
        }

        internal void SetValueType(Type type)
        {
            _valueType = type;
        }

        /// <summary>
        /// Picks by fixed priority: two-item formula, two-item applicator, one-item formula,
        /// one-item applicator, then the no-item formula or NoValue. One-item shapes receive
        /// rowItem ?? columnItem, so ValueFormula(null, c) with a one-item formula set evaluates it
        /// on c. Applicators run here, at once. Plain item formulas are wrapped in a lambda that
        /// reads the property again when invoked; if the field is cleared in between, the fallback
        /// runs and null comes back.
        /// </summary>
        public AppliedValueFormula ValueFormula(object rowItem, object columnItem)
        {
            return (_doubleItemValueFormula == null)
                       ? (_doubleItemValueFormulaApplicator == null)
                             ? (_itemValueFormula == null)
                                   ? (_itemValueFormulaApplicator == null)
                                         ? AppliedValueFormula
                                         : _itemValueFormulaApplicator(rowItem ?? columnItem)
                                   : () => ItemValueFormula(rowItem ?? columnItem)
                             : _doubleItemValueFormulaApplicator(rowItem, columnItem)
                       : () => DoubleItemValueFormula(rowItem, columnItem);
        }

        /// <summary>
        /// Same priority and item choice as ValueFormula, over the list fields; with nothing set,
        /// the result yields an empty sequence.
        /// </summary>
        public AppliedValueListFormula ValueListFormula(object rowItem, object columnItem)
        {
            return (_doubleItemValueListFormula == null)
                       ? (_doubleItemValueListFormulaApplicator == null)
                             ? (_itemValueListFormula == null)
                                   ? (_itemValueListFormulaApplicator == null)
                                         ? AppliedValueListFormula
                                         : _itemValueListFormulaApplicator(rowItem ?? columnItem)
                                   : () => ItemValueListFormula(rowItem ?? columnItem)
                             : _doubleItemValueListFormulaApplicator(rowItem, columnItem)
                       : () => DoubleItemValueListFormula(rowItem, columnItem);
        }

        /// <summary>
        /// Both items are null, so a one-item or two-item formula is evaluated on null.
        /// </summary>
        public object Value()
        {
            return Value(null, null);
        }

        /// <summary>
        /// The one item fills both positions: a one-item formula receives it once, and a two-item
        /// formula receives it as both row and column.
        /// </summary>
        public object Value(object item)
        {
            return Value(item, item);
        }

        public object Value(object rowItem, object columnItem)
        {
            return ValueFormula(rowItem, columnItem)();
        }

        public IEnumerable<object> ValueList()
        {
            return ValueList(null);
        }

        /// <summary>
        /// Like Value(object), the item fills both positions.
        /// </summary>
        public IEnumerable<object> ValueList(object item)
        {
            return ValueList(item, item);
        }

        public IEnumerable<object> ValueList(object rowItem, object columnItem)
        {
            return ValueListFormula(rowItem, columnItem)();
        }

        public Type ValueType
        {
            get { return _valueType ?? typeof (object); }
        }

        public event EventHandler ValueChanged;

        public event EventHandler ValueListChanged;

        /// <summary>
        /// Forwards the source's sender and arguments unchanged, so subscribers see the source, not
        /// this cell, as sender. The event is read again under _eventLock into a local and tested
        /// once more, because the last subscriber may leave between the first test and the copy.
        /// </summary>
        void OnValueChanged(object sender, EventArgs e)

        {
            if (ValueChanged != null)
            {
                EventHandler handler;

                lock (_eventLock)
                {
                    handler = ValueChanged;
                }

                if (handler != null)
                    handler(sender, e);
            }
        }

        void OnValueListChanged(object sender, EventArgs e)

        {
            if (ValueListChanged != null)
            {
                EventHandler handler;

                lock (_eventLock)
                {
                    handler = ValueListChanged;
                }

                if (handler != null)
                    handler(sender, e);
            }
        }

        /// <summary>
        /// Compares ids with object.Equals, so two instances with null ids are also equal;
        /// Cells.Contains(CellFormulas) depends on this through Dictionary.ContainsValue.
        /// </summary>
        public override bool Equals(object obj)
        {
            var cf = obj as CellFormulas;
            return cf != null && Equals(cf._id, _id);
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        /// <summary>
        /// The stored unregister delegates are kept, so every further call unregisters again. The
        /// sources they reach may be gone by then (the statements of a closed client), and Dispose
        /// also runs on the finalizer thread (this one's, or a cell's, row's or statement's), where
        /// an exception would end the process.
        /// </summary>
        public void Dispose()
        {
            // Only NullReferenceException is swallowed: any other exception from an unregister
            // delegate propagates, and a throw from the first call skips the list unregister.
            try
            {
                if (_unregisterValueChangedHandler != null)
                    _unregisterValueChangedHandler(OnValueChanged);

                if (_unregisterValueListChangedHandler != null)
                    _unregisterValueListChangedHandler(OnValueListChanged);
            }
            catch (NullReferenceException)
            {
            }
        }
    }
}
