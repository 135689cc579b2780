using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
 
namespace Commons.Controls
{
    /// <summary>
    /// Panel that automatically resizes itself and automatically centers itself on its parent.
    /// This is really only designed for docked panels and will probably not do a very good job for
    /// undocked panels, but that's up to you, I suppose.
    /// </summary>
    public class AutoSizePanel : Panel
    {
        /// <summary>
        /// Reports the vertical screen DPI relative to the 96 DPI baseline, so 144 DPI gives 1.5.
        /// </summary>
        private static readonly Graphics DummyGraphics = Graphics.FromImage(new Bitmap(1, 1));
        private static float DpiRatio { get { return DummyGraphics.DpiY / 96f; } }
        private Control _currentParent = null;
        private bool _sizeCached;
        private int _maximumWidth;
        private int _maximumHeight;
        private int _minimumWidth;
        private int _minimumHeight;

 
public AutoSizePanel()
{
    _sizeCached = false;
    this.InitializeComponent();
}
 
~AutoSizePanel()
{
    if (this._currentParent != null)
    {
        this._currentParent.Resize -= new System.EventHandler(this.ParentResize);
    }
}
 
 /// <summary>
 /// We need to resize the panel when it is actually put inside a new parent
 /// </summary>
 /// <param name="eventargs"></param>
protected override void OnResize(System.EventArgs eventargs)
{
    // Only acts once a parent is known. Setting the size inside ResizePanel raises this again, but
    // that pass computes the same bounds and changes nothing.
    if (this._currentParent != null)
    {
        CacheSize();
        this.ResizePanel();
    }
    base.OnResize(eventargs);
}

/// <summary>
/// This is intentional. If other components sets the Parent, we need to detect that.
/// </summary>
/// <param name="e"></param>
protected override void OnParentChanged(System.EventArgs e)
{
    // Detach from the previous parent first, so only the current parent's resizes move the panel.
    // A null Parent leaves it detached.
    if (this._currentParent != null)
    {
        this._currentParent.Resize -= new System.EventHandler(this.ParentResize);
    }
    if ((this._currentParent = this.Parent) != null)
    {
        CacheSize();
        this.ResizePanel();
        this._currentParent.Resize += new System.EventHandler(this.ParentResize);
    }
    base.OnParentChanged(e);
}

        /// <summary>
        /// Captures MinimumSize and MaximumSize once, at the first parent change or resize. Later
        /// edits to those properties are ignored by the centring logic.
        /// </summary>
        private void CacheSize()
        {
            // do a one time cache of the original sizes before we start messing with the size
            if (!_sizeCached)
            {
                _maximumWidth = this.MaximumSize.Width;
                _maximumHeight = this.MaximumSize.Height;
                _minimumWidth = this.MinimumSize.Width;
                _minimumHeight = this.MinimumSize.Height;
                _sizeCached = true;   

            }
        }

        private void ParentResize(object sender, System.EventArgs e)
{
    // In the designer the panel keeps the bounds the user gave it.
    if (this.DesignMode) return; // Dont steal control until we are running.
    this.ResizePanel();
}
 
private void ResizePanel()
{
    // Calculate what the new width should be
    int newWidth = this.Parent.ClientRectangle.Width;
    int maxWidth = this._maximumWidth;
    int minWidth = this._minimumWidth;
    // A limit of 0 means unbounded. The minimum is applied after the maximum, so it wins when min
    // > max.
    if (maxWidth > 0 && maxWidth < newWidth)
    {
        newWidth = maxWidth;
    }
    if (minWidth > 0 && minWidth > newWidth)
    {
        newWidth = minWidth;
    }
 
    // Calculate what the new Height should be
    int newHeight =this.Parent.ClientRectangle.Height;
    int maxHeight = this._maximumHeight;
    int minHeight = this._minimumHeight;
    if (maxHeight > 0 && maxHeight < newHeight)
    {
        newHeight = maxHeight;
    }
    if (minHeight > 0 && minHeight > newHeight)
    {
        newHeight = minHeight;
    }
 
    // Calclulate the coordinates to center the panel
    int newLeft = (this.Parent.ClientRectangle.Width - newWidth) / 2;
    int newTop = (this.Parent.ClientRectangle.Height - newHeight) / 2;
 
    // Batches the four assignments into one layout pass.
    this.SuspendLayout();
    this.Width = newWidth;
    this.Height = newHeight;
    this.Left = newLeft;
    this.Top = newTop;
    this.ResumeLayout();
}

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

    }
}
