/*
 * Looks up and inserts Document rows in SQLite, synchronously through DataAccess under its shared
 * lock or asynchronously through DataAccessAsync.
 */
using WELRODEX.Data.Models;
using SQLite;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace WELRODEX.Data.Lib
{
    public static class DocumentLib
    {
        public static Document GetDocument(Guid id)
        {
            // The shared locker serializes this read with other code locking the same object.
            lock (DataAccess.Instance.locker)
            {
                return DataAccess.Instance
                    .Table<Document>()
                    .FirstOrDefault(x => x.DocumentId == id);
            }
        }

        public static async Task<Document> GetDocumentAsync(Guid id)
        {
            return await DataAccessAsync.Instance
                .Table<Document>()
                .Where(x => x.DocumentId == id)
                .FirstOrDefaultAsync();
        }

        public static async Task<Guid> AddDocumentAsync(Document document)
        {
            await DataAccessAsync.Instance.InsertAsync(document);

            // Returns the id as held by the passed object after the insert.
            return document.DocumentId;
        }

        public static async Task<Document> GetMatchingDocumentAsync(Document document)
        {
            // Matches on equal id, or on equal location and display name together; yields null
            // when nothing matches.
            return await DataAccessAsync.Instance
                .Table<Document>()
                .Where(d => (d.DocumentId == document.DocumentId) ||
                            (d.DocumentLocation == document.DocumentLocation && d.DocumentDisplayName == document.DocumentDisplayName))
                .FirstOrDefaultAsync();
        }
    }
}
