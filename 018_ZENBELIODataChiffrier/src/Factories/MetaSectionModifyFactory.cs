/*
 * Applies the section-level deltas carried by a MetaSectionModelDelta to an existing meta section,
 * one level below ChiffrierModifyFactory. Add builds a new section with ISectionFactory, and
 * Remove detaches the matching one. Change passes the section delta to ISectionModifyFactory,
 * which handles its lignes. Sections are matched by ModelID in the live meta section, so the order
 * of the deltas matters.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Chiffrier.Model.Delta;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Data.Chiffrier.Factories
{
    public class MetaSectionModifyFactory : IMetaSectionModifyFactory
    {
        private readonly ISectionFactory sectionFactory;

        private readonly ISectionModifyFactory sectionModifyFactory;

        public MetaSectionModifyFactory(ISectionFactory sectionFactory, ISectionModifyFactory sectionModifyFactory)
        {
            // Assignment happens inside the null test, so either missing dependency stops
            // construction with ArgumentNullException.
            if ((this.sectionFactory = sectionFactory) == null)
            {
                throw new ArgumentNullException("sectionFactory");
            }

            if ((this.sectionModifyFactory = sectionModifyFactory) == null)
            {
                throw new ArgumentNullException("sectionModifyFactory");
            }
        }

        public ISectionFactory SectionFactory
        {
            get { return this.sectionFactory; }
        }

        public ISectionModifyFactory SectionModifyFactory
        {
            get { return this.sectionModifyFactory; }
        }

        public IMetaSection Modify(IChiffrier chiffrier, IMetaSection metaSection, ITypeComptabiliteProvider _TypeComptabilite, MetaSectionModelDelta _Model)
        {
            foreach (var sectionModelDelta in _Model)
            {
                // Operations other than the three listed are skipped.
                switch (sectionModelDelta.Operation)
                {
                    case DeltaOperation.Add:
                        // The section whose ModelID matches PreviousSection, or null if there is
                        // none, goes to Add alongside the new section.
                        metaSection.Add(this.sectionFactory.Create(chiffrier, metaSection, _TypeComptabilite, sectionModelDelta.Section), findSection(metaSection, sectionModelDelta.PreviousSection));
                        break;
                    case DeltaOperation.Remove:
                        metaSection.Remove(findSection(metaSection, sectionModelDelta.Section));
                        break;
                    case DeltaOperation.Change:
                        this.sectionModifyFactory.Modify(chiffrier, findSection(metaSection, sectionModelDelta.Section), _TypeComptabilite, sectionModelDelta);
                        break;
                }
            }

            return metaSection;
        }

        private ISection findSection(IMetaSection metaSection, ISectionModel model)
        {
            if (model != null)
            {
                // Compares ModelIDs ordinally; if several sections share an ID, the first match is
                // returned.
                return metaSection.FirstOrDefault(s => string.Equals(s.Model.ModelID, model.ModelID));
            }

            return null;
        }
    }
}
