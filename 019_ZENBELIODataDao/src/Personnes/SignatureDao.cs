/*
 * Keeps a signature path per Guid in memory, filled from and written back to a text file of
 * "guid;path" lines. PrepareLoad replaces the whole map from a file, Load and Save only read and
 * update the map, and CommitSave writes all of it back, so no disk access happens between those
 * two calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZENBELIO.Data.Dao.Personnes
{
    public class SignatureDao : ISignatureDao
    {
        private const Char Separator = ';';
        private readonly Dictionary<Guid, String> _paths;

        public SignatureDao()
        {
            this._paths = new Dictionary<Guid, String>();
        }

        public void PrepareLoad(String file)
        {
            this._paths.Clear();

            // When the file is missing, the map simply stays empty after Clear.
            if (File.Exists(file))
            {
                string[] lines = File.ReadAllLines(file);
                // Lines that do not split into exactly two parts are skipped. For example,
                // "id;C:\a;b" gives three parts, so that entry is lost.
                var values = lines.Select(path => path.Split(new Char[] { SignatureDao.Separator }))
                                  .Where(parts => parts.Length == 2);
                foreach(var value in values)
                {
                    // A malformed Guid text throws FormatException, and a repeated Guid makes Add
                    // throw.
                    this._paths.Add(new Guid(value[0]), value[1]);
                }
            }
        }

        public void CommitSave(String file)
        {
            String[] values = this._paths.Select(p => String.Format("{0}{1}{2}", p.Key, SignatureDao.Separator, p.Value)).ToArray();
            // WriteAllLines replaces the file's whole contents with the current map.
            File.WriteAllLines(file, values);
        }

        public String Load(Guid id)
        {
            String path;
            if (!this._paths.TryGetValue(id, out path))
            {
                // An unknown id yields an empty string rather than null.
                return String.Empty;
            }

            return path;
        }

        /// <summary>
        /// Save inserts a new id or overwrites the path of an existing one.
        /// </summary>
        public void Save(Guid id, String path)
        {
            if (this._paths.ContainsKey(id))
            {
                this._paths[id] = path;
            }
            else
            {
                this._paths.Add(id, path);
            }
        }
    }
}
