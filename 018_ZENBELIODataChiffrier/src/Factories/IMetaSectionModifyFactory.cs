/*
 * Applies a MetaSectionModelDelta to an existing meta-section and returns the result. It exposes
 * an ISectionFactory for building sections and an ISectionModifyFactory for changing existing
 * ones.
 */
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Chiffrier.Model.Delta;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Data.Chiffrier.Factories
{
    public interface IMetaSectionModifyFactory
    {
        ISectionFactory SectionFactory { get; }
        ISectionModifyFactory SectionModifyFactory { get; }

        IMetaSection Modify(
          IChiffrier chiffrier,
          IMetaSection metaSection,
          ITypeComptabiliteProvider _TypeComptabilite,
          MetaSectionModelDelta _Model);
    }
}
