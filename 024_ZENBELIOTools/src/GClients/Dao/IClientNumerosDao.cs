/*
 * Loads the ClientNumeros record for a client id and saves it back.
 */
using ZENBELIO.Tools.GClients.Data;

namespace ZENBELIO.Tools.GClients.Dao
{
    public interface IClientNumerosDao
    {
        #region Methods

        ClientNumeros Load(int clientId);

        void Save(ClientNumeros clientNumeros);

        #endregion
    }
}
