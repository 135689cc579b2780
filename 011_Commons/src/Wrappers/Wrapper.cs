using System;

namespace Commons.Wrappers
{
    /// <summary>
    /// Used for chaining but unintrusive : modifying the wrapper will direct
    /// all external call to its internal variable. This is NOT intended for runtime use.
    /// </summary>
    public class Wrapper<T> : IWrapper<T>
    {
        public T Internal
        {
            get
            {
                return _Internal;
            }
            set
            {
                // Only the constructor unwraps; a wrapper assigned here is stored as it is.
                _Internal = value;

                InternalChanged.Raise(this);
            }
        }

        private T _Internal;

        public Wrapper(T _Internal) 
        {
            this._Internal = GetInnerMost(_Internal);
        }

        /// <summary>
        /// If _Internal is an IWrapper<T>, set _Internal to the inner most wrapper
        /// that is not an IWrapper<T>
        /// </summary>
        private T GetInnerMost(T _Internal)
        {
            T value = _Internal;

            // Descends until the value is not an IWrapper<T>; null stops it. Wrapping w, which
            // holds x, stores x.
            while (value is IWrapper<T>)
            {
                value = ((IWrapper<T>)value).Internal;
            }

            return value;
        }

        public event EventHandler InternalChanged;
    }
}
