/*
 * Holds the visibility and item-list formulas for one row or column id, falls back to defaults
 * when none is set, and relays change notifications from the formula sources to its own
 * ItemsChanged and VisibilityChanged events. Handlers are attached through register callbacks and
 * detached through the stored unregister callbacks, either when a handler pair is replaced or on
 * Dispose.
 */
using System;
using System.Collections.Generic;

namespace ZENBELIO.Documents.Etats.Formules
{
    public class ItemsFormulas : IDisposable
    {
        /// <summary>
        /// Shared empty array and defaults: with no items formula Items yields nothing, and with no
        /// visibility formula every item is PrintVisible.
        /// </summary>
        private static readonly object[] NoObjects = new object[0];
        private static readonly ItemsFormula NoItems = () => NoObjects;
        private static readonly VisibilityFormula DefaultVisibility =
            (r, i) => VisibleState.PrintVisible;

        private readonly string _id;
        private VisibilityFormula _visibilityFormula;
        private ItemsFormula _itemsFormula;
        private readonly object _eventLock = new object();

        private ApplyEventHandler _unregisterItemsChangedHandler;
        private ApplyEventHandler _unregisterVisibilityChangedHandler;

        internal ItemsFormulas(string id)
        {
            _id = id;
        }

        public bool FixedRow { get; set; }

        ~ItemsFormulas()
        {
            Dispose();
        }

        public string Id { get { return _id; } }

        internal VisibilityFormula VisibilityFormula { get { return _visibilityFormula ?? DefaultVisibility; } set { _visibilityFormula = value; } }

        /// <summary>
        /// Tells an explicitly set visibility formula apart from the PrintVisible default, which
        /// the VisibilityFormula getter hides.
        /// </summary>
        internal bool HasVisibilityFormula { get { return _visibilityFormula != null; } }

        internal ItemsFormula ItemsFormula { get { return _itemsFormula ?? NoItems; } set { _itemsFormula = value; } }

        /// <summary>
        /// Detaches OnItemsChanged through the previous unregister callback before attaching it
        /// through the new register callback; a null register still stores unregister for a later
        /// replacement or Dispose.
        /// </summary>
        internal void SetItemsChangedHandler(ApplyEventHandler register, ApplyEventHandler unregister)
        {
            if(_unregisterItemsChangedHandler != null)
                _unregisterItemsChangedHandler(OnItemsChanged);
            if (register != null)
                register(OnItemsChanged);
            _unregisterItemsChangedHandler = unregister;
        }

        internal void SetVisibilityChangedHandler(ApplyEventHandler register, ApplyEventHandler unregister)
        {
            if(_unregisterVisibilityChangedHandler != null)
                _unregisterVisibilityChangedHandler(OnVisibilityChanged);
            if (register != null)
                register(OnVisibilityChanged);
            _unregisterVisibilityChangedHandler = unregister;
        }

        public VisibleState IsVisible(Row row, object item)
        {
            return VisibilityFormula(row, item);
        }

        public IEnumerable<object> Items
        {
            get
            {
                return ItemsFormula();
            }
        }

        public event EventHandler ItemsChanged;
        public event EventHandler VisibilityChanged;

        private void OnItemsChanged(object sender, EventArgs e)
        {
            // The field is read, re-read under _eventLock if non-null, and invoked outside the
            // lock; the original sender is passed on, not this object.
            var handler = ItemsChanged;
            if(handler != null)
            {
                lock(_eventLock)
                {
                    handler = ItemsChanged;
                }
                if(handler != null)
                    handler(sender, e);
            }
        }

        private void OnVisibilityChanged(object sender, EventArgs e)
        {
            var handler = VisibilityChanged;
            if (handler != null)
            {
                lock(_eventLock)
                {
                    handler = VisibilityChanged;
                }
                if (handler != null)
                    handler(sender, e);
            }
        }

        public bool HasItems { get { return _itemsFormula != null; } }

        /// <summary>
        /// Equality uses only the id, so two instances with the same id are equal;
        /// Items.Contains(ItemsFormulas) depends on this through ContainsValue.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ItemsFormulas;
            return other != null && string.Equals(other._id, _id);
        }

        public override int GetHashCode()
        {
            // A null id makes this throw NullReferenceException.
            return _id.GetHashCode();
        }

        public void Dispose()
        {
            if (_unregisterItemsChangedHandler != null)
            {
                _unregisterItemsChangedHandler(OnItemsChanged);
            }

            if (_unregisterVisibilityChangedHandler != null)
            {
                _unregisterVisibilityChangedHandler(OnVisibilityChanged);
            }
        }
    }

}
