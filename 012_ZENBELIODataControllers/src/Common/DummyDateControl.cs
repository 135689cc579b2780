/*
 * Inert IDateControl: Date reads DateTime.MinValue, Enabled and ReadOnly both read false, and
 * every assignment is discarded.
 */
using System;
using ZENBELIO.Data.Types;
namespace ZENBELIO.Data.Controllers.Common
{
    class DummyDateControl : IDateControl
    {
        public static readonly DummyDateControl Default = new DummyDateControl();

        #region IDateControl Members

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
        /// Ignores the delegate and returns null.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return null;
        }

        public DateTime Date
        {
            get
            {
                // DateTime cannot be null, so its lowest value is returned; setting Date to any
                // day still reads back as DateTime.MinValue.
                return DateTime.MinValue;
            }
            set
            {
            }
        }

        public event EventHandler DateChanged;

        #endregion
    }
}
