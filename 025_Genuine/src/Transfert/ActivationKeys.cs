/*
 * Read-only carrier of a year plus authentication and activation key strings, fixed at
 * construction.
 */
namespace Genuine.Transfert
{
    using System;

    /// <summary>
    /// Needed because the transfer package serializes its key list along with it; the private
    /// fields carry the data.
    /// </summary>
    [Serializable]
    public class ActivationKeys
    {
        private string _Year;
        private string _Authentication;
        private string _Activation;

        public string Year { get { return this._Year; } }
        public string Authentication { get { return this._Authentication; } }
        public string Activation { get { return this._Activation; } }

        public ActivationKeys(string _Year, string _Authentication, string _Activation) 
        {
            this._Year = _Year;
            this._Authentication = _Authentication;
            this._Activation = _Activation;
        }
    }
}
