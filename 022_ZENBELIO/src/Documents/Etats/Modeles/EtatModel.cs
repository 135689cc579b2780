using System.Collections.Generic;

namespace ZENBELIO.Documents.Etats.Modeles
{
    /// <summary>
    /// Model of a statement: its id and its root sections in document order.
    /// </summary>
    public class EtatModel
    {
        private readonly List<SectionModel> _sections = new List<SectionModel>();

        public string ID { get; set; }

        public string FullID
        {
            get { return ID; }
        }

        public IEnumerable<SectionModel> Sections
        {
            get { return _sections; }
        }

        public void AddSection(SectionModel section)
        {
            _sections.Add(section);
        }
    }
}
