/*
 * Gives the DatabaseUpdateScript base the chiffrier database as its database file, found by
 * ClientFilesHelper under the folder built from the given INF file.
 */
using Commons.Serialization.Database;
using ZENBELIO.Data.Update.Helpers;

namespace ZENBELIO.Data.Update.Actions.Generics
{
    internal sealed class ChiffrierDatabaseUpdateScript : DatabaseUpdateScript
    {
        public ChiffrierDatabaseUpdateScript(IScriptProvider scriptProvider, IDatabaseManagerProvider databaseManagerProvider) : base(scriptProvider, databaseManagerProvider)
        {
        }

        protected override string GetDatabaseFile(string fileName)
        {
            return ClientFilesHelper.GetChiffrierFile(fileName);
        }
    }
}
