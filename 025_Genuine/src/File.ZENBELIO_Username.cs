/*
 * Saves and loads a username as plain text in a fixed file inside the licensing folder.
 */
namespace Genuine
{
    using System.IO;

    class ZENBELIOUsernameFile
    {
        public const string FILENAME = "gefusername.data";
        /// <summary>
        /// Per-instance lock; separate instances do not serialize against each other.
        /// </summary>
        object _Lock = new object();

        internal ZENBELIOUsernameFile() { }

        internal bool Exists() { return File.Exists(Genuine.Activation.LicensingFolder + FILENAME); }
        internal string Read()
        {
            lock (_Lock)
            {
                // A missing file yields an empty string rather than an exception.
                if (this.Exists()) return File.ReadAllText(Genuine.Activation.LicensingFolder + FILENAME);
                return string.Empty;
            }
        }
        internal void Write(string _Username) { lock (_Lock) { File.WriteAllText(Genuine.Activation.LicensingFolder + FILENAME, _Username); } }
    }
}
