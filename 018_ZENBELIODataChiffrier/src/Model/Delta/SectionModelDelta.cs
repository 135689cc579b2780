/*
 * Describes one section change and the ligne deltas under it. MetaSectionModifyFactory reads
 * Section for every operation and PreviousSection only for Add. On Change it hands the whole
 * object to SectionModifyFactory, which then enumerates the ligne deltas. The properties have
 * private setters and are set only by the constructors.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZENBELIO.Data.Chiffrier.Model.Delta
{
    public class SectionModelDelta : IEnumerable<LigneModelDelta>
    {
        private readonly List<LigneModelDelta> lignes;

        public DeltaOperation Operation { get; private set; }

        public ISectionModel PreviousSection { get; private set; }

        public ISectionModel Section { get; private set; }

        public IEnumerable<LigneModelDelta> Lignes
        {
            get { return this.lignes; }
        }

        #region Constructor

        public SectionModelDelta(DeltaOperation operation, ISectionModel section)
            : this(operation, section, (ISectionModel)null)
        {
        }

        public SectionModelDelta(DeltaOperation operation, ISectionModel section, ISectionModel previousSection)
        {
            this.Operation = operation;
            this.Section = section;
            this.PreviousSection = previousSection;

            this.lignes = new List<LigneModelDelta>();
        }

        public SectionModelDelta(DeltaOperation operation, ISectionModel section, ISectionModel previousSection, IEnumerable<LigneModelDelta> lignes)
            : this(operation, section, previousSection)
        {
            // Null leaves no ligne deltas; a non-null sequence is copied into the list in its
            // original order.
            if (lignes != null)
            {
                this.lignes.AddRange(lignes);
            }
        }

        public SectionModelDelta(DeltaOperation operation, ISectionModel section, IEnumerable<LigneModelDelta> lignes)
            : this(operation, section, null, lignes)
        {
        }

        #endregion Constructor

        #region Object Members

        public override string ToString()
        {
            return string.Format("{0} {1}", this.Operation.ToString(), this.Section.ToString());
        }

        #endregion Object Members

        #region IEnumerable<LigneModelDelta> Members

        public IEnumerator<LigneModelDelta> GetEnumerator()
        {
            return this.lignes.GetEnumerator();
        }

        #endregion IEnumerable<LigneModelDelta> Members

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion IEnumerable Members
    }
}
