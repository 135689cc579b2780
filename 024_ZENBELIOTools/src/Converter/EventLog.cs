/*
 * Holds a list of EventLogEntry objects behind the ICollection interface, with each member passing
 * straight to the inner List, plus AddRange for bulk appends. GetInstance creates one shared log
 * on its first call and returns that same log afterwards. Clone builds a separate log whose
 * entries are each cloned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Design;


namespace ZENBELIO.Tools.Converter
{
    [Serializable]
    public class EventLog : ICollection<EventLogEntry>, ICloneable
    {
        private readonly List<EventLogEntry> eventLogs = new List<EventLogEntry>();

        #region Singleton
        private static EventLog eventLog;

        /// <summary>
        /// The null-coalescing expression creates the instance only while the field is still null.
        /// Constructing EventLog directly gives an independent log that GetInstance never returns.
        /// </summary>
        internal static EventLog GetInstance()
        {
            return eventLog ?? (eventLog = new EventLog());
        }

        #endregion

        #region ICollection implementation
        public IEnumerator<EventLogEntry> GetEnumerator()
        {
            return eventLogs.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(EventLogEntry item)
        {
            eventLogs.Add(item);
        }

        public void Clear()
        {
            eventLogs.Clear();
        }

        public bool Contains(EventLogEntry item)
        {
            return eventLogs.Contains(item);
        }

        public void CopyTo(EventLogEntry[] array, int arrayIndex)
        {
            eventLogs.CopyTo(array, arrayIndex);
        }

        public bool Remove(EventLogEntry item)
        {
            return eventLogs.Remove(item);
        }

        public int Count
        {
            get { return eventLogs.Count; }
        }

        /// <summary>
        /// Always writable, so Add, Remove and Clear are usable through ICollection.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        #endregion

        #region Implementation

        public void AddRange(IList<EventLogEntry> events)
        {
            eventLogs.AddRange(events);
        }

        #endregion

        #region ICloneable Implémentation


        /// <summary>
        /// Each entry is cloned rather than shared, so changing an entry's properties in the clone
        /// does not affect the original log.
        /// </summary>
        object ICloneable.Clone()
        {
            var clone = new EventLog();
            foreach (var log in eventLogs)
            {
                clone.Add(log.Clone());

            }
            return clone;
        }

        public EventLog Clone()
        {
            return (EventLog)((ICloneable)this).Clone();
        }
        #endregion

    }

}
