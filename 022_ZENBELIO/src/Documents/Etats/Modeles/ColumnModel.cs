/*
 * Holds one col of a section; its full id joins the section's full id and its own id with a dot,
 * or is null when it has no id.
 */
namespace ZENBELIO.Documents.Etats.Modeles
{
    /// <summary>
    /// A col element of a section.
    /// </summary>
    public class ColumnModel : StyleModelItem
    {
        public ColumnModel(SectionModel section)
        {
            Section = section;
        }

        public SectionModel Section { get; private set; }

        public override string FullID
        {
            get { return JoinId(Section != null ? Section.FullID : null, ID); }
        }
    }
}
