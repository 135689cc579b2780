/*
 * Applies a ChiffrierModelDelta to an existing IChiffrier and returns an IChiffrier. It exposes
 * both the creating and the modifying meta-section factory: one builds meta-sections, the other
 * changes existing ones.
 */
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Fiscal;
using ZENBELIO.Data.Chiffrier.FeuillesMaitresses;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Chiffrier.Model.Delta;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Fiscal;

namespace ZENBELIO.Data.Chiffrier.Factories
{
    public interface IChiffrierModifyFactory
    {
        IMetaSectionFactory MetaSectionFactory { get; }
        IMetaSectionModifyFactory MetaSectionModifyFactory { get; }
        IChiffrier Modify(ITypeComptabiliteProvider _TypeComptabilite, IChiffrier chiffrier, ChiffrierModelDelta _ModelDelta);
    }
}
