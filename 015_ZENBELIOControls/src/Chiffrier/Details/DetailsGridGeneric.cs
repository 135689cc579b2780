using System;
using System.Windows.Forms;
using ZENBELIO.Data.Chiffrier.Details;

namespace ZENBELIO.Controls.Chiffrier.Details
{
    /// <summary>
    /// Représente une grille de détails génériques.
    /// </summary>
    /// <typeparam name="T">Type de détail.</typeparam>
    public class DetailsGridGeneric<T> : DetailsGrid where T : IDetail
    {
        /// <summary>
        /// Creates the detail row.
        /// </summary>
        /// <param name="detail">The detail.</param>
        /// <param name="index">The index.</param>
        protected sealed override void CreateDetailRow(IDetail detail, int index)
        {
            // Rows are created on the UI thread; a call from another thread is re-posted through
            // Invoke and returns.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => CreateDetailRow(detail, index)));
                return;
            }
            // The base row is built first, then the typed overload adds to it; the cast to T
            // throws if the detail is of another type.
            base.CreateDetailRow(detail, index);
            CreateDetailRow((T) detail, index);
        }

        /// <summary>
        /// Gets the first detail.
        /// </summary>
        /// <param name="detail">The detail.</param>
        protected sealed override void GetFirstDetail(IDetail detail)
        {
            // Same marshalling as CreateDetailRow: base handling runs first, then the typed
            // overload on the UI thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => GetFirstDetail(detail)));
                return;
            }
            base.GetFirstDetail(detail);
            GetFirstDetail((T)detail);
        }

        /// <summary>
        /// Creates the detail row.
        /// </summary>
        /// <param name="detail">The detail.</param>
        /// <param name="index">The index.</param>
        protected virtual void CreateDetailRow(T detail, int index)
        {
        }

        /// <summary>
        /// Gets the first detail.
        /// </summary>
        /// <param name="detail">The detail.</param>
        protected virtual void GetFirstDetail(T detail)
        {
        }
    }
}
