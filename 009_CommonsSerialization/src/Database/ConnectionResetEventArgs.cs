/*
 * Event data for a connection reset, carrying one read-only flag, ClearRepository, which is fixed
 * in the constructor.
 */
using System;

namespace Commons.Serialization.Database
{
    public class ConnectionResetEventArgs : EventArgs
    {
        private readonly bool _clearRepository;
        public bool ClearRepository { get { return _clearRepository; } }

        public ConnectionResetEventArgs(bool clearRepository)
        {
            _clearRepository = clearRepository;
        }
    }
}
