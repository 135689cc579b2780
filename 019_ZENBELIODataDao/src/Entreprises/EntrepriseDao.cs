/*
 * Persists plain firms in the Entreprise table: a name plus a contact record that
 * InformationContactDao stores. PreLoad reads the whole table in one pass through a SQL Server
 * Compact table-direct result set and builds an instance for each row, while Load fetches a single
 * row by id. Both resolve the contact through InformationContactDao.Get. Save saves the contact
 * first to get its id, then inserts the firm row. Exists and RegisterEntrepriseGuid lock on the
 * DAO instance itself.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using Commons.Serialization.DAO;
using Commons.Serialization.Database;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Coordonnees;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Dao.Coordonnees;
using ZENBELIO.Data.Dao.Entreprises;

namespace ZENBELIO.Data.Dao.Entreprises
{
    public class EntrepriseDao : DaoBase<IEntreprise>, IEntrepriseDao
    {
        private const string SELECT_ENTREPRISE = @"
            SELECT raisonSociale, informationContactId
            FROM Entreprise
            WHERE id = @Id
        ";

        /// <summary>
        /// This is a table name, not a query. It is meant for CommandType.TableDirect in PreLoad.
        /// </summary>
        private const string ENTREPRISE_TABLE = "Entreprise";

        private const string INSERT_ENTREPRISE = @"
            INSERT INTO Entreprise(
                id, raisonSociale, informationContactId)
            VALUES(
                @id, @raisonSociale, @informationContactId)
        ";

        public IInformationContactDao InformationContactDao { get; set; }

        public EntrepriseDao(IDatabaseManagerProvider databaseManagerProvider) : base(databaseManagerProvider)
        {
        }

        /// <summary>
        /// Calls the base PreLoad first, then builds an instance for every stored firm.
        /// </summary>
        protected override void PreLoad()
        {
            base.PreLoad();

            using (DbCommandCreator command = base.CreateCommand(ENTREPRISE_TABLE, CommandType.TableDirect))
            {
                using (ResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    while (resultSet.Read())
                    {
                        // Columns are read by position, so this depends on the table's column
                        // order being id, raisonSociale, informationContactId. Load, by contrast,
                        // reads columns by name.
                        Entreprise instance = PrepareInstance<Entreprise>((Guid)resultSet[0]);

                        InstanceInformations infos = new InstanceInformations();
                        infos["RaisonSociale"] = resultSet[1];
                        // informationContactId is unboxed with no NULL check, so every row is
                        // expected to carry a contact id.
                        infos["InformationContact"] = InformationContactDao.Get((Guid)resultSet[2]);
                        

                        ApplyInstanceInformations(instance, infos);
                    }

                    resultSet.Close();
                }
            }
        }

        protected override IEntreprise Load(Guid id)
        {
            using (DbCommandCreator command = CreateCommand(SELECT_ENTREPRISE))
            {
                using (IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
                {
                    if (!reader.Read())
                    {
                        // An unknown id throws rather than returning null.
                        throw new ArgumentException("Id not found.");
                    }

                    Entreprise instance = PrepareInstance<Entreprise>(id);

                    InstanceInformations infos = new InstanceInformations();
                    infos["RaisonSociale"] = reader["raisonSociale"];
                    infos["InformationContact"] =
                        InformationContactDao.Get((Guid)reader["informationContactId"]);

                    ApplyInstanceInformations(instance, infos);

                    return instance;
                }
            }
        }

        protected override void Save(IEntreprise value, Guid id)
        {
            InstanceInformations informations = GetInstanceInformations(value);

            using (DbCommandCreator command = CreateCommand(INSERT_ENTREPRISE))
            {
                // The contact is saved first, and the id it returns is written as it is, with no
                // mapping to NULL.
                command.AddParameter("@id", id).
                        AddParameter("@raisonSociale", informations.Get<string>("RaisonSociale")).
                        AddParameter("@informationContactId", 
                            InformationContactDao.Save(informations.Get<IInformationsContact>("InformationContact"))).
                        ExecuteNonQuery();
            }
        }

        public override bool Exists(Guid id)
        {
            // Locks on this, like RegisterEntrepriseGuid, so those two calls never run at the same
            // time on one instance.
            lock (this)
            {
                using (DbCommandCreator command = CreateCommand(SELECT_ENTREPRISE))
                {
                    using (IDataReader result = command.AddParameter("@Id", id).ExecuteReader())
                        return result.Read();
                }
            }
        }

        public void RegisterEntrepriseGuid(IEntreprise entreprise, Guid guid)
        {
            lock (this)
            {
                RegisterInstance(entreprise, guid);
            }
        }
    }
}
