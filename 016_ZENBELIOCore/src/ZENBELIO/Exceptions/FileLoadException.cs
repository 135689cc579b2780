/*
 * Exception type with no members of its own, derived from IOException. Each constructor forwards
 * its arguments unchanged to the matching base constructor, so catch clauses can tell it apart
 * from other I/O errors only by its type.
 */
using System;
using System.Runtime.Serialization;

namespace ZENBELIO.Exceptions
{
    [Serializable]
    public class FileLoadException : System.IO.IOException
    {
        public FileLoadException()
            : base()
        {
        }

        public FileLoadException(string message)
            : base(message)
        {
        }

        public FileLoadException(string message, int hresult)
            : base(message, hresult)
        {
        }

        public FileLoadException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor that the Serializable attribute relies on to rebuild the
        /// exception.
        /// </summary>
        protected FileLoadException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
