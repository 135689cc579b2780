/*
 * Persists one row of federal numbers per Guid in NumerosFederaux through the DaoBase
 * Load/Save/Exists overrides. Load copies four number columns as read and replaces a NULL
 * dateImmatriculation with new DateTime() before handing everything to ApplyInstanceInformations.
 * Save reads the same keys from GetInstanceInformations, converts the date with
 * DbTypeConvertion.ToDbType and inserts. Exists reruns the SELECT and reports whether a row came
 * back.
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
    public class NumerosFederauxDao : DaoBase<NumerosFederaux>, INumerosFederauxDao
    {
        public NumerosFederauxDao(IDatabaseManagerProvider databaseManagerProvider)
			: base(databaseManagerProvider)
		{ }

        private static readonly string SELECT_NUMEROS = @"
            SELECT
                noEntreprise, noTPS, noCompteEmployeur, 
                noIdentSociete, dateImmatriculation
            FROM NumerosFederaux
            WHERE id = @Id
        ";

        /// <summary>
        /// Throws ArgumentException on a missing id and uses only the first matching row. The
        /// number columns keep DBNull.Value when they are NULL in the table.
        /// </summary>
        protected override NumerosFederaux Load(Guid id)
        {
            using (DbCommandCreator dbCommand = CreateCommand(SELECT_NUMEROS))
            using (IDataReader reader = dbCommand.AddParameter("@Id", id).ExecuteReader())
            {
                if (!reader.Read()) //on suppose qu'il existe toujours au moins une ligne
                    throw new ArgumentException("Id not found.");

                NumerosFederaux numeros = PrepareInstance(id);
                InstanceInformations information = new InstanceInformations();

                information["NoEntreprise"] = reader["noEntreprise"];
                information["NoTPS"] = reader["noTPS"];
                information["NoCompteEmployeur"] = reader["noCompteEmployeur"];
                information["NoIdentSociete"] = reader["noIdentSociete"];
                // A NULL date becomes new DateTime(), which equals DateTime.MinValue, so the
                // DateImmatriculation key always holds a DateTime. Save's Get<DateTime> read of
                // the same key depends on this.
                information["DateImmatriculation"] =
                    reader["dateImmatriculation"].Equals(DBNull.Value)
                        ? new DateTime() : reader["dateImmatriculation"];

                ApplyInstanceInformations(numeros, information);

                return numeros;
            }
        }

        private static readonly string INSERT_NUMEROS = @"
            INSERT INTO NumerosFederaux(
                id, noEntreprise, noTPS, noCompteEmployeur, 
                noIdentSociete, dateImmatriculation)
            VALUES(
                @id, @noEntreprise, @noTPS, @noCompteEmployeur, 
                @noIdentSociete, @dateImmatriculation)
        ";

        /// <summary>
        /// Insert only. The date goes through DbTypeConvertion.ToDbType, while the four number
        /// values are passed as stored; the key names must match the ones Load writes.
        /// </summary>
        protected override void Save(NumerosFederaux value, Guid id)
        {
            InstanceInformations information = GetInstanceInformations(value);

            using(DbCommandCreator dbCommand = CreateCommand(INSERT_NUMEROS))
                dbCommand.AddParameter("@id", id)
                    .AddParameter("@noEntreprise", information["NoEntreprise"])
                    .AddParameter("@noTPS", information["NoTPS"])
                    .AddParameter("@noCompteEmployeur", information["NoCompteEmployeur"])
                    .AddParameter("@noIdentSociete", information["NoIdentSociete"])
                    .AddParameter("@dateImmatriculation",
                        DbTypeConvertion.ToDbType(information.Get<DateTime>("DateImmatriculation")))
                    .ExecuteNonQuery();
        }

        /// <summary>
        /// Reuses the select query; returns whether any row matches.
        /// </summary>
        public override bool Exists(Guid id)
        {
            // Reuses SELECT_NUMEROS and returns false when nothing matches, with no exception.
            using (DbCommandCreator dbCommand = CreateCommand(SELECT_NUMEROS))
                using (IDataReader reader = dbCommand.AddParameter("@Id", id).ExecuteReader())
                    return reader.Read();
        }
    }
}
