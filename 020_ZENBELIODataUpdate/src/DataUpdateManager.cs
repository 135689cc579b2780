/*
 * Brings a client or cabinet data set up to the newest schema version by running registered update
 * steps as a chain. The current version is read from an INF file, and each step pairs a source and
 * destination version with one or more actions. The chain starts at the step whose source matches
 * the stored version and follows each destination to the next matching source. After every step
 * the new version is written back to the INF file, so a run that fails part way leaves the last
 * finished version recorded. All actions share one database manager provider, and the steps run
 * one after another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons;
using Commons.Serialization.Database;
using ZENBELIO.Data.Update.ScriptProviders;
using ZENBELIO.Data.Update.Actions;
using ZENBELIO.Data.Update.Actions.Generics;

namespace ZENBELIO.Data.Update
{
    public sealed class DataUpdateManager : IDataUpdateManager
    {
        /// <summary>
        /// Section and key under which each kind of INF file stores its schema version; client and
        /// cabinet use the same section name with different keys.
        /// </summary>
        private const string CabinetVersionSection = "Versions";
        private const string CabinetVersionKey = "CommonData";
        private const string ClientVersionSection = "Versions";
        private const string ClientVersionKey = "Data";
        /// <summary>
        /// Version assumed when the INF file has no version entry or a null version is saved, and
        /// reported as latest when no steps are registered.
        /// </summary>
        private const string DefaultVersion = "1.0";

        /// <summary>
        /// Steps are kept in registration order; GetActionLists takes the first step whose source
        /// matches, so order decides which one wins if two share a source.
        /// </summary>
        private readonly List<UpdateActionList> _clientActionLists;
        private readonly List<UpdateActionList> _cabinetActionLists;
        /// <summary>
        /// One provider is handed to every action built here, so only one action may use it at a
        /// time.
        /// </summary>
        private readonly IDatabaseManagerProvider _databaseManagerProvider; 

        public DataUpdateManager()
        {
            _clientActionLists = new List<UpdateActionList>();
            _cabinetActionLists = new List<UpdateActionList>();
            _databaseManagerProvider = new SqlCeDatabaseManagerProvider();
            // InitializeLists passes _databaseManagerProvider to the actions, so it must run after
            // the provider is created.
            InitializeLists();
        }

        /// <summary>
        /// Registers one cabinet step from 1.0 to 1.01 and a client chain from 1.0 to 1.54, each
        /// destination being the next step's source. A new version needs a step whose source is the
        /// current last destination, appended at the end, because LatestClientVersion reads the
        /// last one registered.
        /// </summary>
        private void InitializeLists()
        {
            AddCabinetUpdateActionList(DefaultVersion, "1.01", CabinetScriptFile("ZENBELIO.Data.Update.Scripts.Cabinet_100_101.sql"));

            // This step runs the chiffrier script first and then the Chiffrier_10_101 pass,
            // because UpdateActionList runs its actions in the order given.
            AddClientUpdateActionList(DefaultVersion, "1.01", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_10_101.sql"), new Chiffrier_10_101(_databaseManagerProvider));
            AddClientUpdateActionList("1.01", "1.02", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_101_102.sql"));
            AddClientUpdateActionList("1.02", "1.03", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_102_103.sql"));
            AddClientUpdateActionList("1.03", "1.04", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_103_104.sql"));
            AddClientUpdateActionList("1.04", "1.05", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_104_105.sql"));
            AddClientUpdateActionList("1.05", "1.06", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_105_106.sql"));
            AddClientUpdateActionList("1.06", "1.07", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_106_107.sql"));
            AddClientUpdateActionList("1.07", "1.08", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_107_108.sql"));
            AddClientUpdateActionList("1.08", "1.09", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_108_109.sql"));
            // This step has no script and runs only the Update_109_110 action.
            AddClientUpdateActionList("1.09", "1.10", new Update_109_110(_databaseManagerProvider));
            AddClientUpdateActionList("1.10", "1.11", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_110_111.sql"));
            AddClientUpdateActionList("1.11", "1.12", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_111_112.sql"));
            AddClientUpdateActionList("1.12", "1.13", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_112_113.sql"));
            AddClientUpdateActionList("1.13", "1.14", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_113_114.sql"));
            AddClientUpdateActionList("1.14", "1.15", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_114_115.sql"));
            AddClientUpdateActionList("1.15", "1.16", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_115_116.sql"));
            AddClientUpdateActionList("1.16", "1.17", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_116_117.sql"));
            AddClientUpdateActionList("1.17", "1.18", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_117_118.sql"));
            AddClientUpdateActionList("1.18", "1.19", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_118_119.sql"));
            AddClientUpdateActionList("1.19", "1.20", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_119_120.sql"));
            AddClientUpdateActionList("1.20", "1.21", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_120_121.sql"));
            AddClientUpdateActionList("1.21", "1.22", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_121_122.sql"));
            AddClientUpdateActionList("1.22", "1.23", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_122_123.sql"));
            AddClientUpdateActionList("1.23", "1.24", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_1247_1248.sql"));
            AddClientUpdateActionList("1.24", "1.25", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_1248_1249.sql"));
            AddClientUpdateActionList("1.25", "1.26", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_125_126.sql"));
            AddClientUpdateActionList("1.26", "1.27", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_126_127.sql"));
            AddClientUpdateActionList("1.27", "1.28", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_127_128.sql"));
            AddClientUpdateActionList("1.28", "1.29", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_128_129.sql"));
            AddClientUpdateActionList("1.29", "1.30", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_129_130.sql"));
            AddClientUpdateActionList("1.30", "1.31", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_130_131.sql"));
            AddClientUpdateActionList("1.31", "1.32", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_131_132.sql"));
            AddClientUpdateActionList("1.32", "1.33", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_132_133.sql"));
            AddClientUpdateActionList("1.33", "1.34", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_133_134.sql"));
            AddClientUpdateActionList("1.34", "1.35", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_134_135.sql"));
            AddClientUpdateActionList("1.35", "1.36", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_135_136.sql"));
            AddClientUpdateActionList("1.36", "1.37", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_136_137.sql"));
            AddClientUpdateActionList("1.37", "1.38", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_137_138.sql"));
            AddClientUpdateActionList("1.38", "1.39", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_138_139.sql"));
            AddClientUpdateActionList("1.39", "1.40", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_139_140.sql"));
            AddClientUpdateActionList("1.40", "1.41", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_140_141.sql"));
            AddClientUpdateActionList("1.41", "1.42", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_141_142.sql"));
            AddClientUpdateActionList("1.42", "1.43", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_142_143.sql"));
            AddClientUpdateActionList("1.43", "1.44", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_143_144.sql"));
            AddClientUpdateActionList("1.44", "1.45", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_144_145.sql"));
            AddClientUpdateActionList("1.45", "1.46", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_145_146.sql"));
            AddClientUpdateActionList("1.46", "1.47", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_146_147.sql"));
            AddClientUpdateActionList("1.47", "1.48", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_147_148.sql"));
            AddClientUpdateActionList("1.48", "1.49", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_148_149.sql"));
            AddClientUpdateActionList("1.49", "1.50", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_149_150.sql"));
            AddClientUpdateActionList("1.50", "1.51", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_150_151.sql"));
            AddClientUpdateActionList("1.51", "1.52", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_151_152.sql"));
            AddClientUpdateActionList("1.52", "1.53", ClientScriptFile("ZENBELIO.Data.Update.Scripts.Client_152_153.sql"));
            AddClientUpdateActionList("1.53", "1.54", ChiffrierScriptFile("ZENBELIO.Data.Update.Scripts.Chiffrier_153_154.sql"));
        }

        /// <summary>
        /// fileName is the INF file holding the version; the database files the actions change are
        /// resolved from it by the helpers.
        /// </summary>
        public void UpdateClient(string fileName)
        {
            ApplyUpdate(fileName, GetClientVersion, SaveClientVersion, _clientActionLists);
        }

        public void UpdateCabinet(string fileName)
        {
            ApplyUpdate(fileName, GetCabinetVersion, SaveCabinetVersion, _cabinetActionLists);
        }

        /// <summary>
        /// True when the stored version is the source of some registered step. For clients, 1.0 or
        /// 1.53 gives true; 1.54, or a version no step starts from such as 2.0, gives false.
        /// </summary>
        public bool MustUpdateClient(string fileName)
        {
            return MustUpdate(fileName, GetClientVersion, _clientActionLists);
        }

        public bool MustUpdateCabinet(string fileName)
        {
            return MustUpdate(fileName, GetCabinetVersion, _cabinetActionLists);
        }

        /// <summary>
        /// Destination of the last registered step: 1.54 for clients and 1.01 for cabinets, or 1.0
        /// when none are registered. This is the newest version only while steps are appended in
        /// ascending order.
        /// </summary>
        public string LatestClientVersion()
        {
            UpdateActionList last = _clientActionLists.LastOrDefault();
            return last == null ? DefaultVersion : last.DestinationVersion;
        }

        public string LatestCabinetVersion()
        {
            UpdateActionList last = _cabinetActionLists.LastOrDefault();
            return last == null ? DefaultVersion : last.DestinationVersion;
        }

        private static string GetClientVersion(string fileName)
        {
            return GetVersion(fileName, ClientVersionSection, ClientVersionKey);
        }

        private static string GetCabinetVersion(string fileName)
        {
            return GetVersion(fileName, CabinetVersionSection, CabinetVersionKey);
        }

        private static void SaveClientVersion(string fileName, string version)
        {
            SaveVersion(fileName, ClientVersionSection, ClientVersionKey, version);
        }

        private static void SaveCabinetVersion(string fileName, string version)
        {
            SaveVersion(fileName, CabinetVersionSection, CabinetVersionKey, version);
        }

        private static bool MustUpdate(string fileName, Func<string, string> getVersion, IEnumerable<UpdateActionList> actions)
        {
            string version = getVersion(fileName);
            // Case is ignored as in GetActionLists, so this is true exactly when ApplyUpdate would
            // run at least one step.
            return actions.Any(a => string.Equals(version, a.SourceVersion, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Builds the whole chain from the version read once at the start, then runs each step and
        /// records its destination; a step that throws ends the run, and the INF file keeps the
        /// last version completed.
        /// </summary>
        private static void ApplyUpdate(string fileName, Func<string, string> getVersion, Action<string, string> saveVersion, IEnumerable<UpdateActionList> actions)
        {
            string sourceVersion = getVersion(fileName);
            string currentVersion = sourceVersion;
            IEnumerable<UpdateActionList> updateActions = GetActionLists(sourceVersion, actions);

            foreach (UpdateActionList updateActionList in updateActions)
            {
                // Exact, case-sensitive match, unlike the case-insensitive lookups elsewhere. When
                // the tolerated error occurs, the step still counts as done and the version moves
                // past it.
                if ((updateActionList.SourceVersion == "1.36") || (updateActionList.SourceVersion == "1.37"))
                {
                    try
                    {
                        updateActionList.Update(fileName);
                    }
                    catch (Exception ex)
                    {
                        // In some cases for version 1.37 and 1.38, if the cleanup version 1.36 has not been executed, we have an error
                        // We want to continue and do the cleanup
                        if (!ex.Message.Contains("The specified table does not exist"))
                        {
                            // throw; rethrows the same exception with its stack intact, so any
                            // other error ends the run before this step's version is saved.
                            throw;
                        }
                    }
                }
                else
                {
                    updateActionList.Update(fileName);
                }

                currentVersion = updateActionList.DestinationVersion;

                // Saving after every step rather than once at the end keeps progress already made
                // if a later step fails.
                if (!string.Equals(sourceVersion, currentVersion, StringComparison.InvariantCultureIgnoreCase))
                {
                    saveVersion(fileName, currentVersion);
                }
            }
        }

        /// <summary>
        /// Follows the chain from sourceVersion. From 1.52 it takes the step 1.52 to 1.53, then
        /// 1.53 to 1.54, and stops because no step starts at 1.54. An unknown version yields an
        /// empty list. Steps whose destinations loop back to an earlier source would keep this loop
        /// from ending.
        /// </summary>
        private static IEnumerable<UpdateActionList> GetActionLists(string sourceVersion, IEnumerable<UpdateActionList> list)
        {
            List<UpdateActionList> actions = new List<UpdateActionList>();
            UpdateActionList action;
            while ((action = list.FirstOrDefault(l => string.Equals(sourceVersion, l.SourceVersion, StringComparison.InvariantCultureIgnoreCase))) != null)
            {
                actions.Add(action);
                sourceVersion = action.DestinationVersion;
            }

            return actions;
        }

        /// <summary>
        /// Rereads the INF file on every call; a missing section or key gives 1.0.
        /// </summary>
        private static string GetVersion(string fileName, string section, string key)
        {
            InfFile inf = new InfFile();
            inf.Read(fileName);
            return inf.GetValue(section, key, DefaultVersion);
        }

        /// <summary>
        /// Reads the file first, so the write starts from its existing content with only this key
        /// changed; a null version is stored as 1.0.
        /// </summary>
        private static void SaveVersion(string fileName, string section, string key, string version)
        {
            InfFile inf = new InfFile();
            inf.Read(fileName);
            inf.SetValue(section, key, version ?? DefaultVersion);
            inf.Write(fileName);
        }

        private void AddClientUpdateActionList(string sourceVersion, string destinationVersion, params UpdateAction[] actions)
        {
            _clientActionLists.Add(new UpdateActionList(sourceVersion, destinationVersion, actions));
        }

        private void AddCabinetUpdateActionList(string sourceVersion, string destinationVersion, params UpdateAction[] actions)
        {
            _cabinetActionLists.Add(new UpdateActionList(sourceVersion, destinationVersion, actions));
        }

        /// <summary>
        /// Each script gets its own ResourceScriptProvider naming an embedded resource. The Client,
        /// Chiffrier and Cabinet variants differ only in which database file they resolve from the
        /// INF file.
        /// </summary>
        private UpdateAction ClientScriptFile(string resourceFile)
        {
            return new ClientDatabaseUpdateScript(new ResourceScriptProvider(resourceFile), _databaseManagerProvider);
        }

        private UpdateAction ChiffrierScriptFile(string resourceFile)
        {
            return new ChiffrierDatabaseUpdateScript(new ResourceScriptProvider(resourceFile), _databaseManagerProvider);
        }

        private UpdateAction CabinetScriptFile(string resourceFile)
        {
            return new CabinetDatabaseUpdateScript(new ResourceScriptProvider(resourceFile), _databaseManagerProvider);
        }
    }
}
