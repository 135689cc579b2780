/*
 * Checks that DataUpdateManager brings a client's settings file and its SQL CE data files from
 * data version 1.53 up to the latest, and leaves a file already at the latest version alone. Each
 * test writes an InfFile settings file into a temporary folder and builds the tables an older
 * version would hold. It then runs MustUpdateClient or UpdateClient, reads the version back from
 * the settings file and queries the upgraded tables. xUnit builds a new instance for each test, so
 * each test gets its own folder from a new GUID, and Dispose deletes it.
 */
using System;
using System.Data;
using System.IO;
using Commons;
using Commons.Serialization.Database;
using Xunit;
using ZENBELIO.Data.Update;

namespace ZENBELIO.Tests.Dao
{
    /// <summary>
    /// A client file of an older data version is brought to the latest one when it is opened.
    /// </summary>
    public class DataUpdateTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, so the folder name is one plain path
        /// segment. Nothing is created here until a test writes into it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "zb-upd-" + Guid.NewGuid().ToString("N"));
        private readonly string infFile;
        private readonly string chiffrierFile;

        public DataUpdateTests()
        {
            // <Clients>/Test.g25 and its year folder Test/2025/chiffrier.data, as ClientManager lays them out.
            infFile = Path.Combine(folder, "Test.g25");
            // The "2025" segment must match the Files/Directory value that WriteInfFile stores.
            // The chiffrier is looked for under that year folder.
            chiffrierFile = Path.Combine(folder, "Test", "2025", "chiffrier.data");
        }

        public void Dispose()
        {
            // The check lets Dispose run even when a test never created the folder. Passing true
            // also removes the year subfolders and every data file in them.
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        /// <summary>
        /// Stores the given version under Versions/Data, which Version reads back. It also names
        /// the client file, the chiffrier file and the year folder, so the update manager needs
        /// only the settings file path to find the databases.
        /// </summary>
        private void WriteInfFile(string version)
        {
            Directory.CreateDirectory(folder);
            var inf = new InfFile();
            inf.SetValue("Versions", "Data", version);
            inf.SetValue("Files", "Client", "client.data");
            inf.SetValue("Files", "Chiffrier", "chiffrier.data");
            inf.SetValue("Files", "Directory", "2025");
            inf.Write(infFile);
        }

        /// <summary>
        /// Returns an empty string when the key is absent, so assertions compare plain version
        /// strings.
        /// </summary>
        private static string Version(string file)
        {
            var inf = new InfFile();
            inf.Read(file);
            return inf.GetValue("Versions", "Data", "");
        }

        [Fact]
        public void FileOfVersion153IsUpdatedTo154AndKeepsItsRows()
        {
            // Version 1.53 is one step behind, so exactly one update step must run.
            WriteInfFile("1.53");
            // A 1.53 sub-line table: every column of today's table but the last one, codeGL.
            var database = new SqlCeDatabaseManager(chiffrierFile);
            database.InitializeDatabase(
                "CREATE TABLE SousLigne (id uniqueidentifier NOT NULL PRIMARY KEY, instanceID int, noLigne nvarchar(50), " +
                "noSousLigne nvarchar(50), libelle nvarchar(4000), noIGRF nvarchar(50), noTEDF nvarchar(50), useBVDebitDefault bit, " +
                "useBVCreditDefault bit, bVDebitDefault float, bVCreditDefault float, balanceVerificationDebit float, " +
                "balanceVerificationCredit float, operationDebit float, operationCredit float, useComparatifDebitDefault bit, " +
                "useComparatifCreditDefault bit, comparatifDebitDefault float, comparatifCreditDefault float, TauxImmo nvarchar(50), " +
                "comparatifManuelDebit float, comparatifManuelCredit float, comparatifInitialDebit float, comparatifInitialCredit float, " +
                "comparatif2Debit float, comparatif2Credit float)");
            // A row is inserted before the update so the test can show that the new column is
            // added while existing data stays in place.
            Guid id = Guid.NewGuid();
            using (DbCommandCreator insert = database.CreateCommand("INSERT INTO SousLigne(id, noLigne) VALUES(@id, @noLigne)"))
                insert.AddParameter("@id", id).AddParameter("@noLigne", "1000").ExecuteNonQuery();
            // The database is closed before the update, which opens the same file itself.
            database.Close();

            IDataUpdateManager manager = new DataUpdateManager();
            // MustUpdateClient must be true for the 1.53 file here and false once UpdateClient has
            // run.
            Assert.True(manager.MustUpdateClient(infFile));

            manager.UpdateClient(infFile);

            // The first check pins the result to exactly 1.54, and the next ties it to
            // LatestClientVersion. If a later version is added, the first check fails and this
            // test must be extended.
            Assert.Equal("1.54", Version(infFile));
            Assert.Equal(manager.LatestClientVersion(), Version(infFile));
            Assert.False(manager.MustUpdateClient(infFile));
            database = new SqlCeDatabaseManager(chiffrierFile);
            using (DbCommandCreator select = database.CreateCommand("SELECT id, noLigne, codeGL FROM SousLigne"))
            using (IDataReader reader = select.ExecuteReader())
            {
                Assert.True(reader.Read());
                Assert.Equal(id, (Guid)reader["id"]);
                Assert.Equal("1000", reader["noLigne"]);
                // The old row keeps its values, and the added codeGL column reads as DBNull for
                // it.
                Assert.Equal(DBNull.Value, reader["codeGL"]);
            }
            database.Close();
        }

        [Fact]
        public void FileOfLatestVersionIsLeftAlone()
        {
            IDataUpdateManager manager = new DataUpdateManager();
            // The version is written from LatestClientVersion itself, so this case follows any
            // later version without change.
            WriteInfFile(manager.LatestClientVersion());

            Assert.False(manager.MustUpdateClient(infFile));
            // No database file exists: an update that tried to run a script would fail.
            manager.UpdateClient(infFile);

            // The chiffrier file still does not exist, which shows that UpdateClient neither
            // created nor opened a database for a file already at the latest version.
            Assert.Equal(manager.LatestClientVersion(), Version(infFile));
            Assert.False(File.Exists(chiffrierFile));
        }

        [Fact]
        public void FileWithoutFileNamesIsUpdatedInItsOwnFolder()
        {
            // A settings file that names no data files: the default names are used, under the
            // client's year folder for the chiffrier and beside the settings file for the firm.
            Directory.CreateDirectory(folder);
            // Only the data version and the year folder are set. 1.53 makes the client update
            // necessary, and the file names must come from defaults.
            var inf = new InfFile();
            inf.SetValue("Versions", "Data", "1.53");
            inf.SetValue("Files", "Directory", "2025");
            inf.Write(infFile);
            var database = new SqlCeDatabaseManager(chiffrierFile);
            // A SousLigne table with two columns is enough for the update to add codeGL to it.
            database.InitializeDatabase("CREATE TABLE SousLigne (id uniqueidentifier NOT NULL PRIMARY KEY, noLigne nvarchar(50))");
            database.Close();
            string cabinetInf = Path.Combine(folder, "Cabinet.info");
            // An InfFile with no values at all, so the cabinet file names no version and no files.
            new InfFile().Write(cabinetInf);
            string commonFile = Path.Combine(folder, "common.data");
            database = new SqlCeDatabaseManager(commonFile);
            // Personne holds only id and nom here. The later SELECT names Notes and titre, which
            // the cabinet update must add.
            database.InitializeDatabase("CREATE TABLE Personne (id uniqueidentifier NOT NULL PRIMARY KEY, nom nvarchar(50))");
            database.Close();

            IDataUpdateManager manager = new DataUpdateManager();
            // UpdateClient is called without MustUpdateClient first, so it checks the version on
            // its own.
            manager.UpdateClient(infFile);
            manager.UpdateCabinet(cabinetInf);

            Assert.Equal("1.54", Version(infFile));
            database = new SqlCeDatabaseManager(chiffrierFile);
            // ExecuteNonQuery is used on a SELECT only so that the statement runs. It throws if a
            // named column is missing, and that is all this check relies on.
            using (DbCommandCreator select = database.CreateCommand("SELECT codeGL FROM SousLigne"))
                select.ExecuteNonQuery();
            database.Close();
            database = new SqlCeDatabaseManager(commonFile);
            using (DbCommandCreator select = database.CreateCommand("SELECT Notes, titre FROM Personne"))
                select.ExecuteNonQuery();
            database.Close();
        }
    }
}
