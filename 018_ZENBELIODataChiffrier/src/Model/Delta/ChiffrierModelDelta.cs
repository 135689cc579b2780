/*
 * Ordered list of meta-section deltas that ChiffrierModifyFactory walks in sequence. It is the
 * root of a tree in which MetaSectionModelDelta and SectionModelDelta each enumerate the deltas
 * one level further down.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZENBELIO.Data.Chiffrier.Model.Delta
{
    public class ChiffrierModelDelta : IEnumerable<MetaSectionModelDelta>
    {
        private readonly List<MetaSectionModelDelta> sections;

        public IEnumerable<MetaSectionModelDelta> Sections
        {
            get { return this.sections; }
        }

        #region Constructor

        public ChiffrierModelDelta()
        {
            this.sections = new List<MetaSectionModelDelta>();
        }

        public ChiffrierModelDelta(IEnumerable<MetaSectionModelDelta> sections)
            : this()
        {
            // A null sequence leaves the delta empty. Otherwise the items are copied into this
            // list, so later changes to the source sequence are not seen.
            if (sections != null)
            {
                this.sections.AddRange(sections);
            }
        }

        #endregion Constructor

        #region IEnumerable<MetaSectionModelDelta> Members

        public IEnumerator<MetaSectionModelDelta> GetEnumerator()
        {
            return this.sections.GetEnumerator();
        }

        #endregion IEnumerable<MetaSectionModelDelta> Members

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion IEnumerable Members
    }
}
