/*
 * Fetches one Interface row by its id from the content database. It returns null when no
 * connection is available or no row matches.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Services.ContentDatabase;

public class InterfaceService(
    IContentDatabaseAccessService contentDatabaseAccessService)
    : IInterfaceService
{
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService =
        contentDatabaseAccessService;

    public async Task<Interface?> GetCourseAsync(Guid interfaceId)
    {
        var db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return null;
        }

        // A connection is requested on every call, and nothing is cached in this class.
        return await db.Table<Interface>()
            .FirstOrDefaultAsync(i => i.InterfaceId == interfaceId)!;
    }
}
