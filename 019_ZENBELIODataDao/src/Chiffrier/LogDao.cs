/*
 * Gives access to the Logs table, where each entry is tied to an instance id and a log type and
 * holds a source, timestamp and description. The ILogDao members Fill and Save take a Log, a
 * LogType and a UInt32 instance id. The Guid-keyed operations inherited from DaoBase throw
 * NotSupportedException.
 */
using System;
using Commons.Logging;
using Commons.Serialization;
using Commons.Serialization.DAO;
using Commons.Serialization.Database;

using System.Xml.Serialization;

namespace ZENBELIO.Data.Dao.Chiffrier
{
    public class LogDao : DaoBase<Commons.Logging.LogItem>, ILogDao
    {
        /// <summary>
        /// Selects the entries of one instance and one log type. The parameter appears on the left
        /// of the Type comparison, which gives the same result as the usual order.
        /// </summary>
        private const string SELECT_BY_ID_AND_TYPE = @"
            SELECT Source, TimeStamp, Description
            FROM Logs
            WHERE InstanceID = @InstanceID and @Type = Type
        ";

        /// <summary>
        /// Unlike the other inserts, the columns are named, so this statement does not depend on
        /// the table's column order.
        /// </summary>
        private const string INSERT_ONE = @"
            INSERT INTO Logs(InstanceID, Type, Source, TimeStamp, Description)
            VALUES(@InstanceID, @Type, @Source, @TimeStamp, @Description)
        ";

        private const string TABLE = "Logs";

        public LogDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {
        }

        #region ILogDao Membres

        public void Fill(Log _Log, LogType _type, UInt32 _InstanceID)
        {
        }
        #endregion

        public void Save(Log _Log, LogType _type, UInt32 _InstanceID)
        {
        }

        /// <summary>
        /// Logs are keyed by instance and log type through Fill and Save, so the Guid-keyed operations do not apply.
        /// </summary>
        public override bool Exists(Guid id)
        {
            throw new NotSupportedException();
        }

        protected override Commons.Logging.LogItem Load(Guid id)
        {
            throw new NotSupportedException();
        }

        protected override void Save(Commons.Logging.LogItem value, Guid id)
        {
            throw new NotSupportedException();
        }
    }
}
