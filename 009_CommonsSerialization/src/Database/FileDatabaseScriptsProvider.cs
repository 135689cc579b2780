/*
 * Reads a creation script from a supplied stream the first time CreateScript is requested, then
 * caches the text. Double-checked locking makes concurrent first requests consume the stream only
 * once.
 */
using System.IO;

namespace Commons.Serialization.Database
{
    public class FileDatabaseScriptsProvider : IDatabaseScriptsProvider
    {
        private readonly Stream _createDatabaseScriptStream;

        private readonly object _loadLock = new object();
        private string _createScript;

        public FileDatabaseScriptsProvider(Stream createDatabaseScriptStream)
        {
            _createDatabaseScriptStream = createDatabaseScriptStream;
            _createScript = null;
        }

        public string CreateScript
        {
            get
            {
                // The outer check skips the lock once the script is cached. The inner check stops
                // a thread that waited on the lock from reading the now-exhausted stream a second
                // time.
                if (_createScript == null)
                {
                    lock (_loadLock)
                    {
                        if (_createScript == null)
                        {
                            var reader = new StreamReader(_createDatabaseScriptStream);
                            _createScript = reader.ReadToEnd();
                        }
                    }
                }

                return _createScript;
            }
        }
    }
}
