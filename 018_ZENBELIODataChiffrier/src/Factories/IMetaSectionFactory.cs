/*
 * Builds an IMetaSection of a chiffrier from its IMetaSectionModel, and exposes the
 * ISectionFactory for the section models that model enumerates.
 */
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Data.Chiffrier.Factories
{
    public interface IMetaSectionFactory
    {
        ISectionFactory SectionFactory { get; }
        IMetaSection Create(IChiffrier chiffrier, ITypeComptabiliteProvider _TypeComptabilite, IMetaSectionModel _Model);
    }
}
