using System;
using System.Collections.Generic;
using System.Linq;
using Commons;
using Commons.Serialization.Database;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;

using ZENBELIO.Data.Coordonnees;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Dao.Coordonnees;

namespace ZENBELIO.Data.Dao.Personnes
{
    /// <summary>
    /// Provides the implementation of the persistence layer of the <see cref="Personne"/> type.
    /// </summary>
    public class PersonneDao : DaoBase<IPersonne>, IPersonneDao
    {
        /// <summary>
        /// SELECT_PERSONNE reads titre, but INSERT_PERSONNE never writes it and Load never reads it
        /// back, so the column only matters to other code.
        /// </summary>
        private const string SELECT_PERSONNE = @"
            SELECT appellationId, nom, prenom, 
                informationContactId, Notes, titre
            FROM Personne
            WHERE id = @Id
        ";

        private const string SELECT_PERSONNES_ID = @"
            SELECT id
            FROM Personne            
        ";

        private const string PERSONNE_TABLE = "Personne";

        private const string INSERT_PERSONNE = @"
            INSERT INTO Personne(
                id, appellationId, nom, prenom, 
                informationContactId, Notes)
            VALUES(
                @id, @appellationId, @nom, @prenom, 
                @informationContactId, @Notes)
        ";

        /// <summary>
        /// Gets or sets the Dao for the <see cref="IInformationsContact"/> instances.
        /// </summary>
        /// <value>The Dao.</value>
        public IInformationContactDao InformationContactDao
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Dao for the <see cref="Appellation"/> instances.
        /// </summary>
        /// <value>The Dao.</value>
        public IAppellationDao AppellationDao
        {
            get;
            set;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="PersonneDao"/> type.
        /// </summary>
        /// <param name="databaseManagerProvider">The database manager provider to use.</param>
        /// <exception cref="ArgumentNullException"><paramref name="databaseManagerProvider"/> is <c>null</c> (<c>Nothing</c> in Visual Basic).</exception>
        public PersonneDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {

        }


        /// <summary>
        /// Loads all objects from the data source into the store.
        /// </summary>
        protected override void PreLoad()
        {
            base.PreLoad();

            // TableDirect opens the whole Personne table without a query, so the positional
            // indexes below follow the table's column order, not SELECT_PERSONNE.
            using (DbCommandCreator command = base.CreateCommand(PERSONNE_TABLE, System.Data.CommandType.TableDirect))
            {
                using (ResultSet resultSet = command.ExecuteResultSet(System.Data.SqlServerCe.ResultSetOptions.Scrollable))
                {
                    while (resultSet.Read())
                    {
                        // Column 0 is taken as the id; reordering the table's columns silently
                        // shifts every index read here.
                        Personne personne = base.PrepareInstance<Personne>((Guid)resultSet[0]);
                        InstanceInformations info = new InstanceInformations();

                        // A Guid cast on a DBNull value throws, so every stored row must carry an
                        // appellation id, and likewise an informationContactId.
                        info["Appellation"] = this.AppellationDao.Get((Guid)resultSet[1]);
                        info["Nom"] = resultSet[2];
                        info["Prenom"] = resultSet[3];
                        info["InformationContact"] = this.InformationContactDao.Get((Guid)resultSet[4]);
                        info["Notes"] = resultSet[5];                        

                        base.ApplyInstanceInformations(personne, info);
                    }

                    // Scrollable result sets must be closed before the next command on the same
                    // connection; the using block alone would also close it, but only after the
                    // loop.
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
        protected override IPersonne Load(Guid id)
        {
            using (DbCommandCreator command = base.CreateCommand(SELECT_PERSONNE))
            {
                using (System.Data.IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
                {
                    // A missing id is an error here, unlike FournisseurDao.Load which returns null
                    // for the same case.
                    if (!reader.Read())
                        throw new ArgumentException("Id not found.");

                    Personne personne = base.PrepareInstance<Personne>(id);
                    InstanceInformations info = new InstanceInformations();

                    // Columns are read by name, so this path does not depend on column order the
                    // way PreLoad does.
                    info["Appellation"] = this.AppellationDao.Get((Guid)reader["appellationId"]);
                    info["Nom"] = reader["nom"];
                    info["Prenom"] = reader["prenom"];
                    info["InformationContact"] = this.InformationContactDao.Get((Guid)reader["informationContactId"]);
                    info["Notes"] = reader["notes"];                    

                    base.ApplyInstanceInformations(personne, info);

                    return personne;
                }
            }
        }


        /// <summary>
        /// Saves one instance.
        /// </summary>
        /// <param name="value">The instance to save.</param>
        /// <param name="id">The Id of the saved instance.</param>
        protected override void Save(IPersonne value, Guid id)
        {
            var info = base.GetInstanceInformations(value);

            // Save always inserts, so saving an id already in the table hits the primary key, not
            // an update.
            using (DbCommandCreator command = base.CreateCommand(INSERT_PERSONNE))
            {
                command
                    .AddParameter("@id", id)
                    .AddParameter("@appellationId", this.AppellationDao.Save(info.Get<Appellation>("Appellation")))
                    .AddParameter("@nom", info["Nom"])
                    .AddParameter("@prenom", info["Prenom"])                    
                    .AddParameter("@informationContactId", this.InformationContactDao.Save((InformationsContact)info["InformationContact"]))
                    .AddParameter("@notes", info["Notes"])
                    .ExecuteNonQuery();
            }
        }
        

        /// <summary>
        /// Gets all known objects from the data source.
        /// </summary>
        public IEnumerable<IPersonne> GetAll()
        {
            // Only the id list is read under the lock; the Select is deferred, so each Get runs
            // later, when the caller enumerates, outside this lock.
            lock (this)
            {
                List<Guid> ids = new List<Guid>();

                using (System.Data.IDataReader reader = base.CreateCommand(SELECT_PERSONNES_ID).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ids.Add(ObjectUtils.Cast<Guid>(reader["id"]));
                    }
                }

                // Each enumeration of the result calls Get again for every id.
                return ids.Select((id) => base.Get(id));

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
            lock (this)
            {   
               using (DbCommandCreator command = base.CreateCommand(SELECT_PERSONNE))
               {
                   // The reader is disposed with the command.
                   using (System.Data.IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
                       return reader.Read();
               }
            }

        }
    }
}
