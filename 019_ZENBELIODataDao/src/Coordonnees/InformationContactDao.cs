/*
 * Maps contact information to and from the InformationContact table and hands the linked address
 * to an IAdresseDao. PreLoad reads every row and resolves each address through AdresseDao.Get, and
 * Load does the same for one id. Save first saves the address through AdresseDao and stores
 * whatever that call returns in adresseId. Phone and email values are converted to strings before
 * being written. AdresseDao must be assigned before any of these run, since each dereferences it.
 */
using System;
using System.Data.SqlServerCe;
using Commons.Serialization.Database;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Coordonnees;
using ZENBELIO.Data.Dao.Coordonnees.Adresses;
using ZENBELIO.Data.Dao.Convertion;

namespace ZENBELIO.Data.Dao.Coordonnees
{
    public class InformationContactDao : DaoBase<IInformationsContact>, IInformationContactDao
    {
        /// <summary>
        /// adresseId is the link to the Adresse table that Load resolves through AdresseDao.
        /// </summary>
        private const string SELECT_INFORMATION_CONTACT = @"
            SELECT telecopieur, telephone, 
                telephonePoste, autreTelephone, 
                autreTelephonePoste, email, adresseId
            FROM InformationContact
            WHERE id = @Id
        ";
        private const string INFORMATION_CONTACT_TABLE = "InformationContact";
        private const string INSERT_INFORMATION_CONTACT = @"
            INSERT INTO InformationContact(
                id, telecopieur, telephone, 
                telephonePoste, autreTelephone, 
                autreTelephonePoste, email, adresseId)
            VALUES(
                @id, @telecopieur, @telephone, 
                @telephonePoste, @autreTelephone, 
                @autreTelephonePoste, @email, @adresseId)
        ";

        /// <summary>
        /// Set after construction rather than through the constructor, so while it is null,
        /// PreLoad, Load and Save throw NullReferenceException.
        /// </summary>
        public IAdresseDao AdresseDao { get; set; }

        public InformationContactDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {

        }

        protected override void PreLoad()
        {
            base.PreLoad();

            // Scans the table directly, so the columns below are read by position in the table's
            // own column order.
            using (DbCommandCreator command = CreateCommand(INFORMATION_CONTACT_TABLE, System.Data.CommandType.TableDirect))
            {
                using (ResultSet reader = command.ExecuteResultSet(ResultSetOptions.Updatable))
                {
                    while (reader.Read())
                    {
                        var informationContact = PrepareInstance<InformationsContact>((Guid)reader[0]);
                        InstanceInformations info = new InstanceInformations();
                        info["Telecopieur"] = reader[1];
                        info["Telephone"] = reader[2];
                        info["TelephonePoste"] = reader[3];
                        info["AutreTelephone"] = reader[4];
                        info["AutreTelephonePoste"] = reader[5];
                        info["Email"] = reader[6];
                        // A NULL adresseId comes back as DBNull and makes this Guid cast throw
                        // InvalidCastException; each row also triggers a separate lookup through
                        // AdresseDao.
                        info["Adresse"] = AdresseDao.Get((Guid)reader[7]);

                        ApplyInstanceInformations(informationContact, info);
                    }
                    reader.Close();
                }
            }
        }

        protected override IInformationsContact Load(Guid id)
        {
            using (var command = CreateCommand(SELECT_INFORMATION_CONTACT))
            {
                using (var reader = command.AddParameter("@Id", id).ExecuteReader())
                {
                    // Missing ids raise ArgumentException, the same as in AdresseDao.Load.
                    if (!reader.Read())
                        throw new ArgumentException("Id not found.");

                    var info = PrepareInstance<InformationsContact>(id);
                    InstanceInformations instanceInfo = new InstanceInformations();

                    instanceInfo["Telecopieur"] = reader["telecopieur"];
                    instanceInfo["Telephone"] = reader["telephone"];
                    instanceInfo["TelephonePoste"] = reader["telephonePoste"];
                    instanceInfo["AutreTelephone"] = reader["autreTelephone"];
                    instanceInfo["AutreTelephonePoste"] = reader["autreTelephonePoste"];
                    instanceInfo["Email"] = reader["email"];
                    // The same Guid cast as in PreLoad, so every contact row read here must
                    // reference an address.
                    instanceInfo["Adresse"] = AdresseDao.Get((Guid)reader["adresseId"]);
                    ApplyInstanceInformations(info, instanceInfo);
                    return info;
                }
            }
        }

        protected override void Save(IInformationsContact value, Guid id)
        {
            var informationInfo = GetInstanceInformations(value);
            // Telephone and Email values are read with their own types and turned into strings
            // through their explicit conversions, while the poste numbers are passed through as
            // stored.
            var telecopieur = (string)informationInfo.Get<Types.Telephone>("Telecopieur");
            var telephone = (string)informationInfo.Get<Types.Telephone>("Telephone");
            var autreTelephone = (string)informationInfo.Get<Types.Telephone>("AutreTelephone");
            var email = (string)informationInfo.Get<Types.Email>("Email");

            using (var command = CreateCommand(INSERT_INFORMATION_CONTACT))
            {

                // The address is saved before the contact insert runs, and its return value
                // becomes adresseId; the cast requires the concrete Adresse class and throws
                // InvalidCastException for any other IAdresse implementation.
                command
                    .AddParameter("@id", id)
                    .AddParameter("@telecopieur", telecopieur)
                    .AddParameter("@telephone", telephone)
                    .AddParameter("@telephonePoste", informationInfo["TelephonePoste"])
                    .AddParameter("@autreTelephone", autreTelephone)
                    .AddParameter("@autreTelephonePoste", informationInfo["AutreTelephonePoste"])
                    .AddParameter("@email", email)
                    .AddParameter("@adresseId", AdresseDao.Save((ZENBELIO.Data.Coordonnees.Adresses.Adresse)informationInfo["Adresse"]))
                    .ExecuteNonQuery();
            }
        }

        public override bool Exists(Guid id)
        {
            // Holds this instance's monitor while querying, as AdresseDao.Exists does.
            lock (this)
            {
                using (var command = CreateCommand(SELECT_INFORMATION_CONTACT))
                {
                    // The reader is disposed along with the command.
                    using (var reader = command.AddParameter("@Id", id).ExecuteReader())
                    {
                        // Returns true on the first matching row without reading its values.
                        return reader.Read();
                    }
                }
            }
        }
    }
}
