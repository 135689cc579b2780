using ZENBELIO.Documents.Etats.Formules;
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Documents.Etats;

namespace ZENBELIO.Core.Documents.Etats.Formulas
{
    /// <summary>
    /// Each method builds a formula that is evaluated later for a row. The state of the rows passed
    /// in is read at evaluation time.
    /// </summary>
    public class VisibilityFormulas
    {
        #region Visible

        /// <summary>
        /// Row visible when all provided rows also visible.
        /// </summary>
        public AppliedVisibilityFormula AllVisible(VisibleState state, params IRow[] rows)
        {
            // The minimum is the number of rows passed, but evaluation counts visible entries over
            // each row's Rows. With no rows the formula always returns state.
            return Visible(state, rows.Count(), rows);
        }

        /// <summary>
        /// Row visible when all provided rows also visible.
        /// </summary>
        public AppliedVisibilityFormula AllVisible(VisibleState state, IEnumerable<IRow> rows)
        {
            // The sequence is counted now and enumerated again at each evaluation.
            return Visible(state, rows.Count(), rows);
        }

        /// <summary>
        /// Row visible when one provided row also visible.
        /// </summary>
        public AppliedVisibilityFormula AnyVisible(VisibleState state, params IRow[] rows)
        {
            // With no rows the count never reaches one, so the row is always Hidden.
            return Visible(state, 1, rows);
        }

        /// <summary>
        /// Row visible when one provided row also visible.
        /// </summary>
        public AppliedVisibilityFormula AnyVisible(VisibleState state, IEnumerable<IRow> rows)
        {
            return Visible(state, 1, rows);
        }

        /// <summary>
        /// Row visible when the defined number of rows are visible.
        /// </summary>
        public AppliedVisibilityFormula Visible(VisibleState state, int minimumVisible, params IRow[] rows)
        {
            // The cast selects the IEnumerable overload. Without it this call resolves to itself
            // and recurses forever.
            return Visible(state, minimumVisible, (IEnumerable<IRow>)rows);
        }

        /// <summary>
        /// Row visible when the provided row's formula are also visible.
        /// </summary>
        public AppliedVisibilityFormula Visible(VisibleState state, params AppliedVisibilityFormula[] formulas)
        {
            return new AppliedVisibilityFormula(thisRow =>
            {
                var list = new List<VisibleState>();
                foreach (var formula in formulas)
                {
                    list.Add(formula(thisRow));
                }
                // Every result must rank at or above state in VisibleState's numeric order, and
                // one lower result hides the row. With no formulas the row gets state.
                if (list.Count(v => v >= state) != list.Count)
                {
                    return VisibleState.Hidden;
                }
                return state;
            });
        }

        /// <summary>
        /// Row visible when the defined number of rows are visible.
        /// </summary>
        public AppliedVisibilityFormula Visible(VisibleState state, int minimumVisible, IEnumerable<IRow> rows)
        {
            return new AppliedVisibilityFormula(thisRow =>
            {
                // A minimum of zero or less always yields state.
                if (rows.SelectMany(r => r.Rows).Count(r => r.IsVisible(state)) < minimumVisible)
                {
                    return VisibleState.Hidden;
                }
                return state;
            });
        }

        /// <summary>
        /// Row visible when the provided row also visible.
        /// </summary>
        public AppliedVisibilityFormula Visible(VisibleState state, IRow row)
        {
            return new AppliedVisibilityFormula(thisRow =>
            {
                return row.IsVisible(state) ? state : VisibleState.Hidden;
            });
        }

        #endregion Visible

        #region Not Empty

        /// <summary>
        /// Row visible when all provided rows are not empty.
        /// </summary>
        public AppliedVisibilityFormula AllNotEmpty(VisibleState state, params IRow[] rows)
        {
            return NotEmpty(state, rows.Count(), rows);
        }

        /// <summary>
        /// Row visible when all provided rows are not empty.
        /// </summary>
        public AppliedVisibilityFormula AllNotEmpty(VisibleState state, IEnumerable<IRow> rows)
        {
            return NotEmpty(state, rows.Count(), rows);
        }

        /// <summary>
        /// Row visible when one provided row are not empty.
        /// </summary>
        public AppliedVisibilityFormula AnyNotEmpty(VisibleState state, params IRow[] rows)
        {
            return NotEmpty(state, 1, rows);
        }

        /// <summary>
        /// Row visible when one provided row are not empty.
        /// </summary>
        public AppliedVisibilityFormula AnyNotEmpty(VisibleState state, IEnumerable<IRow> rows)
        {
            return NotEmpty(state, 1, rows);
        }

        /// <summary>
        /// Row visible when the defined number of rows are not empty.
        /// </summary>
        public AppliedVisibilityFormula NotEmpty(VisibleState state, int minimumNotEmpty, params IRow[] rows)
        {
            return NotEmpty(state, minimumNotEmpty, (IEnumerable<IRow>)rows);
        }

        /// <summary>
        /// Row visible when the defined number of rows are not empty.
        /// </summary>
        public AppliedVisibilityFormula NotEmpty(VisibleState state, int minimumNotEmpty, IEnumerable<IRow> rows)
        {
            return new AppliedVisibilityFormula(thisRow =>
            {
                if (rows.SelectMany(r => r.Rows).Count(r => !r.IsEmpty) < minimumNotEmpty)
                {
                    return VisibleState.Hidden;
                }
                return state;
            });
        }

        /// <summary>
        /// Row visible when the provided row is not empty.
        /// </summary>
        public AppliedVisibilityFormula NotEmpty(VisibleState state, IRow row)
        {
            return new AppliedVisibilityFormula(thisRow =>
            {
                return row.IsEmpty ? VisibleState.Hidden : state;
            });
        }

        #endregion Not Empty

        /// <summary>
        /// Hidden when any non-string cell differs from the cell of row with the same model ID.
        /// Each cell's Model must be a StyleModelItem or the cast throws.
        /// </summary>
        public AppliedVisibilityFormula NotEquals(VisibleState state, IRow row)
        {
            return new AppliedVisibilityFormula(thisRow =>
            {
                // object.Equals treats two nulls as equal and uses the boxed value's own Equals,
                // so an int 1 and a decimal 1 differ.
                var cells = thisRow.Cells.Where(cell => cell.ValueType != typeof(string))
                    .Select(cell => new { cell, otherCell = row.GetCell(((ZENBELIO.Documents.Etats.Modeles.StyleModelItem)cell.Model).ID) })
                    .Where(a => !object.Equals(a.cell.GetValue<object>(), a.otherCell.GetValue<object>()))
                    .Select(a => a.cell);
                if (cells.Any())
                {
                    return VisibleState.Hidden;
                }
                return state;
            });
        }

        #region Fixed

        /// <summary>
        /// Row state always the provided state.
        /// </summary>
        public AppliedVisibilityFormula FixedState(VisibleState state)
        {
            return new AppliedVisibilityFormula(thisRow => state);
        }

        #endregion Fixed

        #region Activated

        /// <summary>
        /// Uses the evaluated row's own activation, not another row's.
        /// </summary>
        public AppliedVisibilityFormula Activated(VisibleState state)
        {
            return new AppliedVisibilityFormula(thisRow => 
            {
                return thisRow.IsActivated ? state : VisibleState.Hidden; 
            });
        }

        #endregion Activated
    }
}
