/*
 * Shows an Image in a docked PictureBox. The Image setter marshals the assignment to the UI thread
 * and then raises ImageChanged. Handlers for ImageChanged are stored in the control's Events list
 * under a per-instance key object rather than in a delegate field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Common;

namespace ZENBELIO.Controls.Common
{
    public partial class ImageControl : UserControl, IImageControl
    {
        public ImageControl()
        {
            InitializeComponent();
        }

        public Image Image
        {
            get { return this._PictureBox.Image; }
            set
            {
                SetImage(value);
                // ImageChanged is raised after every assignment, even when the same image is set
                // again. It runs on the setter's thread, after the synchronous Invoke in SetImage
                // has finished.
                OnImageChanged();
            }
        }

        private void SetImage(Image image)
        {
            if (this._PictureBox.InvokeRequired)
            {
                // The Action re-enters SetImage on the PictureBox's thread, and the return
                // prevents a second assignment from the calling thread.
                this._PictureBox.Invoke(new Action(() => SetImage(image)));
                return;
            }

            this._PictureBox.Image = image;
        }

        /// <summary>
        /// This object is only a lookup key into Events, so it must be the same instance in add,
        /// remove and raise.
        /// </summary>
        private readonly object _imageChanged = new object();
        public event EventHandler ImageChanged
        {
            add { Events.AddHandler(_imageChanged, value); }
            remove { Events.RemoveHandler(_imageChanged, value); }
        }

        /// <summary>
        /// With no handler registered, the lookup gives null, the as-cast stays null, and the
        /// null-conditional call does nothing.
        /// </summary>
        private void OnImageChanged()
        {
            (Events[_imageChanged] as EventHandler)?.Invoke(this, EventArgs.Empty);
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
