/*
 * Reads and writes the current value of numbered sequences kept in the Sequences table, keyed by
 * SequenceID, using commands from the shared database provider.
 */
using System.Data;
using Commons.Serialization.Database;

namespace ZENBELIO.Data.Dao
{
    public class SequenceDao
    {
        private const string SELECT_SEQUENCE = "SELECT CurrentValue FROM Sequences WHERE SequenceID = @SequenceID;";

        private const string INSERT_SEQUENCE = "INSERT INTO Sequences(SequenceID, CurrentValue) VALUES(@SequenceID, @CurrentValue);";

        private const string UPDATE_SEQUENCE = "UPDATE Sequences SET CurrentValue = @CurrentValue WHERE SequenceID = @SequenceID";

        private IDatabaseManagerProvider _DatabaseManagerProvider;

        public SequenceDao(IDatabaseManagerProvider _DatabaseManagerProvider)
        {
            this._DatabaseManagerProvider = _DatabaseManagerProvider;
        }

        /// <summary>
        /// Returns CurrentValue from the first matching row, or 0 when no row matches. The value is
        /// unboxed as int and then cast to uint, so the column must come back as int; in an
        /// unchecked context -1 reads as 4294967295.
        /// </summary>
        public uint ReadCurrentID(int _SequenceID)
        {
            using (DbCommandCreator c = _DatabaseManagerProvider.CreateCommand(SELECT_SEQUENCE))
            using (IDataReader _Reader = c
                .AddParameter("@SequenceID", _SequenceID)
                .ExecuteReader())
            {
                while (_Reader.Read())
                {
                    return (uint)(int)_Reader["CurrentValue"];
                }
            }
            return 0;
        }

        /// <summary>
        /// Inserts a new row for the id with the given value; no existing row is updated here.
        /// </summary>
        public void SetCurrentID(int _SequenceID, uint _CurrentValue)
        {
            using (DbCommandCreator c = _DatabaseManagerProvider.CreateCommand(INSERT_SEQUENCE)
                .AddParameter("@SequenceID", _SequenceID)
                .AddParameter("@CurrentValue", _CurrentValue))
            {
                c.ExecuteNonQuery();
            }
        }
    }
}
