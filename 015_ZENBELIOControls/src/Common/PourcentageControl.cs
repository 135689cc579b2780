/*
 * Edits a Pourcentage value through a right-aligned text box. Each text change that
 * Pourcentage.TryParse accepts goes through the Pourcentage setter, which raises
 * PourcentageChanged only when the value differs. Text that fails to parse is ignored until focus
 * leaves; the box is then rewritten from the last accepted value with ToStringDecimale("3").
 */
using System;
using System.Windows.Forms;

using Commons;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Controls.Common
{
    public class PourcentageControl : UserControl, IPourcentageControl, IControl
    {
        #region " Membres "

        private Pourcentage _pourcentage;

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.TextBoxX _Control;

        #endregion

        #region " Getter Setter "

        public Pourcentage Pourcentage
        {
            get
            {
                return _pourcentage;
            }
            set
            {
                if (_pourcentage != value)
                {
                    _pourcentage = value;

                    PourcentageChanged?.Raise(this);
                }

                // Runs even when the value is unchanged, so reassigning it still asks for the
                // displayed text to be refreshed.
                SetText(value.ToStringDecimale("3"));
            }
        }

        public bool ReadOnly
        {
            get { return _Control.ReadOnly; }
            set { _Control.ReadOnly = value; }
        }

        private void SetText(string text)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    SetText(text);
                }));
            }
            else
            {
                // Skipped while the box has focus, so a value accepted during typing does not
                // overwrite what the user is entering; the Leave handler reformats the text
                // afterwards.
                if (!_Control.Focused)
                {
                    _Control.Text = _pourcentage.ToStringDecimale("3");
                }
            }
        }

        #endregion

        #region " Property Changed Events "

        public event EventHandler PourcentageChanged;

        #endregion


        public PourcentageControl()
        {
            InitializeComponent();

            _Control.Leave += _Control_Leave;
            _Control.TextChanged += _Control_TextChanged;

            _Control.Text = _pourcentage.ToStringDecimale("3");
        }

        /// <summary>
        /// Parses on every keystroke, so the property and its event follow the typing as soon as
        /// the text forms a valid value.
        /// </summary>
        private void _Control_TextChanged(object sender, EventArgs e)
        {
            Pourcentage parsed = default;
            if (Pourcentage.TryParse(_Control.Text, out parsed))
            {
                Pourcentage = parsed;
            }
        }

        private void _Control_Leave(object sender, EventArgs e)
        {
            Pourcentage parsed = default;
            if (Pourcentage.TryParse(_Control.Text, out parsed))
            {
                Pourcentage = parsed;
            }

            // Always reformats, so text that did not parse is replaced by the last accepted value.
            _Control.Text = Pourcentage.ToStringDecimale("3");
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent here never assigns components, so this check leaves disposal to
            // the base class.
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
            this._Control.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Control.Location = new System.Drawing.Point(0, 0);
            this._Control.Name = "_Control";
            this._Control.Size = new System.Drawing.Size(74, 20);
            this._Control.TabIndex = 0;
            this._Control.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // PourcentageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Control);
            this.MaximumSize = new System.Drawing.Size(2000, 20);
            this.MinimumSize = new System.Drawing.Size(50, 20);
            this.Name = "PourcentageControl";
            this.Size = new System.Drawing.Size(74, 20);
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
