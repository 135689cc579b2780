using System;
using Commons.Serialization.Database;
using Commons.Serialization.DAO;

using ZENBELIO.Data.Personnes;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Dao.Convertion;
using Commons;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Dao.Personnes
{
    /// <summary>
    /// Provides the implementation of the persistence layer of the <see cref="ProprietaireUnique"/> type.
    /// </summary>
    public class ProprietaireUniqueDao : DaoBase<IProprietaireUnique>, IProprietaireUniqueDao
    {
        /// <summary>
        /// nas is stored as produced by NAS.ToDbType and read back as the raw column value.
        /// </summary>
        private const string SELECT_PROPRIETAIRE_UNIQUE = @"
            SELECT nas, personneId
            FROM ProprietaireUnique
            WHERE id = @Id
        ";

        private const string PROPRIETAIRE_UNIQUE_TABLE = "ProprietaireUnique";

        private const string INSERT_PROPRIETAIRE_UNIQUE = @"
            INSERT INTO ProprietaireUnique(
                id, nas, personneId)
            VALUES(
                @id, @nas, @personneId)
        ";

        /// <summary>
        /// Gets or sets the Dao for the <see cref="IPersonne"/> instances.
        /// </summary>
        /// <value>The Dao.</value>
        public IPersonneDao PersonneDao
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProprietaireUniqueDao"/> type.
        /// </summary>
        /// <param name="databaseManagerProvider">The database manager provider to use.</param>
        /// <exception cref="ArgumentNullException"><paramref name="databaseManagerProvider"/> is <c>null</c> (<c>Nothing</c> in Visual Basic).</exception>
        public ProprietaireUniqueDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {

        }


        /// <summary>
        /// Loads all objects from the data source into the store.
        /// </summary>
        protected override void PreLoad()
        {
            base.PreLoad();

            // As in PersonneDao, TableDirect ties resultSet[0..2] to the physical column order id,
            // nas, personneId.
            using (DbCommandCreator command = base.CreateCommand(PROPRIETAIRE_UNIQUE_TABLE, System.Data.CommandType.TableDirect))
            {
                using (ResultSet resultSet = command.ExecuteResultSet(System.Data.SqlServerCe.ResultSetOptions.Scrollable))
                {
                    while (resultSet.Read())
                    {
                        ProprietaireUnique proprietaire = base.PrepareInstance<ProprietaireUnique>((Guid)resultSet[0]);
                        InstanceInformations info = new InstanceInformations();

                        info["NAS"] = resultSet[1];
                        // The owning person is resolved through PersonneDao, which may load or
                        // return a cached Personne for that id.
                        info["Personne"] = this.PersonneDao.Get((Guid)resultSet[2]);

                        base.ApplyInstanceInformations(proprietaire, info);
                    }

                    resultSet.Close();
                }
            }
        }


        /// <summary>
        /// Loads an item from the data source.
        /// </summary>
        /// <param name="id">The id of the instance to load.</param>
        /// <returns>The loaded instance.</returns>
        /// <exception cref="ArgumentException"><paramref name="id"/> is not a valid id.</exception>
        protected override IProprietaireUnique Load(Guid id)
        {
            using (DbCommandCreator command = base.CreateCommand(SELECT_PROPRIETAIRE_UNIQUE))
            {
                using (System.Data.IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
                {
                    if (!reader.Read())
                        throw new ArgumentException("Id not found.");

                    ProprietaireUnique proprietaire = base.PrepareInstance<ProprietaireUnique>(id);
                    InstanceInformations info = new InstanceInformations();

                    info["NAS"] = reader["nas"];
                    info["Personne"] = this.PersonneDao.Get((Guid)reader["personneId"]);

                    base.ApplyInstanceInformations(proprietaire, info);

                    return proprietaire;
                }
            }
        }


        /// <summary>
        /// Saves one instance.
        /// </summary>
        /// <param name="value">The instance to save.</param>
        /// <param name="id">The Id of the saved instance.</param>
        protected override void Save(IProprietaireUnique value, Guid id)
        {

            var info = base.GetInstanceInformations(value);

            using (DbCommandCreator command = base.CreateCommand(INSERT_PROPRIETAIRE_UNIQUE))
            {
                // The Personne is saved before this insert so its id exists when personneId refers
                // to it; saving an existing owner id fails on the insert.
                command
                    .AddParameter("@id", id)
                    .AddParameter("@nas", info["NAS"].Cast<NAS>().ToDbType())
                    .AddParameter("@personneId", this.PersonneDao.Save(info.Get<Personne>("Personne")))
                    .ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Determines whether an instance exists in the data source.
        /// </summary>
        /// <param name="id">The identifier to test.</param>
        /// <returns>
        /// <c>true</c> if the instance exists in data source, <c>false</c> otherwise.
        /// </returns>
        public override bool Exists(Guid id)
        {

            // Unlike the other DAOs, Exists takes no lock here.
            using (DbCommandCreator command = base.CreateCommand(SELECT_PROPRIETAIRE_UNIQUE))
            {
                using (System.Data.IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
                    return reader.Read();
            }
        }
    }
}
