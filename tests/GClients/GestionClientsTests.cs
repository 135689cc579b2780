/*
 * Runs client-file saves against a local PostgreSQL database of clients and their registration
 * numbers, checking how numbers flow between the file and the clientnumeros table. Each test
 * inserts rows under a random client ID with Npgsql and opens a new client file named after that
 * dossier through the program's shared container. It saves, then reads the table back, and a
 * finally block deletes the rows again. GClientsSettings supplies the connection settings that the
 * provider reads. WithClientFile sets the domain flag for the length of the action and restores it
 * afterwards.
 */
using System;
using System.Configuration;
using System.IO;
using Commons.DependencyInjection;
using Npgsql;
using Xunit;
using ZENBELIO.Core.Managers;
using ZENBELIO.Tests.Converter;
using ZENBELIO.Tools.GClients;

namespace ZENBELIO.Tests.GClients
{
    /// <summary>
    /// The gclients_* settings as 014's Settings holds them, pointed at the local PostgreSQL that
    /// tests/GClients/pg-setup.sh prepares (password "postgres", stored encrypted).
    /// </summary>
    internal sealed class GClientsSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// Each property reads its value through the settings indexer. When no configuration
        /// overrides it, DefaultSettingValue supplies the value, so these defaults point the
        /// provider at the local server.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("127.0.0.1")]
        public string gclients_adrip => (string)this["gclients_adrip"];

        [ApplicationScopedSetting, DefaultSettingValue("5432")]
        public string gclients_port => (string)this["gclients_port"];

        [ApplicationScopedSetting, DefaultSettingValue("postgres")]
        public string gclients_user => (string)this["gclients_user"];

        [ApplicationScopedSetting, DefaultSettingValue("EiG2AE4qb7/iXxW30O7TJA==")]
        public string gclients_pwd => (string)this["gclients_pwd"];

        [ApplicationScopedSetting, DefaultSettingValue("gestionclients")]
        public string gclients_db => (string)this["gclients_db"];

        [ApplicationScopedSetting, DefaultSettingValue("UTF8")]
        public string gclients_enc => (string)this["gclients_enc"];
    }

    public class GestionClientsTests
    {
        /// <summary>
        /// Used by the tests' own setup, assertions and clean-up. It reaches the same server and
        /// database as GClientsSettings.
        /// </summary>
        private const string ConnectionString = "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres;Database=gestionclients";

        /// <summary>
        /// Each call opens and closes its own connection with no transaction, so every statement is
        /// committed as soon as it runs. Parameters are name/value tuples, and a null value is sent
        /// as DBNull so a column can be set to NULL.
        /// </summary>
        private static void Execute(string sql, params (string, object)[] parameters)
        {
            using (var connection = new NpgsqlConnection(ConnectionString))
            {
                connection.Open();
                using (var cmd = new NpgsqlCommand(sql, connection))
                {
                    foreach (var (name, value) in parameters)
                        cmd.Parameters.AddWithValue(name, value ?? DBNull.Value);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Runs a query with one id parameter and returns the first column of the first row. It
        /// returns null when no row matches.
        /// </summary>
        private static object Scalar(string sql, int id)
        {
            using (var connection = new NpgsqlConnection(ConnectionString))
            {
                connection.Open();
                using (var cmd = new NpgsqlCommand(sql, connection))
                {
                    cmd.Parameters.AddWithValue("id", id);
                    return cmd.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// Opens a new client file named after the dossier with the program's container, the
        /// in-house domain flag set and the provider connected as Program.Main connects it.
        /// </summary>
        private static void WithClientFile(string noDossier, Action<IClientManager, IEntrepriseClientManager> action)
        {
            // The flag is static and shared by the whole process. Its previous value is kept and
            // restored in the outer finally, even when the action throws.
            bool wasDomain = Commons.SecurityUtils.IsDomainRenteza;
            Commons.SecurityUtils.IsDomainRenteza = true;
            try
            {
                // The shared container gives the same managers the program resolves, so the file,
                // the client data and the provider come from one place.
                IContainer container = ProgramContainer.Shared;
                var clientManager = container.Resolve<IClientManager>();
                var entrepriseClientManager = container.Resolve<IEntrepriseClientManager>();
                var provider = container.Resolve<GestionClientProvider>();
                // The provider is connected before the file is created, so the save inside the
                // action can reach the database.
                provider.initConnection(new GClientsSettings());
                {
                    // The file is named after the dossier number, the same value the test put in
                    // clients.nodossier. That value links the saved client to the row.
                    clientManager.New(Path.Combine(ProgramContainer.ClientsDirectory, noDossier + ".g25"));
                    try
                    {
                        action(clientManager, entrepriseClientManager);
                    }
                    finally
                    {
                        // Close runs in a finally, so a failing assertion in the action still
                        // closes the file.
                        clientManager.Close();
                    }
                }
            }
            finally
            {
                Commons.SecurityUtils.IsDomainRenteza = wasDomain;
            }
        }

        [Fact]
        public void SaveSyncsRegistrationNumbersBothWays()
        {
            // A random ID of at least 100000 gives each run its own clients row. The dossier
            // number "GC" plus the ID is derived from it.
            int id = new Random().Next(100000, int.MaxValue);
            string noDossier = "GC" + id;
            Execute("INSERT INTO clients (\"ID\", \"nodossier\", \"NomEntreprise\") VALUES (@id, @no, 'Ferme Test')", ("id", id), ("no", noDossier));
            // The table starts with a federal business number and a provincial identification
            // number but no TVQ number.
            Execute("INSERT INTO clientnumeros (\"ClientID\", \"FedNoEntreprise\", \"ProvIdentCO17\") VALUES (@id, '123456789', '1234567890IC0001')", ("id", id));
            try
            {
                WithClientFile(noDossier, (clientManager, entrepriseClientManager) =>
                {
                    var client = entrepriseClientManager.EntrepriseClient;
                    // The file sets a TVQ number the table lacks, and a federal number that
                    // differs from the table's.
                    client.NumerosProvinciaux.NoTVQ = "1234567890TQ0001";
                    client.NumerosFederaux.NoEntreprise = "999999999";

                    clientManager.Save();

                    // The database value wins where it is set; the file fills what it lacks.
                    Assert.Equal("123456789", client.NumerosFederaux.NoEntreprise);
                    // The provincial business number is filled from the first ten characters of
                    // the identification number: 1234567890IC0001 gives 1234567890.
                    Assert.Equal("1234567890IC0001", client.NumerosProvinciaux.NoIdentSociete);
                    Assert.Equal("1234567890", client.NumerosProvinciaux.NoEntreprise);
                    // The TVQ number the table lacked is written there from the file, and InDBOnly
                    // reads true for the row afterwards.
                    Assert.Equal("1234567890TQ0001", Scalar("SELECT \"ProvNoTVQ\" FROM clientnumeros WHERE \"ClientID\"=@id", id));
                    Assert.Equal(true, Scalar("SELECT \"InDBOnly\" FROM clientnumeros WHERE \"ClientID\"=@id", id));
                });
            }
            finally
            {
                // The clientnumeros rows are removed before the clients row they name by ClientID.
                Execute("DELETE FROM clientnumeros WHERE \"ClientID\"=@id", ("id", id));
                Execute("DELETE FROM clients WHERE \"ID\"=@id", ("id", id));
            }
        }

        [Fact]
        public void FirstSyncCreatesTheNumbersRowFromTheFile()
        {
            int id = new Random().Next(100000, int.MaxValue);
            string noDossier = "GC" + id;
            // Only a clients row exists, with no clientnumeros row, so the save must insert one.
            Execute("INSERT INTO clients (\"ID\", \"nodossier\") VALUES (@id, @no)", ("id", id), ("no", noDossier));
            try
            {
                WithClientFile(noDossier, (clientManager, entrepriseClientManager) =>
                {
                    entrepriseClientManager.EntrepriseClient.NumerosProvinciaux.NoNEQ = "1167891234";

                    clientManager.Save();

                    // The NEQ set in the file reads back from a clientnumeros row for this ID,
                    // which shows that the save created the row.
                    Assert.Equal("1167891234", Scalar("SELECT \"ProvNEQ\" FROM clientnumeros WHERE \"ClientID\"=@id", id));
                });
            }
            finally
            {
                Execute("DELETE FROM clientnumeros WHERE \"ClientID\"=@id", ("id", id));
                Execute("DELETE FROM clients WHERE \"ID\"=@id", ("id", id));
            }
        }

        // A numbers row saved as new for a client that already has one (another workstation made
        // the first link meanwhile) updates that row.
        [Fact]
        public void NewNumbersRowOfAClientThatHasOneUpdatesIt()
        {
            int id = new Random().Next(100000, int.MaxValue);
            Execute("INSERT INTO clients (\"ID\", \"nodossier\") VALUES (@id, @no)", ("id", id), ("no", "GC" + id));
            Execute("INSERT INTO clientnumeros (\"ClientID\", \"FedNoEntreprise\") VALUES (@id, '111111111')", ("id", id));
            try
            {
                // The DAO is used directly with no client file. Initialize must return true for
                // the test's connection string, and using disposes the locator.
                using (var locator = new ZENBELIO.Tools.GClients.Locator.DaoServiceLocator())
                {
                    Assert.True(locator.Initialize(ConnectionString));
                    // The object is saved for a client that already has a numbers row holding
                    // 111111111.
                    locator.Lookup<ZENBELIO.Tools.GClients.Dao.IClientNumerosDao>().Save(new ZENBELIO.Tools.GClients.Data.ClientNumeros { Id = id, InDBOnly = true, FedNoEntreprise = "123456789", Annule = false });
                }

                // The existing row now holds the new federal number.
                Assert.Equal("123456789", Scalar("SELECT \"FedNoEntreprise\" FROM clientnumeros WHERE \"ClientID\"=@id", id));
            }
            finally
            {
                Execute("DELETE FROM clientnumeros WHERE \"ClientID\"=@id", ("id", id));
                Execute("DELETE FROM clients WHERE \"ID\"=@id", ("id", id));
            }
        }
    }
}
