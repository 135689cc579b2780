/*
 * Declares data access for Appellation, adding GetAll to list every one.
 */
using System.Collections.Generic;
using Commons.Serialization.DAO;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Dao.Personnes
{
    public interface IAppellationDao : IDaoBase<Appellation>
    {
        IEnumerable<Appellation> GetAll();
    }
}
