/*
 * Reads groups from the content database, getting a connection on each call and returning null
 * when none is available. Child groups come back sorted by GroupOrder. Any `%CURRENT_ENV%`
 * placeholder in their file keys is replaced with the build's app and environment ids.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.Settings;

namespace Welrodex.Services.ContentDatabase;

public class GroupService(
    IAppSettingsService appSettingsService,
    IContentDatabaseAccessService contentDatabaseAccessService)
    : IGroupService
{
    private const string CurrentEnvKey = "%CURRENT_ENV%";

    /// <summary>
    /// Built once from the build settings: app id A and environment id E give "A/E".
    /// </summary>
    private static readonly string CurrentEnvironment =
        $"{BuildSettings.RestAppId}/{BuildSettings.EmcmsEnvironmentId}";

    private readonly IContentDatabaseAccessService _contentDatabaseAccessService =
        contentDatabaseAccessService;

    public async Task<Group?> GetGroupByIdAsync(Guid groupId)
    {
        var db = await _contentDatabaseAccessService.GetAsyncConnection();
        if (db == null)
        {
            return null;
        }

        var group = await db?.Table<Group>()
            .FirstOrDefaultAsync(g => g.GroupId == groupId)!;

        return group;
    }

    public async Task<List<Group>?> GetChildrenByParentIdAsync(Guid parentId)
    {
        var db = await _contentDatabaseAccessService.GetAsyncConnection();
        if (db == null)
        {
            return null;
        }

        // Ascending GroupOrder, so callers receive siblings in their stored display order.
        var groups = await db.Table<Group>()
            .Where(g => g.GroupParentId == parentId)
            .OrderBy(g => g.GroupOrder)
            .ToListAsync()!;

        if (groups == null)
        {
            return null;
        }

        // The replacement changes only the loaded objects, not the stored rows. Every occurrence
        // of the placeholder in a key is replaced; null keys and keys without it stay as they are.
        foreach (var group in groups)
        {
            if (group.GroupFileKey != null &&
                group.GroupFileKey.Contains(CurrentEnvKey))
            {
                group.GroupFileKey =
                    group.GroupFileKey.Replace(CurrentEnvKey, CurrentEnvironment);
            }
        }

        return groups;
    }
}
