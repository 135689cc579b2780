using System;
using Commons;
using Commons.Serialization.Database;
using Commons.Serialization.DAO;

using ZENBELIO.Data.Dao.Entreprises;
using ZENBELIO.Data.Dao.Personnes;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Fournisseurs;
using ZENBELIO.Data.Personnes;
using System.Collections.Generic;
using Commons.Serialization.InstanceManipulation;

namespace ZENBELIO.Data.Dao.Fournisseurs
{
    /// <summary>
    /// Provides the implementation of the persistence layer of the <see cref="IFournisseur"/> instances.
    /// </summary>
    public class FournisseurDao : DaoBase<IFournisseur>, IFournisseurDao
    {
        /// <summary>
        /// Lists ids only; each supplier is then loaded with its own query.
        /// </summary>
        private const string SELECT_FOURNISSEURS = "Select id from Fournisseurs";

        private const string SELECT_FOURNISSEUR = @"
            SELECT entrepriseId, personneId, TVQ, NAS
            FROM Fournisseurs
            WHERE id = @Id
        ";

        private const string INSERT_FOURNISSEUR = @"
            INSERT INTO Fournisseurs(id, entrepriseId, personneId, TVQ, NAS)
            VALUES(@id, @entrepriseId, @personneId, @TVQ, @NAS)
        ";



        /// <summary>
        /// Gets or sets the Dao for the <see cref="IEntreprise"/> instances.
        /// </summary>
        /// <value>The Dao.</value>
        public IEntrepriseDao EntrepriseDao
        {
            get;
            set;
        }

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
        /// Initializes a new instance of the <see cref="FournisseurDao"/> type.
        /// </summary>
        /// <param name="databaseManagerProvider">The database manager provider to use.</param>
        /// <exception cref="ArgumentNullException"><paramref name="databaseManagerProvider"/> is <c>null</c> (<c>Nothing</c> in Visual Basic).</exception>
        public FournisseurDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {

        }

        public IEnumerable<IFournisseur> LoadAll()
        {
            lock (this)
            {
                List<IFournisseur> fournisseurs = new List<IFournisseur>();

                using (var command = base.CreateCommand(SELECT_FOURNISSEURS))
                {
                    using (var resultSet = command.ExecuteReader())
                    {
                        while (resultSet.Read())
                        {
                            // Load is called directly, so these instances bypass the base class
                            // Get and its store.
                            fournisseurs.Add(this.Load((Guid)resultSet["id"]));
                        }
                    }
                }

                return fournisseurs;
            }
        }

        public void SaveAll(IEnumerable<IFournisseur> items)
        {
            foreach (var item in items)
            {
                base.Save(item);
            }
        }



        /// <summary>
        /// Loads an item from the data source.
        /// </summary>
        /// <param name="id">The id of the instance to load.</param>
        /// <returns>The loaded instance, or <c>null</c> if the id is not found.</returns>
		protected override IFournisseur Load(Guid id)
		{
            using (DbCommandCreator command = base.CreateCommand(SELECT_FOURNISSEUR))
            {
                using (System.Data.IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
                {
                    if (!reader.Read())
                        return null;

                    InstanceInformations info = new InstanceInformations();

                    // A null entrepriseId marks a supplier that is a person; otherwise it is a
                    // company, and the other side's columns are ignored.
                    if (DBNull.Value.Equals(reader["entrepriseId"]))
                    {
                        PersonneFournisseur fournisseur = base.PrepareInstance<PersonneFournisseur>(id);
                        // A person supplier row with a null personneId throws on the Guid cast.
                        info["Personne"] = this.PersonneDao.Get((Guid)reader["personneId"]);
                        info["NAS"] = reader["NAS"];
                        base.ApplyInstanceInformations(fournisseur, info);
                        return fournisseur;
                    }
                    else
                    {
                        EntrepriseFournisseur fournisseur = base.PrepareInstance<EntrepriseFournisseur>(id);
                        info["Entreprise"] = this.EntrepriseDao.Get((Guid)reader["entrepriseId"]);
                        info["TVQ"] = reader["TVQ"];
                        base.ApplyInstanceInformations(fournisseur, info);
                        return fournisseur;
                    }
                }
            }
		}


        /// <summary>
        /// Saves one instance.
        /// </summary>
        /// <param name="value">The instance to save.</param>
        /// <param name="id">The Id of the saved instance.</param>
		protected override void Save(IFournisseur value, Guid id)
		{
            // A client file saves the supplier it picked from the firm's data, where it already
            // stands once the firm's data has been loaded or saved.
            if (Exists(id))
                return;
            var info = base.GetInstanceInformations(value);

            // Each kind writes only its own columns and sets the others to null, keeping the null
            // entrepriseId test in Load valid. Any other FournisseurType value writes nothing.
            switch (value.FournisseurType)
            {
                case FournisseurType.Personne:
                    {
                        using (DbCommandCreator command = base.CreateCommand(INSERT_FOURNISSEUR))
                        {
                            command
                                .AddParameter("@id", id)
                                .AddParameter("@entrepriseId", DBNull.Value)
                                .AddParameter("@personneId", this.PersonneDao.Save(info.Get<IPersonne>("Personne")))
                                .AddParameter("@TVQ", DBNull.Value)
                                .AddParameter("@NAS", info.Get<Types.NAS>("NAS").ToString())
                                .ExecuteNonQuery();
                        }
                        break;
                    }
                case FournisseurType.Entreprise:
                    {
                        using (DbCommandCreator command = base.CreateCommand(INSERT_FOURNISSEUR))
                        {
                            command
                                .AddParameter("@id", id)
                                .AddParameter("@entrepriseId", this.EntrepriseDao.Save(info.Get<IEntreprise>("Entreprise")))
                                .AddParameter("@personneId", DBNull.Value)
                                .AddParameter("@TVQ", info.Get<String>("TVQ"))
                                .AddParameter("@NAS", DBNull.Value)
                                .ExecuteNonQuery();
                        }
                        break;
                    }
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
               using (DbCommandCreator command = base.CreateCommand(SELECT_FOURNISSEUR))
               {
                   using (System.Data.IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
                   {
                       return reader.Read();
                   }
               }
            }
        }
	}
}
