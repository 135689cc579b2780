/*
 * Binds a Montant value to a right-aligned text box. Text accepted by Montant.TryParse goes
 * through the Montant setter, which raises MontantChanged when the value differs under Montant's
 * != operator. Values set from code are shown only while the box is unfocused, and Leave replaces
 * whatever was typed with the stored value's text. Key presses in the inner box are re-raised as
 * this control's KeyDown.
 */
using Commons;
using System;
using System.Windows.Forms;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Controls.Common
{
    public partial class MontantControl : UserControl, IMontantControl
    {
        private Montant _montant;

        public Montant Montant
        {
            get { return this._montant; }
            set
            {
                // Equality uses Montant's own != rather than a string comparison, so two values
                // that print alike but compare unequal still raise MontantChanged. The text
                // refresh below runs even when the value is unchanged.
                if (_montant != value)
                {
                    _montant = value;
                    MontantChanged.Raise(this);
                }
                SetText();
            }
        }

        private void SetText()
        {
            if (_Control.InvokeRequired)
            {
                // The synchronous Invoke re-runs SetText on the text box's thread and returns only
                // after it finishes.
                _Control.Invoke(new Action(SetText));
                return;
            }

            // Accepted keystrokes loop back here through TextChanged and the setter; skipping the
            // write while focused leaves the typed text untouched until Leave.
            if (!_Control.Focused)
            {
                _Control.Text = _montant.ToString();
            }
        }

        public event EventHandler MontantChanged;

        public MontantControl()
        {
            InitializeComponent();
            _Control.Leave += _Control_Leave;
            _Control.TextChanged += _Control_TextChanged;
            // The TextChanged handler is already attached, so this first text also goes through
            // Montant.TryParse.
            _Control.Text = this._montant.ToString();
            // Forwarding is needed because the docked inner box holds the focus, so the wrapper
            // would otherwise never see key events.
            _Control.KeyDown += OnKeyDown;
        }

        private void _Control_TextChanged(object sender, EventArgs e)
        {
            Montant montant;
            // Text that does not parse leaves the previous Montant in place.
            if (Montant.TryParse(_Control.Text, out montant))
            {
                Montant = montant;
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // This calls the inherited UserControl.OnKeyDown with the inner box's event args,
            // which raises KeyDown on this wrapper.
            OnKeyDown(e);
        }

        private void _Control_Leave(object sender, EventArgs e)
        {
            _Control.Text = this.Montant.ToString();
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
