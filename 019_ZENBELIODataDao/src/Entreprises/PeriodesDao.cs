/*
 * Stores one Periodes row per Guid: two flags or values, anneeFiscaleUnique and anneeFlottante,
 * plus four dates for the current and previous period bounds. Load copies the two non-date columns
 * as read and turns each NULL date into new DateTime() before calling ApplyInstanceInformations.
 * Save reads the same keys from GetInstanceInformations, converts each date with
 * DbTypeConvertion.ToDbType and inserts. Exists reuses the SELECT and reports whether a row was
 * found.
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
    public class PeriodesDao : DaoBase<Periodes>, IPeriodesDao
    {
        public PeriodesDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
		{ }

        private static readonly string SELECT_PERIODES = @"
            SELECT anneeFiscaleUnique, courantDebut, courantFin, 
                   precedentDebut, precedentFin, anneeFlottante
            FROM Periodes
            WHERE id = @Id
        ";

        /// <summary>
        /// Throws ArgumentException when no row matches. Each of the four dates is checked for NULL
        /// on its own; for example, a row with courantDebut NULL and courantFin set yields
        /// CourantDebut = DateTime.MinValue and CourantFin = the stored value.
        /// </summary>
        protected override Periodes Load(Guid id)
        {
            using (DbCommandCreator dbCommand = CreateCommand(SELECT_PERIODES))
            using (IDataReader reader = dbCommand.AddParameter("@Id", id).ExecuteReader())
            {
                if (!reader.Read())
                    throw new ArgumentException("Id not found.");

                Periodes periodes = PrepareInstance(id);
                InstanceInformations information = new InstanceInformations();

                // These two columns are not NULL-checked, so a NULL arrives in the key as
                // DBNull.Value.
                information["AnneeFiscaleUnique"] = reader["anneeFiscaleUnique"];
                information["AnneeFlottante"] = reader["anneeFlottante"];
                information["CourantDebut"] = reader["courantDebut"].Equals(DBNull.Value) ?
                    new DateTime() : reader["courantDebut"];
                information["CourantFin"] = reader["courantFin"].Equals(DBNull.Value) ?
                    new DateTime() : reader["courantFin"];
                information["PrecedentDebut"] = reader["precedentDebut"].Equals(DBNull.Value) ?
                    new DateTime() : reader["precedentDebut"];
                information["PrecedentFin"] = reader["precedentFin"].Equals(DBNull.Value) ?
                    new DateTime() : reader["precedentFin"];

                ApplyInstanceInformations(periodes, information);

                return periodes;
            }
        }

        /// <summary>
        /// The column list is explicit, so the placeholder names, not the table's column order,
        /// decide where each value lands.
        /// </summary>
        private static readonly string INSERT_PERIODES = @"
            INSERT INTO Periodes(
                id, anneeFiscaleUnique, courantDebut, courantFin, 
                precedentDebut, precedentFin, anneeFlottante)
            VALUES(
                @id, @anneeFiscaleUnique, @courantDebut, @courantFin, 
                @precedentDebut, @precedentFin, @anneeFlottante);
        ";

        /// <summary>
        /// Only inserts. The four dates are each read with Get&lt;DateTime&gt;, which relies on
        /// Load having stored a DateTime under every date key, and then passed through
        /// DbTypeConvertion.ToDbType.
        /// </summary>
        protected override void Save(Periodes value, Guid id)
        {
            InstanceInformations information = GetInstanceInformations(value);

            using(DbCommandCreator dbCommand = CreateCommand(INSERT_PERIODES))
                dbCommand.AddParameter("@id", id)
                    .AddParameter("@anneeFiscaleUnique", information["AnneeFiscaleUnique"])
                    .AddParameter("@anneeFlottante", information["AnneeFlottante"])
                    .AddParameter("@courantDebut",
                        DbTypeConvertion.ToDbType(information.Get<DateTime>("CourantDebut")))
                    .AddParameter("@courantFin", 
                        DbTypeConvertion.ToDbType(information.Get<DateTime>("CourantFin")))
                    .AddParameter("@precedentDebut",
                        DbTypeConvertion.ToDbType(information.Get<DateTime>("PrecedentDebut")))
                    .AddParameter("@precedentFin", 
                        DbTypeConvertion.ToDbType(information.Get<DateTime>("PrecedentFin")))
                    .ExecuteNonQuery();
        }

		/// <summary>
		/// Returns whether a Periodes row exists for id.
		/// </summary>
		public override bool Exists(Guid id)
        {
            // Runs SELECT_PERIODES only to test for a first row; a missing id gives false, not an
            // exception.
            using (DbCommandCreator dbCommand = CreateCommand(SELECT_PERIODES))
                using (IDataReader reader = dbCommand.AddParameter("@Id", id).ExecuteReader())
                    return reader.Read();
        }
	}
}
