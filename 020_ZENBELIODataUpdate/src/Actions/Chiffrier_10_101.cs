/*
 * Reworks the chiffrier database found through the given file. It opens that database through the
 * shared provider. Then, in ImmoFiscale and DetailImmoFiscale, it sets ceduleType to 0 on the
 * first row read for each sousLigneId or DetailId and to 1 on every later row with the same id.
 * Finally it closes and resets the provider.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using Commons.Serialization.Database;
using ZENBELIO.Data.Update.Helpers;

namespace ZENBELIO.Data.Update.Actions
{
    internal class Chiffrier_10_101 : UpdateAction
    {
        private readonly IDatabaseManagerProvider _databaseManagerProvider;

        public Chiffrier_10_101(IDatabaseManagerProvider databaseManagerProvider)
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

            string chiffrierFile = ClientFilesHelper.GetChiffrierFile(fileName);
            // The provider is shared with every other action, so its location is set here before
            // each Open.
            _databaseManagerProvider.Location = chiffrierFile;
            _databaseManagerProvider.Open();

            ResultSet resultSet1 = _databaseManagerProvider.CreateCommand("SELECT * FROM ImmoFiscale").ExecuteResultSet(ResultSetOptions.Updatable);
            HashSet<int> immoFiscaleLignes = new HashSet<int>();
            while (resultSet1.Read())
            {
                // HashSet.Add is true only for an id not yet seen, so ids read as 5, 5, 7 get
                // ceduleType 0, 1, 0; with no ORDER BY, which row counts as first follows the read
                // order.
                resultSet1["ceduleType"] = immoFiscaleLignes.Add((int)resultSet1["sousLigneId"]) ? 0 : 1;
                resultSet1.Update();
            }
            resultSet1.Close();

            ResultSet resultSet2 = _databaseManagerProvider.CreateCommand("SELECT * FROM DetailImmoFiscale").ExecuteResultSet(ResultSetOptions.Updatable);
            HashSet<int> detailImmoFiscaleIds = new HashSet<int>();
            while (resultSet2.Read())
            {
                resultSet2["ceduleType"] = detailImmoFiscaleIds.Add((int)resultSet2["DetailId"]) ? 0 : 1;
                resultSet2.Update();
            }
            resultSet2.Close();

            _databaseManagerProvider.Close();

            _databaseManagerProvider.Reset(true);
        }
    }
}
