/*
 * Wraps a DotNetBar CheckBoxX in a user control that exposes its Checked state and Text and
 * re-raises its CheckedChanged event with the wrapper as sender. Writes to Checked from a worker
 * thread are marshalled onto the control's thread. Whenever the inner box resizes, the wrapper
 * copies its size so the two stay the same size.
 */
using DevComponents.DotNetBar;
using Commons;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Validators;

namespace ZENBELIO.Controls.Common
{
    public partial class CheckBoxControl : UserControl, ICheckBoxControl
    {
        public bool Checked
        {
            get { return _Control.Checked; }
            set { SetChecked(value); }
        }

        /// <summary>
        /// When called off the UI thread, this re-enters itself through the synchronous Invoke and
        /// returns, so the assignment below runs exactly once, on the thread that owns the inner
        /// box.
        /// </summary>
        private void SetChecked(bool value)
        {
            if (_Control.InvokeRequired)
            {
                _Control.Invoke(new MethodInvoker(() => SetChecked(value)));
                return;
            }

            _Control.Checked = value;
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

        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return _Control.Text; }
            set { _Control.Text = value; }
        }

        public event EventHandler CheckedChanged;

        public CheckBoxControl()
        {
            InitializeComponent();
            // Both handlers are attached after InitializeComponent, because the inner box only
            // exists once that method has run.
            _Control.CheckedChanged += _Control_CheckedChanged;
            _Control.Resize += _Control_Resize;
        }

        private void _Control_CheckedChanged(object sender, EventArgs e)
        {
            // The sender passed on is this wrapper rather than the inner CheckBoxX, so subscribers
            // see the control they attached to.
            CheckedChanged.Raise(this, e);
        }

        private void _Control_Resize(object sender, EventArgs e)
        {
            // The inner box has AutoSize on, so a text change can resize it; copying its Size
            // keeps the wrapper matched to it.
            Size = _Control.Size;
        }
    }
}
