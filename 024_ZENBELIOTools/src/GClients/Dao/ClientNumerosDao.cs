/*
 * Maps the clientnumeros table onto ClientNumeros through the DaoBase helpers. That table holds
 * federal and provincial registration numbers keyed by ClientID. Load filters by a client id, and
 * Save hands a record to the base class. GestionClientProvider uses both to create or merge the
 * numbers for the client it found through ClientDao.
 */
using ZENBELIO.Tools.GClients.Data;
using Npgsql;

namespace ZENBELIO.Tools.GClients.Dao
{
    internal class ClientNumerosDao : DaoBase, IClientNumerosDao
    {
        #region Constructor

        public ClientNumerosDao(NpgsqlConnection connection) : base(connection) 
        {
            // ClientID feeds the inherited Id, so a ClientNumeros record carries the same Id as
            // its clients row.
            RegisterDatabaseFieldMapping("ClientID", "Id");
            RegisterDatabaseFieldMapping("InDBOnly", "InDBOnly");
            RegisterDatabaseFieldMapping("FedNoEntreprise", "FedNoEntreprise");
            RegisterDatabaseFieldMapping("FedNoTPS", "FedNoTps");
            RegisterDatabaseFieldMapping("FedNoCompteEmpl", "FedNoCompteEmpl");
            RegisterDatabaseFieldMapping("FedNoIdent", "FedNoIdent");
            RegisterDatabaseFieldMapping("ProvIdentCO17", "ProvIdentCO17");
            RegisterDatabaseFieldMapping("ProvNoTVQ", "ProvNoTvq");
            RegisterDatabaseFieldMapping("ProvNoCSST", "ProvNoCsst");
            RegisterDatabaseFieldMapping("ProvNoEmpl", "ProvNoEmpl");
            RegisterDatabaseFieldMapping("ProvNEQ", "ProvNeq");
            RegisterDatabaseFieldMapping("Annule", "Annule");
            RegisterDatabaseFieldMapping("DateImmatriculation", "DateImmatriculation");
        }

        #endregion

        #region Protected properties

        protected override string TableName
        {
            get { return "clientnumeros"; }
        }

        protected override string PrimaryKey
        {
            get { return "ClientID"; }
        }

        #endregion


        #region Public methods

        public ClientNumeros Load(int clientId)
        {
            ClientNumeros client = new ClientNumeros();

            // clientId is an int, so it goes into the clause as bare digits with no quoting, e.g.
            // WHERE "ClientID"=42.
            Load(client, string.Format("WHERE \"ClientID\"={0}", clientId));

            return client;
        }

        public void Save(ClientNumeros client)
        {
            // Narrows the base Save to ClientNumeros for the IClientNumerosDao contract.
            base.Save(client);
        }

        #endregion
    }
}
