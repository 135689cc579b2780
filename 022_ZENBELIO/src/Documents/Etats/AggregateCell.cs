/*
 * Presents the cells that share one id across several rows as a single ICell. The cells are
 * fetched again through the delegate on every call, and null ones are dropped. The flags combine
 * them: it is empty only when all are empty, and manual or visible when any is. Subscriptions to
 * the underlying ValueChanged events are made when the first handler arrives and dropped when the
 * last one leaves, or on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Documents.Etats
{
    /// <summary>
    /// The cells of one id over several rows (a section or a dynamic row seen as one row): the
    /// aggregator folds their values; without aggregator the first cell's value is read.
    /// </summary>
    internal class AggregateCell : ICell
    {
        private readonly Func<IEnumerable<ICell>> _cells;
        private readonly List<ICell> _subscribed = new List<ICell>();

        internal AggregateCell(Func<IEnumerable<ICell>> cells)
        {
            _cells = cells;
        }

        private IEnumerable<ICell> Cells
        {
            get { return _cells().Where(c => c != null); }
        }

        public T GetValue<T>()
        {
            var first = Cells.FirstOrDefault();
            return first == null ? default(T) : first.GetValue<T>();
        }

        public T GetValue<T>(Func<T, T, T> aggregator)
        {
            // Each cell first folds its own values with the same aggregator, then the results are
            // folded starting from default(T): with Montant.Aggregate, cells of 10 and 5.25 give 0
            // + 10 + 5.25 = 15.25.
            return Cells.Select(c => c.GetValue<T>(aggregator)).Aggregate(default(T), aggregator);
        }

        public bool IsEmpty
        {
            get { return Cells.All(c => c.IsEmpty); }
        }

        public bool IsManual
        {
            get { return Cells.Any(c => c.IsManual); }
        }

        public bool IsColumnVisible(VisibleState requestedState)
        {
            return Cells.Any(c => c.IsColumnVisible(requestedState));
        }

        private EventHandler valueChanged;

        public event EventHandler ValueChanged
        {
            add
            {
                if (valueChanged == null)
                {
                    // Only the cells present at this moment are subscribed. They are kept in
                    // _subscribed, so Unsubscribe detaches from exactly these cells even if the
                    // delegate later returns others.
                    _subscribed.AddRange(Cells);
                    _subscribed.ForEach(c => c.ValueChanged += OnValueChanged);
                }
                valueChanged += value;
            }
            remove
            {
                valueChanged -= value;
                if (valueChanged == null)
                    Unsubscribe();
            }
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            var handler = valueChanged;
            if (handler != null)
                handler(sender, e);
        }

        private void Unsubscribe()
        {
            _subscribed.ForEach(c => c.ValueChanged -= OnValueChanged);
            _subscribed.Clear();
        }

        public void Invalidate()
        {
            Cells.ToList().ForEach(c => c.Invalidate());
        }

        public void Dispose()
        {
            Unsubscribe();
        }
    }
}
