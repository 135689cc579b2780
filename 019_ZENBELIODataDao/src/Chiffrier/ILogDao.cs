/*
 * Declares the LogType tags and a log data access that fills or saves a Log for an instance ID of
 * a given type.
 */
using Commons.Logging;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Chiffrier
{
    /// <summary>
    /// The kinds of object a log can belong to, passed to Fill and Save.
    /// </summary>
    public enum LogType
    {
        Chiffrier,
        MetaSection,
        Section,
        Ligne,
        Sousligne,
        Detail
    }

    public interface ILogDao : IDaoBase<LogItem>
    {
        void Fill(Log _Log, LogType _type, uint _InstanceID);
        void Save(Log _Log, LogType _type, uint _InstanceID);
    }
}
