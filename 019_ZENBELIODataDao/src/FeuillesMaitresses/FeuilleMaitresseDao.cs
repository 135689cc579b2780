/*
 * Reads and writes a master sheet's section, notes, preparer and reviewer in the
 * FeuillesMaitresses table, keyed by the sheet's ID. Fill copies a matching row onto a sheet
 * already in memory, and Save inserts a new row from one. The Guid-keyed members inherited from
 * DaoBase throw NotSupportedException.
 */
using System;
using System.Data;
using Commons.Serialization.Database;
using Commons.Serialization.DAO;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.FeuillesMaitresses;

namespace ZENBELIO.Data.Dao.FeuillesMaitresses
{
    public class FeuilleMaitresseDao : DaoBase<FeuilleMaitresse>, IFeuilleMaitresseDao
    {
        private const string SELECT_ONE = @"
            SELECT ID, SectionID, Notes, PreparePar, RevisePar
            FROM FeuillesMaitresses
            WHERE ID = @ID
        ";

        private const string INSERT_ONE = @"
            INSERT INTO FeuillesMaitresses(ID, SectionID, Notes, PreparePar, RevisePar)
            VALUES(@ID, @SectionID, @Notes, @PreparePar, @RevisePar)
        ";

        public FeuilleMaitresseDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {
        }

        public void Fill(FeuilleMaitresse _Feuille)
        {
            using (DbCommandCreator command = CreateCommand(SELECT_ONE))
            using (IDataReader reader = command.AddParameter("@ID", _Feuille.ID).ExecuteReader())
            {
                // When no row matches, every property keeps the value it had before Fill.
                if (!reader.Read())
                    return;

                // Each column is mapped the same way: DBNull gives null and any other value gives
                // its ToString text, so a non-text SectionID still arrives as a string.
                _Feuille.Notes = DBNull.Value.Equals(reader["Notes"]) ? null : reader["Notes"].ToString();
                _Feuille.Section = DBNull.Value.Equals(reader["SectionID"]) ? null : reader["SectionID"].ToString();
                _Feuille.PreparePar = DBNull.Value.Equals(reader["PreparePar"]) ? null : reader["PreparePar"].ToString();
                _Feuille.RevisePar = DBNull.Value.Equals(reader["RevisePar"]) ? null : reader["RevisePar"].ToString();
            }
        }

        public void Save(FeuilleMaitresse _Feuille)
        {
            // Unlike the plain sheet DAO, values go to AddParameter as they stand, with no
            // empty-to-NULL conversion and no lock. How a null property is sent depends on
            // AddParameter.
            using (DbCommandCreator command = CreateCommand(INSERT_ONE))
            {
                // Each call inserts; there is no update path for an ID already stored.
                command.AddParameter("@ID", _Feuille.ID)
                       .AddParameter("@SectionID", _Feuille.Section)
                       .AddParameter("@Notes", _Feuille.Notes)
                       .AddParameter("@PreparePar", _Feuille.PreparePar)
                       .AddParameter("@RevisePar", _Feuille.RevisePar)
                       .ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Master sheets are keyed by their integer ID through Fill and Save, so the Guid-keyed operations do not apply.
        /// </summary>
        public override bool Exists(Guid id)
        {
            throw new NotSupportedException();
        }

        protected override FeuilleMaitresse Load(Guid id)
        {
            throw new NotSupportedException();
        }

        protected override void Save(FeuilleMaitresse value, Guid id)
        {
            throw new NotSupportedException();
        }
    }
}
