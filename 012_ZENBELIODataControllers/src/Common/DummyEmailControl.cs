using System;
using ZENBELIO.Data.Types;
namespace ZENBELIO.Data.Controllers.Common
{
    class DummyEmailControl : IEmailControl
    {
        public static readonly DummyEmailControl Default = new DummyEmailControl();

        #region IEmailControl Members

        public Email Email
        {
            get
            {
                // Assigning any address leaves this result unchanged, since the setter below has
                // no body.
                return Email.Empty;
            }
            set
            {
            }
        }

        public event EventHandler EmailChanged;

        #endregion

        #region IControl Members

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
        /// Never runs the delegate; returns null.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return null;
        }

        #endregion
    }
}
