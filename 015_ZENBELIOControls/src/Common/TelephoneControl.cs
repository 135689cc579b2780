/*
 * Edits a Telephone value through a text box. Each text change that Telephone.TryParse accepts
 * goes through the Telephone setter, which compares the old and new values by their string forms
 * and raises TelephoneChanged only when those differ. On leaving the box the text is rewritten
 * from the last accepted value, so anything typed afterwards that did not parse is dropped.
 */
using System;
using System.Windows.Forms;

using Commons;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Controls.Common
{
    public class TelephoneControl : UserControl, ITelephoneControl, IControl
    {
        #region " Membres "

        private Telephone _telephone;

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.TextBoxX _Control;

        #endregion


        #region " Getter Setter "

        public Telephone Telephone
        {
            get
            {
                return _telephone;
            }
            set
            {
                // Compares string conversions, so two values with the same text count as equal and
                // raise no event.
                if ((string)_telephone != (string)value)
                {
                    _telephone = value;

                    TelephoneChanged?.Raise(this);
                }

                SetText();
            }
        }

        private void SetText()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(SetText));
            }
            else
            {
                if (!_Control.Focused)
                {
                    _Control.Text = _telephone.ToString();
                }
            }
        }

        #endregion

        #region " Property Changed Events "

        public event EventHandler TelephoneChanged;

        #endregion


        public TelephoneControl()
        {
            InitializeComponent();

            _Control.Leave += _Control_Leave;
            _Control.TextChanged += _Control_TextChanged;

            _Control.Text = _telephone.ToString();
        }

        private void _Control_TextChanged(object sender, EventArgs e)
        {
            Telephone parsed = default;
            if (Telephone.TryParse(_Control.Text, out parsed))
            {
                Telephone = parsed;
            }
        }

        private void _Control_Leave(object sender, EventArgs e)
        {
            // No parsing here, because the value already follows the text through TextChanged;
            // this only restores the formatted form.
            _Control.Text = Telephone.ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._Control = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.SuspendLayout();
            // 
            // _Control
            // 
            this._Control.Border.Class = "TextBoxBorder";
            this._Control.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Control.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Control.Location = new System.Drawing.Point(0, 0);
            this._Control.MinimumSize = new System.Drawing.Size(10, 20);
            this._Control.Name = "_Control";
            this._Control.Size = new System.Drawing.Size(150, 20);
            this._Control.TabIndex = 0;
            // 
            // TelephoneControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Control);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "TelephoneControl";
            this.Size = new System.Drawing.Size(150, 20);
            this.ResumeLayout(false);
        }

        bool IControl.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        object IControl.Invoke(Delegate method)
        {
            return this.Invoke(method);
        }
    }
}
