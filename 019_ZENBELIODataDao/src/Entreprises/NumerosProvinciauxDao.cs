/*
 * Persists one row of provincial numbers per Guid in NumerosProvinciaux. Load reads six number
 * columns as returned and maps a NULL dateImmatriculation to new DateTime(), then passes the set
 * to ApplyInstanceInformations on a PrepareInstance result. Save pulls the same seven keys from
 * GetInstanceInformations, sends the date through DbTypeConvertion.ToDbType and runs an INSERT.
 * Exists runs the same SELECT and only checks whether a first row exists.
 */
using System;
using Commons.Serialization.DAO;
using Commons.Serialization.Database;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Dao.Convertion;
using System.Data;

namespace ZENBELIO.Data.Dao.Entreprises
{
    public class NumerosProvinciauxDao : DaoBase<NumerosProvinciaux>, INumerosProvinciauxDao
    {
        public NumerosProvinciauxDao(IDatabaseManagerProvider databaseManagerProvider)
			: base(databaseManagerProvider)
		{ }

        private static readonly string SELECT_NUMEROS = @"
            SELECT
                noEntreprise, noIdentSociete, noTVQ, 
                noCSST, noCompteEmployeur, noNEQ, 
                dateImmatriculation
            FROM NumerosProvinciaux
            WHERE id = @Id
        ";

        /// <summary>
        /// Throws ArgumentException when the id has no row, and reads only the first row if there
        /// are several. Keys are filled in a different order from the SELECT list, which is
        /// harmless because each column is read by name.
        /// </summary>
        protected override NumerosProvinciaux Load(Guid id)
        {
            using (DbCommandCreator dbCommand = CreateCommand(SELECT_NUMEROS))
            using (IDataReader reader = dbCommand.AddParameter("@Id", id).ExecuteReader())
            {
                if (!reader.Read())
                    throw new ArgumentException("Id not found.");

                NumerosProvinciaux numeros = PrepareInstance(id);
                InstanceInformations information = new InstanceInformations();

                information["NoIdentSociete"] = reader["noIdentSociete"];
                information["NoEntreprise"] = reader["noEntreprise"];
                information["NoTVQ"] = reader["noTVQ"];
                information["NoCSST"] = reader["noCSST"];
                information["NoCompteEmployeur"] = reader["noCompteEmployeur"];
                information["NoNEQ"] = reader["noNEQ"];
                // A NULL date becomes new DateTime() (DateTime.MinValue), so the key always holds
                // a DateTime for Save's Get<DateTime> call. The number columns above keep
                // DBNull.Value when they are NULL.
                information["DateImmatriculation"] =
                    reader["dateImmatriculation"].Equals(DBNull.Value)
                        ? new DateTime() : reader["dateImmatriculation"];

                ApplyInstanceInformations(numeros, information);

                return numeros;
            }
        }

        private static readonly string INSERT_NUMEROS = @"
            INSERT INTO NumerosProvinciaux(
                id, noEntreprise, noIdentSociete, noTVQ, 
                noCSST, noCompteEmployeur, noNEQ, 
                dateImmatriculation)
            VALUES(
                @id, @noEntreprise, @noIdentSociete, @noTVQ, 
                @noCSST, @noCompteEmployeur, @noNEQ, 
                @dateImmatriculation)
        ";

        /// <summary>
        /// Always inserts, never updates. Parameters are added in a different order from the VALUES
        /// list but under the same names, and each key must match what Load stores.
        /// </summary>
        protected override void Save(NumerosProvinciaux value, Guid id)
        {
            InstanceInformations information = GetInstanceInformations(value);

            using (DbCommandCreator dbCommand = CreateCommand(INSERT_NUMEROS))
                dbCommand.AddParameter("@id", id)
                    .AddParameter("@noIdentSociete", information["NoIdentSociete"])
                    .AddParameter("@noEntreprise", information["NoEntreprise"])
                    .AddParameter("@noTVQ", information["NoTVQ"])
                    .AddParameter("@noCSST", information["NoCSST"])
                    .AddParameter("@noCompteEmployeur", information["NoCompteEmployeur"])
                    .AddParameter("@noNEQ", information["NoNEQ"])
                    .AddParameter("@dateImmatriculation",
                        DbTypeConvertion.ToDbType(information.Get<DateTime>("DateImmatriculation")))
                    .ExecuteNonQuery();
        }

        /// <summary>
        /// True if a row with this id exists.
        /// </summary>
        public override bool Exists(Guid id)
        {
            // Same query as Load; a missing id returns false instead of throwing.
            using (DbCommandCreator dbCommand = CreateCommand(SELECT_NUMEROS))
                using (IDataReader reader = dbCommand.AddParameter("@Id", id).ExecuteReader())
                    return reader.Read();
        }
    }
}
