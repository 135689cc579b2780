using System.Collections;
using System.Collections.Generic;
using Commons.Enumerators;

// enable Linq use
namespace Commons.Enumerators
{
    /// <summary>
    ///  Wraps an IEnumerator so that it can be used as an IEnumerable
    /// </summary>
    /// <typeparam name="T">the underlying type</typeparam>
    public class EnumeratorWrapper<T> : IEnumerable<T>, IEnumerable
    {
        #region private
        IEnumerator<T> enumerator;
        #endregion


        #region constructor
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="enumerator">IEnumerator&lt;T&gt;</param>
        public EnumeratorWrapper(IEnumerator<T> enumerator)
        {
            // The wrapper holds the one enumerator it was given and never creates a new one.
            this.enumerator = enumerator;
        }
        #endregion

        #region IEnumerable
        public IEnumerator<T> GetEnumerator()
        {
            // Every call returns the same instance, so a second foreach continues from where the
            // first stopped instead of restarting.
            return enumerator;
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return enumerator;
        }
        #endregion
    }
}
