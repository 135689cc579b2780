using System;
using System.Collections;
using System.Collections.Generic;
using Commons.Enumerators;

// enable Linq use
namespace Commons.Enumerators
{
    /// <summary>
    /// IEnumerator extension that merge various Enumerator in one.
    /// Useful for hierarchical object browsing. (e.g.: actions' tree)
    /// </summary>
    /// <typeparam name="T">the subject type</typeparam>
    public class MergeEnumerator<T> : IEnumerator<T>
    {
        /// <summary>
        /// Enumerators still to be read; the head of this queue is the one being read now.
        /// </summary>
        private Queue<IEnumerator<T>> enumerators;
        /// <summary>
        /// Exhausted enumerators are kept here so that Dispose and Reset can still reach them.
        /// </summary>
        private Queue<IEnumerator<T>> completedEnumerators;

        /// <summary>
        /// Initializes a new MergeEnumerator that merge no Enumerator.
        /// </summary>
        public MergeEnumerator()
        {
            enumerators = new Queue<IEnumerator<T>>();
            completedEnumerators = new Queue<IEnumerator<T>>();
        }

        /// <summary>
        /// Initializes a new MergeEnumerator that merge
        /// various IEnumerator instances.
        /// </summary>
        /// <param name="enumerators">the IEnumerator to be merged</param>
        public MergeEnumerator(params IEnumerator<T>[] enumerators)
            : this((IEnumerable<IEnumerator<T>>)enumerators)
        {
        }

        /// <summary>
        /// Initializes a new MergeEnumerator that merge
        /// various IEnumerator instances.
        /// </summary>
        /// <param name="enumerators">the IEnumerator to be merged</param>
        public MergeEnumerator(IEnumerable<IEnumerator<T>> enumerators) : this()
        {
            if (enumerators == null) { throw new ArgumentNullException("enumerators"); }

            foreach (var e in enumerators)
            {
                this.enumerators.Enqueue(e);
            }
        }

        /// <summary>
        /// Gets the single instance of the current Enumerator.
        /// We cannot bundle instances because it is used for type safety.
        /// </summary>
        public T Current
        {
            // Throws InvalidOperationException from Peek once every enumerator is exhausted, or
            // when none were given.
            get { return this.enumerators.Peek().Current; }
        }

        /// <summary>
        /// Dispose every Enumerator merged.
        /// </summary>
        public void Dispose()
        {
            // Disposes both pending and finished enumerators, so each one passed in is disposed
            // exactly once.
            foreach (var e in enumerators)
            {
                e.Dispose();
            }
            foreach (var e in completedEnumerators)
            {
                e.Dispose();
            }
        }

        object IEnumerator.Current
        {
            get { return this.enumerators.Peek().Current; }
        }

        /// <summary>
        /// Advances the enumerator to the next element of the collection.
        /// </summary>
        /// <returns>
        /// true if the enumerator was successfully advanced to the next element; 
        /// false if the enumerator has passed the end of the collection.
        /// </returns>
        public bool MoveNext()
        {
            // Skips over empty enumerators; for sources [], [1] the first MoveNext moves [] to
            // completed and returns true on 1.
            while (enumerators.Count > 0)
            {
                if (enumerators.Peek().MoveNext())
                {
                    return true;
                }
                else
                {
                    // An exhausted enumerator is never asked again until Reset brings it back.
                    completedEnumerators.Enqueue(enumerators.Dequeue());
                }
            }
            return false;

        }

        /// <summary>
        /// Sets the enumerator to its initial position, 
        /// which is before the first element in the collection.
        /// </summary>
        public void Reset()
        {
            if (enumerators.Count > 0)
            {
                // Only the head can have been started among the pending ones; the others behind it
                // are still untouched.
                enumerators.Peek().Reset();
            }

            if (completedEnumerators.Count > 0)
            {
                foreach (var e in completedEnumerators)
                {
                    e.Reset();
                }

                // Pending enumerators are appended after the completed ones, so the original order
                // is restored before the queues are swapped.
                while (enumerators.Count > 0)
                {
                    completedEnumerators.Enqueue(enumerators.Dequeue());
                }

                var temp = this.enumerators;
                this.enumerators = completedEnumerators;
                completedEnumerators = temp;
            }
        }
    }
}
