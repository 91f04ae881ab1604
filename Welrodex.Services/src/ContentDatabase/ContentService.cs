/*
 * Queries and stores Content rows, and resolves content from links through the ContentLink join
 * table. Lookups by link either take joined rows through raw SQL, ordered by ContentLinkOrder for
 * the list form, or chain single-row table queries, as GetCategoryByTargetIdAsync does from
 * content to link to category. Every method gets its own connection from the access service and
 * returns null or does nothing when none is available. Exists uses the synchronous connection, so
 * AddUpdateContentAsync can call it inline.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using SQLite;

namespace Welrodex.Services.ContentDatabase;

public sealed class ContentService(IContentDatabaseAccessService contentDatabaseAccessService) : IContentService
{
    private IContentDatabaseAccessService DatabaseService { get; } = contentDatabaseAccessService;

    public bool Exists(Guid id)
    {
        SQLiteConnection? db = DatabaseService.GetConnection();
        return db != null && db.Table<Content>().Any(x => x.ContentId == id);
    }

    /// <summary>
    /// Joins Content to ContentLink on ContentId and keeps rows for the given LinkId, passing the
    /// id in its string form to the placeholder. Only the first result is returned, and with no
    /// ORDER BY, unlike GetContentsByLinkIdQueryAsync, the query does not fix which row that is.
    /// </summary>
    public async Task<Content?> GetContentByLinkIdAsync(Guid linkId)
    {
        string query = "SELECT DISTINCT * FROM Content JOIN ContentLink ON Content.ContentId = ContentLink.ContentId WHERE ContentLink.LinkId = ?";
        SQLiteAsyncConnection? db = await DatabaseService.GetAsyncConnection();
        if (db is null) return null;
        var content = (await db.QueryAsync<Content>(query, linkId.ToString())).FirstOrDefault();
        return content;
    }

    public async Task<List<Content>?> GetAllContentAsync()
    {
        SQLiteAsyncConnection? db = await DatabaseService.GetAsyncConnection();
        if (db is null) return null;
        return await db.Table<Content>().ToListAsync();
    }

    public async Task<Content?> GetContentAsync(Guid contentId)
    {
        SQLiteAsyncConnection? db = await DatabaseService.GetAsyncConnection();
        if (db is null) return null;
        return await db.Table<Content>().FirstOrDefaultAsync(x => x.ContentId == contentId);
    }

    public async Task<Content?> GetContentByTargetIdAsync(Guid targetId)
    {
        SQLiteAsyncConnection? db = await DatabaseService.GetAsyncConnection();
        if (db is null) return null;
        return await db.Table<Content>().FirstOrDefaultAsync(x => x.TargetId == targetId);
    }

    /// <summary>
    /// A row matches only when TargetId, ContentId and ContentType all equal those of the given
    /// content.
    /// </summary>
    public async Task<Content?> GetMatchingContentAsync(Content content)
    {
        SQLiteAsyncConnection? db = await DatabaseService.GetAsyncConnection();
        if (db is null) return null;
        return await db.Table<Content>().FirstOrDefaultAsync(x => x.TargetId == content.TargetId
                                                                  && x.ContentId == content.ContentId
                                                                  && x.ContentType == content.ContentType);
    }

    /// <summary>
    /// Inserts when no row has this ContentId or when tryUpdate is false; otherwise updates.
    /// </summary>
    public async Task AddUpdateContentAsync(Content content, bool tryUpdate = true)
    {
        SQLiteAsyncConnection? db = await DatabaseService.GetAsyncConnection();
        if (db is null) return;
        if (!Exists(content.ContentId) || !tryUpdate)
        {
            await db.InsertAsync(content);
        }
        else
            await db.UpdateAsync(content);
    }

    /// <summary>
    /// Same join as GetContentByLinkIdAsync, but returns every matching row sorted by
    /// ContentLinkOrder ascending; orders 2, 0, 1 come back as 0, 1, 2.
    /// </summary>
    public async Task<List<Content>?> GetContentsByLinkIdQueryAsync(Guid linkId)
    {
        string query = "SELECT DISTINCT * FROM Content JOIN ContentLink ON Content.ContentId = ContentLink.ContentId WHERE ContentLink.LinkId = ? ORDER BY ContentLink.ContentLinkOrder ASC";
        SQLiteAsyncConnection? db = await DatabaseService.GetAsyncConnection();
        if (db is null) return null;
        var contents = await db.QueryAsync<Content>(query, linkId.ToString());
        return contents;
    }

    /// <summary>
    /// Walks from the content with this TargetId to its first ContentLink and then to that link's
    /// Link row, returning null at any missing step. The result is also null if another link has
    /// this link as its LinkParentId. Only a link with no children yields the Category whose id
    /// equals its LinkParentId.
    /// </summary>
    public async Task<Category?> GetCategoryByTargetIdAsync(Guid targetId)
    {
        SQLiteAsyncConnection? connection = await DatabaseService.GetAsyncConnection();
        if (connection is null) return null;
        var content = await connection.Table<Content>().FirstOrDefaultAsync(x => x.TargetId == targetId);
        if (content is null) return null;
        var contentLink = await connection.Table<ContentLink>().FirstOrDefaultAsync(x => x.ContentId == content.ContentId);
        if (contentLink is null) return null;
        var link = await connection.Table<Link>().FirstOrDefaultAsync(x => x.LinkId == contentLink.LinkId);
        if (link is null) return null;
        if (await connection.Table<Link>().FirstOrDefaultAsync(x => x.LinkParentId == link.LinkId) is not null)
            return null;
        return await connection.Table<Category>().FirstOrDefaultAsync(x => x.CategoryId == link.LinkParentId);
    }
}
