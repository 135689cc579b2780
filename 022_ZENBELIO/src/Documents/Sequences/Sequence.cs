using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Documents.Sequences
{
    /// <summary>
    /// Numbers its items in creation order, counting only the activated ones: with a letter
    /// provider and items A (on), B (off), C (on), A reads "a" and C reads "b"; an item that is
    /// off reads empty. When an item's activation changes, every item whose text changed raises
    /// TextChanged.
    /// </summary>
    public class Sequence
    {
        private readonly ISequenceValueProvider _valueProvider;
        private readonly List<Item> _items = new List<Item>();

        public Sequence(ISequenceValueProvider valueProvider)
        {
            if (valueProvider == null)
                throw new ArgumentNullException("valueProvider");
            _valueProvider = valueProvider;
        }

        /// <summary>
        /// Adds an item whose activation is read from <paramref name="activated"/>; register
        /// attaches the renumbering to the event that signals that activation changed (the
        /// items live as long as the sequence, so unregister is not called).
        /// </summary>
        public ISequenceItem CreateItem(Func<bool> activated, Action<EventHandler> register, Action<EventHandler> unregister)
        {
            if (activated == null)
                throw new ArgumentNullException("activated");
            var item = new Item(this, activated);
            _items.Add(item);
            if (register != null)
                register(item.ActivationChanged);
            return item;
        }

        private string GetText(Item item)
        {
            if (!item.IsActivated)
                return string.Empty;
            var position = _items.TakeWhile(i => i != item).Count(i => i.IsActivated) + 1;
            return _valueProvider.GetValue(position);
        }

        private void Renumber()
        {
            foreach (var item in _items.ToList())
                item.Refresh();
        }

        private class Item : ISequenceItem
        {
            private readonly Sequence _sequence;
            private readonly Func<bool> _activated;
            private string _lastText;

            public Item(Sequence sequence, Func<bool> activated)
            {
                _sequence = sequence;
                _activated = activated;
            }

            public event EventHandler TextChanged;

            public bool IsActivated
            {
                get { return _activated(); }
            }

            public string Text
            {
                get { return _lastText = _sequence.GetText(this); }
            }

            internal void ActivationChanged(object sender, EventArgs e)
            {
                _sequence.Renumber();
            }

            internal void Refresh()
            {
                var old = _lastText;
                if (old != null && old == Text)
                    return;
                var handler = TextChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }
    }
}
