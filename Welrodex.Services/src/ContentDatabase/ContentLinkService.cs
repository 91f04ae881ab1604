/*
 * Reads and writes ContentLink rows, the records that tie a link to a content item, through
 * connections from the database access service. Each method fetches its own connection and returns
 * a default (null, false, Guid.Empty or nothing written) when none is available.
 * IsLinkQuestionnaire walks from a link through its ContentLink and Content rows to the
 * questionnaire service, so it depends on both collaborators.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using SQLite;

namespace Welrodex.Services.ContentDatabase;

public class ContentLinkService(IContentDatabaseAccessService contentDatabaseAccessService, IQuestionnaireService questionnaireService) : IContentLinkService
{
    private IContentDatabaseAccessService DatabaseService{ get; } = contentDatabaseAccessService;
    private IQuestionnaireService QuestionnaireService{ get; } = questionnaireService;
    
    /// <summary>
    /// Uses the synchronous connection, so the async methods below can call it inline without
    /// awaiting; false when there is no connection.
    /// </summary>
    public bool Exists(Guid contentLinkId)
    {
        SQLiteConnection? db = DatabaseService.GetConnection();
        return db != null && db.Table<ContentLink>().Any(x => x.ContentLinkId == contentLinkId);
    }
    
    /// <summary>
    /// Inserts when no row has this ContentLinkId yet or when tryUpdate is false; otherwise updates
    /// the existing row.
    /// </summary>
    public async Task AddUpdateContentLinkAsync(ContentLink contentLink, bool tryUpdate = true)
    {
        SQLiteAsyncConnection? db = await DatabaseService.GetAsyncConnection();
        if (db is null) return;
        if (!Exists(contentLink.ContentLinkId) || !tryUpdate)
        {
            await db.InsertAsync(contentLink);
        }
        else
        {
            await db.UpdateAsync(contentLink);
        }
    }

    public async Task<ContentLink?> GetMatchingContentLinkAsync(ContentLink contentLink)
    {
        SQLiteAsyncConnection? db = await DatabaseService.GetAsyncConnection();
        if (db is null) return null;
        return await db.Table<ContentLink>().FirstOrDefaultAsync(x => x.ContentLinkId == contentLink.ContentLinkId);
    }

    /// <summary>
    /// Follows LinkId to the first matching ContentLink, then its ContentId to a Content row, then
    /// that row's TargetId to the questionnaire service. Any missing step gives false, and a
    /// questionnaire whose id is Guid.Empty also counts as false.
    /// </summary>
    public async Task<bool> IsLinkQuestionnaire(Guid linkId)
    {
        SQLiteAsyncConnection? connection = await DatabaseService.GetAsyncConnection();
        if (connection is null) return false;
        ContentLink? link = await connection.Table<ContentLink>().FirstOrDefaultAsync(cl => cl.LinkId == linkId);
        Guid? qContentId = link?.ContentId;
        if (qContentId == null) return false;
        var qContent = await connection.Table<Content>().FirstOrDefaultAsync(cl => cl.ContentId == qContentId);
        if (qContent is null) return false;
        var questionnre = await QuestionnaireService.GetQuestionnaireAsync(qContent.TargetId);
        if (questionnre is null) return false;
        return questionnre.QuestionnaireId != Guid.Empty;
    }

    public async Task<Guid> GetLinkIdByContentIdAsync(Guid contentId)
    {
        SQLiteAsyncConnection? connection = await DatabaseService.GetAsyncConnection();
        if (connection is null) return Guid.Empty;
        var link =
            await connection?.Table<ContentLink>().FirstOrDefaultAsync(cl => cl.ContentId == contentId);
        return link?.LinkId ?? Guid.Empty;
    }

    /// <summary>
    /// Both ids must match, so a link that carries several contents yields only the row for this
    /// content.
    /// </summary>
    public async Task<ContentLink?> GetDataFileContentLink(Link link, Content content)
    {
        SQLiteAsyncConnection? db = await DatabaseService.GetAsyncConnection();
        if (db is null) return null;
        return await db.Table<ContentLink>().FirstOrDefaultAsync(x => x.LinkId == link.LinkId
                                                                     && x.ContentId == content.ContentId);
    }
}
