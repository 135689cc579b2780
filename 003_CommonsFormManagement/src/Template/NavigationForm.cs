/*
 * Navigation dialog hosting one NavigationView that fills the window. When the view raises
 * RequestSent, its request is copied and the dialog closes with OK; Escape closes it with Cancel.
 * Each time the form becomes visible, the view is initialised, Request is reset to empty and the
 * view takes focus.
 */
using System;
using System.Windows.Forms;
using Commons.FormManagement.Navigation;

namespace Commons.FormManagement.Template
{
    public partial class NavigationForm : Form
    {
        public string Request { get; private set; }

        private NavigationView view;
        public NavigationView View
        {
			get
			{
				return this.view;
			}
            set
            {
                if (this.view != value)
                {
                    // The view is the only child, so clearing removes the previous view before the
                    // new one is added.
                    this.Controls.Clear();

                    if (this.view != null)
                    {
                        // The old view is unsubscribed, so its requests no longer close this
                        // dialog.
                        this.view.RequestSent -= this.onRequestSent;
                    }

                    this.view = value;

                    if (this.view != null)
                    {
                        this.Controls.Add(this.view);
                        this.view.Dock = DockStyle.Fill;

                        this.view.RequestSent += this.onRequestSent;
                    }
                }
            }
        }

        public NavigationForm()
        {
            InitializeComponent();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // The designer sets KeyPreview, so Escape reaches the form even while the view has
            // focus. Setting DialogResult on a modal form closes it.
            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        public void onRequestSent(object sender, EventArgs e)
        {
            // Request is copied before the dialog closes, so the caller reads it after ShowDialog
            // returns.
            this.Request = this.view.Request;
            this.DialogResult = DialogResult.OK;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (this.Visible)
            {
                this.view.Initialize();
                
                // The reset happens on every display, so a cancelled dialog leaves Request empty
                // and not the previous value.
                this.Request = String.Empty;
                if (this.Controls.Count > 0)
                {
                    this.Controls[0].Focus();
                }
            }
        }
    }
}
