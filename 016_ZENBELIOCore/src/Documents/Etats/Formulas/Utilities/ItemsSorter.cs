/*
 * Reorders a sequence of items by applying a list of recorded move operations. MoveFirst,
 * MoveLast, MoveBefore and MoveAfter only record an operation and return the sorter for chaining.
 * GetItems fetches the items afresh and applies the operations in the order they were added, each
 * to the result of the previous one. Each operation takes all items matching its predicate, keeps
 * their relative order, removes them and inserts them as one block at the chosen position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.Formulas.Utilities
{
    public class ItemsSorter<TItem>
    {
        #region Private Members

        /// <summary>
        /// Called again on every GetItems, so each call sorts the current items.
        /// </summary>
        private readonly GetItemsFunction<TItem> getItems;
        /// <summary>
        /// Applied in insertion order; a later operation can undo or shift the effect of an earlier
        /// one.
        /// </summary>
        private readonly List<OrderOperation> orderOperations;

        #endregion

        #region Constructor

        public ItemsSorter(GetItemsFunction<TItem> getItems)
        {
            if ((this.getItems = getItems) == null)
            {
                throw new ArgumentNullException("getItems");
            }
            this.orderOperations = new List<OrderOperation>();
        }

        #endregion

        #region Public Methods

        public ItemsSorter<TItem> MoveFirst(MatchFunction<TItem> items)
        {
            this.orderOperations.Add(new OrderOperation
            {
                OperationType = OrderOperationTypes.First,
                ToMove = items
            });
            return (this);
        }
        public ItemsSorter<TItem> MoveLast(MatchFunction<TItem> items)
        {
            this.orderOperations.Add(new OrderOperation
            {
                OperationType = OrderOperationTypes.Last,
                ToMove = items
            });
            return (this);
        }

        public ItemsSorter<TItem> MoveBefore(MatchFunction<TItem> items, MatchFunction<TItem> destination)
        {
            this.orderOperations.Add(new OrderOperation
            {
                OperationType = OrderOperationTypes.Before,
                ToMove = items,
                Destination = destination
            });
            return (this);
        }
        public ItemsSorter<TItem> MoveAfter(MatchFunction<TItem> items, MatchFunction<TItem> destination)
        {
            this.orderOperations.Add(new OrderOperation
            {
                OperationType = OrderOperationTypes.After,
                ToMove = items,
                Destination = destination
            });
            return (this);
        }

        public IEnumerable<TItem> GetItems()
        {
            var items = new List<TItem>(this.getItems());
            foreach (var operation in this.orderOperations)
            {
                // Matching items are collected before removal so the block keeps their current
                // relative order.
                var toMove = new List<TItem>();
                foreach (var item in items.Where(i => operation.ToMove(i)))
                {
                    toMove.Add(item);
                }
                // A move after no remaining item leaves the items as they were.
                if (toMove.Count > 0 && operation.OperationType == OrderOperationTypes.After && !items.Except(toMove).Any(i => operation.Destination(i)))
                {
                    continue;
                }
                foreach (var item in toMove)
                {
                    items.Remove(item);
                }
                // When nothing matches, the operation leaves the list unchanged.
                if (toMove.Count > 0)
                {
                    var index = 0;
                    switch (operation.OperationType)
                    {
                        case OrderOperationTypes.First:
                            index = 0;
                            break;

                        case OrderOperationTypes.Last:
                            index = items.Count;
                            break;

                        case OrderOperationTypes.Before:
                            // The index is taken after the moved items were removed, so an item
                            // matching both predicates is not a destination. The block lands just
                            // before the first remaining destination.
                            index = items.Where(i => operation.Destination(i)).Min(i => items.IndexOf(i));
                            break;

                        case OrderOperationTypes.After:
                            // Example: for A, B, C, D with A moved after C, removal leaves B, C,
                            // D. C is at index 1, so the block goes in at 2, giving B, C, A, D.
                            index = 1 + items.Where(i => operation.Destination(i)).Max(i => items.IndexOf(i));
                            break;
                    }
                    // InsertRange at the list's count appends, which is how Last puts the block at
                    // the end.
                    items.InsertRange(index, toMove);
                }
            }
            return (items);
        }

        #endregion

        #region Nested Types

        private enum OrderOperationTypes
        {
            First,
            Last,
            Before,
            After
        }

        private class OrderOperation
        {
            #region Public Properties

            public OrderOperationTypes OperationType { get; set; }
            public MatchFunction<TItem> ToMove { get; set; }
            public MatchFunction<TItem> Destination { get; set; }

            #endregion
        }

        #endregion
    }
}
