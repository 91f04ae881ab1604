/*
 * Fetches one GlossaryEntry by its id through the async connection, and returns null when the
 * access service supplies no connection or no row has that id.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using SQLite;

namespace Welrodex.Services.ContentDatabase;

public class GlossaryEntryService(IContentDatabaseAccessService contentDatabaseAccessService) : IGlossaryEntryService
{
    private IContentDatabaseAccessService DatabaseService { get; } = contentDatabaseAccessService;

    public async Task<GlossaryEntry?> GetGlossaryEntryAsync(Guid glossaryEntryId)
    {
        SQLiteAsyncConnection? db = await DatabaseService.GetAsyncConnection();
        if (db is null) return null;
        return await db.Table<GlossaryEntry>().FirstOrDefaultAsync(x => x.GlossaryEntryId == glossaryEntryId);
    }
}
