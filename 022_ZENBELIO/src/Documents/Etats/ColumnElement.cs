/*
 * Abstract base for elements of the column structure, exposing visibility for a requested state
 * and the concrete Columns the element expands to. Two internal events are raised before and after
 * the structure changes, using the copy-under-lock pattern. DynamicCell listens to
 * PreColumnsChanged to discard its per-column cells.
 */
using System;
using System.Collections.Generic;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Documents.Etats
{
    public abstract class ColumnElement
    {
        #region ColumnsChanged

        private readonly object _eventLock = new object();

        /// <summary>
        /// Triggered when column structure has changed
        /// </summary>
        internal event EventHandler ColumnsChanged;

        /// <summary>
        /// Triggered before column structure changes
        /// </summary>
        internal event EventHandler PreColumnsChanged;

        protected virtual void OnColumnsChanged(object sender, EventArgs e)
        {
            if (ColumnsChanged != null)
            {
                EventHandler handler;
                lock (_eventLock)
                {
                    handler = ColumnsChanged;
                }
                if (handler != null)
                {
                    handler(sender, e);
                }
            }
        }

        protected virtual void OnPreColumnsChanged(object sender, EventArgs e)
        {
            if (PreColumnsChanged != null)
            {
                EventHandler handler;
                lock (_eventLock)
                {
                    handler = PreColumnsChanged;
                }
                if (handler != null)
                {
                    handler(sender, e);
                }
            }
        }

        #endregion

        /// <summary>
        /// The concrete columns this element expands to; DynamicCell builds one Cell for each
        /// entry.
        /// </summary>
        internal abstract IEnumerable<Column> Columns { get; }
        internal abstract bool IsDynamicColumn { get; }

        public abstract bool IsVisible(VisibleState requestedState);
    }
}
