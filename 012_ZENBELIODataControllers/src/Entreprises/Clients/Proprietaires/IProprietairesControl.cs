/*
 * A view control listing IPersonne items through Add, Remove and Clear, with an extra
 * AddProprietaireCreationControl method and create and delete request events carrying
 * ProprietairesEventArgs.
 */
using System;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Controllers.Entreprises.Clients.Proprietaires
{
    public interface IProprietairesControl : IControl
    {
        void AddProprietaireCreationControl();

        void Add(IPersonne _Proprietaire);
        void Remove(IPersonne _Proprietaire);

        void Clear();

        event EventHandler<ProprietairesEventArgs> CreateRequest;
        event EventHandler<ProprietairesEventArgs> DeleteRequest;
    }
}
