/*
 * Gives the DatabaseUpdateScript base the common data file as its database file, found by
 * CommonDataFileHelper in the folder of the given INF file.
 */
using Commons.Serialization.Database;
using ZENBELIO.Data.Update.Helpers;

namespace ZENBELIO.Data.Update.Actions.Generics
{
    internal sealed class CabinetDatabaseUpdateScript : DatabaseUpdateScript
    {
        public CabinetDatabaseUpdateScript(IScriptProvider scriptProvider, IDatabaseManagerProvider databaseManagerProvider) : base(scriptProvider, databaseManagerProvider)
        {
        }

        protected override string GetDatabaseFile(string fileName)
        {
            return CommonDataFileHelper.GetCommonDataFile(fileName);
        }
    }
}
