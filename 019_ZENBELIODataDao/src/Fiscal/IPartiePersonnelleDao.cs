using System.Collections.Generic;
using Commons.Serialization.DAO;
using ZENBELIO.Data.Fiscal;

namespace ZENBELIO.Data.Dao.Fiscal
{
    /// <summary>
    /// Declares data access that runs Update or SaveAll over a whole sequence of PartiePersonnelle
    /// objects.
    /// </summary>
    public interface IPartiePersonnelleDao : IDaoBase<PartiePersonnelle>
    {
        void Update(IEnumerable<PartiePersonnelle> partiePersonnelles);
        void SaveAll(IEnumerable<PartiePersonnelle> partiePersonnelles);
    }
}
