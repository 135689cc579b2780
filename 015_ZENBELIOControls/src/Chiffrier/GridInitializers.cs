/*
 * Builds reusable cell initializers for SourceGrid3 grids: each public method either returns an
 * Initialize<ICell>.InitializeFunction closure or is itself a method taking one cell, and applying
 * one to a cell sets its view, editor, controllers, value model or spans. The cached value models
 * share a caller-supplied HashSet of cells. A cell's getter runs only when the cell is not yet in
 * that set, so clearing the set makes every cell that shares it fetch a fresh value on its next
 * read. Every closure hands the same view, editor, controller or model instance to each cell it
 * initializes.
 */
using Commons.Objects;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Models;
using Commons.SourceGridExtensions.Cells.Views;
using SourceGrid3.Cells.Models;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace ZENBELIO.Controls.Chiffrier
{
    public static class GridInitializers
    {

        #region DelegateValueModel

        /// <summary>
        /// Each cell gets its own cached value. On the first read, Add returns true, so get runs
        /// and its result is stored. Later reads return the stored value until the set is cleared.
        /// For example, after get is called once for a cell, repeated redraws reuse that result.
        /// </summary>
        public static Initialize<SourceGrid3.Cells.ICell>.InitializeFunction CachedValueModel<T>(HashSet<SourceGrid3.Cells.ICell> updatedCells,
                                                                                                 DelegateModel<T>.GetDelegate get)
        {
            return (cell) =>
            {
                object currentValue = null;
                cell.Model.ValueModel =
                    new DelegateModel<T>(() => !updatedCells.Add(cell) ? currentValue : (currentValue = get()));
            };
        }
        /// <summary>
        /// Works like CachedValueModel but shows an empty string when the cached value equals
        /// nullValue. Before the first fetch the cache holds nullValue, so an unset cell also shows
        /// empty. For example, with nullValue 0, a result of 0 shows "" and a result of 5 shows
        /// "5".
        /// </summary>
        public static Initialize<SourceGrid3.Cells.ICell>.InitializeFunction CachedConditionalValueModel<T>(HashSet<SourceGrid3.Cells.ICell> updatedCells,
                                                                                                            T nullValue,
                                                                                                            DelegateModel<T>.GetDelegate get)
        {
            return (cell) =>
            {
                var currentValue = nullValue;
                cell.Model.ValueModel =
                    new DelegateModel<T>(() =>
                    {
                        currentValue = !updatedCells.Add(cell) ? currentValue : (currentValue = (T)get());
                        return Equals(currentValue, nullValue) ? string.Empty : currentValue.ToString();
                    });
            };
        }
        /// <summary>
        /// The setter clears the whole shared set before calling set. As a result, an edit in one
        /// cell makes every cell using the same set re-run its getter, so derived cells pick up the
        /// change.
        /// </summary>
        public static Initialize<SourceGrid3.Cells.ICell>.InitializeFunction CachedValueModel<T>(HashSet<SourceGrid3.Cells.ICell> updatedCells,
                                                                                                 DelegateModel<T>.GetDelegate get,
                                                                                                 DelegateModel<T>.SetDelegate set)
        {
            return (cell) =>
            {
                object currentValue = null;
                cell.Model.ValueModel =
                    new DelegateModel<T>(() => !updatedCells.Add(cell) ? currentValue : (currentValue = get()),
                                         (value) => { updatedCells.Clear(); set(value); });
            };
        }

        #endregion DelegateValueModel

        #region View

        /// <summary>
        /// The same view instance is assigned to every cell this initializer is applied to.
        /// </summary>
        public static Initialize<SourceGrid3.Cells.ICell>.InitializeFunction View(SourceGrid3.Cells.Views.IView view)
        {
            return (cell) =>
            {
                cell.View = view;
            };
        }

        public static Initialize<SourceGrid3.Cells.ICell>.InitializeFunction ManualViewWrapper(SourceGrid3.Cells.Views.IView view, Func<bool> predicate)
        {
            return (cell) =>
            {
                cell.View = new ManualViewWrapper(view, predicate);
            };
        }

        /// <summary>
        /// The manual wrapper is outermost and wraps the locked wrapper, which in turn wraps the
        /// given view.
        /// </summary>
        public static Initialize<SourceGrid3.Cells.ICell>.InitializeFunction LockedViewWrapper(SourceGrid3.Cells.Views.IView view, Func<bool> manualPredicate, Func<bool> lockedPredicate)
        {
            return (cell) =>
            {
                cell.View = new ManualViewWrapper(new LockedViewWrapper(view, lockedPredicate), manualPredicate);
            };
        }

        #endregion View

        #region Editor

        public static Initialize<SourceGrid3.Cells.ICell>.InitializeFunction Editor(SourceGrid3.Cells.Editors.EditorBase editor)
        {
            return (cell) =>
            {
                cell.Editor = editor;
            };
        }

        #endregion Editor

        #region Controller

        public static Initialize<SourceGrid3.Cells.ICell>.InitializeFunction Controller(SourceGrid3.Cells.Controllers.IController controller)
        {
            return (cell) =>
            {
                cell.AddController(controller);
            };
        }

        /// <summary>
        /// Controllers are added to each cell in array order. An empty array adds none.
        /// </summary>
        public static Initialize<SourceGrid3.Cells.ICell>.InitializeFunction Controller(params SourceGrid3.Cells.Controllers.IController[] controllers)
        {
            return (cell) =>
            {
                foreach (var controller in controllers)
                    cell.AddController(controller);
            };
        }

        /// <summary>
        /// Wraps a KeyDownController that runs action on the given key, then reuses the
        /// single-controller overload.
        /// </summary>
        public static Initialize<SourceGrid3.Cells.ICell>.InitializeFunction Controller(Keys key, Action action)
        {
            return Controller(new KeyDownController(key, action));
        }

        #endregion Controller

        #region Model

        /// <summary>
        /// One model instance is shared by every cell initialized with this closure, so all of them
        /// read and write the same value.
        /// </summary>
        public static Initialize<SourceGrid3.Cells.ICell>.InitializeFunction Model(IValueModel model)
        {
            return (cell) =>
            {
                cell.Model.ValueModel = model;
            };
        }

        public static Initialize<SourceGrid3.Cells.ICell>.InitializeFunction Model<T>(DelegateModel<T>.GetDelegate get)
        {
            return Model(new DelegateModel<T>(get));
        }

        public static Initialize<SourceGrid3.Cells.ICell>.InitializeFunction Model<T>(DelegateModel<T>.SetDelegate set)
        {
            return Model(new DelegateModel<T>(set));
        }

        public static Initialize<SourceGrid3.Cells.ICell>.InitializeFunction Model<T>(DelegateModel<T>.GetDelegate get, DelegateModel<T>.SetDelegate set)
        {
            return Model(new DelegateModel<T>(get, set));
        }

        #endregion Model

        #region Cell

        public static Initialize<SourceGrid3.Cells.ICell>.InitializeFunction ColumnSpan(int colSpan)
        {
            return (cell) =>
            {
                cell.ColumnSpan = colSpan;
            };
        }

        public static Initialize<SourceGrid3.Cells.ICell>.InitializeFunction RowSpan(int rowSpan)
        {
            return (cell) =>
            {
                cell.RowSpan = rowSpan;
            };
        }

        /// <summary>
        /// Declared with the cell as its only parameter, so it fits the initializer delegate and
        /// can be passed directly as one.
        /// </summary>
        public static void Unselectable(SourceGrid3.Cells.ICell cell)
        {
            cell.AddController(SourceGrid3.Cells.Controllers.Unselectable.Default);
        }

        public static void HiddenUnselectable(SourceGrid3.Cells.ICell cell)
        {
            cell.AddController(UnfocussableHiddenController.Default);
        }

        /// <summary>
        /// The model of type Image found on the cell is removed and replaced with the shared
        /// ValueImage.Default model.
        /// </summary>
        public static void RemoveImageController(SourceGrid3.Cells.ICell cell)
        {
            cell.Model.RemoveModel(cell.Model.FindModel(typeof(SourceGrid3.Cells.Models.Image)));
            cell.Model.AddModel(SourceGrid3.Cells.Models.ValueImage.Default);
        }


        #endregion Cell
    }
}
