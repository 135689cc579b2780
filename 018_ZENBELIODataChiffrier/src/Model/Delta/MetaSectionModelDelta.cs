/*
 * Describes one meta-section change together with the section deltas beneath it. Operation and
 * MetaSection say what to do and to which model. PreviousMetaSection is read only for Add, and the
 * enumerated section deltas are read by MetaSectionModifyFactory only when Operation is Change.
 * The properties have private setters and are set only by the constructors.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZENBELIO.Data.Chiffrier.Model.Delta
{
    public class MetaSectionModelDelta : IEnumerable<SectionModelDelta>
    {
        /// <summary>
        /// Reachable both by enumeration and through the Lignes property, which returns this same
        /// list of section deltas.
        /// </summary>
        private readonly List<SectionModelDelta> sections;

        public DeltaOperation Operation { get; private set; }

        public IMetaSectionModel PreviousMetaSection { get; private set; }

        public IMetaSectionModel MetaSection { get; private set; }

        public IEnumerable<SectionModelDelta> Lignes
        {
            get { return this.sections; }
        }

        #region Constructor

        public MetaSectionModelDelta(DeltaOperation operation, IMetaSectionModel metaSection)
            : this(operation, metaSection, (IMetaSectionModel)null)
        {
        }

        public MetaSectionModelDelta(DeltaOperation operation, IMetaSectionModel metaSection, IMetaSectionModel previousMetaSection)
        {
            this.Operation = operation;
            this.MetaSection = metaSection;
            this.PreviousMetaSection = previousMetaSection;

            this.sections = new List<SectionModelDelta>();
        }

        public MetaSectionModelDelta(DeltaOperation operation, IMetaSectionModel metaSection, IMetaSectionModel previousMetaSection, IEnumerable<SectionModelDelta> sections)
            : this(operation, metaSection, previousMetaSection)
        {
            // A null sequence leaves the list empty; otherwise its items are copied in, keeping
            // their order.
            if (sections != null)
            {
                this.sections.AddRange(sections);
            }
        }

        public MetaSectionModelDelta(DeltaOperation operation, IMetaSectionModel metaSection, IEnumerable<SectionModelDelta> sections)
            : this(operation, metaSection, null, sections)
        {
        }

        #endregion Constructor

        #region Object Members

        public override string ToString()
        {
            return string.Format("{0} {1}", this.Operation.ToString(), this.MetaSection.ToString());
        }

        #endregion Object Members

        #region IEnumerable<SectionModelDelta> Members

        public IEnumerator<SectionModelDelta> GetEnumerator()
        {
            return this.sections.GetEnumerator();
        }

        #endregion IEnumerable<SectionModelDelta> Members

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion IEnumerable Members
    }
}
