/*
 * Declares signature storage keyed by Guid, with PrepareLoad and CommitSave steps per file beside
 * Load and Save per id.
 */
using System;

namespace ZENBELIO.Data.Dao.Personnes
{
    public interface ISignatureDao
    {
        void PrepareLoad(string file);
        void CommitSave(string file);
        string Load(Guid id);
        void Save(Guid id, string path);
    }
}
