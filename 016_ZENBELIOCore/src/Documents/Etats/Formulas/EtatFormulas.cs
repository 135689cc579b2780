/*
 * Gives live access to the cells, rows and sections of an Etat, found by a dotted section path,
 * row and cell ids, and optional row or column items. Each GetCell or GetRow call stores its
 * lookup as a lambda inside a ProxyCell or ProxyRow. The proxy runs that lambda again on every
 * access through IEtatsManager.GetEtat, so it follows whichever Etat the manager currently returns
 * for the document. GetCellValue wraps a proxy cell in an AppliedValueFormula that reads the cell
 * when evaluated. The proxies pass on change events from the inner object they resolved, and raise
 * them too when that object is replaced.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using System;
using System.Collections.Generic;

namespace ZENBELIO.Core.Documents.Etats.Formulas
{
    /// <summary>
    /// Entry point for formulas over Etats. Except for GetSection, IsSectionActivated, IsActivated
    /// and GetEtat, nothing is resolved when a method is called; it is resolved each time the
    /// returned object is used.
    /// </summary>
    public class EtatFormulas
    {
        /// <summary>
        /// Every lookup and every proxy goes through this manager to find the Etat for a document.
        /// </summary>
        private readonly IEtatsManager _etatsManager;

        public EtatFormulas(IEtatsManager etatsManager)
        {
            // A null manager is rejected here rather than on the first formula evaluation.
            if (etatsManager == null) throw new ArgumentNullException("etatsManager");
            _etatsManager = etatsManager;
        }

        /// <summary>
        /// The proxy cell is created once and captured by the lambda. Each evaluation resolves it
        /// again against the current Etat and reads a typed value. While no cell has resolved, this
        /// gives default(T).
        /// </summary>
        public AppliedValueFormula<T> GetCellValue<T>(Document etatType, string sectionId, string rowId, string cellId)
        {
            var cell = GetCell(etatType, sectionId, rowId, cellId);
            return new AppliedValueFormula<T>(() => { cell.Invalidate(); return cell.GetValue<T>(); });
        }
        /// <summary>
        /// The aggregator is passed unchanged to the GetValue overload of the resolved cell.
        /// </summary>
        public AppliedValueFormula<T> GetCellValue<T>(Document etatType, string sectionId, string rowId, string cellId, Func<T, T, T> aggregator)
        {
            var cell = GetCell(etatType, sectionId, rowId, cellId);
            return new AppliedValueFormula<T>(() => { cell.Invalidate(); return cell.GetValue(aggregator); });
        }

        /// <summary>
        /// columnItem is passed to the row's GetCell(cellId, columnItem) to choose one column
        /// instance of the cell.
        /// </summary>
        public AppliedValueFormula<T> GetCellValue<T>(Document etatType, string sectionId, string rowId, string cellId, Object columnItem)
        {
            var cell = GetCell(etatType, sectionId, rowId, cellId, columnItem);
            return new AppliedValueFormula<T>(() => { cell.Invalidate(); return cell.GetValue<T>(); });
        }

        public AppliedValueFormula<T> GetCellValue<T>(Document etatType, string sectionId, string rowId, string cellId, Object columnItem, Func<T, T, T> aggregator)
        {
            var cell = GetCell(etatType, sectionId, rowId, cellId, columnItem);
            // Like the other overloads, this one invalidates before reading, so the value
            // reflects the current statement data.
            return new AppliedValueFormula<T>(() => { cell.Invalidate(); return cell.GetValue(aggregator); });
        }

        /// <summary>
        /// rowItem goes to GetRow(rowId, rowItem), which chooses one instance of a repeated row
        /// before the cell is looked up.
        /// </summary>
        public AppliedValueFormula<T> GetCellValue<T>(Document etatType, string sectionId, string rowId, Object rowItem, string cellId)
        {
            var cell = GetCell(etatType, sectionId, rowId, rowItem, cellId);
            return new AppliedValueFormula<T>(() => { cell.Invalidate(); return cell.GetValue<T>(); });
        }

        public AppliedValueFormula<T> GetCellValue<T>(Document etatType, string sectionId, string rowId, Object rowItem, string cellId, Func<T, T, T> aggregator)
        {
            var cell = GetCell(etatType, sectionId, rowId, rowItem, cellId);
            return new AppliedValueFormula<T>(() => { cell.Invalidate(); return cell.GetValue(aggregator); });
        }

        public AppliedValueFormula<T> GetCellValue<T>(Document etatType, string sectionId, string rowId, Object rowItem, string cellId, Object columnItem)
        {
            var cell = GetCell(etatType, sectionId, rowId, rowItem, cellId, columnItem);
            return new AppliedValueFormula<T>(() => { cell.Invalidate(); return cell.GetValue<T>(); });
        }

        /// <summary>
        /// There is no row id here. The section itself is cast to RowElement and the cell is read
        /// from it with the column item.
        /// </summary>
        public AppliedValueFormula<T> GetCellValue<T>(Document etatType, string sectionId, string cellId, Object columnItem, Func<T, T, T> aggregator)
        {
            var cell = GetCell(etatType, sectionId, cellId, columnItem);
            return new AppliedValueFormula<T>(() => { cell.Invalidate(); return cell.GetValue(aggregator); });
        }

        public AppliedValueFormula<T> GetCellValue<T>(Document etatType, string sectionId, string cellId, Func<T, T, T> aggregator)
        {
            var cell = GetCell(etatType, sectionId, cellId);
            return new AppliedValueFormula<T>(() => { cell.Invalidate(); return cell.GetValue(aggregator); });
        }

        /// <summary>
        /// ResolveCell calls this lambda only after GetEtat has returned a non-null Etat, so
        /// GetSectionFullId always receives one. The full path from section to row to cell is
        /// looked up again on every resolve.
        /// </summary>
        public ICell GetCell(Document etatType, string sectionId, string rowId, string cellId) =>
            new ProxyCell(etatType, () => GetSectionFullId(_etatsManager.GetEtat(etatType), sectionId).GetRow(rowId).GetCell(cellId), _etatsManager);

        public ICell GetCell(Document etatType, string sectionId, string rowId, string cellId, Object columnItem) =>
            new ProxyCell(etatType, () => GetSectionFullId(_etatsManager.GetEtat(etatType), sectionId).GetRow(rowId).GetCell(cellId, columnItem), _etatsManager);

        public ICell GetCell(Document etatType, string sectionId, string rowId, Object rowItem, string cellId) =>
            new ProxyCell(etatType, () => GetSectionFullId(_etatsManager.GetEtat(etatType), sectionId).GetRow(rowId, rowItem).GetCell(cellId), _etatsManager);

        public ICell GetCell(Document etatType, string sectionId, string rowId, Object rowItem, string cellId, Object columnItem) =>
            new ProxyCell(etatType, () => GetSectionFullId(_etatsManager.GetEtat(etatType), sectionId).GetRow(rowId, rowItem).GetCell(cellId, columnItem), _etatsManager);

        /// <summary>
        /// cellId and the excluded row ids are both passed to the section's own GetCell.
        /// </summary>
        public ICell GetCell(Document etatType, string sectionId, String cellId, String[] excludedRowId) =>
            new ProxyCell(etatType, () => GetSectionFullId(_etatsManager.GetEtat(etatType), sectionId).GetCell(cellId, excludedRowId), _etatsManager);

        /// <summary>
        /// The cast needs the section at sectionId to be a RowElement; otherwise resolving throws
        /// InvalidCastException.
        /// </summary>
        public ICell GetCell(Document etatType, string sectionId, string cellId) =>
            new ProxyCell(etatType, () => ((RowElement)GetSectionFullId(_etatsManager.GetEtat(etatType), sectionId)).GetCell(cellId), _etatsManager);

        public ICell GetCell(Document etatType, string sectionId, string cellId, Object columnItem) =>
            new ProxyCell(etatType, () => ((RowElement)GetSectionFullId(_etatsManager.GetEtat(etatType), sectionId)).GetCell(cellId, columnItem), _etatsManager);

        public IRow GetRow(Document etatType, string sectionId, string rowId) =>
            new ProxyRow(etatType, () => GetSectionFullId(_etatsManager.GetEtat(etatType), sectionId).GetRow(rowId), _etatsManager);

        public IRow GetRow(Document etatType, string sectionId, string rowId, Object rowItem) =>
            new ProxyRow(etatType, () => GetSectionFullId(_etatsManager.GetEtat(etatType), sectionId).GetRow(rowId, rowItem), _etatsManager);

        /// <summary>
        /// The section itself serves as the row, so proxied row members act on the whole section.
        /// </summary>
        public IRow GetRow(Document etatType, string sectionId) =>
            new ProxyRow(etatType, () => GetSectionFullId(_etatsManager.GetEtat(etatType), sectionId), _etatsManager);

        /// <summary>
        /// Not proxied. The section is looked up once, now, and the result is null when the manager
        /// has no Etat for the document.
        /// </summary>
        public Section GetSection(Document etatType, string sectionId)
        {
            return GetSectionFullId(_etatsManager.GetEtat(etatType), sectionId);
        }

        /// <summary>
        /// Gives false when there is no Etat, as well as when the section is not activated.
        /// </summary>
        public bool IsSectionActivated(Document etatType, string section)
        {
            var s = GetSectionFullId(_etatsManager.GetEtat(etatType), section);
            if (s == null) return false;
            return s.IsActivated;
        }

        /// <summary>
        /// Gives false when the manager returns no Etat for the document.
        /// </summary>
        public bool IsActivated(Document etatType)
        {
            var s = _etatsManager.GetEtat(etatType);
            return s != null && s.Activated;            
        }

        /// <summary>
        /// Walks a dotted path through nested sections. For "A.B.C" the split gives ["A","B","C"],
        /// and the result is etat.GetSection("A").GetSection("B").GetSection("C"). With a null Etat
        /// the result is null.
        /// </summary>
        private static Section GetSectionFullId(Etat etat, string sectionId)
        {
            var split = sectionId.Split('.');
            var section = null as Section;
            if (etat != null)
            {
                section = etat.GetSection(split[0]);
                // Only the Etat is checked for null. Every segment except the last must name an
                // existing section, because the loop calls GetSection on each result.
                for (int i = 1; i < split.Length; i++)
                {
                    section = section.GetSection(split[i]);
                }
            }
            return section;
        }

        /// <summary>
        /// Stands in for a cell that may not exist yet or may be replaced when the manager's Etat
        /// changes. Every member resolves the cell again first.
        /// </summary>
        private class ProxyCell : ICell, IDisposable
        {
            private readonly IEtatsManager etatsManager;
            private readonly Document etatType;
            /// <summary>
            /// The lookup lambda supplied by EtatFormulas.GetCell. It is only called while the
            /// manager has an Etat for etatType.
            /// </summary>
            private readonly Func<ICell> getCell;
            /// <summary>
            /// The cell found by the last resolve. ValueChanged is subscribed on it, so it must be
            /// detached before it is replaced.
            /// </summary>
            private ICell innerCell;
            /// <summary>
            /// Guards the copy of the ValueChanged delegate in OnValueChanged.
            /// </summary>
            private readonly object eventLock = new object();

            public ProxyCell(Document etatType, Func<ICell> getCell, IEtatsManager etatsManager)
            {
                if (etatsManager == null) throw new ArgumentNullException("etatsManager");
                if (etatType == null) throw new ArgumentNullException("etatType");
                if (getCell == null) throw new ArgumentNullException("getCell");
                this.etatsManager = etatsManager;
                this.etatType = etatType;
                this.getCell = getCell;
            }

            /// <summary>
            /// Detaches from the inner cell if the proxy was never disposed explicitly.
            /// </summary>
            ~ProxyCell()
            {
                Dispose();
            }

            public T GetValue<T>()
            {
                var resolvedCell = ResolveCell();
                // A cell that cannot be resolved reads as the default for T, so a numeric formula
                // sees 0.
                if (resolvedCell == null) return default(T);
                return resolvedCell.GetValue<T>();
            }

            public T GetValue<T>(Func<T, T, T> aggregator)
            {
                var resolvedCell = ResolveCell();
                if (resolvedCell == null) return default(T);
                return resolvedCell.GetValue<T>(aggregator);
            }

            public bool IsEmpty
            {
                get
                {
                    var resolvedCell = ResolveCell();
                    // A cell that cannot be resolved counts as empty and, below, as not manual.
                    if (resolvedCell == null) return true;
                    return resolvedCell.IsEmpty;
                }
            }

            public bool IsManual
            {
                get
                {
                    var resolvedCell = ResolveCell();
                    if (resolvedCell == null) return false;
                    return resolvedCell.IsManual;
                }
            }

            public event EventHandler ValueChanged;

            /// <summary>
            /// The resolve step itself can raise ValueChanged before the inner cell is invalidated.
            /// </summary>
            public void Invalidate()
            {
                var resolvedCell = ResolveCell();
                if (resolvedCell != null) resolvedCell.Invalidate();
            }

            /// <summary>
            /// Steps in order: unsubscribe from the old cell, look up again if the Etat exists,
            /// subscribe to the result, then report a change if the reference differs.
            /// Unsubscribing first keeps the handler from being attached twice when the same cell
            /// comes back.
            /// </summary>
            private ICell ResolveCell()
            {
                var previous = innerCell;
                if (previous != null) previous.ValueChanged -= OnValueChanged;

                // With no Etat the lookup is skipped and innerCell keeps the cell from the last
                // resolve.
                if (etatsManager.GetEtat(etatType) != null) innerCell = getCell();

                if (innerCell != null) innerCell.ValueChanged += OnValueChanged;

                // For example, the first successful resolve goes from null to a cell, so it raises
                // ValueChanged once with the proxy as sender. Later resolves that return the same
                // cell raise nothing.
                if (innerCell != previous) OnValueChanged(this, EventArgs.Empty);

                return innerCell;
            }

            /// <summary>
            /// A cell that cannot be resolved reports its column as not visible.
            /// </summary>
            public bool IsColumnVisible(VisibleState requestedState)
            {
                var resolvedCell = ResolveCell();
                if (resolvedCell == null) return false;
                return resolvedCell.IsColumnVisible(requestedState);
            }

            /// <summary>
            /// The delegate is copied under the lock and invoked outside it, so the handler does
            /// not run while the lock is held.
            /// </summary>
            private void OnValueChanged(object sender, EventArgs e)
            {
                if (ValueChanged != null)
                {
                    EventHandler handler;
                    lock (eventLock)
                    {
                        handler = ValueChanged;
                    }
                    if (handler != null) handler(sender, e);
                }
            }

            /// <summary>
            /// Removes only the subscription on the current inner cell. The proxy can still resolve
            /// again afterwards.
            /// </summary>
            public void Dispose()
            {
                if (innerCell != null) innerCell.ValueChanged -= OnValueChanged;
            }
        }

        /// <summary>
        /// Row counterpart of ProxyCell. It forwards VisibilityChanged instead of ValueChanged, and
        /// invalidates the row each time it resolves.
        /// </summary>
        private class ProxyRow : IRow, IDisposable
        {
            private readonly Document etatType;
            private readonly Func<IRow> getRow;
            private IRow innerRow;
            private readonly IEtatsManager etatsManager;
            private readonly object eventLock = new object();

            public ProxyRow(Document etatType, Func<IRow> getRow, IEtatsManager etatsManager)
            {
                if (etatsManager == null) throw new ArgumentNullException("etatsManager");
                if (etatType == null) throw new ArgumentNullException("etatType");
                if (getRow == null) throw new ArgumentNullException("getRow");
                this.etatsManager = etatsManager;
                this.etatType = etatType;
                this.getRow = getRow;
            }

            ~ProxyRow()
            {
                Dispose();
            }

            /// <summary>
            /// These members call the resolved row directly with no null fallback, so a row must
            /// resolve before they are used.
            /// </summary>
            public ZENBELIO.Documents.Etats.ICell GetCell(string cellId)
            {
                return ResolveRow().GetCell(cellId);
            }

            public ZENBELIO.Documents.Etats.ICell GetCell(string cellId, Object item)
            {
                return ResolveRow().GetCell(cellId, item);
            }

            public void Invalidate()
            {
                // ResolveRow already invalidates the row it returns, so this method leads to
                // repeated invalidation of the same row.
                ResolveRow().Invalidate();
                (innerRow ?? ResolveRow()).Invalidate();
            }

            public bool IsActivable
            {
                get { return ResolveRow().IsActivable; }
            }

            public bool IsActivated
            {
                get { return ResolveRow().IsActivated; }
            }

            public bool IsEmpty
            {
                get { return ResolveRow().IsEmpty; }
            }

            public bool IsFixedRow
            {
                get { return ResolveRow().IsFixedRow; }
            }

            /// <summary>
            /// Each read resolves and invalidates the row before its child rows are returned.
            /// </summary>
            public IEnumerable<ZENBELIO.Documents.Etats.Row> Rows
            {
                get { return ResolveRow().Rows; }
            }

            public bool IsVisible(VisibleState requestedState)
            {
                return ResolveRow().IsVisible(requestedState);
            }

            /// <summary>
            /// Uses the same unsubscribe, look up, subscribe and compare sequence as
            /// ProxyCell.ResolveCell, with VisibilityChanged.
            /// </summary>
            private IRow ResolveRow()
            {
                var previous = innerRow;
                if (previous != null) previous.VisibilityChanged -= OnVisibilityChanged;

                if (etatsManager.GetEtat(etatType) != null) innerRow = getRow();

                if (innerRow != null) innerRow.VisibilityChanged += OnVisibilityChanged;

                if (innerRow != previous) OnVisibilityChanged(this, EventArgs.Empty);                

                // Every member call therefore works on freshly invalidated row state, not on
                // cached values.
                if (innerRow != null) innerRow.Invalidate();

                return innerRow;
            }

            public event EventHandler VisibilityChanged;

            /// <summary>
            /// Copies the delegate under the lock and invokes it outside the lock, the same way
            /// ProxyCell.OnValueChanged does.
            /// </summary>
            private void OnVisibilityChanged(object sender, EventArgs e)
            {
                if (VisibilityChanged != null)
                {
                    EventHandler handler;
                    lock (eventLock)
                    {
                        handler = VisibilityChanged;
                    }
                    if (handler != null) handler(sender, e);
                }
            }

            public void Dispose()
            {
                if (innerRow != null) innerRow.VisibilityChanged -= OnVisibilityChanged;
            }
        }

        /// <summary>
        /// Direct pass-through to the manager. It returns null when no Etat exists for the
        /// document.
        /// </summary>
        public Etat GetEtat(Document etatType)
        {
            return _etatsManager.GetEtat(etatType);
        }
    }
}
