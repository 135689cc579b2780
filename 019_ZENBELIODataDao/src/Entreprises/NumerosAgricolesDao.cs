/*
 * Stores the NIM, FADQ and authentication code of one record per Guid in NumerosAgricoles. Load
 * maps the three columns into InstanceInformations keys for ApplyInstanceInformations. Save reads
 * the same keys back from GetInstanceInformations, substitutes DBNull.Value for nulls and inserts
 * a row. Exists reuses the SELECT to test whether a row is present.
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
	public class NumerosAgricolesDao: DaoBase<NumerosAgricoles>, INumerosAgricolesDao
    {
        public NumerosAgricolesDao(IDatabaseManagerProvider databaseManagerProvider)
			: base(databaseManagerProvider)
		{ }
		
		private static readonly string SELECT_NUMEROS = @"
            SELECT
                NIM, FADQ, Authentification
            FROM NumerosAgricoles
            where Id = @Id
        ";
		
		protected override NumerosAgricoles Load(Guid id)
        {
            using (DbCommandCreator dbCommand = CreateCommand(SELECT_NUMEROS))
            using (IDataReader reader = dbCommand.AddParameter("@Id", id).ExecuteReader())
            {
                if (!reader.Read()) //on suppose qu'il existe toujours au moins une ligne
                    throw new ArgumentException("Id not found.");

                NumerosAgricoles numeros = PrepareInstance(id);
                InstanceInformations information = new InstanceInformations();

                information["NIM"] = reader["NIM"];
                information["FADQ"] = reader["FADQ"];
                information["CodeAuth"] = reader["Authentification"];

                ApplyInstanceInformations(numeros, information);

                return numeros;
            }
        }
		
		/// <summary>
		/// Has no column list, so the four values fill the table's columns in their declared order,
		/// and this VALUES order must match the table's layout.
		/// </summary>
		private static readonly string INSERT_NUMEROS = @"
            INSERT INTO NumerosAgricoles
            VALUES(@Id, @NIM, @FADQ, @Authentification)
        ";

        /// <summary>
        /// The ?? DBNull.Value on each value sends a database NULL for a missing number instead of
        /// a C# null parameter value. Like the other DAOs here, it only inserts and never updates.
        /// </summary>
        protected override void Save(NumerosAgricoles value, Guid id)
        {
            InstanceInformations information = GetInstanceInformations(value);

            using(DbCommandCreator dbCommand = CreateCommand(INSERT_NUMEROS))
                dbCommand.AddParameter("@id", id)
                    .AddParameter("@NIM", information["NIM"]?? DBNull.Value)
                    .AddParameter("@FADQ", information["FADQ"] ?? DBNull.Value)
                    .AddParameter("@Authentification", information["CodeAuth"] ?? DBNull.Value)
                    .ExecuteNonQuery();
        }

        /// <summary>
        /// Same SELECT as Load, but a missing id returns false rather than throwing.
        /// </summary>
        public override bool Exists(Guid id)
        {
            using (DbCommandCreator dbCommand = CreateCommand(SELECT_NUMEROS))
                using (IDataReader reader = dbCommand.AddParameter("@Id", id).ExecuteReader())
                    return reader.Read();
        }
    }
}
