/*
 * Exercises SqlCeDatabaseManager against a real SQL Server Compact file in a temporary folder. It
 * covers creating a database from a script, parameterised commands, readers and scalar reads,
 * TableDirect and SQL result sets that insert or update rows, rollback, and the error for a file
 * that is not a database of this engine. Each test instance builds a manager for client.data
 * before any file exists. Dispose disposes the manager before deleting the folder.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using Commons.Serialization.Database;
using Xunit;

namespace ZENBELIO.Tests.Database
{
    public class SqlCeDatabaseManagerTests : IDisposable
    {
        // SQL CE dialect as the create scripts write it, split on "GO;".
        private const string CreateScript =
            "CREATE TABLE Personne (id uniqueidentifier NOT NULL DEFAULT (NEWID()), nom nvarchar(100), " +
            "notes NTEXT, taux real, montant float, actif bit, creation datetime DEFAULT (GETDATE()))GO;\n" +
            "CREATE TABLE Sequences (no int IDENTITY(1,1) PRIMARY KEY, nom nvarchar(50))GO;\n";

        /// <summary>
        /// Each test instance gets its own folder from a new GUID, so tests never share a database
        /// file.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "zb-db-" + Guid.NewGuid().ToString("N"));
        private readonly string file;
        private readonly SqlCeDatabaseManager manager;

        public SqlCeDatabaseManagerTests()
        {
            file = Path.Combine(folder, "client.data");
            // Only the path is given here, and no file exists yet. The tests create it through
            // InitializeDatabase or, in the last test, write it by hand.
            manager = new SqlCeDatabaseManager(file);
        }

        public void Dispose()
        {
            // Disposing first closes the connection, so the database file is no longer in use when
            // the folder is deleted.
            manager.Dispose();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        [Fact]
        public void CreatesDatabaseThenStoresAndReadsRowsWithParametersAndTableDirect()
        {
            manager.InitializeDatabase(CreateScript);

            // AddParameter returns the command, so calls chain. It takes Guid, string, float,
            // decimal and bool values. notes and creation are left out, so notes stays null and
            // creation takes its GETDATE() default.
            var id = Guid.NewGuid();
            using (var command = manager.CreateCommand(
                "INSERT INTO Personne (id, nom, taux, montant, actif) VALUES (@id, @nom, @taux, @montant, @actif)"))
                command.AddParameter("@id", id).AddParameter("@nom", "Tremblay").AddParameter("@taux", 0.15f)
                    .AddParameter("@montant", 12.5m).AddParameter("@actif", true).ExecuteNonQuery();

            // TableDirect opens Personne by name with no SQL. The new record is filled by ordinal:
            // 1 is nom and 2 is notes, set to DBNull. id and creation get their column defaults.
            using (var command = manager.CreateCommand("Personne", CommandType.TableDirect))
            using (ResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Updatable))
            {
                UpdatableRecord record = resultSet.CreateRecord();
                record.SetString(1, "Gagnon");
                record.SetValue(2, DBNull.Value);
                resultSet.Insert(record);
            }

            // The WHERE clause matches only the first row. ISNULL turns its null notes into the
            // literal 'aucune', and CONVERT(int, montant) turns 12.5 into 12, dropping the
            // fraction.
            using (var command = manager.CreateCommand(
                "SELECT id, ISNULL(notes, 'aucune'), taux, montant, actif, CONVERT(int, montant) FROM Personne WHERE nom = @nom"))
            using (IDataReader reader = command.AddParameter("@nom", "Tremblay").ExecuteReader())
            {
                Assert.True(reader.Read());
                Assert.Equal(id, (Guid)reader[0]);
                Assert.Equal("aucune", reader[1]);
                // taux is a real column and reads back as a float. montant is a float column and
                // reads back as a double, even though a decimal 12.5m was written.
                Assert.Equal(0.15f, (float)reader[2]);
                Assert.Equal(12.5, (double)reader[3]);
                Assert.True((bool)reader[4]);
                Assert.Equal(12, Convert.ToInt32(reader[5]));
                // Only one row matches the name, so a second Read returns false.
                Assert.False(reader.Read());
            }

            using (var command = manager.CreateCommand("Personne", CommandType.TableDirect))
            using (ResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Scrollable))
            {
                // The second row read is the one inserted through the result set. Its id comes
                // from NEWID() and its creation value from GETDATE(), so neither is empty.
                Assert.True(resultSet.Read());
                Assert.True(resultSet.Read());
                Assert.Equal("Gagnon", resultSet[1]);
                Assert.NotEqual(Guid.Empty, (Guid)resultSet[0]);
                // Indexing by column name works as well as indexing by ordinal.
                Assert.IsType<DateTime>(resultSet["creation"]);
                Assert.False(resultSet.Read());
            }

            // Sequences has an IDENTITY(1,1) key, so the first row inserted gets no = 1, which
            // ExecuteScalar returns as an int.
            using (var command = manager.CreateCommand("INSERT INTO Sequences (nom) VALUES (@nom)"))
                command.AddParameter("@nom", "a").ExecuteNonQuery();
            using (var command = manager.CreateCommand("SELECT no FROM Sequences"))
                Assert.Equal(1, (int)command.ExecuteScalar());
        }

        [Fact]
        public void InitializingAnExistingDatabaseDropsEveryTableAndItsRows()
        {
            manager.InitializeDatabase(CreateScript);
            using (var command = manager.CreateCommand("INSERT INTO Personne (nom) VALUES (@nom)"))
                command.AddParameter("@nom", "Roy").ExecuteNonQuery();
            // Ancienne is not in the script. Its absence after the second InitializeDatabase shows
            // that the whole database is cleared, not just that the script is run again.
            using (var command = manager.CreateCommand("CREATE TABLE Ancienne (x int)"))
                command.ExecuteNonQuery();

            manager.InitializeDatabase(CreateScript);

            using (var command = manager.CreateCommand("SELECT COUNT(*) FROM Personne"))
                Assert.Equal(0L, Convert.ToInt64(command.ExecuteScalar()));
            // INFORMATION_SCHEMA.TABLES lists the database's tables, so zero rows named Ancienne
            // means the table is gone.
            using (var command = manager.CreateCommand(
                "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @name"))
                Assert.Equal(0L, Convert.ToInt64(command.AddParameter("@name", "Ancienne").ExecuteScalar()));
        }

        [Fact]
        public void ResultSetUpdateWritesTheChangedValueOfTheCurrentRow()
        {
            manager.InitializeDatabase(CreateScript);
            using (var command = manager.CreateCommand("INSERT INTO Personne (nom, taux) VALUES ('a', 1)"))
                command.ExecuteNonQuery();

            // An updatable result set over a SQL SELECT. The value assigned through the name
            // indexer reaches the file only when Update is called.
            using (var command = manager.CreateCommand("SELECT * FROM Personne"))
            using (ResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Updatable))
            {
                Assert.True(resultSet.Read());
                // 2f is a float, which matches taux's real type.
                resultSet["taux"] = 2f;
                resultSet.Update();
            }

            using (var command = manager.CreateCommand("SELECT taux FROM Personne"))
                Assert.Equal(2f, (float)command.ExecuteScalar());
        }

        [Fact]
        public void RolledBackTransactionLeavesTheDatabaseAsItWas()
        {
            manager.InitializeDatabase(CreateScript);
            // BeginTransaction needs an open connection, so Open comes before it.
            manager.Open();

            using (IDbTransaction transaction = manager.BeginTransaction())
            {
                using (var command = manager.CreateCommand("INSERT INTO Personne (nom) VALUES ('Roy')"))
                {
                    // The command is bound to the transaction, so Rollback undoes its insert.
                    command.Transaction = transaction;
                    command.ExecuteNonQuery();
                }
                transaction.Rollback();
            }

            // A count of zero after the rollback shows that the insert did not persist.
            using (var command = manager.CreateCommand("SELECT COUNT(*) FROM Personne"))
                Assert.Equal(0L, Convert.ToInt64(command.ExecuteScalar()));
        }

        [Fact]
        public void OpeningAFileOfAnotherEngineFails()
        {
            // Nothing else creates the folder in this test, and it is needed to write a plain text
            // file at the database path.
            Directory.CreateDirectory(folder);
            File.WriteAllText(file, "not a database of this engine");

            Assert.Throws<SqlCeInvalidDatabaseFormatException>(() => manager.Open());
        }
    }
}
