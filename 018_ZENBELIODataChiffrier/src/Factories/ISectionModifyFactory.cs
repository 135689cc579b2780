/*
 * Applies a SectionModelDelta to an existing section and returns an ISection; at this level only
 * an ILigneFactory is exposed, with no line-modifying factory.
 */
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Chiffrier.Model.Delta;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Data.Chiffrier.Factories
{
    public interface ISectionModifyFactory
    {
        ILigneFactory LigneFactory { get; }
        ISection Modify(IChiffrier chiffrier, ISection section, ITypeComptabiliteProvider _TypeComptabilite, SectionModelDelta _Model);
    }
}
