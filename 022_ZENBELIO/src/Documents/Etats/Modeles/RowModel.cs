using System.Collections.Generic;

namespace ZENBELIO.Documents.Etats.Modeles
{
    /// <summary>
    /// A table row of a template: its cells in order, and the markers read from the comments
    /// around it.
    /// </summary>
    public class RowModel : StyleModelItem
    {
        private readonly List<CellModel> _cellules = new List<CellModel>();

        public RowModel(SectionModel section)
        {
            Section = section;
            Repeatable = new RowMarker();
            Unbreakable = new RowMarker();
            AppendEnabled = true;
        }

        public SectionModel Section { get; private set; }

        /// <summary>
        /// Place among the rows and sub-sections of the section.
        /// </summary>
        public int Order { get; set; }

        public override string FullID
        {
            get { return JoinId(Section != null ? Section.FullID : null, ID); }
        }

        public IEnumerable<CellModel> Cellules
        {
            get { return _cellules; }
        }

        public void AddCell(CellModel cell)
        {
            _cellules.Add(cell);
        }

        /// <summary>
        /// RepeatBegin / RepeatEnd / RepeatStop comments.
        /// </summary>
        public RowMarker Repeatable { get; private set; }

        /// <summary>
        /// UnbreakableBegin / UnbreakableEnd comments.
        /// </summary>
        public RowMarker Unbreakable { get; private set; }

        /// <summary>
        /// False when an AppendDisabled comment precedes the row.
        /// </summary>
        public bool AppendEnabled { get; set; }

        public class RowMarker
        {
            public bool Begin { get; set; }
            public bool End { get; set; }
            public bool Stop { get; set; }
        }
    }
}
