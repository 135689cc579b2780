/*
 * Yields a single item, both as an enumerator and as an enumerable whose GetEnumerator returns the
 * same object, so every loop over it shares one position. MoveNext flips a flag: the first call
 * returns true and exposes the item, the next returns false. Current throws before the first
 * MoveNext, after the sequence ends, and after Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Commons.Enumerators;

// enable Linq use
namespace Commons.Enumerators
{
    public class SingleValueEnumerator<T> : IEnumerator<T>, IEnumerable<T>
    {
        private T _Item;
        private bool _CanReturn;
        private bool _Disposed;

        public T Current
        {
            get
            {
                if (!_CanReturn)
                {
                    throw new InvalidOperationException("Cannot return value until MoveNext() has been called.");
                }

                // Checked after the position flag, so reading before MoveNext reports that error
                // even when already disposed.
                if (_Disposed)
                {
                    throw new InvalidOperationException("Cannot return value after Dispose() has been called.");
                }

                return _Item;
            }
        }

        public void Dispose()
        {
            _Disposed = true;
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            // Toggles rather than counting: calls return true, false, true, and so on, and Reset
            // returns it to the start.
            _CanReturn = !_CanReturn;
            return _CanReturn;
        }

        public void Reset()
        {
            _CanReturn = false;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="_Item"></param>
        public SingleValueEnumerator(T _Item)
        {
            this._Item = _Item;
        }

        public System.Collections.Generic.IEnumerator<T> GetEnumerator()
        {
            // Returns itself, so a second foreach continues from where the first one stopped
            // unless Reset is called.
            return this;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this;
        }
    }
}
