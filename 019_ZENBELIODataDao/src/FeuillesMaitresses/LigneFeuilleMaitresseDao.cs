/*
 * Stores the reference and notes of a master-sheet line in FeuilleMaitresseLignes, keyed by the
 * InstanceID of the line's SousLigne. Fill copies a matching row onto the line, and Save inserts
 * one. DaoBase's Guid-keyed members throw NotSupportedException.
 */
using System;
using System.Data;
using Commons.Serialization.Database;
using Commons.Serialization.DAO;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.FeuillesMaitresses;

namespace ZENBELIO.Data.Dao.FeuillesMaitresses
{
    public class LigneFeuilleMaitresseDao : DaoBase<LigneFeuilleMaitresse>, ILigneFeuilleMaitresseDao
    {
        private const string SelectOne = @"
            SELECT SousLigneID, Ref, Notes
            FROM FeuilleMaitresseLignes
            WHERE SousLigneID = @SousLigneID
        ";

        private const string InsertOne = @"
            INSERT INTO FeuilleMaitresseLignes(SousLigneID, Ref, Notes)
            VALUES(@SousLigneID, @Ref, @Notes)
        ";

        public LigneFeuilleMaitresseDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {
        }

        public void Fill(LigneFeuilleMaitresse _Ligne)
        {
            using (DbCommandCreator command = CreateCommand(SelectOne))
            using (IDataReader reader = command.AddParameter("@SousLigneID", _Ligne.SousLigne.InstanceID).ExecuteReader())
            {
                // When no row matches, Note and Ref stay as they were.
                if (!reader.Read())
                    return;

                // The Notes column feeds the Note property, and Save sends that same property back
                // to @Notes.
                _Ligne.Note = DBNull.Value.Equals(reader["Notes"]) ? null : reader["Notes"].ToString();
                _Ligne.Ref = DBNull.Value.Equals(reader["Ref"]) ? null : reader["Ref"].ToString();
            }
        }

        public void Save(LigneFeuilleMaitresse _Ligne)
        {
            // Values are passed without NULL conversion, and every call is a plain INSERT with no
            // lock.
            using (DbCommandCreator command = CreateCommand(InsertOne))
            {
                command.AddParameter("@SousLigneID", _Ligne.SousLigne.InstanceID)
                       .AddParameter("@Ref", _Ligne.Ref)
                       .AddParameter("@Notes", _Ligne.Note)
                       .ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Lines are keyed by their sub-line InstanceID through Fill and Save, so the Guid-keyed operations do not apply.
        /// </summary>
        public override bool Exists(Guid id)
        {
            throw new NotSupportedException();
        }

        protected override LigneFeuilleMaitresse Load(Guid id)
        {
            throw new NotSupportedException();
        }

        protected override void Save(LigneFeuilleMaitresse value, Guid id)
        {
            throw new NotSupportedException();
        }
    }
}
