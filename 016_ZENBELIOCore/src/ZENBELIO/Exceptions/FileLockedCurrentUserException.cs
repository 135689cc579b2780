/*
 * IOException subtype that adds nothing to its base. Every constructor passes message, HRESULT or
 * inner exception straight to IOException, so handlers can single out this case by type alone and
 * treat other I/O errors separately.
 */
using System;
using System.Runtime.Serialization;

namespace ZENBELIO.Exceptions
{
    [Serializable]
    public class FileLockedCurrentUserException : System.IO.IOException
    {
        public FileLockedCurrentUserException()
            : base()
        {
        }

        public FileLockedCurrentUserException(string message)
            : base(message)
        {
        }

        public FileLockedCurrentUserException(string message, int hresult)
            : base(message, hresult)
        {
        }

        public FileLockedCurrentUserException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Restores the exception from serialized data for the Serializable attribute.
        /// </summary>
        protected FileLockedCurrentUserException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
