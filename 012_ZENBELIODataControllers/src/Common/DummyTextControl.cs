/*
 * Inert ITextControl: Text reads as an empty string, Enabled, Multiline, ReadOnly and
 * InvokeRequired all read false, and every setter discards its input.
 */
using System;

namespace ZENBELIO.Data.Controllers.Common
{
    class DummyTextControl : ITextControl
    {
        /// <summary>
        /// One shared instance covers every caller, as no field holds state.
        /// </summary>
        public static readonly DummyTextControl Default = new DummyTextControl();

        #region ITextControl Members

        public event EventHandler TextAccepted;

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

        public string Text
        {
            get
            {
                // Empty rather than null, so the result can be used directly as a string; text
                // written to the control is not kept.
                return string.Empty;
            }
            set
            {
            }
        }

        #endregion

        #region IControl Members

        public bool InvokeRequired
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Does not run the delegate; returns null.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return null;
        }

        #endregion

        #region ITextControl Members


        public bool Multiline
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

        #endregion
    }
}
