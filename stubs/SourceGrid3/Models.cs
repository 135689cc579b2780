// Stands in for SourceGrid3.Cells.Models (value model, image models, model container), written from the project's calls.
using System;
using System.Collections.Generic;
using DevAge.ComponentModel;
using SourceGrid3.Cells.Controllers;

namespace SourceGrid3.Cells.Models
{
    public interface IModel
    {
    }

    /// <summary>Where a cell reads and writes its value.</summary>
    public interface IValueModel : IModel
    {
        object GetValue(CellContext cellContext);
        void SetValue(CellContext cellContext, object value);
    }

    /// <summary>The value kept in the cell itself. Setting a different value tells the controllers
    /// (OnValueChanging, then OnValueChanged).</summary>
    public class ValueModel : IValueModel
    {
        public static readonly ValueModel Default = new ValueModel();

        public object GetValue(CellContext cellContext) => (cellContext.Cell as Real.Cell)?.StoredValue;

        public void SetValue(CellContext cellContext, object value)
        {
            var cell = cellContext.Cell as Real.Cell;
            if (cell == null || Equals(cell.StoredValue, value)) return;
            IController controller = cellContext.Grid != null ? (IController)cellContext.Grid.Controller : cell.Controller;
            controller.OnValueChanging(cellContext, new ValueEventArgs(value));
            cell.StoredValue = value;
            controller.OnValueChanged(cellContext, EventArgs.Empty);
            cellContext.Grid?.InvalidateCell(cellContext.Position);
        }
    }

    /// <summary>An image shown in the cell beside its text.</summary>
    public class Image : IModel
    {
        public Image() { }

        public Image(System.Drawing.Image image) { ImageValue = image; }

        public System.Drawing.Image ImageValue { get; set; }

        public virtual System.Drawing.Image GetImage(CellContext cellContext) => ImageValue;
    }

    /// <summary>Shows the cell's value as the image when the value is an image.</summary>
    public class ValueImage : Image
    {
        public static readonly ValueImage Default = new ValueImage();

        public override System.Drawing.Image GetImage(CellContext cellContext) => cellContext.Value as System.Drawing.Image;
    }

    /// <summary>The models of a cell: one value model plus any other models (such as an image).</summary>
    public class ModelContainer
    {
        private readonly List<IModel> _models = new List<IModel>();

        public ModelContainer() { ValueModel = Models.ValueModel.Default; }

        public IValueModel ValueModel { get; set; }

        public void AddModel(IModel model)
        {
            if (model is IValueModel valueModel) ValueModel = valueModel;
            else if (model != null) _models.Add(model);
        }

        public void RemoveModel(IModel model)
        {
            if (model == null) return;
            if (ReferenceEquals(model, ValueModel)) ValueModel = Models.ValueModel.Default;
            else _models.Remove(model);
        }

        /// <summary>The first model of the given type (or derived from it), or null.</summary>
        public IModel FindModel(Type modelType)
        {
            if (ValueModel != null && modelType.IsInstanceOfType(ValueModel)) return ValueModel;
            return _models.Find(modelType.IsInstanceOfType);
        }
    }
}
