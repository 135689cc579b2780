/*
 * Maps administrators to rows of the Administrateur table; the linked person is handled by an
 * IPersonneDao assigned through the PersonneDao property. PreLoad reads every row by column
 * position and Load reads one row by column name. Both apply an InstanceInformations bag holding
 * Fonctions and Personne to an instance from PrepareInstance. Save reads the same two entries
 * back, saves the person first and stores the returned id next to the int value of Fonctions.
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
    /// Provides save and load mechanisms for <see cref="IAdministrateur"/> objects.
    /// </summary>
    public class AdministrateurDao : DaoBase<IAdministrateur>, IAdministrateurDao
    {
        #region Constants
        #region Sql statements
        /// <summary>
        /// The columns come back as personneId, fonctions, an order that differs from the table
        /// order PreLoad relies on. Load reads them by name, so their order here does not matter.
        /// </summary>
        private const string SelectAdministrateur = @"
            SELECT personneId, fonctions
            FROM Administrateur
            WHERE id = @Id
        ";
        
        /// <summary>
        /// PreLoad opens this with CommandType.TableDirect, so it is a table name, not a query.
        /// </summary>
        private const string AdministrateurTable = "Administrateur";
        
        private const string InsertAdministrateur = @"
            INSERT INTO Administrateur(
                id, fonctions, personneId)
            VALUES(
                @id, @fonctions, @personneId)
        ";
        #endregion
        #endregion
        
        #region Properties
        /// <summary>
        /// Gets or sets a <see cref="IPersonneDao"/> collaborator.
        /// </summary>
        public IPersonneDao PersonneDao { get; set; }
        #endregion
        
        #region Constructor
        public AdministrateurDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {
        }
        #endregion
        
        #region Protected methods
        protected override void PreLoad()
        {
            base.PreLoad();
            // Reads the table directly by position: results[0] is taken as id, [1] as fonctions
            // and [2] as personneId, the same order as the INSERT column list.
            using (DbCommandCreator command = CreateCommand(AdministrateurTable, CommandType.TableDirect))
            {
                using (ResultSet results = command.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    while (results.Read())
                    {
                        var administrateur = PrepareInstance<Administrateur>((Guid)results[0]);
                        // Each row also loads its person through PersonneDao.Get, so PersonneDao
                        // must be set before PreLoad runs.
                        var infos = new InstanceInformations
                        {
                            #region Instance information caching
                            { "Fonctions",
                                (AdministrateurFonctions)results[1]},
                            { "Personne",
                                PersonneDao.Get((Guid)results[2])},
                            #endregion
                        };
                        ApplyInstanceInformations(administrateur, infos);
                    }
                    results.Close();
                }
            }
        }

        protected override IAdministrateur Load(Guid id)
        {
            using (DbCommandCreator command = base.CreateCommand(SelectAdministrateur))
            using (IDataReader results = command.AddParameter("@Id", id).ExecuteReader())
            {
                // An unknown id raises ArgumentException rather than returning null.
                if (!results.Read()) throw new ArgumentException("Id not found.");
                
                var administrateur = PrepareInstance<Administrateur>(id);
                // Fonctions is cast from the stored column to the enum. Save writes the enum as an
                // int, so the two conversions must stay paired.
                var infos = new InstanceInformations
                {
                    #region Instance information caching
                    { "Fonctions",
                        (AdministrateurFonctions)results["fonctions"]},
                    { "Personne", 
                        PersonneDao.Get((Guid)results["personneId"]) },
                    #endregion
                };
                ApplyInstanceInformations(administrateur, infos);
                return administrateur;
            }
        }
        
        protected override void Save(IAdministrateur value, Guid id)
        {
            var infos = this.GetInstanceInformations(value);
            using (DbCommandCreator command = base.CreateCommand(InsertAdministrateur))
            {
                // PersonneDao.Save runs while the parameters are built, before ExecuteNonQuery.
                // The person is therefore written first, and its returned id fills personneId.
                command
                	.AddParameter("@id", id)
                    .AddParameter("@fonctions", (int)infos.Get<AdministrateurFonctions>("Fonctions"))
                    .AddParameter("@personneId", PersonneDao.Save(infos.Get<Personne>("Personne")))
                    .ExecuteNonQuery();
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Row existence only; the reader is disposed with the command.
        /// </summary>
        public override bool Exists(Guid id)
        {
            using (DbCommandCreator command = base.CreateCommand(SelectAdministrateur))
            {
                using (IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
                    return reader.Read();
            }
        }
        #endregion
    }
}
