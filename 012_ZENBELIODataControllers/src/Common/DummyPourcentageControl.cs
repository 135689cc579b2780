/*
 * Inert IPourcentageControl: Pourcentage reads Pourcentage.Zero, Enabled and ReadOnly read false,
 * and all assignments are discarded.
 */
using System;
using ZENBELIO.Data.Types;
namespace ZENBELIO.Data.Controllers.Common
{
    class DummyPourcentageControl : IPourcentageControl
    {
        /// <summary>
        /// One instance serves every caller, since the class holds no state of its own.
        /// </summary>
        public static readonly DummyPourcentageControl Default = new DummyPourcentageControl();

        #region IControl Members

        /// <summary>
        /// Always reports disabled; the setter cannot change that.
        /// </summary>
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

        public bool ReadOnly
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
        /// Does not run the delegate and returns null.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return null;
        }

        #endregion

        #region IPourcentageControl Members

        public Pourcentage Pourcentage
        {
            get
            {
                // Setting Pourcentage to any value still reads back Zero, since the setter has an
                // empty body.
                return Pourcentage.Zero;
            }
            set
            {
            }
        }

        public event EventHandler PourcentageChanged;

        #endregion
    }
}
