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
            // A unique folder per run keeps runs from sharing common.db. The finally block deletes
            // it even when an assertion fails, so no database file is left in the temp directory.
            string folder = Path.Combine(Path.GetTempPath(), "zb-old-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var database = new SQLiteDatabase(Path.Combine(folder, "common.db"));
                database.ExecuteCommand("CREATE TABLE Institution (nom TEXT); INSERT INTO Institution VALUES ('Caisse');");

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
    }
}
