/*
 * Declares data access for IPersonne, adding GetAll to list every person.
 */
using System.Collections.Generic;
using ZENBELIO.Data.Personnes;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Personnes
{
    public interface IPersonneDao : IDaoBase<IPersonne>
    {
        IEnumerable<IPersonne> GetAll();
    }
}
