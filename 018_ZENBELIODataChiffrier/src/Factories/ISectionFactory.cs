/*
 * Builds an ISection under a given meta-section from an ISectionModel, and exposes the
 * ILigneFactory for the ILigneModel items that model enumerates.
 */
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Data.Chiffrier.Factories
{
    public interface ISectionFactory
    {
        ILigneFactory LigneFactory { get; }
        ISection Create(IChiffrier chiffrier, IMetaSection metaSection, ITypeComptabiliteProvider _TypeComptabilite, ISectionModel _Model);
    }
}
