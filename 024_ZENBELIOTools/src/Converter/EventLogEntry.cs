/*
 * Describes one logged event by its source, type, message and data type, and can carry an action;
 * RequiresInput reports whether that action is present.
 */
using System;

namespace ZENBELIO.Tools.Converter
{
    [Serializable]
    public class EventLogEntry : ICloneable
    {
        private string source;
        private EventType eventType;
        private string message;
        private Type dataType;
        private Action<object> actionToPerform;

        /// <summary>
        /// Leaves every field at its default. RequiresInput stays false for such an entry, because
        /// the action can only be set through the other constructor.
        /// </summary>
        public EventLogEntry()
        {
        }

        public EventLogEntry(string source, EventType eventType, string message, Type dataType, Action<object> actionToPerform)
        {
            this.source = source;
            this.eventType = eventType;
            this.message = message;
            this.dataType = dataType;
            this.actionToPerform = actionToPerform;
        }

        #region Properties
        public string Source
        {
            get { return source; }
            set { source = value; }
        }
        public EventType EventType
        {
            get { return eventType; }
            set { eventType = value; }
        }
        public string Message
        {
            get { return message; }
            set { message = value; }
        }
        public Type DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        public bool RequiresInput
        {
            get { return actionToPerform != null; }
        }
        #endregion

        #region ICloneable Implémentation
        /// <summary>
        /// MemberwiseClone is shallow: the copy is a new entry, but it shares the action delegate
        /// and the Type reference with the original.
        /// </summary>
        object ICloneable.Clone()
        {

            return MemberwiseClone();
        }

        public EventLogEntry Clone()
        {
            return (EventLogEntry)((ICloneable)this).Clone();
        }
        #endregion
    }
}
