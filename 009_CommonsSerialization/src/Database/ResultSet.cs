/*
 * Abstract cursor over query rows that can read, insert and update them and index fields by
 * position or name. Dispose simply delegates to Close.
 */
using System;

namespace Commons.Serialization.Database
{
    public abstract class ResultSet: IDisposable
    {
        #region Implementation of IDisposable

        public void Dispose()
        {
            // Close is the single cleanup point that subclasses implement, and Dispose adds only
            // finalizer suppression.
            Close();
            GC.SuppressFinalize(this);
        }

        #endregion

        public abstract UpdatableRecord CreateRecord();

        public abstract void Insert(UpdatableRecord record);

        public abstract void Close();

        public abstract bool Read();

        public abstract void Update();

        public abstract Object this[int index] { get; set; }

        public abstract Object this[string name] { get; set; }
    }
}
