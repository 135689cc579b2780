/*
 * Loads a client by its noDossier value and saves a client back.
 */
using ZENBELIO.Tools.GClients.Data;

namespace ZENBELIO.Tools.GClients.Dao
{
    public interface IClientDao
    {
        #region Methods

        Data.Client Load(string noDossier);

        void Save(Data.Client client);

        #endregion
    }
}
