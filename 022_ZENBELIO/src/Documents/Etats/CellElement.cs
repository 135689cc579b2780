/*
 * Base class for report cells: it holds the owning row, the cell model, an optional style and the
 * cell formulas, and provides width computation and a ValueChanged event. When no formulas are
 * given, the constructor substitutes formulas whose applied value returns the model's Value.
 * Subclasses supply the concrete cells they stand for and their own emptiness rules. Dispose
 * clears the row and model references.
 */
using System;
using System.Collections.Generic;
using ZENBELIO.Documents.Etats.Styles;
using ZENBELIO.Documents.Etats.Factories;
using ZENBELIO.Documents.Etats.Modeles;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Documents.Etats
{
    public abstract class CellElement : IDisposable
    {
        /// <summary>
        /// Ignored lets aggregate checks skip cells such as string cells, as
        /// DynamicCell.IsEmptyValue does.
        /// </summary>
        public enum EmptyValue { Empty, NotEmpty, Ignored };

        internal Row Row { get; private set; }

        public CellModel Model { get; private set; }

        private readonly Style _style;
        /// <summary>
        /// Callers always get a style, falling back to Style.Default; HasStyle tells whether one
        /// was actually supplied.
        /// </summary>
        public Style Style { get { return _style ?? Style.Default; } }

        private readonly CellFormulas _formulas;
        protected CellFormulas Formulas { get { return _formulas; } }

        internal abstract IEnumerable<Cell> Cells { get; }

        internal virtual bool IsDynamicCell
        {
            get { return false; }
        }

        /// <summary>
        /// Width rules: no style or Automatic uses the row's automatic width; Absolute or Relative
        /// returns the style's width as a float; Inherit and any other type return 0.
        /// </summary>
        public float Width(VisibleState requestedState)
        {
            if (this._style == null)
            {
                return this.Row.AutomaticCellWidth(requestedState);
            }
            else
            {
                switch (this._style.WidthType)
                {
                    case SizeType.Absolute:
                    case SizeType.Relative:
                        return (float)this._style.Width;

                    case SizeType.Automatic:
                        return this.Row.AutomaticCellWidth(requestedState);

                    case SizeType.Inherit:
                    default:
                        return 0;
                };
            }
        }

        internal bool IsAutomaticWidth
        {
            get
            {
                return this._style == null || this._style.WidthType == SizeType.Automatic;
            }
        }

        protected bool HasStyle
        {
            get { return this._style != null; }
        }

        internal string CellId { get { return this.Model.ID; } }

        internal string FullId { get { return this.Model.FullID; } }

        #region ValueChanged

        private readonly object _eventLock = new object();

        public event EventHandler ValueChanged;

        protected virtual void OnValueChanged(object sender, EventArgs e)
        {
            // The outer check skips locking when there are no subscribers; the delegate is copied
            // under the lock and invoked outside it, so handlers never run while the lock is held.
            if (this.ValueChanged != null)
            {
                EventHandler handler;
                lock (_eventLock)
                {
                    handler = this.ValueChanged;
                }
                if (handler != null)
                {
                    handler(sender, e);
                }
            }
        }

        #endregion

        #region IsEmptyValue

        public abstract bool IsEmpty { get; }

        public abstract EmptyValue IsEmptyValue { get; }

        #endregion

        protected CellElement(Row row, CellModel cellModel, Style style, CellFormulas formulas)
        {
            if (row == null)
            {
                throw new ArgumentNullException("row");
            }

            if (cellModel == null)
            {
                throw new ArgumentNullException("cellModel");
            }

            this.Row = row;
            this.Model = cellModel;
            // Default formulas are keyed by the model's full ID, and the lambda reads this.Model
            // each time it is evaluated.
            this._formulas = formulas ?? new CellFormulas(this.Model.FullID) { AppliedValueFormula = () => this.Model.Value };
            this._style = style;
        }

        public virtual void Dispose()
        {
            this.Row = null;
            this.Model = null;
        }
    }
}
