/*
 * Persists accountants in the Comptable table, each linked to a firm through ICabinetDao and to a
 * person through IPersonneDao. PreLoad reads the whole table by column position, and Load and
 * Exists query a single id. LoadAll lists every id and runs Load on each while holding a lock on
 * the instance. Save inserts only for an id not yet stored, saving the firm and the person first
 * so that their returned values fill cabinetId and personneId. Both collaborators are set through
 * properties and must be assigned before any load or save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using Commons.Serialization.DAO;
using Commons.Serialization.Database;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Dao.Entreprises;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Dao.Personnes
{
    /// <summary>
    /// Provides save and load mechanisms for <see cref="IComptable"/> objects.
    /// </summary>
    public class ComptableDao : DaoBase<IComptable>, IComptableDao
    {
        #region Constants
        #region Sql statements
        /// <summary>
        /// Lists every id for LoadAll, with no filter and no ordering.
        /// </summary>
        private const string SELECT_COMPTABLES = "Select id from Comptable";
        private const string SELECT_COMPTABLE = @"
            SELECT cabinetId, regroupementProfessionnel, noPermis, 
                utiliserContactCabinet, signatureFilePath,
                personneId
            FROM Comptable
            WHERE id = @Id
        ";
        private const string COMPTABLE_TABLE = "Comptable";
        private const string INSERT_COMPTABLE = @"
            INSERT INTO Comptable(
                id, cabinetId, regroupementProfessionnel, noPermis, 
                utiliserContactCabinet, signatureFilePath,
                personneId)
            VALUES(
                @id, @cabinetId, @regroupementProfessionnel, @noPermis, 
                @utiliserContactCabinet, @signatureFilePath,
                @personneId)
        ";
        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a <see cref="IPersonneDao"/> collaborator.
        /// </summary>
        public IPersonneDao PersonneDao { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="ICabinetDao"/> collaborator.
        /// </summary>
        public ICabinetDao CabinetDao { get; set; }
        #endregion

        #region Constructor
        public ComptableDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {
        }
        #endregion
        #region Protected methods
        
        protected override void PreLoad()
        {
            base.PreLoad();
            // Columns are read by position, so results[0] to results[6] assume the table stores
            // id, cabinetId, regroupementProfessionnel, noPermis, utiliserContactCabinet,
            // signatureFilePath, personneId, the same order as the INSERT column list.
            using (DbCommandCreator command = CreateCommand(COMPTABLE_TABLE, CommandType.TableDirect))
            {
                using (ResultSet results = command.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    while (results.Read())
                    {
                        var comptable = PrepareInstance<Comptable>((Guid)results[0]);
                        // Cabinet and Personne are resolved through their DAOs, so preloading an
                        // accountant also loads its firm and its person. The other four columns go
                        // in as raw values.
                        var infos = new InstanceInformations
                        {
                            #region Instance information caching
                            { "Cabinet",
                                CabinetDao.Get((Guid)results[1])},
                            { "RegroupementProfessionnel",
                                results[2]},
                            { "NoPermis",
                                results[3]},
                            { "UtiliserContactCabinet",
                                results[4]},
                            { "SignatureFilePath",
                                results[5]},
                            { "Personne",
                                PersonneDao.Get((Guid)results[6])},
                            #endregion
                        };
                        ApplyInstanceInformations(comptable, infos);
                    }
                    results.Close();
                }
            }
        }
        /// <summary>
        /// Calls Load directly for each id rather than going through Get. Because the ids come from
        /// the same table, each one has a row to read. An empty table gives an empty list and still
        /// sets Loaded.
        /// </summary>
        public IEnumerable<IComptable> LoadAll()
        {
            // Takes the same monitor as Exists, so on this instance a full scan and an existence
            // check from different threads run one after the other.
            lock (this)
            {
                var list = new List<IComptable>();
                using(var command = this.CreateCommand(SELECT_COMPTABLES))
                using (var results = command.ExecuteReader())
                {
                    while (results.Read())
                        list.Add(this.Load((Guid)results["id"]));
                }
                Loaded = true;
                return list;
            }
        }

        /// <summary>
        /// Saves each item in turn through the single-item Save. An empty sequence does nothing,
        /// and a null one throws NullReferenceException at the foreach.
        /// </summary>
        public void SaveAll(IEnumerable<IComptable> items)
        {
            foreach (IComptable comptable in items)
                Save(comptable);
        }
        protected override IComptable Load(Guid id)
        {
            using (DbCommandCreator command = CreateCommand(SELECT_COMPTABLE))
            using (IDataReader results = command.AddParameter("@Id", id).ExecuteReader())
            {
                // An unknown id returns null here rather than throwing.
                if(!results.Read()) return null;
                var comptable = PrepareInstance<Comptable>(id);
                var infos = new InstanceInformations
                {
                    #region Instance information caching
                    { "Cabinet",
                        CabinetDao.Get((Guid)results["cabinetId"]) },
                    { "RegroupementProfessionnel",
                        results["regroupementProfessionnel"] },
                    { "NoPermis",
                        results["noPermis"] },
                    { "UtiliserContactCabinet",
                        results["utiliserContactCabinet"] },
                    { "SignatureFilePath",
                        results["signatureFilePath"] },
                    { "Personne",
                        PersonneDao.Get((Guid)results["personneId"]) },
                    #endregion
                };
                ApplyInstanceInformations(comptable, infos);
                return comptable;
            }
        }

        protected override void Save(IComptable value, Guid id)
        {
            // A client file saves the accountant it picked from the firm's data, where it already
            // stands once the firm's data has been loaded or saved.
            if (Exists(id))
                return;
            // Reached only for a new id, so the firm and the person are saved only when the
            // accountant itself is new.
            var infos = this.GetInstanceInformations(value);
            using (DbCommandCreator command = CreateCommand(INSERT_COMPTABLE))
            {
                // CabinetDao.Save and PersonneDao.Save run while the parameters are built, before
                // the INSERT executes, and their return values become cabinetId and personneId.
                // The remaining four values are passed as held in the instance information.
                command
                    .AddParameter("@id", id)
                    .AddParameter("@cabinetId", CabinetDao.Save(infos.Get<ZENBELIO.Data.Entreprises.ICabinet>("Cabinet")))
                    .AddParameter("@regroupementProfessionnel", infos["RegroupementProfessionnel"])
                    .AddParameter("@noPermis", infos["NoPermis"])
                    .AddParameter("@utiliserContactCabinet", infos["UtiliserContactCabinet"])
                    .AddParameter("@signatureFilePath", infos["SignatureFilePath"])
                    .AddParameter("@personneId", PersonneDao.Save(infos.Get<IPersonne>("Personne")))
                    .ExecuteNonQuery();
            }
        }
        #endregion

        #region Public methods
        public override bool Exists(Guid id)
        {
            // Monitor locks are re-entrant, so a thread that already holds this lock can call
            // Exists without blocking itself.
            lock(this)
            using (DbCommandCreator command = CreateCommand(SELECT_COMPTABLE))
            {
                using (IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
                    return reader.Read();
            }
        }
        #endregion
    }
}
