/*
 * Reads and changes favorites through the content database connection, and returns an empty list
 * or false instead of throwing when no connection is available. The list joins Link to Favorite
 * and leaves out hidden links. The existence check counts the matching Favorite rows. Toggling
 * either deletes every row for a link or inserts one new row.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Services.ContentDatabase;

/// <summary>
/// Favorites live in the Favorite table of the content database, one row per favorited link.
/// </summary>
public class FavoriteService(
    IContentDatabaseAccessService contentDatabaseAccessService)
    : IFavoriteService
{
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService =
        contentDatabaseAccessService;

    public async Task<List<Link>> GetAllFavoriteLinksAsync()
    {
        var db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return [];
        }

        return await db.QueryAsync<Link>(
            "SELECT Link.* FROM Link " +
            "JOIN Favorite ON Favorite.LinkId = Link.LinkId " +
            "WHERE Link.LinkIsHidden = 0 " +
            "ORDER BY Link.LinkText");
    }

    public async Task<bool> DoesFavoriteExistForLinkAsync(Guid linkId)
    {
        var db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return false;
        }

        return await db.Table<Favorite>().Where(favorite => favorite.LinkId == linkId).CountAsync() > 0;
    }

    public async Task<bool> ToggleFavoriteAsync(Guid linkId)
    {
        var db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return false;
        }

        // All matching rows are loaded, not just the first, so toggling off clears any duplicates
        // for the link in one call.
        var existing = await db.Table<Favorite>().Where(favorite => favorite.LinkId == linkId).ToListAsync();
        if (existing.Count > 0)
        {
            foreach (var favorite in existing)
            {
                await db.DeleteAsync(favorite);
            }

            // The result is the link's new state: false after removing it, true after adding it.
            return false;
        }

        await db.InsertAsync(new Favorite
        {
            FavoriteId = Guid.NewGuid(),
            LinkId = linkId
        });

        return true;
    }
}
