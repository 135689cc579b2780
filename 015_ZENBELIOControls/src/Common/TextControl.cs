/*
 * Wraps a text box and reports accepted text through TextAccepted. The inner box's validation is
 * routed to this control's own Validating handlers. Each text change also runs those handlers with
 * a fresh CancelEventArgs and raises TextAccepted only when none of them cancels. After normal
 * validation succeeds, TextAccepted is raised again, so listeners may receive it more than once
 * for the same text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Commons;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Common;

namespace ZENBELIO.Controls.Common
{
    public class TextControl : UserControl, ITextControl, IControl
    {
        #region " Membres "

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.TextBoxX _Control;

        #endregion

        #region " Getter Setter "

        /// <summary>
        /// Hides the user control's own Text and stands for the inner box's text; writes are moved
        /// to the UI thread.
        /// </summary>
        public string Text
        {
            get
            {
                return _Control.Text;
            }
            set
            {
                SetText(value);
            }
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
                _Control.Text = text;
            }
        }

        public bool Multiline
        {
            get
            {
                return _Control.Multiline;
            }
            set
            {
                SetMultiline(value);
            }
        }

        /// <summary>
        /// Switching to multiline lifts the height limit to 2000 and lets Enter insert new lines,
        /// with a vertical scroll bar. Switching back restores the 20-pixel single-line limit and
        /// removes both.
        /// </summary>
        private void SetMultiline(bool value)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    SetMultiline(value);
                }));
            }
            else
            {
                _Control.Multiline = value;

                if (_Control.Multiline)
                {
                    this.MaximumSize = new System.Drawing.Size(2000, 2000);

                    _Control.AcceptsReturn = true;
                    _Control.ScrollBars = ScrollBars.Vertical;
                }
                else
                {
                    this.MaximumSize = new System.Drawing.Size(2000, 20);

                    _Control.AcceptsReturn = false;
                    _Control.ScrollBars = ScrollBars.None;
                }
            }
        }

        public bool ReadOnly
        {
            get { return _Control.ReadOnly; }
            set { _Control.ReadOnly = value; }
        }

        #endregion

        #region " Property Changed Events "

        public event EventHandler TextAccepted;

        #endregion

        public string WatermarkText { get => _Control.WatermarkText; set => _Control.WatermarkText = value; }
        public bool AcceptsTab { get => _Control.AcceptsTab; set => _Control.AcceptsTab = value; }

        public TextControl()
        {
            InitializeComponent();

            _Control.Validating += _Control_Validating;
            _Control.Validated += _Control_Validated;
            _Control.TextChanged += _Control_TextChanged;
        }

        private void _Control_TextChanged(object sender, EventArgs e)
        {
            // A new CancelEventArgs starts uncancelled, so when no Validating handler is attached
            // every change is accepted.
            var eventArgs = new CancelEventArgs();

            OnValidating(eventArgs);

            if (!eventArgs.Cancel)
            {
                TextAccepted?.Raise(this);
            }
        }

        private void _Control_Validating(object sender, CancelEventArgs e)
        {
            // Forwards to this control's Validating handlers, so a cancel there keeps focus in the
            // inner box.
            OnValidating(e);
        }

        private void _Control_Validated(object sender, EventArgs e)
        {
            // Reached only when validation was not cancelled.
            TextAccepted?.Raise(this);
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
            this._Control.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Control.Location = new System.Drawing.Point(0, 0);
            this._Control.MinimumSize = new System.Drawing.Size(10, 20);
            this._Control.Name = "_Control";
            this._Control.Size = new System.Drawing.Size(150, 20);
            this._Control.TabIndex = 0;
            // 
            // TextControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Control);
            this.MaximumSize = new System.Drawing.Size(2000, 20);
            this.MinimumSize = new System.Drawing.Size(30, 20);
            this.Name = "TextControl";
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
