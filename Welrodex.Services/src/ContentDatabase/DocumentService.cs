/*
 * Looks up and saves Document rows through connections from the database access service, returning
 * null or false, or writing nothing, when no connection is available.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using SQLite;
using System.Threading.Tasks;
using System;
using System.Linq;

namespace Welrodex.Services.ContentDatabase;

public class DocumentService(IContentDatabaseAccessService contentDatabaseAccessService) : IDocumentService
{
    private IContentDatabaseAccessService DatabaseService { get; } = contentDatabaseAccessService;

    public bool Exists(Guid id)
    {
        SQLiteConnection? db = DatabaseService.GetConnection();
        return db != null && db.Table<Document>().Any(x => x.DocumentId == id);
    }

    public async Task<Document?> GetByIdAsync(Guid documentId)
    {
        SQLiteAsyncConnection? db = await DatabaseService.GetAsyncConnection();
        if (db is null) return null;
        return await db.Table<Document>().FirstOrDefaultAsync(document => document.DocumentId == documentId);
    }

    /// <summary>
    /// Matches either by DocumentId or by a row with the same location and display name, so a
    /// document saved under a different id is still found.
    /// </summary>
    public async Task<Document?> GetMatchingDocumentAsync(Document document)
    {
        SQLiteAsyncConnection? db = await DatabaseService.GetAsyncConnection();
        if (db is null) return null;
        return await db.Table<Document>().FirstOrDefaultAsync(d => d.DocumentId == document.DocumentId || (d.DocumentLocation == document.DocumentLocation && d.DocumentDisplayName == document.DocumentDisplayName));
    }

    public async Task AddUpdateDocumentAsync(Document document, bool tryUpdate = true)
    {
        SQLiteAsyncConnection? connection = await DatabaseService.GetAsyncConnection();
        if (connection is null) return;
        // Updates only when a row with this id already exists and tryUpdate is true; in every
        // other case the document is inserted.
        if (await connection.Table<Document>().FirstOrDefaultAsync(x => x.DocumentId == document.DocumentId) is not null && tryUpdate)
        {
            await connection.UpdateAsync(document);
            return;
        }
        await connection.InsertAsync(document);
    }
}
