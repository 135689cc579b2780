namespace ZENBELIO.Data.Controllers.Common
{
    class DummyCheckBoxControl : ICheckBoxControl
    {
        public static readonly DummyCheckBoxControl Default = new DummyCheckBoxControl();

        #region ICheckBoxControl Members

        /// <summary>
        /// Checked reads false even right after being set to true, because the setter body is
        /// empty.
        /// </summary>
        public bool Checked
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public event System.EventHandler CheckedChanged;

        #endregion

        #region IControl Members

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

        public object Invoke(System.Delegate method)
        {
            return null;
        }

        #endregion
    }
}
