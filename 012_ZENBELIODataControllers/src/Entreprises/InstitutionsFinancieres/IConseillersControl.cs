/*
 * A view control listing IConseillerFinancier items through Add, Remove and Clear, with create and
 * delete request events carrying ConseillerFinancierEventArgs.
 */
using System;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Controllers.Entreprises.InstitutionsFinancieres
{
    public interface IConseillersControl : IControl
    {
        void Add(IConseillerFinancier _Conseiller);
        void Remove(IConseillerFinancier _Conseiller);

        void Clear();

        event EventHandler<ConseillerFinancierEventArgs> ConseillerFinancierCreateRequest;
        event EventHandler<ConseillerFinancierEventArgs> ConseillerFinancierDeleteRequest;
    }
}
