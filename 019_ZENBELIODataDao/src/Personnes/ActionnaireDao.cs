/*
 * Maps shareholders to rows of the Actionnaire table and back, and leaves the linked person to an
 * IPersonneDao. PreLoad walks the whole table in one pass, Load reads one row by id, and Exists
 * only checks that the row is there. Both loaders build an InstanceInformations bag from the row
 * and apply it to an instance from PrepareInstance. Save goes the other way: it saves the person
 * first and stores the id that PersonneDao.Save returns. PersonneDao is set through its property,
 * not the constructor, so it must be assigned before any load or save.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using Commons.Serialization.DAO;
using Commons.Serialization.Database;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Dao.Personnes
{
    /// <summary>
    /// Provides save and load mechanisms for <see cref="IActionnaire"/> objects.
    /// </summary>
    public class ActionnaireDao : DaoBase<IActionnaire>, IActionnaireDao
    {
        #region Constants
        #region Sql statements
        private static readonly string SELECT_ACTIONNAIRE = @"
            SELECT fonctions, pourcentageParts, personneId
            FROM Actionnaire
            WHERE id = @Id
        ";
        /// <summary>
        /// The column order here (id, fonctions, pourcentageParts, personneId) is the order PreLoad
        /// assumes when it reads the table by position.
        /// </summary>
        private static readonly string INSERT_ACTIONNAIRE = @"
            INSERT INTO Actionnaire(
                id, fonctions, pourcentageParts, personneId)
            VALUES(
                @id, @fonctions, @pourcentageParts, @personneId)
        ";
        #endregion
        private const string ACTIONNAIRE_TABLE = "Actionnaire";
        #endregion
        
        #region Properties
        /// <summary>
        /// Gets or sets a <see cref="IPersonneDao"/> collaborator.
        /// </summary>
        public IPersonneDao PersonneDao { get; set; }
        #endregion

        #region Constructor
        public ActionnaireDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {
        }
        #endregion
        
        #region Protected methods
        protected override void PreLoad()
        {
            base.PreLoad();
            // TableDirect opens the table itself with no SELECT, and columns are read by position.
            // So results[0] to results[3] only line up if the table stores its columns as id,
            // fonctions, pourcentageParts, personneId.
            using (DbCommandCreator command = CreateCommand(ACTIONNAIRE_TABLE, CommandType.TableDirect))
            {
                using (ResultSet results = command.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    while (results.Read())
                    {
                        // Column 0 is the row id, and the instance prepared for it receives the
                        // cached values below.
                        var actionnaire = PrepareInstance<Actionnaire>((Guid)results[0]);
                        // Fonctions is cast from the column to the enum and PourcentageParts goes
                        // in as the raw column value. Personne is fetched through PersonneDao.Get,
                        // so each shareholder row also loads its person.
                        var infos = new InstanceInformations
                        {
                            #region Instance information caching
                            { "Fonctions",
                                (AdministrateurFonctions)results[1]},
                            { "PourcentageParts",
                                results[2]},
                            { "Personne",
                                PersonneDao.Get((Guid)results[3])},
                            #endregion
                        };
                        ApplyInstanceInformations(actionnaire, infos);
                    }
                    results.Close();
                }
            }
        }
        
        protected override IActionnaire Load(Guid id)
        {
            using (DbCommandCreator command = CreateCommand(SELECT_ACTIONNAIRE))
            using (IDataReader results = command.AddParameter("@Id", id).ExecuteReader())
            {
                // An unknown id is an error here rather than a null result: the caller gets an
                // ArgumentException and no instance is prepared.
                if (!results.Read()) throw new ArgumentException("Id not found.");
                
                var actionnaire = PrepareInstance<Actionnaire>(id);
                // Same keys as PreLoad, but columns are fetched by name here, so this path does
                // not depend on the table's column order.
                var infos = new InstanceInformations
                {
                    #region Instance information caching
                    { "Fonctions", 
                        (AdministrateurFonctions)results["fonctions"] },
                    { "PourcentageParts", 
                        results["pourcentageParts"] },
                    { "Personne", 
                        PersonneDao.Get((System.Guid)results["personneId"]) },
                    #endregion
                };
                ApplyInstanceInformations(actionnaire, infos);
                return actionnaire;
            }
        }
        
        protected override void Save(IActionnaire value, Guid id)
        {
            var infos = this.GetInstanceInformations(value);
            using (DbCommandCreator command = CreateCommand(INSERT_ACTIONNAIRE))
            {
                // Arguments are evaluated while the chain is built, so PersonneDao.Save runs
                // before the INSERT executes and its return value becomes personneId. Fonctions is
                // stored as its int value and the percentage through DbTypeConvertion.ToDbType.
                command
                    .AddParameter("@id", id)
                    .AddParameter("@fonctions", (int)infos.Get<AdministrateurFonctions>("Fonctions"))
                    .AddParameter("@pourcentageParts", ZENBELIO.Data.Dao.Convertion.DbTypeConvertion.ToDbType(infos.Get<ZENBELIO.Data.Types.Pourcentage>("PourcentageParts")))
                    .AddParameter("@personneId", PersonneDao.Save(infos.Get<Personne>("Personne")))
                    .ExecuteNonQuery();
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Only tests whether a row exists; the reader and the command are disposed.
        /// </summary>
        public override bool Exists(Guid id)
        {
            // Reuses the full select, so a row counts as existing under the same WHERE id = @Id
            // match that Load uses.
            using (DbCommandCreator command = CreateCommand(SELECT_ACTIONNAIRE))
            {
                using (IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
                    return reader.Read();
            }
        }
        #endregion
    }
}
