// Stands in for SourceGrid3.Cells (ICellVirtual, ICell and the real cells), written from the project's calls.
using System;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Editors;
using SourceGrid3.Cells.Models;
using SourceGrid3.Cells.Views;

namespace SourceGrid3.Cells
{
    /// <summary>What a cell is made of: how it looks (View), where its value lives (Model), how it is
    /// edited (Editor) and who hears its events (Controller).</summary>
    public interface ICellVirtual
    {
        ModelContainer Model { get; }
        IView View { get; set; }
        EditorBase Editor { get; set; }
        ControllerContainer Controller { get; }
        void AddController(IController controller);
    }

    /// <summary>A cell placed in a Grid.</summary>
    public interface ICell : ICellVirtual
    {
        Grid Grid { get; }
        int Row { get; }
        int Column { get; }
        int RowSpan { get; set; }
        int ColumnSpan { get; set; }
        Range Range { get; }
        object Value { get; set; }
        string DisplayText { get; }
        bool Focus();
    }
}

namespace SourceGrid3.Cells.Real
{
    /// <summary>A cell of a Grid holding its own value, view, editor, models and controllers.</summary>
    public class Cell : ICell
    {
        private int _rowSpan = 1, _columnSpan = 1;
        internal object StoredValue;
        internal RowInfo RowInfo;
        internal ColumnInfo ColumnInfo;

        public Cell() : this(null) { }

        public Cell(object cellValue)
        {
            View = Views.Cell.Default;
            StoredValue = cellValue;
        }

        public Cell(object cellValue, Type type) : this(cellValue, new Editors.TextBox(type)) { }

        public Cell(object cellValue, EditorBase editor) : this(cellValue)
        {
            Editor = editor;
        }

        public ModelContainer Model { get; } = new ModelContainer();
        public IView View { get; set; }
        public EditorBase Editor { get; set; }
        public ControllerContainer Controller { get; } = new ControllerContainer();

        public void AddController(IController controller) => Controller.AddController(controller);

        public Grid Grid { get; internal set; }
        public int Row => RowInfo?.Index ?? -1;
        public int Column => ColumnInfo?.Index ?? -1;
        public Range Range => new Range(Row, Column, Row + RowSpan - 1, Column + ColumnSpan - 1);

        public int RowSpan
        {
            get { return _rowSpan; }
            set { _rowSpan = Math.Max(1, value); Grid?.OnSpanChanged(this); }
        }

        public int ColumnSpan
        {
            get { return _columnSpan; }
            set { _columnSpan = Math.Max(1, value); Grid?.OnSpanChanged(this); }
        }

        internal CellContext Context => new CellContext(Grid, new Position(Row, Column), this);

        public object Value
        {
            get { return Model.ValueModel.GetValue(Context); }
            set { Model.ValueModel.SetValue(Context, value); }
        }

        public string DisplayText => Context.GetDisplayText();

        /// <summary>The image shown beside the text (an Image model of the cell).</summary>
        public System.Drawing.Image Image
        {
            get { return (Model.FindModel(typeof(Models.Image)) as Models.Image)?.GetImage(Context); }
            set
            {
                var model = Model.FindModel(typeof(Models.Image)) as Models.Image;
                if (model is ValueImage) Model.RemoveModel(model);
                if (model == null || model is ValueImage) Model.AddModel(new Models.Image(value));
                else model.ImageValue = value;
                Grid?.InvalidateCell(new Position(Row, Column));
            }
        }

        public bool Focus() => Grid != null && Grid.Selection.Focus(new Position(Row, Column));

        public override string ToString() => DisplayText;
    }

    /// <summary>A header cell: header look, no focus.</summary>
    public class Header : Cell
    {
        public Header() : this(null) { }

        public Header(object cellValue) : base(cellValue)
        {
            View = Views.ColumnHeader.Default;
            AddController(Unselectable.Default);
        }
    }

    /// <summary>A column header cell.</summary>
    public class ColumnHeader : Header
    {
        public ColumnHeader() : this(null) { }
        public ColumnHeader(object cellValue) : base(cellValue) { }
    }

    /// <summary>A boolean cell drawn as a check box with a caption; click or Space toggles it.</summary>
    public class CheckBox : Cell
    {
        public CheckBox() : this(null, false) { }

        public CheckBox(string caption, bool checkValue) : base(checkValue)
        {
            Caption = caption;
            View = Views.CheckBox.Default;
            AddController(Controllers.CheckBox.Default);
        }

        internal string Caption { get; }
    }

    /// <summary>A cell that shows its value as an image.</summary>
    public class Image : Cell
    {
        public Image() : this(null) { }

        public Image(object image) : base(image)
        {
            Model.AddModel(ValueImage.Default);
        }
    }

    /// <summary>A cell drawn as a hyperlink, with the hand cursor.</summary>
    public class Link : Cell
    {
        public Link() : this(null) { }

        public Link(object cellValue) : base(cellValue)
        {
            View = Views.Link.Default;
            AddController(new MouseCursor(System.Windows.Forms.Cursors.Hand, false));
        }
    }

    /// <summary>A cell drawn as a push button.</summary>
    public class Button : Cell
    {
        public Button() : this(null) { }

        public Button(object cellValue) : base(cellValue)
        {
            View = Views.Button.Default;
        }
    }
}
