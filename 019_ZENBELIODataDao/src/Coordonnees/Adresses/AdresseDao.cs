/*
 * Maps addresses to and from the Adresse table of a SQL Server Compact database through DaoBase.
 * PreLoad scans the whole table and builds one instance per row. Load fetches a single row by id
 * and throws when it is absent. Save inserts a new row, and Exists checks for a row without
 * building an object. Every path moves values through an InstanceInformations bag keyed by
 * property name, so those keys must match between reading and writing.
 */
using System;
using System.Data.SqlServerCe;

using Commons.Serialization.Database;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Dao.Convertion;

namespace ZENBELIO.Data.Dao.Coordonnees.Adresses
{
    public class AdresseDao : DaoBase<ZENBELIO.Data.Coordonnees.Adresses.IAdresse>, IAdresseDao
    {
        /// <summary>
        /// Only Load and Exists use this query; Load reads its columns by name.
        /// </summary>
        private const string SELECT_ADRESSE = @"
            SELECT adresseLigne1, 
                adresseLigne2, ville, 
                region, pays, codePostal
            FROM Adresse
            WHERE id = @Id
        ";
        private const string ADRESSE_TABLE = "Adresse";
        private const string INSERT_ADRESSE = @"
            INSERT INTO Adresse(
                id, adresseLigne1, 
                adresseLigne2, ville, region, 
                pays, codePostal)
            VALUES(
                @id, @adresseLigne1, 
                @adresseLigne2, @ville, @region, 
                @pays, @codePostal)
        ";

        public AdresseDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {

        }

        protected override void PreLoad()
        {
            base.PreLoad();

            // TableDirect opens the Adresse table itself rather than running a query, so the
            // reader sees every row in the table's own column order.
            using (DbCommandCreator command = CreateCommand(ADRESSE_TABLE, System.Data.CommandType.TableDirect))
            {
                using (ResultSet reader = command.ExecuteResultSet(ResultSetOptions.Updatable))
                {
                    while (reader.Read())
                    {
                        // Columns are read by ordinal, which assumes the table's order is id
                        // followed by the six address columns as listed in INSERT_ADRESSE; a
                        // non-Guid id makes this cast throw.
                        var adresse = PrepareInstance<ZENBELIO.Data.Coordonnees.Adresses.Adresse>((Guid)reader[0]);
                        InstanceInformations info = new InstanceInformations();
                        info["AdresseLigne1"] = reader[1];
                        info["AdresseLigne2"] = reader[2];
                        info["Ville"] = reader[3];
                        info["Region"] = reader[4];
                        info["Pays"] = reader[5];
                        info["CodePostal"] = reader[6];

                        ApplyInstanceInformations(adresse, info);
                    }
                    reader.Close();
                }
            }
        }

        protected override ZENBELIO.Data.Coordonnees.Adresses.IAdresse Load(Guid id)
        {
            using (var command = CreateCommand(SELECT_ADRESSE))
            {
                using (var reader = command.AddParameter("@Id", id).ExecuteReader())
                {
                    // An unknown id surfaces as ArgumentException rather than a null result.
                    if (!reader.Read())
                        throw new ArgumentException("Id not found.");

                    // Unlike PreLoad, values are read by column name here, so this path does not
                    // depend on the table's column order.
                    var info = PrepareInstance<ZENBELIO.Data.Coordonnees.Adresses.Adresse>(id);
                    InstanceInformations instanceInfo = new InstanceInformations();
                    instanceInfo["AdresseLigne1"] = reader["adresseLigne1"];
                    instanceInfo["AdresseLigne2"] = reader["adresseLigne2"];
                    instanceInfo["Ville"] = reader["ville"];
                    instanceInfo["Region"] = reader["region"];
                    instanceInfo["Pays"] = reader["pays"];
                    instanceInfo["CodePostal"] = reader["codePostal"];
                    ApplyInstanceInformations(info, instanceInfo);
                    return info;
                }
            }
        }

        protected override void Save(ZENBELIO.Data.Coordonnees.Adresses.IAdresse value, Guid id)
        {
            // The keys read back here are the same property names that Load and PreLoad fill, and
            // the values go to the parameters unconverted.
            var adresse = GetInstanceInformations(value);

            // Save only inserts; this class issues no UPDATE.
            using (var command = CreateCommand(INSERT_ADRESSE))
            {
                command
                    .AddParameter("@id", id)
                    .AddParameter("@adresseLigne1", adresse["AdresseLigne1"])
                    .AddParameter("@adresseLigne2", adresse["AdresseLigne2"])
                    .AddParameter("@ville", adresse["Ville"])
                    .AddParameter("@region", adresse["Region"])
                    .AddParameter("@pays", adresse["Pays"])
                    .AddParameter("@codePostal", adresse["CodePostal"])
                    .ExecuteNonQuery();
            }
        }

        public override bool Exists(Guid id)
        {
            // Holds this instance's monitor for the duration of the query.
            lock (this)
            {
                using (var command = CreateCommand(SELECT_ADRESSE))
                {
                    // The reader returned by ExecuteReader is disposed along with the command.
                    using (var reader = command.AddParameter("@Id", id).ExecuteReader())
                    {
                        // True when at least one row has the id; the row's values are never read.
                        return reader.Read();
                    }
                }
            }
        }
    }
}
