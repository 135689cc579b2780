/*
 * Runs a text script against a database as one transaction. The script is cut into commands at
 * each "GO;", and the database at the path from the subclass hook is opened. Every command runs
 * inside the transaction, and a failure rolls it all back before the exception is rethrown.
 */
using System;
using System.Data;
using System.Linq;
using ZENBELIO.Data.Update;
using Commons.Serialization.Database;

namespace ZENBELIO.Data.Update.Actions.Generics
{
    internal abstract class DatabaseUpdateScript : UpdateAction
    {
        /// <summary>
        /// Supplies the raw script text that GetCommands splits into commands.
        /// </summary>
        private readonly IScriptProvider scriptProvider;
        private readonly IDatabaseManagerProvider databaseManagerProvider;

        protected DatabaseUpdateScript(IScriptProvider scriptProvider, IDatabaseManagerProvider databaseManagerProvider)
        {
            if (scriptProvider == null) throw new ArgumentNullException("scriptProvider");
            if (databaseManagerProvider == null) throw new ArgumentNullException("databaseManagerProvider");

            this.scriptProvider = scriptProvider;
            this.databaseManagerProvider = databaseManagerProvider;
        }

        /// <summary>
        /// Fonction hook pour permettre de calculer le chemin d'accès absolu du fichier filename.
        /// </summary>
        protected abstract string GetDatabaseFile(string fileName);

        /// <summary>
        /// Being sealed, subclasses can change only the path, through GetDatabaseFile; the base
        /// Update runs before the database is touched.
        /// </summary>
        public sealed override void Update(string fileName)
        {
            base.Update(fileName);

            databaseManagerProvider.Location = GetDatabaseFile(fileName);
            databaseManagerProvider.Open();
            using (IDbTransaction transaction = databaseManagerProvider.DatabaseManager.BeginTransaction())
            {
                try
                {
                    foreach (string command in GetCommands())
                        using (DbCommandCreator cmd = databaseManagerProvider.CreateCommand(command))
                        {
                            // Binding each command to the one transaction lets the commit or
                            // rollback cover all of them together.
                            cmd.Transaction = transaction;
                            cmd.ExecuteNonQuery();
                        }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    try
                    {
                        // If the rollback itself throws, that error is swallowed and only the
                        // original message is printed; the original exception is rethrown either
                        // way.
                        transaction.Rollback();
                    }
                    catch
                    {
                        Console.WriteLine("Mise à jour de la base de données IMPOSSIBLE: " + ex.Message);
                    }
                    throw;
                }
            }

            databaseManagerProvider.Close();
            databaseManagerProvider.Reset(true);
        }

        /// <summary>
        /// Example: "A;GO;\r\nGO;B" splits into "A;", "\r\n" and "B"; the CRLF-only piece is
        /// dropped, leaving two commands. Pieces holding only spaces or a lone "\n" are kept.
        /// </summary>
        private string[] GetCommands()
        {
            //GO; sur la ligne indique la fin d'un script.
            //CreateTableOrView();GO;CreateTableOrView();

            return scriptProvider.ScriptContent
                .Split(new string[] { "GO;" }, StringSplitOptions.RemoveEmptyEntries)
                .Where(s => !string.IsNullOrEmpty(s.Replace("\r\n", string.Empty))).ToArray();
        }
    }
}
