/*
 * Inert IImageControl: Image is always null, Enabled is always false, and both setters discard
 * their input.
 */
using System;
using System.Drawing;

namespace ZENBELIO.Data.Controllers.Common
{
    class DummyImageControl : IImageControl
    {
        /// <summary>
        /// One shared instance; the class has no other fields.
        /// </summary>
        public static readonly DummyImageControl Default = new DummyImageControl();

        #region IImageControl Members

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
        /// The delegate is not invoked; null is returned.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return null;
        }

        #endregion

        #region IImageControl Members

        public Image Image
        {
            get
            {
                return null;
            }
            set
            {

            }
        }

        public event EventHandler ImageChanged;

        #endregion
    }
}
