/*
 * Fetches a single Form row by FormId through the async connection, returning null when there is
 * no connection or no matching row.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using SQLite;

namespace Welrodex.Services.ContentDatabase;

public class FormService(IContentDatabaseAccessService contentDatabaseAccessService) : IFormService
{
    private IContentDatabaseAccessService DatabaseService { get; } = contentDatabaseAccessService;

    public async Task<Form?> GetFormByIdAsync(Guid formId)
    {
        SQLiteAsyncConnection? db = await DatabaseService.GetAsyncConnection();
        if (db is null) return null;
        return await db.Table<Form>().FirstOrDefaultAsync(f => f.FormId == formId);
    }
}
