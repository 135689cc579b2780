/*
 * Event data for a change of an object's type: it holds the previous type, the current type and
 * the object itself, all set once by the constructor and read-only afterwards.
 */
using System;

namespace ZENBELIO.Data
{
    public class InternalTypeChangedEventArgs<T> : EventArgs
    {
        private Type _PreviousType;
        public Type PreviousType { get { return _PreviousType; } }

        private Type _CurrentType;
        public Type CurrentType { get { return _CurrentType; } }

        private T _Object;
        public T Object { get { return _Object; } }

        public InternalTypeChangedEventArgs(Type _PreviousType, Type _CurrentType, T _Object)
        {
            this._PreviousType = _PreviousType;
            this._CurrentType = _CurrentType;
            this._Object = _Object;
        }
    }
}
