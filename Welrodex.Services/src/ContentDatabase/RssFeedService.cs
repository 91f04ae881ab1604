/*
 * Fetches a single RSS feed record by id from the content database, returning null when no async
 * connection is available or no row matches.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Services.ContentDatabase;

public class RssFeedService : IRssFeedService
{
    #region Private Variables

    private IContentDatabaseAccessService _contentDatabaseAccessService;

    #endregion

    #region Constructors

    public RssFeedService(IContentDatabaseAccessService contentDatabaseAccessService)
    {
        _contentDatabaseAccessService = contentDatabaseAccessService;
    }

    #endregion
    
    #region Public Methods

    public async Task<RssFeed?> GetRssFeedAsync(Guid targetRssFeedId)
    {
        SQLite.SQLiteAsyncConnection? db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return null;
        }

        // Only the first row carrying the id is returned; any further rows with that id are
        // ignored.
        return await db.Table<RssFeed>().FirstOrDefaultAsync(x => x.RssFeedId == targetRssFeedId);
    }

    #endregion
}
