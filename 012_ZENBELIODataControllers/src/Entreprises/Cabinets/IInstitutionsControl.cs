/*
 * A view control listing IInstitutionFinanciere items through Add, Remove and Clear, with create
 * and delete request events carrying InstitutionFinanciereEventArgs.
 */
using System;
using ZENBELIO.Data.Entreprises;

namespace ZENBELIO.Data.Controllers.Entreprises.Cabinets
{
    public interface IInstitutionsControl : IControl
    {
        void Add(IInstitutionFinanciere _Institution);
        void Remove(IInstitutionFinanciere _Institution);

        void Clear();

        event EventHandler<InstitutionFinanciereEventArgs> InstitutionFinanciereCreateRequest;
        event EventHandler<InstitutionFinanciereEventArgs> InstitutionFinanciereDeleteRequest;
    }
}
