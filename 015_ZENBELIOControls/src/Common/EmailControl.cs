/*
 * Binds an Email value to a text box. Each edit that Email.TryParse accepts goes through the Email
 * setter, which raises EmailChanged only when the string form differs. Values set from code reach
 * the text only while the box is unfocused, so the user's typing is not replaced. On Leave the box
 * shows the stored value again, so invalid text never survives losing focus.
 */
using Commons;
using System;
using System.Windows.Forms;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Controls.Common
{
    public partial class EmailControl : UserControl, IEmailControl
    {
        private Email _email;

        public Email Email
        {
            get { return _email; }
            set
            {
                // Comparing the string conversions means that assigning an equal address raises
                // nothing. The text refresh below still happens on every set.
                if ((string)_email != (string)value)
                {
                    _email = value;
                    EmailChanged.Raise(this);

                }
                SetEmail();
            }
        }

        private void SetEmail()
        {
            if (InvokeRequired)
            {
                // Invoke is synchronous, so the caller returns only after the text has been
                // updated on the UI thread.
                this.Invoke(new MethodInvoker(SetEmail));
                return;
            }

            // Accepted keystrokes come back here through TextChanged and the setter; not writing
            // while focused keeps the user's own text and caret.
            if (!_Control.Focused)
            {
                _Control.Text = _email.ToString();
            }
        }

        public event EventHandler EmailChanged;

        public EmailControl()
        {
            InitializeComponent();
            _Control.Leave += _Control_Leave;
            _Control.TextChanged += _Control_TextChanged;
            // TextChanged is already subscribed, so this initial text also goes through TryParse.
            _Control.Text = _email.ToString();
        }

        private void _Control_TextChanged(object sender, EventArgs e)
        {
            Email email;
            // Text that fails to parse keeps the last valid Email; the text box and the value can
            // differ until Leave.
            if (Email.TryParse(_Control.Text, out email))
            {
                Email = email;
            }
        }

        private void _Control_Leave(object sender, EventArgs e)
        {
            _Control.Text = this.Email.ToString();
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
