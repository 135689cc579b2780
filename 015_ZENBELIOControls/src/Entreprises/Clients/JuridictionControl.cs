/*
 * Keeps a boolean in step with a single check box, labelled for Canadian jurisdiction. Code and
 * user clicks both go through SetJuridiction, which runs on the UI thread, stores the value,
 * updates the box and raises JuridictionChanged. A click raises CheckedChanged, which feeds the
 * box's own state back into that setter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Commons;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Entreprises.Clients;
using DevComponents.DotNetBar;

namespace ZENBELIO.Controls.Entreprises.Clients
{
    public class JuridictionControl : UserControl, IJuridictionControl, IControl
    {
        #region Properties
        public bool Juridiction
        {
            get { return _Juridiction; }
            set { SetJuridiction(value); }
        }
        private bool _Juridiction;

        #endregion

        #region Constructors

        public JuridictionControl()
        {
            InitializeComponent();
            _Control.CheckedChanged += new EventHandler(_Control_CheckedChanged);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Every write of the value goes through here, from the property setter and from the check
        /// box handler. The event is raised in both cases.
        /// </summary>
        private void SetJuridiction(bool _Juridiction)
        {
            if (this.InvokeRequired)
            {
                // When called from another thread, the body is re-run on the UI thread through
                // Invoke, and the early return keeps it from also running on the calling thread.
                this.Invoke(new MethodInvoker(() => SetJuridiction(_Juridiction)));
                return;
            }

            this._Juridiction = _Juridiction;
            this._Control.Checked = _Juridiction;
            this.JuridictionChanged.Raise(this);
        }

        #endregion

        #region Events

        public event EventHandler JuridictionChanged;
        private void _Control_CheckedChanged(object sender, EventArgs e)
        {
            // Routing user clicks through the setter keeps the field and the event in step with
            // what the user sees.
            SetJuridiction(_Control.Checked);
        }
        #endregion

        #region Disposable

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null) components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region IControl
        bool IControl.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }
        /// <summary>
        /// The explicit IControl member passes straight through to Control.Invoke, so callers
        /// holding only the interface can marshal work onto this control's thread.
        /// </summary>
        object IControl.Invoke(Delegate method)
        {
            return this.Invoke(method);
        }
        #endregion

        #region Designer

        private IContainer components = null;
        private DevComponents.DotNetBar.Controls.CheckBoxX _Control;

        private void InitializeComponent()
        {
            this._Control = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.SuspendLayout();
            // 
            // _Control
            // 
            this._Control.BackgroundStyle.Class = "";
            this._Control.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Control.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Control.Location = new System.Drawing.Point(0, 0);
            this._Control.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._Control.Name = "_Control";
            this._Control.Size = new System.Drawing.Size(210, 31);
            this._Control.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this._Control.TabIndex = 1;
            this._Control.Text = "Juridiction canadienne";
            // 
            // JuridictionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Control);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximumSize = new System.Drawing.Size(3000, 31);
            this.MinimumSize = new System.Drawing.Size(120, 31);
            this.Name = "JuridictionControl";
            this.Size = new System.Drawing.Size(210, 31);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
