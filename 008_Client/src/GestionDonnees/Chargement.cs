using System;
using System.IO;
using FileHandler.Database;
using FileHandler.Serializers;

namespace GestionDonnees
{
    /// <summary>
    /// Loads the data files of the old platform. Client.data and Cabinet.data are SQLite files
    /// holding the serialized object (column Objet) in a one-row table named after it (Client or
    /// Cabinet).
    /// </summary>
    public static class Chargement
    {
        private static FileStream verrou;

        /// <summary>
        /// Loads the client of the given file. With verrouiller, the file is held locked (its
        /// lock file "&lt;file&gt;.lock" kept open) until Unlock.
        /// </summary>
        public static Client.Client ChargerClientFromPath(string path, bool verrouiller)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException("Le fichier client est introuvable.", path);

            Client.Client client = Lire<Client.Client>(path, "Client");

            if (verrouiller)
            {
                Unlock();
                verrou = new FileStream(path + ".lock", FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            }

            return client;
        }

        /// <summary>
        /// Releases the lock taken by ChargerClientFromPath, if any.
        /// </summary>
        public static void Unlock()
        {
            if (verrou == null)
                return;

            string lockFile = verrou.Name;
            verrou.Dispose();
            verrou = null;
            File.Delete(lockFile);
        }

        /// <summary>
        /// Loads the firm of the given file; a missing file gives an empty firm.
        /// </summary>
        public static Cabinet.Cabinet ChargerCabinet(string path)
        {
            if (!File.Exists(path))
                return new Cabinet.Cabinet();

            return Lire<Cabinet.Cabinet>(path, "Cabinet");
        }

        private static T Lire<T>(string path, string table)
        {
            var database = new SQLiteDatabase(path);
            byte[] donnees = null;

            database.BeginRead("SELECT Objet FROM " + table);
            try
            {
                if (database.Reader.Read())
                    donnees = (byte[])database.Reader["Objet"];
            }
            finally
            {
                database.EndRead();
            }

            if (donnees == null)
                throw new InvalidDataException(string.Format("{0} ne contient pas de {1}.", path, table));

            return Binary.Bin_Deserialize<T>(donnees);
        }
    }
}
