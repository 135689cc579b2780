using System;
using System.Collections.Generic;
using ZENBELIO.Documents;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Entreprises
{
    /// <summary>
    /// Declares data access for the documents a person has signed, loaded and saved as a set for
    /// that person's Guid.
    /// </summary>
    public interface ISignatairesDao : IDaoBase<Document>
    {
        IEnumerable<Document> LoadSignedDocs(Guid _PersonneId);
        void SaveSignedDocs(Guid _PersonneId, IEnumerable<Document> _Documents);
    }
}
