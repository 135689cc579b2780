/*
 * Inert INASControl: NAS always reads NAS.Empty, Enabled reads true, InvokeRequired reads false,
 * and the setters discard their values.
 */
using System;
using ZENBELIO.Data.Types;
namespace ZENBELIO.Data.Controllers.Common
{
    class DummyNASControl : INASControl
    {
        public static readonly DummyNASControl Default = new DummyNASControl();

        public NAS NAS
        {
            get
            {
                // The same Empty value comes back whatever was last assigned.
                return NAS.Empty;
            }
            set
            {
            }
        }

        public event EventHandler NASChanged;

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
        /// Does not run the delegate; returns null.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return null;
        }
    }
}
