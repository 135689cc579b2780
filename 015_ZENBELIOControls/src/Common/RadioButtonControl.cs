/*
 * Wraps a check box drawn in radio button style so it can be driven through ICheckBoxControl.
 * Checked reads and writes the inner control, and writes are moved onto that control's thread. The
 * inner CheckedChanged is raised again with this wrapper as sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Commons;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Common;

namespace ZENBELIO.Controls.Common
{
    public class RadioButtonControl : UserControl, ICheckBoxControl, IControl
    {
        #region " Membres "

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.CheckBoxX _Control;

        #endregion

        #region " Getter Setter "

        public bool Checked
        {
            get
            {
                return _Control.Checked;
            }
            set
            {
                SetChecked(value);
            }
        }

        /// <summary>
        /// Calls itself through the inner control's Invoke when needed, then sets the state
        /// directly on that thread.
        /// </summary>
        private void SetChecked(bool value)
        {
            if (_Control.InvokeRequired)
            {
                _Control.Invoke(new MethodInvoker(() =>
                {
                    SetChecked(value);
                }));
            }
            else
            {
                _Control.Checked = value;
            }
        }

        #endregion

        #region " Property Changed Events "

        public event EventHandler CheckedChanged;

        #endregion

        /// <summary>
        /// Reads and writes the inner control's caption rather than the user control's own Text.
        /// </summary>
        public string Text
        {
            get
            {
                return _Control.Text;
            }
            set
            {
                _Control.Text = value;
            }
        }

        public RadioButtonControl()
        {
            InitializeComponent();
            // Passes this wrapper as sender, so listeners see the wrapper and not the inner check
            // box.
            _Control.CheckedChanged += (_, e) => CheckedChanged?.Raise(this, e);
            // Keeps the wrapper the size of the auto-sized inner control, limited by the minimum
            // and maximum sizes set in InitializeComponent.
            _Control.Resize += (_, __) => this.Size = _Control.Size;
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
            this._Control = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.SuspendLayout();
            // 
            // _Control
            // 
            this._Control.AutoSize = true;
            this._Control.BackgroundStyle.Class = "";
            this._Control.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Control.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this._Control.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Control.Location = new System.Drawing.Point(0, 0);
            this._Control.Name = "_Control";
            this._Control.Size = new System.Drawing.Size(84, 15);
            this._Control.TabIndex = 0;
            this._Control.Text = "checkBoxX1";
            // 
            // RadioButtonControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._Control);
            this.MaximumSize = new System.Drawing.Size(2000, 20);
            this.MinimumSize = new System.Drawing.Size(80, 20);
            this.Name = "RadioButtonControl";
            this.Size = new System.Drawing.Size(84, 20);
            this.ResumeLayout(false);
            this.PerformLayout();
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
