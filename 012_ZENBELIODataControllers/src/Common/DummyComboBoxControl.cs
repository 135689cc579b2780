/*
 * Empty IComboBoxControl: it reports no items, no selection and a disabled state, and it ignores
 * assignments to all three.
 */
using System;
namespace ZENBELIO.Data.Controllers.Common
{
    class DummyComboBoxControl : IComboBoxControl
    {
        public static readonly DummyComboBoxControl Default = new DummyComboBoxControl();

        #region IComboBoxControl Members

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
        /// Never calls the delegate; always returns null.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return null;
        }

        public object[] Items
        {
            get
            {
                // A new empty array is built on each read, so callers get a non-null array they
                // can iterate, and filling the returned array changes nothing on the next read.
                return new object[] { };
            }
            set
            {
            }
        }

        public object SelectedItem
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public event EventHandler SelectedItemChanged;

        #endregion
    }
}
