/*
 * Binds a TauxAmortissement value to a right-aligned text box. Text accepted by
 * TauxAmortissement.TryParse goes through the TauxAmortissement setter, which raises
 * TauxAmortissementChanged when the float conversion differs. Values set from code are written to
 * the text only while the box is unfocused. Leave restores the stored value's text, discarding
 * anything that did not parse.
 */
using Commons;
using System;
using System.Windows.Forms;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Controls.Common
{
    public partial class TauxAmortissementControl : UserControl, ITauxAmortissementControl
    {
        private TauxAmortissement _tauxAmortissement;

        public TauxAmortissement TauxAmortissement
        {
            get { return this._tauxAmortissement; }
            set
            {
                // Values are compared after conversion to float, so two values with the same float
                // raise no event. SetText still refreshes the text on every set.
                if ((float)_tauxAmortissement != (float)value)
                {
                    _tauxAmortissement = value;
                    TauxAmortissementChanged.Raise(this);

                }
                SetText();

            }
        }

        private void SetText()
        {
            if (_Control.InvokeRequired)
            {
                // The synchronous Invoke runs SetText on the text box's thread before the caller
                // continues.
                _Control.Invoke(new Action(SetText));
                return;
            }

            // Accepted keystrokes come back here through TextChanged; not writing while focused
            // keeps the user's text and caret until Leave.
            if (!_Control.Focused)
            {
                _Control.Text = _tauxAmortissement.ToString();
            }
        }

        public event EventHandler TauxAmortissementChanged;

        public TauxAmortissementControl()
        {
            InitializeComponent();
            _Control.Leave += _Control_Leave;
            _Control.TextChanged += _Control_TextChanged;
            // Because TextChanged is already subscribed, this initial text also goes through
            // TryParse and the setter.
            _Control.Text = this._tauxAmortissement.ToString();
        }

        private void _Control_TextChanged(object sender, EventArgs e)
        {
            TauxAmortissement montant;
            // Text that does not parse keeps the previous rate, so the box can show text that
            // differs from the value until Leave.
            if (TauxAmortissement.TryParse(_Control.Text, out montant))
            {
                TauxAmortissement = montant;
            }
        }

        private void _Control_Leave(object sender, EventArgs e)
        {
            _Control.Text = this.TauxAmortissement.ToString();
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
