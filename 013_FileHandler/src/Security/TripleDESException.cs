using System;

namespace FileHandler.Security
{
    /// <summary>
    /// Exception lors du cryptage/décryptage TripleDES.
    /// </summary>
    public class TripleDESException : Exception
    {
        #region Members
        #endregion
        #region External Parameters
        /// <summary>
        /// La clef de cryptage utilisée.
        /// </summary>
        protected byte[] _Key;
        /// <summary>
        /// L'objet en cours de cryptage/décryptage.
        /// </summary>
        protected object _Obj;

        /// <summary>
        /// La clef de cryptage utilisée.
        /// </summary>
        public byte[] Key
        { get { return _Key; } }
        /// <summary>
        /// L'objet en cours de cryptage/décryptage.
        /// </summary>
        public object Obj
        { get { return _Obj; } }
        #endregion
        #region Constructor

        
        /// <summary>
        /// Exception lors du cryptage/décryptage TripleDES.
        /// </summary>
        public TripleDESException(byte[] _key, object _obj, string _msg)
            :base (_msg)
        {
            // The key array and the object are stored as given, without copying. Either may be
            // null, as Decrypt<T> passes null for both.
            _Key = _key;
            // Holds the partly decrypted value when deserialization got that far, and null
            // otherwise.
            _Obj = _obj;
        } 
        #endregion

    }
}
