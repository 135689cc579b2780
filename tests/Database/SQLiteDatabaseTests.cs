/*
 * Tests SQLiteDatabase on a database file in a fresh temp folder, which each test deletes with its
 * contents in finally. One test checks that one command creating and filling a table can be read
 * back through BeginRead, Reader and EndRead. The other checks that a failed command, scalar query
 * or read does not stop the next one from running.
 */
using System;
using System.IO;
using FileHandler.Database;
using Xunit;

namespace ZENBELIO.Tests.Database
{
    public class SQLiteDatabaseTests
    {
        [Fact]
        public void OldFormatDatabaseIsReadThroughSQLite()
        {
            string folder = Path.Combine(Path.GetTempPath(), "zb-old-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // The database file is created in an empty folder.
                var database = new SQLiteDatabase(Path.Combine(folder, "common.db"));
                // One command runs two statements: it creates the table and inserts a row.
                database.ExecuteCommand("CREATE TABLE Institution (nom TEXT); INSERT INTO Institution VALUES ('Caisse');");

                // BeginRead opens Reader, and EndRead must close it before the next command.
                database.BeginRead("SELECT nom FROM Institution");
                Assert.True(database.Reader.Read());
                Assert.Equal("Caisse", database.Reader.GetString(0));
                database.EndRead();
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // A command that fails (here a syntax error) leaves the object usable: the next command runs.
        [Fact]
        public void FailedCommandLeavesTheDatabaseUsable()
        {
            string folder = Path.Combine(Path.GetTempPath(), "zb-fail-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var database = new SQLiteDatabase(Path.Combine(folder, "common.db"));
                database.ExecuteCommand("CREATE TABLE Institution (nom TEXT)");

                // Inserting into a missing table throws, and the next insert still has to work.
                Assert.ThrowsAny<Exception>(() => database.ExecuteCommand("INSERT INTO Nothing VALUES (1)"));
                database.ExecuteCommand("INSERT INTO Institution VALUES ('Caisse')");
                Assert.ThrowsAny<Exception>(() => database.ExecuteScalar("SELECT nom FROM Nothing"));
                Assert.Equal("Caisse", database.ExecuteScalar("SELECT nom FROM Institution"));
                // After a failed BeginRead, a new BeginRead must still open a reader.
                Assert.ThrowsAny<Exception>(() => database.BeginRead("SELECT nom FROM Nothing"));
                database.BeginRead("SELECT nom FROM Institution");
                Assert.True(database.Reader.Read());
                database.EndRead();
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
