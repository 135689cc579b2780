/*
 * Binds a NAS value to a text box. Text that NAS.TryParse accepts goes through the NAS setter,
 * which raises NASChanged when the string form changes. Values set from code reach the box only
 * when it is unfocused, so the user's typing is not replaced. Leaving the box shows the stored
 * value again, which removes any unparsed text.
 */
using Commons;
using System;
using System.Windows.Forms;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Controls.Common
{
    public partial class NASControl : UserControl, INASControl
    {
        private NAS _nas;

        public NAS NAS
        {
            get { return _nas; }
            set
            {
                // The comparison is on the string conversions, so assigning an equal value raises
                // nothing; SetText below still runs every time.
                if ((string)_nas != (string)value)
                {
                    _nas = value;
                    NASChanged.Raise(this);
                }
                SetText();
            }
        }

        private void SetText()
        {
            if (this.InvokeRequired)
            {
                // The check is on the wrapper and the call on its child, both on the same UI
                // thread; Invoke waits until the text update is done.
                this._Control.Invoke(new Action(SetText));
                return;
            }
            // Keystrokes that parse come back here; while the box has focus, the raw text is kept
            // until Leave.
            if (!_Control.Focused)
            {
                _Control.Text = _nas.ToString();
            }
        }

        public event EventHandler NASChanged;

        public NASControl()
        {
            InitializeComponent();
            _Control.Leave += _Control_Leave;
            _Control.TextChanged += _Control_TextChanged;
            // TextChanged is already hooked, so this initial text is also run through
            // NAS.TryParse.
            _Control.Text = this._nas.ToString();
        }

        private void _Control_TextChanged(object sender, EventArgs e)
        {
            NAS nas;
            // Partly typed or invalid text keeps the last valid NAS.
            if (NAS.TryParse(_Control.Text, out nas))
            {
                NAS = nas;
            }
        }

        private void _Control_Leave(object sender, EventArgs e)
        {
            _Control.Text = this.NAS.ToString();
        }

        bool IControl.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        object IControl.Invoke(Delegate method)
        {
            return Invoke(method);
        }
    }
}
