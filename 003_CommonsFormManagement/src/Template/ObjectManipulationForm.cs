/*
 * Modal host for one ObjectManipulator. Setting Content makes the manipulator the dialog's only
 * child, subscribes to its ManipulationCompleted and sizes the window so the client area matches
 * the manipulator. The content is then docked to fill. OnShown gives the content focus. Callers
 * such as the modal displayers set Content, show the dialog, then set Content to null before
 * disposing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Commons.FormManagement.ObjectManipulation;

namespace Commons.FormManagement.Template
{
    public partial class ObjectManipulationForm : Form
    {
        private System.ComponentModel.IContainer components;

        public ObjectManipulator Content
        {
            get
            {
                // The first child is cast to ObjectManipulator, so any other child control there
                // makes the getter throw InvalidCastException.
                if (this.Controls.Count > 0)
                    return (ObjectManipulator)this.Controls[0];
                return null;
            }
            set
            {
                ObjectManipulator previous = this.Content;
                // Controls are cleared before the comparison, so this.Content reads null on the
                // next line.
                this.Controls.Clear();
                if (this.Content != value)
                {
                    // The previous manipulator stops raising events into this dialog before the
                    // new one is attached.
                    if (previous != null)
                    {
                        previous.ManipulationCompleted -= this.objectManipulationCompleted;
                    }
                    if (value != null)
                    {
                        this.Controls.Add(value);
                        value.ManipulationCompleted += this.objectManipulationCompleted;

                        // The window size is the content size plus two borders each way, plus the
                        // caption height. For example, a 300x200 manipulator with 1-pixel borders
                        // and a 20-pixel caption gives a 302x222 window.
                        var size = value.Size;
                        size.Width += 2 * SystemInformation.BorderSize.Width;
                        size.Height += 2 * SystemInformation.BorderSize.Height + SystemInformation.CaptionHeight;
                        this.Size = size;

                        // Docking comes after the resize, so the content keeps its own size as the
                        // reference and then follows the window.
                        value.Dock = DockStyle.Fill;
                    }
                }
            }
        }

        protected override void OnShown(EventArgs e)
        {
	        base.OnShown(e);

            // Focus goes to the hosted manipulator so that keyboard input reaches it as soon as
            // the dialog appears.
            if (this.Controls.Count > 0)
            {
                this.Controls[0].Focus();
            }
        }

        public ObjectManipulationForm()
        {
            InitializeComponent();
        }

        private void objectManipulationCompleted(object sender, EventArgs e)
        {
        }

        protected override void OnClosing(CancelEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ObjectManipulationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ObjectManipulationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
