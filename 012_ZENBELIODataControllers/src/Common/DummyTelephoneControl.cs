/*
 * Inert ITelephoneControl: Telephone always reads Telephone.Empty, Enabled reads true,
 * InvokeRequired reads false, and assignments are dropped.
 */
using System;
using ZENBELIO.Data.Types;
namespace ZENBELIO.Data.Controllers.Common
{
    class DummyTelephoneControl : ITelephoneControl
    {
        /// <summary>
        /// Shared instance; there is nothing to keep per caller.
        /// </summary>
        public static readonly DummyTelephoneControl Default = new DummyTelephoneControl();

        public Telephone Telephone
        {
            get
            {
                // Returned regardless of any earlier assignment, since the setter stores nothing.
                return Telephone.Empty;
            }
            set
            {
            }
        }

        public event EventHandler TelephoneChanged;

        public bool Enabled
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public bool InvokeRequired
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null and does not run the delegate.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return null;
        }
    }
}
