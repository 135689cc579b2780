/*
 * A text box with a custom button for choosing a file or folder path. The button opens a save
 * dialog, an open dialog or a folder browser, depending on PathType and SaveFile. The dialog
 * starts at the current Path and, for files, uses the current Filters. Choosing OK writes the path
 * into the box. PathChanged is raised through OnPathChanged after a dialog choice or when the box
 * is validated, and a _previousPath check raises it only when the text differs from the last
 * raised value.
 */
using Commons;
using System;
using System.Windows.Forms;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Common;

namespace ZENBELIO.Controls.Common
{
    public partial class PathControl : UserControl, IPathControl
    {
        public string Path
        {
            get { return this._Control.Text; }
            // Setting Path neither raises PathChanged nor updates _previousPath, so the next
            // dialog choice or validation compares the new text against the last raised value and
            // may raise then.
            set { this._Control.Text = value; }
        }

        public string Filters { get; set; }

        public PathType PathType { get; set; }

        public bool SaveFile { get; set; }

        /// <summary>
        /// Starting from an empty string means that validating an empty box the first time raises
        /// nothing.
        /// </summary>
        private string _previousPath = string.Empty;

        private void OnPathChanged()
        {
            // Example: typing "C:\a" and tabbing away raises PathChanged once; validating again
            // without an edit finds the texts equal and raises nothing.
            if (_previousPath != _Control.Text)
            {
                _previousPath = _Control.Text;
                PathChanged.Raise(this);
            }
        }

        public event EventHandler PathChanged;

        public PathControl()
        {
            InitializeComponent();
            _Control.ButtonCustomClick += _Control_ButtonCustomClick;
            // Validated fires after the text box loses focus and passes validation, so manual
            // edits raise PathChanged once per visit rather than once per keystroke.
            _Control.Validated += _Control_Validated;
        }

        private void _Control_ButtonCustomClick(object sender, EventArgs e)
        {
            // Any PathType other than File goes to the folder browser in the else branch.
            if (this.PathType == PathType.File)
            {
                if (SaveFile)
                {
                    using (var dlg = new SaveFileDialog())
                    {
                        dlg.Filter = Filters;
                        // Seeding FileName with the current path opens the dialog at the existing
                        // file; the text changes only on OK.
                        dlg.FileName = Path;
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            this._Control.Text = dlg.FileName;
                            OnPathChanged();
                        }
                    }
                }
                else
                {
                    using (var dlg = new OpenFileDialog())
                    {
                        dlg.Filter = Filters;
                        dlg.FileName = Path;
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            this._Control.Text = dlg.FileName;
                            OnPathChanged();
                        }
                    }
                }
            }
            else
            {
                // The browser starts at the current Path and, as with the file dialogs, cancelling
                // leaves the text and _previousPath unchanged.
                var dlg = new FolderBrowserDialog { SelectedPath = this.Path };
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this._Control.Text = dlg.SelectedPath;
                    OnPathChanged();
                }
            }
        }

        private void _Control_Validated(object sender, EventArgs e)
        {
            OnPathChanged();
        }

        public event EventHandler<PathEventArgs> PathRequest;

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

    /// <summary>
    /// Carries a requested Path, Filters and PathType, plus a cancel flag that handlers can set.
    /// </summary>
    public class PathEventArgs : EventArgs
    {
        private bool _cancelled;

        public string Path { get; set; }

        public string Filters { get; set; }

        public PathType PathType { get; set; }

        public bool Cancelled { get { return _cancelled; } }

        /// <summary>
        /// The defaults are empty strings and PathType.File, so a handler never starts with a null
        /// Path or Filters.
        /// </summary>
        public PathEventArgs()
        {
            Path = string.Empty;
            Filters = string.Empty;
            PathType = PathType.File;
        }

        /// <summary>
        /// The flag is one-way: no member clears it once Cancel has been called.
        /// </summary>
        public void Cancel()
        {
            _cancelled = true;
        }
    }
}
