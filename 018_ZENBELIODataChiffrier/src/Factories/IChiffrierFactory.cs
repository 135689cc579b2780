/*
 * Builds a Chiffrier from a ChiffrierModel, an ITypeComptabiliteProvider and an IEntrepriseClient,
 * and exposes the IMetaSectionFactory for the level below.
 */
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Data.Chiffrier.Factories
{
    public interface IChiffrierFactory
    {
        IMetaSectionFactory MetaSectionFactory { get; }

        Chiffrier Create(ITypeComptabiliteProvider _TypeComptabilite, ChiffrierModel _Model, IEntrepriseClient entrepriseClient);
    }
}
