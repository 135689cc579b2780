using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Documents.Etats.Modeles
{
    /// <summary>
    /// A table of a template. As a row of its parent it shares the parent's order numbering;
    /// it holds its columns, its rows (title row included) and its sub-sections.
    /// </summary>
    public class SectionModel : RowModel
    {
        private readonly List<ColumnModel> _colonnes = new List<ColumnModel>();
        private readonly List<RowModel> _lignes = new List<RowModel>();
        private readonly List<SectionModel> _sousSections = new List<SectionModel>();

        public SectionModel(SectionModel parentSection)
            : base(parentSection)
        {
        }

        public SectionModel ParentSection
        {
            get { return Section; }
        }

        public RowModel TitleRow { get; set; }

        public IEnumerable<ColumnModel> Colonnes
        {
            get { return _colonnes; }
        }

        public IEnumerable<RowModel> Lignes
        {
            get { return _lignes; }
        }

        public IEnumerable<SectionModel> SousSections
        {
            get { return _sousSections; }
        }

        /// <summary>
        /// Number of rows and sub-sections; their orders run from 0 to Count - 1.
        /// </summary>
        public int Count
        {
            get { return _lignes.Count + _sousSections.Count; }
        }

        public void AddColumn(ColumnModel column)
        {
            _colonnes.Add(column);
        }

        public void AddRow(RowModel row)
        {
            _lignes.Add(row);
        }

        public void AddSection(SectionModel section)
        {
            _sousSections.Add(section);
        }

        /// <summary>
        /// The checkbox that switches the section on: the first cell of the section's first row
        /// when it is a checkbox; null otherwise.
        /// </summary>
        public CellModel ActivationCell
        {
            get
            {
                var first = _lignes.OrderBy(r => r.Order).FirstOrDefault();
                if (first == null || _sousSections.Any(s => s.Order < first.Order))
                    return null;
                return first.Cellules.FirstOrDefault() as CheckBoxCellModel;
            }
        }
    }
}
