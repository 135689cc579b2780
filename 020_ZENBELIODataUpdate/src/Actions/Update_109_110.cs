using System;
using Commons.Serialization.Database;
using ZENBELIO.Data.Update.Helpers;

namespace ZENBELIO.Data.Update.Actions
{
    /// <summary>
    /// Hop 1.09 to 1.10: lines (table Ligne) get a Guid id so that entries can point at them. The
    /// rows already there are given the empty Guid, which the chiffrier load takes as "no id yet"
    /// and replaces with a new one.
    /// </summary>
    internal class Update_109_110 : UpdateAction
    {
        private readonly IDatabaseManagerProvider _databaseManagerProvider;

        public Update_109_110(IDatabaseManagerProvider databaseManagerProvider)
        {
            if (databaseManagerProvider == null)
            {
                throw new ArgumentNullException("databaseManagerProvider");
            }

            _databaseManagerProvider = databaseManagerProvider;
        }

        public override void Update(string fileName)
        {
            base.Update(fileName);

            _databaseManagerProvider.Location = ClientFilesHelper.GetChiffrierFile(fileName);
            _databaseManagerProvider.Open();

            using (DbCommandCreator command = _databaseManagerProvider.CreateCommand("ALTER TABLE Ligne ADD id uniqueidentifier"))
            {
                command.ExecuteNonQuery();
            }

            ResultSet resultSet = _databaseManagerProvider.CreateCommand("SELECT * FROM Ligne").ExecuteResultSet(System.Data.SqlServerCe.ResultSetOptions.Updatable);
            while (resultSet.Read())
            {
                resultSet["id"] = Guid.Empty;
                resultSet.Update();
            }
            resultSet.Close();

            _databaseManagerProvider.Close();
            _databaseManagerProvider.Reset(true);
        }
    }
}
