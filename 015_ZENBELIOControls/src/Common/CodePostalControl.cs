/*
 * Keeps a CodePostalCanadien value and a text box in step. Typing raises TextChanged, and only
 * text that TryParse accepts goes through the CodePostal setter, which raises CodePostalChanged
 * when the string form changes. Setting CodePostal from code rewrites the text only while the box
 * lacks focus, so the user's typing is not overwritten. Leaving the box puts the stored value's
 * text back, which drops any half-typed or unparsable input.
 */
using Commons;
using System;
using System.Windows.Forms;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Controls.Common
{
    public partial class CodePostalControl : UserControl, ICodePostalControl
    {
        private CodePostalCanadien _codePostal;

        public CodePostalCanadien CodePostal
        {
            get { return _codePostal; }
            set
            {
                // Values are compared through their string conversion, so an equal value raises no
                // event. SetText still runs on every set, so the display is refreshed even when
                // nothing changed.
                if ((string)_codePostal != (string)value)
                {
                    _codePostal = value;
                    CodePostalChanged.Raise(this);
                }
                SetText();
            }
        }

        private void SetText()
        {
            if (InvokeRequired)
            {
                // The synchronous Invoke re-runs this method on the UI thread, and the return
                // stops the body from also running on the caller's thread.
                this.Invoke(new MethodInvoker(() => SetText()));
                return;
            }

            // While the box has focus, every accepted keystroke comes back here through
            // TextChanged and the setter. Skipping the write then leaves the user's raw text in
            // place until Leave reformats it.
            if (!_Control.Focused)
            {
                _Control.Text = _codePostal.ToString();
            }
        }

        public event EventHandler CodePostalChanged;

        public CodePostalControl()
        {
            InitializeComponent();
            _Control.Leave += _Control_Leave;
            _Control.TextChanged += _Control_TextChanged;
            // TextChanged is already hooked at this point, so showing the initial value also goes
            // through the parse path.
            _Control.Text = _codePostal.ToString();
        }

        private void _Control_TextChanged(object sender, EventArgs e)
        {
            CodePostalCanadien codePostal;
            // Input that fails to parse, such as a partly typed code, leaves the previous value in
            // place.
            if (CodePostalCanadien.TryParse(_Control.Text, out codePostal))
            {
                CodePostal = codePostal;
            }
        }

        private void _Control_Leave(object sender, EventArgs e)
        {
            _Control.Text = this.CodePostal.ToString();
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
