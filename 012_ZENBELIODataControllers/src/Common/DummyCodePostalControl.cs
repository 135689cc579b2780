using System;
using ZENBELIO.Data.Types;
namespace ZENBELIO.Data.Controllers.Common
{
    class DummyCodePostalControl : ICodePostalControl
    {
        public static readonly DummyCodePostalControl Default = new DummyCodePostalControl();

        public CodePostalCanadien CodePostal
        {
            get
            {
                return CodePostalCanadien.Empty;
            }
            set
            {
            }
        }

        public event EventHandler CodePostalChanged;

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
        /// Does not run the delegate and returns null; InvokeRequired above is always false.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return null;
        }
    }
}
