/*
 * Bundles an encryption key, an origin record and a list of activation keys into one serializable
 * object.
 */
namespace Genuine.Transfert
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class LicenseTransferPackage
    {
        private byte[] _EncryptionKey;
        private Origine _Origine;
        private List<ActivationKeys> _Keys;

        public byte[] EncryptionKey { get { return this._EncryptionKey; } set { this._EncryptionKey = value; } }
        public Origine Origine { get { return this._Origine; } set { this._Origine = value; } }
        public List<ActivationKeys> Keys { get { return this._Keys; } set { this._Keys = value; } }

        /// <summary>
        /// The origin and key list start non-null, so callers can add keys directly; the encryption
        /// key stays null until it is set.
        /// </summary>
        public LicenseTransferPackage()
        {
            this._Origine = new Origine();
            this._Keys = new List<ActivationKeys>();
        }


    }
}
