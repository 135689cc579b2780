/*
 * Records which documents a person has signed, as (PersonneId, DocId) rows in Signataires.
 * LoadSignedDocs reads the DocId values for a person and resolves each against the in-memory list
 * from IDocumentsProvider.AllDocuments, and SaveSignedDocs inserts one row per document. The
 * inherited Load, Save and Exists overrides throw NotSupportedException, so only these two methods
 * do any work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons.Serialization.DAO;
using Commons.Serialization.Database;
using ZENBELIO.Documents;
using ZENBELIO.Data.Entreprises;
using System.Data;

namespace ZENBELIO.Data.Dao.Entreprises
{
    public class SignatairesDao: DaoBase<Document>, ISignatairesDao
    {
        /// <summary>
        /// Supplies the document list that stored DocId strings are matched against when loading.
        /// </summary>
        private IDocumentsProvider _DocumentsProvider;
        public SignatairesDao(IDatabaseManagerProvider databaseManagerProvider, IDocumentsProvider _DocumentsProvider)
			: base(databaseManagerProvider)
        {
            this._DocumentsProvider = _DocumentsProvider;
        }

        private static readonly string SELECT_DOCUMENTS = @"
            SELECT DocId
            FROM Signataires
            WHERE PersonneId = @PersonneId
        ";

        /// <summary>
        /// Returns an empty list when the person has no rows. A DocId with no document whose Id
        /// equals it is skipped silently, and duplicate rows yield the same document more than
        /// once. Each row scans AllDocuments from the start with FirstOrDefault.
        /// </summary>
        public IEnumerable<Document> LoadSignedDocs(Guid _PersonneId)
        {
            List<Document> _SignedDocs = new List<Document>();

            using (DbCommandCreator dbCommand = CreateCommand(SELECT_DOCUMENTS))
            using (IDataReader reader = dbCommand.AddParameter("@PersonneId", _PersonneId).ExecuteReader())
                while (reader.Read())
                {
                    // The column is turned into text with ToString so it can be compared with
                    // d.Id.
                    String docId = reader["DocId"].ToString();

                    Document signedDoc = _DocumentsProvider.AllDocuments.FirstOrDefault(d => d.Id == docId);
                    
                    if (signedDoc != null)
                        _SignedDocs.Add(signedDoc);
                }

            return _SignedDocs;
        }

        private static readonly string INSERT_DOCUMENT = @"
            INSERT INTO Signataires(
                PersonneId, DocId)
            VALUES(
                @PersonneId, @DocId)
        ";

        /// <summary>
        /// Opens one command per document and only inserts, so rows saved earlier for the person
        /// are not removed. A null sequence throws NullReferenceException at the foreach, and an
        /// empty one writes nothing.
        /// </summary>
        public void SaveSignedDocs(Guid _PersonneId, IEnumerable<Document> _Documents)
        {
            foreach(Document doc in _Documents)
                using(DbCommandCreator dbCommand = CreateCommand(INSERT_DOCUMENT))
                    dbCommand.AddParameter("@PersonneId", _PersonneId)
                        .AddParameter("@DocId", doc.Id)
                        .ExecuteNonQuery();
        }

        /// <summary>
        /// This DAO is keyed by person through its own methods, so the single-Guid Exists, Load and
        /// Save inherited from DaoBase all throw NotSupportedException.
        /// </summary>
        public override bool Exists(Guid id)
        {
            throw new NotSupportedException();
        }

        protected override Document Load(Guid id)
        {
            throw new NotSupportedException();
        }

        protected override void Save(Document value, Guid id)
        {
            throw new NotSupportedException();
        }
    }
}
