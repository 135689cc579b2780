/*
 * Inert IPathControl: Path and Filters read as empty strings, PathType reads File, SaveFile and
 * Enabled read false, and every setter discards its value, so configuring this object has no
 * effect on what it reports.
 */
using System;
namespace ZENBELIO.Data.Controllers.Common
{
    class DummyPathControl : IPathControl
    {
        public static readonly DummyPathControl Default = new DummyPathControl();

        #region IPathControl Members

        public bool Enabled
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public bool InvokeRequired
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null without calling the delegate.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return null;
        }

        public string Path
        {
            get
            {
                // An empty string rather than null, so string operations on the result need no
                // null check.
                return string.Empty;
            }
            set
            {
            }
        }

        public string Filters
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        public PathType PathType
        {
            get
            {
                // File is the first PathType member, so this equals default(PathType).
                return PathType.File;
            }
            set
            {
            }
        }

        public bool SaveFile
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public event EventHandler PathChanged;

        #endregion
    }
}
