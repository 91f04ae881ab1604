/*
 * Stores and reads CourseCompletionInfo rows and decides whether the running course is complete.
 * Records with an empty id get a fresh Guid and are inserted, and the rest are updated. The async
 * add clears the table first, leaving a single row, while the sync add does not.
 * GetCurrentCourseCompletionInfo returns the first row of the table, and the completion check
 * queries unfinished links and lets the passed viewed-content service try to complete each one
 * before counting what is left.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using SQLite;

namespace Welrodex.Services.ContentDatabase;

public class CourseCompletionInfoService(IAlertService alertService, IContentDatabaseAccessService contentDatabaseAccessService) : ICourseCompletionInfoService
{
    private IContentDatabaseAccessService DatabaseService { get; } = contentDatabaseAccessService;
    
    public void AddCourseCompletionInfo(CourseCompletionInfo courseCompletionInfo)
    {
        SQLiteConnection? connection = DatabaseService.GetConnection();
        if (connection is null) return;
        // Guid.Empty marks an unsaved record: the id is assigned here just before the insert, and
        // any other id is taken as an existing row to update.
        if (courseCompletionInfo.CourseCompletionInfoId.Equals(Guid.Empty))
        {
            courseCompletionInfo.CourseCompletionInfoId = Guid.NewGuid();
            connection.Insert(courseCompletionInfo);
        }
        else
        {
            connection.Update(courseCompletionInfo);
        }
    }

    public async Task AddCourseCompletionInfoAsync(CourseCompletionInfo courseCompletionInfo)
    {
        SQLiteAsyncConnection? connection = await DatabaseService.GetAsyncConnection();
        if (connection is null) return;
        if (courseCompletionInfo.CourseCompletionInfoId.Equals(Guid.Empty))
        {
            // Clears all earlier rows before inserting, so after a new record is added the table
            // holds only that one.
            await connection.DeleteAllAsync<CourseCompletionInfo>();
            courseCompletionInfo.CourseCompletionInfoId = Guid.NewGuid();
            await connection.InsertAsync(courseCompletionInfo);
        }
        else
        {
            await connection.UpdateAsync(courseCompletionInfo);
        }
    }

    public async Task<bool> CurrentRunningCourseIsComplete(IViewedContentService viewedContentService, bool displayDebugAlert = false)
    {
        SQLiteAsyncConnection? connection = await DatabaseService.GetAsyncConnection();
        if (connection is null) return false;
        // Selects links with no ViewedContent row, or one not marked complete, whose joined
        // Content has ContentBlockViewedTracking = 0. A link with no Content row drops out because
        // the comparison with NULL is not true. A link joined to several rows can appear more than
        // once.
        var incompleteLinks = await connection.QueryAsync<Link>(
            "SELECT l.* FROM Link l LEFT OUTER JOIN ViewedContent vc ON l.LinkId = vc.LinkId LEFT OUTER JOIN ContentLink cl ON l.LinkId = cl.LinkId LEFT OUTER JOIN Content c ON cl.ContentId = c.ContentId WHERE (vc.ViewedContentId IS NULL OR vc.ViewedContentIsComplete = 0) AND c.ContentBlockViewedTracking = 0");

        // Iterates over a copy so links can be removed from the original list inside the loop. For
        // example, 3 incomplete links where 2 updates succeed leave a count of 1 and a result of
        // false.
        foreach (Link link in incompleteLinks.ToList())
        {
            bool updateSuccess = await viewedContentService.UpdateLinkForCompletionAsync(link);
            if (updateSuccess)
            {
                incompleteLinks.Remove(link);
            }
        }
        
        return incompleteLinks.Count == 0;
    }

    public void UpdateCourseCompletionInfo(CourseCompletionInfo courseCompletionInfo)
    {
        SQLiteConnection? db = DatabaseService.GetConnection();
        db?.Update(courseCompletionInfo);
    }

    public async Task UpdateCourseCompletionInfoAsync(CourseCompletionInfo courseCompletionInfo)
    {
        SQLiteAsyncConnection? db = await DatabaseService.GetAsyncConnection();
        if (db is null) return;
        await db.UpdateAsync(courseCompletionInfo);
    }

    /// <summary>
    /// Reads through the synchronous connection and gives null when there is no connection or no
    /// row.
    /// </summary>
    public CourseCompletionInfo? GetCurrentCourseCompletionInfo()
    {
        SQLiteConnection? db = DatabaseService.GetConnection();
        return db?.Table<CourseCompletionInfo>().FirstOrDefault();
    }

    public async Task<List<CourseCompletionInfo>> GetAllCourseCompletionInfo()
    {
        SQLiteAsyncConnection? db = await DatabaseService.GetAsyncConnection();
        if (db is null) return new List<CourseCompletionInfo>();
        return await db.Table<CourseCompletionInfo>().ToListAsync();
    }

    public void DeleteAll()
    {
        SQLiteConnection? db = DatabaseService.GetConnection();
        db?.DeleteAll<CourseCompletionInfo>();
    }

    public async Task DeleteAllAsync()
    {
        SQLiteAsyncConnection? db = await DatabaseService.GetAsyncConnection();
        if (db is null) return;
        await db.DeleteAllAsync<CourseCompletionInfo>();
    }
}
