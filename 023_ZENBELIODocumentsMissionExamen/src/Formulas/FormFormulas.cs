/*
 * Gives formulas access to cells of other forms held by MissionExamenManager, either by reading
 * through a lazily resolved proxy or by writing a value directly. A cell is addressed by a dotted
 * section path walked from the form's Etat, then by row and cell ids. The proxy looks the cell up
 * again on every access, so it keeps working when the target form is loaded, replaced or not yet
 * available. It also forwards the target's ValueChanged event to its own subscribers.
 */
namespace ZENBELIO.Documents.MissionExamen.Formulas
{
    using System;
    using Documents.Etats;

    public class FormFormulas
    {
        private readonly MissionExamenManager missionExamenManager;

        public FormFormulas(MissionExamenManager missionExamenManager)
        {
            this.missionExamenManager = missionExamenManager;
        }

        public ICell GetCell(Document formType, string sectionId, string rowId, string cellId)
        {
            // Nothing is looked up here; the lambda runs on each proxy access, which is why it
            // fetches the form from the manager again every time.
            return new ProxyCell(formType, () => GetSectionFullId(this.missionExamenManager.GetForm(formType).Document, sectionId).GetRow(rowId).GetCell(cellId), this.missionExamenManager);
        }

        /// <summary>
        /// Walks a dotted id one segment at a time, so "A.B" gives
        /// etat.GetSection("A").GetSection("B"). Returns null when etat is null.
        /// </summary>
        private static Section GetSectionFullId(Etat etat, string sectionId)
        {
            string[] subIds = sectionId.Split('.');
            Section section = null;
            if (etat != null)
            {
                section = etat.GetSection(subIds[0]);
                for (var i = 1; i < subIds.Length; i++)
                {
                    section = section.GetSection(subIds[i]);
                }
            }

            return section;
        }

        public void SetCellValue<T>(Document formType, string sectionId, string rowId, string cellId, T value)
        {
            // Writes only when the target is a Cell whose ValueType is exactly T; a subtype or a
            // convertible type, such as an int for a long cell, is ignored without error.
            var cell = GetSectionFullId(this.missionExamenManager.GetForm(formType).Document, sectionId).GetRow(rowId).GetCell(cellId) as Cell;
            if (cell != null && cell.ValueType == typeof (T))
            {
                cell.Value = value;
                cell.Invalidate();
            }
        }

        #region Cell proxy

        /// <summary>
        /// Objet représentant la cellule et permettant les références 'faibles' a des cellules d'autres états.
        /// </summary>
        private class ProxyCell : ICell, IDisposable
        {
            #region Fields

            private readonly Document formType;
            private readonly object eventLock = new object();

            private readonly Func<ICell> getCell;
            private readonly MissionExamenManager missionExamenManager;
            /// <summary>
            /// The last cell resolved. It stays subscribed so its changes reach this proxy's
            /// listeners, and it is kept as is when the form cannot be found.
            /// </summary>
            private ICell innerCell;

            #endregion

            #region Constructor

            public ProxyCell(Document formType, Func<ICell> getCell, MissionExamenManager missionExamenManager)
            {
                if (missionExamenManager == null)
                {
                    throw new ArgumentNullException("missionExamenManager");
                }

                if (formType == null)
                {
                    throw new ArgumentNullException("etatType");
                }

                if (getCell == null)
                {
                    throw new ArgumentNullException("getCell");
                }

                this.formType = formType;
                this.getCell = getCell;
                this.missionExamenManager = missionExamenManager;
            }

            ~ProxyCell()
            {
                this.Dispose();
            }

            #endregion

            #region ICell

            /// <summary>
            /// An unresolved cell reads as default(T), counts as empty, and is never manual or
            /// column-visible.
            /// </summary>
            public T GetValue<T>()
            {
                ICell cell = this.ResolveCell();
                return cell == null ? default(T) : cell.GetValue<T>();
            }

            public T GetValue<T>(Func<T, T, T> aggregator)
            {
                ICell cell = this.ResolveCell();
                return cell == null ? default(T) : cell.GetValue<T>(aggregator);
            }

            public bool IsEmpty
            {
                get
                {
                    ICell cell = this.ResolveCell();
                    return cell == null || cell.IsEmpty;
                }
            }

            public bool IsManual
            {
                get
                {
                    ICell cell = this.ResolveCell();
                    return cell != null && cell.IsManual;
                }
            }

            public bool IsColumnVisible(Etats.Formules.VisibleState requestedState)
            {
                ICell cell = this.ResolveCell();
                return cell != null && cell.IsColumnVisible(requestedState);
            }

            public event EventHandler ValueChanged;

            public void Invalidate()
            {
                ICell cell = this.ResolveCell();
                if (cell != null)
                {
                    cell.Invalidate();
                }
            }

            /// <summary>
            /// Unsubscribes from the previous cell before subscribing to the current one, so the
            /// same cell is never hooked twice. If the form is missing, the previous cell is kept.
            /// When the resolved instance differs from the previous one, listeners get a
            /// ValueChanged because the value they saw may now come from another cell.
            /// </summary>
            private ICell ResolveCell()
            {
                ICell oldCell = this.innerCell;
                if (oldCell != null)
                {
                    oldCell.ValueChanged -= this.OnValueChanged;
                }

                if (this.missionExamenManager.GetForm(this.formType) != null)
                {
                    this.innerCell = this.getCell();
                }

                if (this.innerCell != null)
                {
                    this.innerCell.ValueChanged += this.OnValueChanged;
                }

                if (!ReferenceEquals(this.innerCell, oldCell))
                {
                    this.OnValueChanged(this, EventArgs.Empty);
                }

                return this.innerCell;
            }

            /// <summary>
            /// Takes a snapshot of the handler under eventLock and invokes it outside the lock,
            /// passing on the original sender.
            /// </summary>
            private void OnValueChanged(object sender, EventArgs e)
            {
                if (this.ValueChanged != null)
                {
                    EventHandler valueChangedHandler;
                    lock (this.eventLock)
                    {
                        valueChangedHandler = this.ValueChanged;
                    }

                    if (valueChangedHandler != null)
                    {
                        valueChangedHandler(sender, e);
                    }
                }
            }

            /// <summary>
            /// Detaches from the current inner cell so it no longer references this proxy; the
            /// finalizer runs this too.
            /// </summary>
            public void Dispose()
            {
                if (this.innerCell != null)
                {
                    this.innerCell.ValueChanged -= this.OnValueChanged;
                }
            }

            #endregion
        }

        #endregion
    }
}
