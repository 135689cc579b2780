/*
 * Builds one ILigne inside a given section from an ILigneModel, and exposes the ISousLigneFactory
 * for the sub-lines beneath it.
 */
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Data.Chiffrier.Factories
{
    public interface ILigneFactory
    {
        ISousLigneFactory SousLigneFactory { get; }
        ILigne Create(IChiffrier chiffrier, ISection section, ITypeComptabiliteProvider _TypeComptabilite, ILigneModel _Model);
    }
}
