/*
 * IOException subtype whose constructors forward their arguments unchanged to the matching base
 * constructor. It carries no extra state, so it exists only to be caught separately from other I/O
 * errors.
 */
using System;
using System.Runtime.Serialization;

namespace ZENBELIO.Exceptions
{
    [Serializable]
    public class FileLockedException : System.IO.IOException
    {
        public FileLockedException()
            : base()
        {
        }

        public FileLockedException(string message)
            : base(message)
        {
        }

        public FileLockedException(string message, int hresult)
            : base(message, hresult)
        {
        }

        public FileLockedException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor needed for the Serializable attribute to round-trip.
        /// </summary>
        protected FileLockedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
