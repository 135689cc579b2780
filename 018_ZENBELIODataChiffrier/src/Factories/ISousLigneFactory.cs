/*
 * Last level of the creation chain: builds one ISousLigne under its ILigne from a SousLigneModel,
 * taking a DetailsCreator, the LigneType and an IEntiteJuridiqueProvider, and exposes no further
 * factory.
 */
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Data.Chiffrier.Factories
{
    public interface ISousLigneFactory
    {
        ISousLigne Create(
          IChiffrier chiffrier,
          ITypeComptabiliteProvider _TypeComptabilite,
          ILigne _LigneChiffrier, 
          SousLigneModel _Model, 
          DetailsCreator _Details, 
          LigneType _Type,
          IEntiteJuridiqueProvider entiteJuridiqueProvider);
    }
}
