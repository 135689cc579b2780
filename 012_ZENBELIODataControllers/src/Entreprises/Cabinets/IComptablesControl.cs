/*
 * A view control listing IComptable items through Add, Remove and Clear, with create and delete
 * request events carrying ComptableEventArgs.
 */
using System;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Controllers.Entreprises.Cabinets
{
    public interface IComptablesControl : IControl
    {
        void Add(IComptable _Comptable);
        void Remove(IComptable _Comptable);

        void Clear();

        event EventHandler<ComptableEventArgs> ComptableCreateRequest;
        event EventHandler<ComptableEventArgs> ComptableDeleteRequest;
    }
}
