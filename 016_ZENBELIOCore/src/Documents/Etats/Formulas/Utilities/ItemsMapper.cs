/*
 * Builds a mapped list from a source of items, using a default mapping except where a registered
 * special case matches. The source delegate is called again on every GetItems call. Special cases
 * are tested in the order they were added, and the first match wins. Each case maps either every
 * item it matches or only the first one per call. All overloads funnel into one constructor and
 * one AddSpecialCase that store list-returning delegates, and AddSpecialCase returns the mapper so
 * cases can be chained.
 */
using System;
using System.Collections.Generic;

namespace ZENBELIO.Core.Documents.Etats.Formulas.Utilities
{
    public class ItemsMapper<TItem, TMappedItem>
    {
        #region Private Members

        private readonly GetItemsFunction<TItem> getItems;
        private readonly GetMappedItemListFunction<TItem, TMappedItem> defaultMapItems;
        /// <summary>
        /// Special cases in registration order; the order matters because the first matching case
        /// wins.
        /// </summary>
        private readonly List<Match> matches;

        #endregion

        #region Constructor

        public ItemsMapper(GetItemsFunction<TItem> getItems, GetMappedItemListFunction<TItem, TMappedItem> mapItems)
        {
            if ((this.getItems = getItems) == null)
            {
                throw new ArgumentNullException("getItems");
            }
            if ((this.defaultMapItems = mapItems) == null)
            {
                throw new ArgumentNullException("mapItems");
            }
            this.matches = new List<Match>();
        }

        /// <summary>
        /// The wrapper lambda only captures mapItems, so a null delegate passes the chained
        /// constructor and is rejected here instead.
        /// </summary>
        public ItemsMapper(GetItemsFunction<TItem> getItems, GetMappedItemFunction<TItem, TMappedItem> mapItems)
            : this(getItems, i => new[] { mapItems(i) })
        {
            if (mapItems == null)
            {
                throw new ArgumentNullException("mapItems");
            }
        }

        /// <summary>
        /// Every item without a special case maps to this one value, which may be null.
        /// </summary>
        public ItemsMapper(GetItemsFunction<TItem> getItems, TMappedItem mappedItem)
            : this(getItems, i => new[] { mappedItem })
        {
        }

        #endregion

        #region Public Methods

        #region Add Match

        /// <summary>
        /// With forEach false the case maps only the first matching item of each GetItems call.
        /// Later matches yield nothing, and the default mapping is not used for them either.
        /// </summary>
        public ItemsMapper<TItem, TMappedItem> AddSpecialCase(bool forEach, MatchFunction<TItem> match, GetMappedItemListFunction<TItem, TMappedItem> mapItems)
        {
            if (match == null)
            {
                throw new ArgumentNullException("match");
            }
            if (mapItems == null)
            {
                throw new ArgumentNullException("mapItems");
            }
            this.matches.Add(new Match
            {
                MatchFunction = match,
                MapItems = mapItems,
                ForEach = forEach
            });

            return (this);
        }
        /// <summary>
        /// Checked before wrapping, since the wrapping lambda itself is never null.
        /// </summary>
        public ItemsMapper<TItem, TMappedItem> AddSpecialCase(bool forEach, MatchFunction<TItem> match, GetMappedItemFunction<TItem, TMappedItem> mapItems)
        {
            if (mapItems == null)
            {
                throw new ArgumentNullException("mapItems");
            }

            return (this.AddSpecialCase(forEach, match, i => new[] { mapItems(i) }));
        }
        public ItemsMapper<TItem, TMappedItem> AddSpecialCase(bool forEach, MatchFunction<TItem> match, TMappedItem mappedItem)
        {
            return (this.AddSpecialCase(forEach, match, i => new[] { mappedItem }));
        }

        /// <summary>
        /// object.Equals treats two nulls as equal and otherwise uses the item's own Equals, so
        /// null can also be given as a special-case item.
        /// </summary>
        public ItemsMapper<TItem, TMappedItem> AddSpecialCase(bool forEach, TItem item, GetMappedItemListFunction<TItem, TMappedItem> mapItems)
        {
            return (this.AddSpecialCase(forEach, i => object.Equals(i, item), mapItems));
        }
        public ItemsMapper<TItem, TMappedItem> AddSpecialCase(bool forEach, TItem item, GetMappedItemFunction<TItem, TMappedItem> mapItems)
        {
            return (this.AddSpecialCase(forEach, i => object.Equals(i, item), mapItems));
        }
        public ItemsMapper<TItem, TMappedItem> AddSpecialCase(bool forEach, TItem item, TMappedItem mappedItem)
        {
            return (this.AddSpecialCase(forEach, i => object.Equals(i, item), mappedItem));
        }

        /// <summary>
        /// Overloads without forEach map only the first matching item per call.
        /// </summary>
        public ItemsMapper<TItem, TMappedItem> AddSpecialCase(MatchFunction<TItem> match, GetMappedItemListFunction<TItem, TMappedItem> mapItems)
        {
            return AddSpecialCase(false, match, mapItems);
        }
        public ItemsMapper<TItem, TMappedItem> AddSpecialCase(MatchFunction<TItem> match, GetMappedItemFunction<TItem, TMappedItem> mapItems)
        {
            return (this.AddSpecialCase(match, i => new[] { mapItems(i) }));
        }
        public ItemsMapper<TItem, TMappedItem> AddSpecialCase(MatchFunction<TItem> match, TMappedItem mappedItem)
        {
            return (this.AddSpecialCase(match, i => new[] { mappedItem }));
        }

        public ItemsMapper<TItem, TMappedItem> AddSpecialCase(TItem item, GetMappedItemListFunction<TItem, TMappedItem> mapItems)
        {
            return (this.AddSpecialCase(i => object.Equals(i, item), mapItems));
        }
        public ItemsMapper<TItem, TMappedItem> AddSpecialCase(TItem item, GetMappedItemFunction<TItem, TMappedItem> mapItems)
        {
            return (this.AddSpecialCase(i => object.Equals(i, item), mapItems));
        }
        public ItemsMapper<TItem, TMappedItem> AddSpecialCase(TItem item, TMappedItem mappedItem)
        {
            return (this.AddSpecialCase(i => object.Equals(i, item), mappedItem));
        }

        #endregion

        public IEnumerable<TMappedItem> GetItems()
        {
            var list = new List<TMappedItem>();
            // Match has no Equals override, so each registered case is tracked by reference. The
            // set is new per call, so every call maps the first match again.
            var matchesAdded = new HashSet<Match>();
            foreach (var item in this.getItems())
            {
                var isMatch = false;
                foreach (var match in this.matches)
                {
                    // Example: source A, B, C with one non-forEach case matching B or C to X gives
                    // the default mapping of A, then X. C matches the same case but adds nothing.
                    if (match.MatchFunction(item))
                    {
                        if (match.ForEach || matchesAdded.Add(match))
                        {
                            list.AddRange(match.MapItems(item));
                        }
                        isMatch = true;
                        break;
                    }
                }
                if (!isMatch)
                {
                    // Items matched by no case get the default mapping, which may add zero, one or
                    // many entries.
                    list.AddRange(this.defaultMapItems(item));
                }
            }
            // A new list on each call, built from the source as it is at that moment.
            return (list);
        }

        #endregion

        #region Nested Types

        private class Match
        {
            #region Public Properties

            public MatchFunction<TItem> MatchFunction { get; set; }
            public GetMappedItemListFunction<TItem, TMappedItem> MapItems { get; set; }
            public bool ForEach { get; set; }

            #endregion
        }

        #endregion
    }
}
