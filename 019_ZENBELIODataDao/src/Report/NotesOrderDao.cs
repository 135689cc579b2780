/*
 * Stores and restores the order of documents in the NotesOrder table through commands from the
 * shared database provider. Load matches stored ids against the documents passed in and numbers
 * the matches from zero in stored order; Save renumbers the given orders from zero and inserts one
 * row per document.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Commons.Serialization.Database;
using ZENBELIO.Documents;

namespace ZENBELIO.Data.Dao.Report
{
    public class NotesOrderDao : INotesOrderDao
    {
        private const string SELECT_ORDERS = @"
            SELECT documentId, orderIndex
            FROM NotesOrder
            ORDER BY orderIndex, documentId;
        ";

        private const string INSERT_ORDER = @"
            INSERT INTO NotesOrder(documentId, orderIndex)
            VALUES(@documentId, @orderIndex);
        ";

        private readonly IDatabaseManagerProvider databaseManagerProvider;

        public NotesOrderDao(IDatabaseManagerProvider databaseManagerProvider)
        {
            this.databaseManagerProvider = databaseManagerProvider;
        }

        /// <summary>
        /// The class keeps no state besides the provider, so there is nothing to clear.
        /// </summary>
        public void Reset()
        {
        }

        public IEnumerable<DocumentOrder> Load(IEnumerable<Document> documents)
        {
            var result = new List<DocumentOrder>();

            using (var command = databaseManagerProvider.CreateCommand(SELECT_ORDERS))
            using (var reader = command.ExecuteReader())
            {
                var index = 0;
                while (reader.Read())
                {
                    // object.Equals on the raw column value means a document matches only when its
                    // Id equals the stored value as the same type. Unmatched rows are skipped and
                    // take no index: rows for A, an unknown id, then C give A order 0 and C order
                    // 1.
                    var d = documents.FirstOrDefault(doc => Equals(doc.Id, reader["documentId"]));
                    if (d != null)
                    {
                        result.Add(new DocumentOrder { Document = d, Order = index++ });
                    }
                }
            }

            return result;
        }

        public void Save(IEnumerable<ZENBELIO.Documents.DocumentOrder> documents)
        {
            // Orders are flattened by position: orders 5, 2, 9 are saved as 1, 0, 2, and ties keep
            // their input order since OrderBy is stable. Only inserts are run, so rows already in
            // NotesOrder stay.
            var orderedDocuments = documents.OrderBy(d => d.Order);
            var currentOrderIndex = 0;
            foreach (var document in orderedDocuments)
            {
                using (var command = databaseManagerProvider.CreateCommand(INSERT_ORDER))
                {
                    command
                        .AddParameter("@documentId", document.Document.Id)
                        .AddParameter("@orderIndex", currentOrderIndex++)
                        .ExecuteNonQuery();
                }
            }
        }
    }
}
