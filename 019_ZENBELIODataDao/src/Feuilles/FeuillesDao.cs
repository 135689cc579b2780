/*
 * Persists the section, preparer and reviewer of a sheet in the Feuilles table, looked up by the
 * sheet's ID. Fill copies a found row onto an existing sheet object, and Save inserts one. The
 * Guid-based members from DaoBase all throw NotSupportedException.
 */
using System;
using System.Data;
using Commons.Serialization.Database;
using Commons.Serialization.DAO;
using ZENBELIO.Data;

namespace ZENBELIO.Data.Dao.Feuilles
{
    public class FeuillesDao : DaoBase<IFeuille>, IFeuillesDao
    {
        /// <summary>
        /// Both statements name the same four columns, so Fill reads exactly what Save writes.
        /// </summary>
        private const string Select = "SELECT ID, SectionID, PreparePar, RevisePar FROM Feuilles WHERE ID = @ID";
        private const string Insert = "INSERT INTO Feuilles(ID, SectionID, PreparePar, RevisePar) VALUES(@ID, @SectionID, @PreparePar, @RevisePar)";

        public FeuillesDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {
        }

        public void Fill(IFeuille feuille)
        {
            using (DbCommandCreator command = CreateCommand(Select))
            using (IDataReader reader = command.AddParameter("@ID", feuille.ID).ExecuteReader())
            {
                // When no row has this ID, the sheet is left as it was rather than cleared.
                if (!reader.Read())
                    return;

                // A NULL column becomes null, and any other value becomes its ToString text.
                feuille.Section = DBNull.Value.Equals(reader["SectionID"]) ? null : reader["SectionID"].ToString();
                feuille.PreparedBy = DBNull.Value.Equals(reader["PreparePar"]) ? null : reader["PreparePar"].ToString();
                feuille.RevisedBy = DBNull.Value.Equals(reader["RevisePar"]) ? null : reader["RevisePar"].ToString();
            }
        }

        public void Save(IFeuille feuille)
        {
            // Only Save takes the lock; Fill reads without it.
            lock (this)
            {
                // Empty and null strings are both written as NULL, so a sheet saved with an empty
                // Section comes back from Fill with Section null.
                using (DbCommandCreator cmd = CreateCommand(Insert))
                    cmd.AddParameter("@ID", feuille.ID)
                        .AddParameter("@SectionID", string.IsNullOrEmpty(feuille.Section) ? (object) DBNull.Value : feuille.Section)
                        .AddParameter("@PreparePar", string.IsNullOrEmpty(feuille.PreparedBy) ? (object) DBNull.Value : feuille.PreparedBy)
                        .AddParameter("@RevisePar", string.IsNullOrEmpty(feuille.RevisedBy) ? (object) DBNull.Value : feuille.RevisedBy)
                        .ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Sheets are keyed by their integer ID through Fill and Save, so the Guid-keyed operations do not apply.
        /// </summary>
        public override bool Exists(Guid id)
        {
            throw new NotSupportedException();
        }

        protected override IFeuille Load(Guid id)
        {
            throw new NotSupportedException();
        }

        protected override void Save(IFeuille value, Guid id)
        {
            throw new NotSupportedException();
        }
    }
}
