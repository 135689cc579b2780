/*
 * Maps chiffrier sub-lines to the file paths linked to them, stored in the LinkedFiles table of a
 * SQL Server Compact database. The table is opened directly as a result set, with column 0 holding
 * a sub-line's instance id and column 1 holding a path. Load groups paths by id, then attaches
 * each group to the sub-line of the given chiffrier that has the same InstanceID. Save appends one
 * row per path. Both methods lock on the DAO instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using Commons;
using Commons.Serialization.Database;
using ZENBELIO.Data.Chiffrier;

namespace ZENBELIO.Data.Dao.Chiffrier
{
    public class LinkedFilesDao : ILinkedFilesDao
    {
        private readonly IDatabaseManagerProvider databaseManagerProvider;
        private const string LinkedFilesTable = "LinkedFiles";

        public LinkedFilesDao(IDatabaseManagerProvider databaseManagerProvider)
        {
            // The provider is required because every read and write opens its command through it.
            if(databaseManagerProvider == null)
            {
                throw new ArgumentNullException("databaseManagerProvider");
            }
            this.databaseManagerProvider = databaseManagerProvider;
        }

        /// <summary>
        /// Reset has an empty body; this DAO keeps no state between calls beyond the provider.
        /// </summary>
        public void Reset()
        {
        }

        public Dictionary<ISousLigne, IEnumerable<String>> Load(IChiffrier chiffrier)
        {
            lock (this)
            {
                // Paths are first grouped by the raw id from column 0, which is read as an int and
                // cast to UInt32 to be compared with sub-line instance ids.
                var linkedFilesUInt = new Dictionary<uint, List<String>>();
                using (var command = this.databaseManagerProvider.CreateCommand(LinkedFilesTable, CommandType.TableDirect))
                using (var resultSet = command.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    while (resultSet.Read())
                    {
                        List<String> files;
                        // Rows sharing an id go into one list, in the order the result set returns
                        // them.
                        if (!linkedFilesUInt.TryGetValue(((UInt32)(int)resultSet[0]), out files))
                        {
                            linkedFilesUInt.Add((UInt32)(int)resultSet[0], files = new List<String>());
                        }
                        
                        #region Si on est sur un Poste de travail renteza, on fait les tranletion pour les files
                        var filePath = ((string) resultSet[1]);
                        // When IsDomainRenteza is true, remote-session paths are turned back into
                        // local drive paths. For example, "\\tsclient\C\dossier\f.pdf" loses its
                        // prefix to give "C\dossier\f.pdf", then a colon is inserted at index 1 to
                        // give "C:\dossier\f.pdf".
                        if ((SecurityUtils.IsDomainRenteza && (((String) resultSet[1]).StartsWith("\\\\tsclient\\"))))
                        {
                            filePath = filePath.Replace(@"\\tsclient\", "").Insert(1, ":");
                        }
                        files.Add(filePath);
                        #endregion
                    }
                    resultSet.Close();
                }

                // The query is deferred, so it is enumerated again for each id in the loop below.
                var sousLines = from l in chiffrier.Lignes
                                from sl in l.SousLignes
                                select sl;
                var linkedFiles = new Dictionary<ISousLigne, IEnumerable<String>>();

                // Ids with no matching sub-line are dropped from the result. For each id, the
                // first sub-line whose InstanceID matches takes the list, and the break stops the
                // search.
                foreach (var kvp in linkedFilesUInt)
                {
                    foreach (var sl in sousLines)
                    {
                        // Equals on the boxed uint key is true only when InstanceID holds the same
                        // value as a UInt32.
                        if(kvp.Key.Equals(sl.InstanceID))
                        {
                            linkedFiles.Add(sl, kvp.Value);
                            break;
                        }
                    }
                }

                return linkedFiles;
            }
        }

        /// <summary>
        /// Rows are only inserted; this method issues no delete. ToDictionary throws
        /// ArgumentException if two sub-lines share an InstanceID.
        /// </summary>
        public void Save(Dictionary<ISousLigne, IEnumerable<String>> linkedFiles)
        {
            lock (this)
            {
                var linkedFilesUInt = linkedFiles
                    .ToDictionary(k => k.Key.InstanceID, k => k.Value);

                using (var command = this.databaseManagerProvider.CreateCommand(LinkedFilesTable, CommandType.TableDirect))
                using (var resultSet = command.ExecuteResultSet(ResultSetOptions.Updatable))
                {
                    // One record is reused for every insert; both fields are overwritten before
                    // each Insert call.
                    var record = resultSet.CreateRecord();

                    // Écriture des infos de Lignes/Sous-Lignes
                    foreach (var kvp in linkedFilesUInt)
                    {
                        foreach (var filePath in kvp.Value)
                        {
                            record.SetValue(0, kvp.Key);
                            record.SetString(1, filePath);
                            resultSet.Insert(record);
                        }
                    }
                    resultSet.Close();
                }
            }
        }
    }
}
