/*
 * Inert IMontantControl: Montant always reads Montant.Zero, Enabled reads false, and assignments
 * to either are discarded.
 */
using ZENBELIO.Data.Types;
using System;
namespace ZENBELIO.Data.Controllers.Common
{
    class DummyMontantControl : IMontantControl
    {
        public static readonly DummyMontantControl Default = new DummyMontantControl();

        #region IMontantControl Members

        public bool Enabled
        {
            get
            {
                return false;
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
        /// Returns null without running the delegate.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return null;
        }

        public Montant Montant
        {
            get
            {
                // Zero comes back even after a caller assigns some other amount, because the
                // setter keeps nothing.
                return Montant.Zero;
            }
            set
            {
            }
        }

        public event EventHandler MontantChanged;

        #endregion
    }
}
