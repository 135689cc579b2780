/*
 * Exception type with no members of its own, derived from IOException. Each constructor hands its
 * arguments directly to the base constructor of the same shape, giving callers a distinct type to
 * catch.
 */
using System;
using System.Runtime.Serialization;

namespace ZENBELIO.Exceptions
{
    [Serializable]
    public class FileSaveException : System.IO.IOException
    {
        public FileSaveException()
            : base()
        {
        }

        public FileSaveException(string message)
            : base(message)
        {
        }

        public FileSaveException(string message, int hresult)
            : base(message, hresult)
        {
        }

        public FileSaveException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data for the Serializable attribute.
        /// </summary>
        protected FileSaveException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
