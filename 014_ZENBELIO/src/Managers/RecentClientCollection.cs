/*
 * A serializable most-recent list of at most four RecentClient entries, kept in descending
 * LastOpened order. Changed is raised after Clear, after every Remove and after each Add of a
 * non-null item, so an owner can persist the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Managers
{
    [Serializable]
    public class RecentClientCollection :
        ICollection<RecentClient>
    {
        /// <summary>
        /// Upper bound applied after every Add.
        /// </summary>
        private const int NumberOfRecentClientsKept = 4;
        /// <summary>
        /// Not readonly, because Add replaces the list with a sorted, trimmed copy.
        /// </summary>
        private List<RecentClient> recentClientList = new List<RecentClient>();

        #region ICollection<RecentClient> Members

        public IEnumerator<RecentClient> GetEnumerator()
        {
            return recentClientList.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(RecentClient item)
        {
            if (item == null)
            {
                return;
            }
            // An equal entry is removed first so a client appears once, carrying the new item's
            // LastOpened.
            if (recentClientList.Contains(item))
            {
                recentClientList.RemoveAt(recentClientList.IndexOf(item));
            }
            recentClientList.Add(item);
            
            // Example: with four entries, adding a fifth sorts all five newest first and Take(4)
            // drops the oldest. An item older than the four present is dropped at once.
            IEnumerable<RecentClient> orderedBy = from client in recentClientList
                                                  orderby client.LastOpened descending
                                                  select client;
            IEnumerable<RecentClient> clients = orderedBy.Take(NumberOfRecentClientsKept);
            recentClientList = clients.ToList();
            OnChanged();
        }

        public void Clear()
        {
            recentClientList.Clear();
            OnChanged();
        }

        public bool Contains(RecentClient item)
        {
            return recentClientList.Contains(item);
        }

        public void CopyTo(RecentClient[] array, int arrayIndex)
        {
            recentClientList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Changed fires even when nothing was removed, so an owner saves anyway.
        /// </summary>
        public bool Remove(RecentClient item)
        {
            var isRemoved = recentClientList.Remove(item);
            OnChanged();
            return isRemoved;
        }

        public int Count
        {
            get { return recentClientList.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        protected virtual void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        public event EventHandler Changed;

        #endregion
    }
}
