namespace ZENBELIO.Documents.Etats.Modeles
{
    /// <summary>
    /// A cell of a template row, paired with the column at its position.
    /// </summary>
    public abstract class CellModel : StyleModelItem
    {
        protected CellModel(RowModel row, ColumnModel column)
        {
            Row = row;
            Column = column;
            ColumnSpan = 1;
        }

        public RowModel Row { get; private set; }

        public ColumnModel Column { get; private set; }

        public override string FullID
        {
            get { return JoinId(Row != null ? Row.FullID : null, ID); }
        }

        public bool Editable { get; set; }

        public int ColumnSpan { get; set; }

        public string Caption { get; set; }

        /// <summary>
        /// The value the template gives the cell.
        /// </summary>
        public abstract object Value { get; }

        public abstract CellType CellType { get; }
    }

    /// <summary>
    /// A text cell (plain td or text input).
    /// </summary>
    public class ContentCellModel : CellModel
    {
        public ContentCellModel(RowModel row, ColumnModel column)
            : base(row, column)
        {
            Content = string.Empty;
            Append = string.Empty;
        }

        public string Content { get; set; }

        /// <summary>
        /// Text of a RepeatAdd comment, added after the value on repeated copies.
        /// </summary>
        public string Append { get; set; }

        public override object Value
        {
            get { return Content; }
        }

        public override CellType CellType
        {
            get { return CellType.SingleValue; }
        }
    }

    /// <summary>
    /// A checkbox cell.
    /// </summary>
    public class CheckBoxCellModel : CellModel
    {
        public CheckBoxCellModel(RowModel row, ColumnModel column)
            : base(row, column)
        {
        }

        public bool Default { get; set; }

        public override object Value
        {
            get { return Default; }
        }

        public override CellType CellType
        {
            get { return CellType.Boolean; }
        }
    }
}
