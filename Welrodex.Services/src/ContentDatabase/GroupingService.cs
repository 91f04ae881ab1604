/*
 * Reads groupings from the content database, either one by id or all of them, and returns null or
 * an empty list when no connection is available.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Services.ContentDatabase;

/// <summary>
/// A grouping is a list of groups (see GroupService) by which downloadable configurations are shown.
/// </summary>
public class GroupingService(
    IContentDatabaseAccessService contentDatabaseAccessService)
    : IGroupingService
{
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService =
        contentDatabaseAccessService;

    public async Task<Grouping> GetGroupingByIdAsync(Guid groupingId)
    {
        var db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return null;
        }

        // An id with no matching row also gives null, the same result as having no connection.
        return await db.Table<Grouping>()
            .FirstOrDefaultAsync(grouping => grouping.GroupingId == groupingId);
    }

    public async Task<List<Grouping>> GetGroupingAsListAsync()
    {
        var db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return [];
        }

        // Rows come back in table order; no sorting is applied.
        return await db.Table<Grouping>().ToListAsync();
    }
}
