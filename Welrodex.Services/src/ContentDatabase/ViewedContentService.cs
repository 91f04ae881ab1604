/*
 * Tracks which links, categories and content items count as viewed or complete, stored as
 * ViewedContent rows through a connection fetched from the access service on every call. The add,
 * update and delete methods look for a row with the same ViewedContentId before writing, and
 * report success as an affected-row count above zero. Status methods turn those rows into a
 * ViewedContentStatus. The completion checkers walk link and category trees through the link,
 * content and category services, adding or rewriting rows and recursing to children or parents.
 * Maintenance methods wipe and reseed the table or prune it with raw SQL. Many methods read the
 * connection through .Result, which waits synchronously for the connection task.
 */
using Welrodex.Exceptions;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;

namespace Welrodex.Services.ContentDatabase;
/// <summary>
/// Service over the ViewedContent table, also reading Link, Category, Content, ContentLink,
/// Questionnaire and related tables directly by SQL.
/// </summary>
public class ViewedContentService : IViewedContentService
{
    /// <summary>
    /// Set once by the constructor. The access service supplies a connection per call; the link,
    /// content and category services provide the tree walks; the questionnaire services feed
    /// UpdateLinkForCompletionAsync.
    /// </summary>
    private IContentDatabaseAccessService _contentDatabaseAccessService;
    private ILinkService _linkService;
    private IContentService _contentService;
    private ICategoryService _categoryService;
    private IQuestionnaireService _questionnaireService;
    private IQuestionnaireScoreService _questionnaireScoreService;

    public ViewedContentService(IContentDatabaseAccessService contentDatabaseAccessService,
                                ILinkService linkService,
                                IContentService contentService,
                                ICategoryService categoryService,
        IQuestionnaireService questionnaireService,
        IQuestionnaireScoreService questionnaireScoreService)

    {
        _contentDatabaseAccessService = contentDatabaseAccessService;
        _linkService = linkService;
        _contentService = contentService;
        _categoryService = categoryService;
        _questionnaireService = questionnaireService;
        _questionnaireScoreService = questionnaireScoreService;
    }

    /// <summary>
    /// Upsert keyed on the first row sharing the ViewedContentId, a non-empty LinkId or a non-empty
    /// CategoryId. UserId is not part of the match, so rows from different users for the same link
    /// or category collapse into one. Example: an incoming row with LinkId L, when a row X already
    /// exists for L, takes X's id and overwrites X.
    /// </summary>
    public async Task<bool> AddOrUpdateViewedContentAsync(ViewedContent viewedContent)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();

        // A null argument or missing connection returns false before any query runs.
        if (connection is null || viewedContent is null)
        {
            return false;
        }

        // Attempt to find an existing record with the specified ViewedContentId or LinkId
        var existingRecord = await connection.Table<ViewedContent>()
                                              .FirstOrDefaultAsync(vc => vc.ViewedContentId == viewedContent.ViewedContentId ||
                                                                         (vc.LinkId != Guid.Empty && vc.LinkId == viewedContent.LinkId) ||
                                                                         (vc.CategoryId != Guid.Empty && vc.CategoryId == viewedContent.CategoryId));

        int result;

        if (existingRecord == null)
        {
            // If no existing record is found, insert a new one
            if (viewedContent.ViewedContentId == Guid.Empty)
                viewedContent.ViewedContentId = Guid.NewGuid();

            // A new id is generated only when the caller left it empty, so a caller-supplied id is
            // kept on insert.
            result = await connection.InsertAsync(viewedContent);
        }
        else
        {
            // If an existing record is found, update it with the new values
            // Ensure that ViewedContentId remains the same for the update operation
            viewedContent.ViewedContentId = existingRecord.ViewedContentId;
            // The incoming object replaces every stored column of the matched row, not just the
            // changed fields.
            result = await connection.UpdateAsync(viewedContent);
        }

        // Success means at least one row was inserted or updated.
        return result > 0;
    }

    /// <summary>
    /// Insert-only: returns false without writing when a row with the same ViewedContentId exists.
    /// No id is generated here, unlike the upsert, so the caller's ViewedContentId is what gets
    /// checked and stored.
    /// </summary>
    public async Task<bool> AddViewedContentAsync(ViewedContent viewedContent)
    {
        int result = 0;
        
		var connection = await _contentDatabaseAccessService.GetAsyncConnection();

		if (connection is null)
        {
            return false;
        }

		var queryRecord = await connection.Table<ViewedContent>()
		.FirstOrDefaultAsync(vc => vc.ViewedContentId == viewedContent.ViewedContentId);

        if (queryRecord == null)
        {
			result = await connection.InsertAsync(viewedContent);
        }

		return result > 0;
        
    }

    /// <summary>
    /// Update-only: returns false without writing when no row has this ViewedContentId.
    /// </summary>
    public async Task<bool> UpdateViewedContentAsync(ViewedContent viewedContent)
    {
		int result = 0;

		var connection = await _contentDatabaseAccessService.GetAsyncConnection();

		if (connection is null)
		{
			return false;
		}

		var queryRecord = await connection.Table<ViewedContent>()
		.FirstOrDefaultAsync(vc => vc.ViewedContentId == viewedContent.ViewedContentId);

        if (queryRecord != null)
        {
			result = await connection.UpdateAsync(viewedContent);
		}

		return result > 0;
	}

    /// <summary>
    /// Loads the row first and deletes that loaded object. False covers both a missing connection
    /// and an unknown id.
    /// </summary>
    public async Task<bool> DeleteViewedContentByIdAsync(Guid viewedContentId)
    {
		int result = 0;

		var connection = await _contentDatabaseAccessService.GetAsyncConnection();

		if (connection is null)
		{
			return false;
		}

		var queryRecord = await connection.Table<ViewedContent>()
		.FirstOrDefaultAsync(vc => vc.ViewedContentId == viewedContentId);

        if (queryRecord != null)
        {
			result = await connection.DeleteAsync(queryRecord);
		}

		return result > 0;
	}

    /// <summary>
    /// Only the ViewedContentId of the argument is used; its other fields are ignored.
    /// </summary>
    public async Task<bool> DeleteViewedContentAsync(ViewedContent viewedContent)
    {
        return await DeleteViewedContentByIdAsync( viewedContent.ViewedContentId);
    }

    /// <summary>
    /// All four ids must match exactly. An empty Guid in the argument therefore matches only rows
    /// that also hold an empty Guid in that column, not any row.
    /// </summary>
    public async Task<bool> ViewedContentExistsAsync(ViewedContent viewedContent)
    {
        var existingContent = await _contentDatabaseAccessService.GetAsyncConnection().Result.Table<ViewedContent>()
        .FirstOrDefaultAsync(vc => vc.LinkId == viewedContent.LinkId &&
                                   vc.ContentId == viewedContent.ContentId &&
                                   vc.CategoryId == viewedContent.CategoryId &&
                                   vc.UserId == viewedContent.UserId);

        return existingContent != null;
    }

    /// <summary>
    /// Any row for the pair counts, complete or not. The completion checkers below treat mere
    /// existence as viewed.
    /// </summary>
    public async Task<bool> ViewedContentExistsForUserIdWithContentIdAsync(Guid contentId, Guid userId)
    {
        var existingContent = await _contentDatabaseAccessService.GetAsyncConnection().Result.Table<ViewedContent>()
        .FirstOrDefaultAsync(vc => vc.ContentId == contentId && vc.UserId == userId);

        return existingContent != null;
    }

    public async Task<bool> ViewedContentExistsForUserIdWithLinkIdAsync(Guid linkId, Guid userId)
    {
        var existingContent = await _contentDatabaseAccessService.GetAsyncConnection().Result.Table<ViewedContent>()
        .FirstOrDefaultAsync(vc => vc.UserId == userId && vc.LinkId == linkId);
        
        return existingContent != null;
    }

    /// <summary>
    /// UserId must always match, and then at least one of ContentId, LinkId or CategoryId must
    /// match on a non-empty value. A probe built with only LinkId set still filters on whatever
    /// UserId the probe carries.
    /// </summary>
    public async Task<ViewedContent> GetMatchingViewedContentAsync(ViewedContent viewedContent)
    {
        var viewedQuery = await _contentDatabaseAccessService.GetAsyncConnection().Result.Table<ViewedContent>()
        .FirstOrDefaultAsync(vc => vc.UserId == viewedContent.UserId 
        && ((vc.ContentId != Guid.Empty && vc.ContentId == viewedContent.ContentId) 
        || (vc.LinkId != Guid.Empty && vc.LinkId == viewedContent.LinkId) 
        || (vc.CategoryId != Guid.Empty && vc.CategoryId == viewedContent.CategoryId)));        

        return viewedQuery;
    }

    public async Task<List<Content>> GetViewedContentByUserIdAsync(Guid userId)
    {
        // DISTINCT returns each content item once even when several users or rows viewed it. Rows
        // with no matching Content are dropped by the inner join.
        string query = @"SELECT DISTINCT c.* FROM Content c JOIN ViewedContent v ON c.ContentId = v.ContentId WHERE v.UserId = ?";

        return await _contentDatabaseAccessService.GetAsyncConnection().Result.QueryAsync<Content>(query, userId);
    }

    public async Task<List<ViewedContent>> GetAllViewedContentAsync()
    {
        // Grouping returns one row per distinct (LinkId, CategoryId) pair. SQLite fills the other
        // columns from one row of each group, so which user's or completion state appears is not
        // fixed.
        var viewedQuery = await _contentDatabaseAccessService.GetAsyncConnection().Result.QueryAsync<ViewedContent>("SELECT * from ViewedContent group by LinkId, CategoryId");

        return viewedQuery;
    }

    /// <summary>
    /// Returns the first row for the category from any user, whether complete or not, or null.
    /// </summary>
    public async Task<ViewedContent> GetViewedContentForCategory(Category category)
    {
        var viewedQuery = await _contentDatabaseAccessService.GetAsyncConnection().Result.Table<ViewedContent>()
        .FirstOrDefaultAsync(vc => vc.CategoryId == category.CategoryId);

        return viewedQuery;
    }

	/// <summary>
	/// Returns null both when there is no connection and when no row has this LinkId. Rows from any
	/// user qualify.
	/// </summary>
	public async Task<ViewedContent> GetViewedContentForLink(Link link)
    {
        var databaseConnection = await _contentDatabaseAccessService.GetAsyncConnection();

		if (databaseConnection is null)
		{
			return null;
		}

		var viewedQuery = await databaseConnection.Table<ViewedContent>()
        .FirstOrDefaultAsync(x => x.LinkId == link.LinkId);

        return viewedQuery;
    }
    /// <summary>
    /// Exact user and category pair. CheckCategoryForCompletionAsync uses this to choose between
    /// adding and updating a row.
    /// </summary>
    public async Task<ViewedContent> GetViewedContentByUserIdAndCategoryIdAsync(Guid userId, Guid categoryId)
    {
        var viewedContent = await _contentDatabaseAccessService.GetAsyncConnection().Result.Table<ViewedContent>().FirstOrDefaultAsync(vc => vc.UserId == userId && vc.CategoryId == categoryId);
        
        return viewedContent;
    }

    public async Task<List<Link>> GetViewedLinksByUserIdAsync(Guid userId)
    {
        // Inner join on LinkId with DISTINCT, so each viewed link is listed once per user
        // regardless of how many rows it has.
        string query = @"SELECT DISTINCT l.* FROM Link l JOIN ViewedContent v ON l.LinkId = v.LinkId WHERE v.UserId = ? ";

        return await _contentDatabaseAccessService.GetAsyncConnection().Result.QueryAsync<Link>(query, userId);
    }

    public async Task<List<Category>> GetViewedCategoriesByUserIdAsync(Guid userId)
    {
        string query = @"SELECT DISTINCT c.* FROM Category c JOIN ViewedContent v ON c.CategoryId = v.CategoryId WHERE v.UserId = ? ";

        return await _contentDatabaseAccessService.GetAsyncConnection().Result.QueryAsync<Category>(query, userId);
    }



    /// <summary>
    /// True if any user's row for the category is marked complete.
    /// </summary>
    public async Task<bool> CategoryIsCompleteAsync(Category category)
    {
        var viewedCategory = await _contentDatabaseAccessService.GetAsyncConnection().Result.Table<ViewedContent>()
        .FirstOrDefaultAsync(vc => vc.CategoryId == category.CategoryId && vc.ViewedContentIsComplete == true);

        return viewedCategory != null;
    }

    /// <summary>
    /// Any user's row for the link counts. Sorting puts a complete row ahead of incomplete ones, so
    /// one complete row is enough for Completed. A missing connection reads as NotStarted.
    /// </summary>
    public async Task<ViewedContentStatus> GetLinkViewedStatus(Link link)
    {
		var connection = await _contentDatabaseAccessService.GetAsyncConnection();

        if (connection is null)
        {
            return ViewedContentStatus.NotStarted;
        }

		var vcRecord = await connection.Table<ViewedContent>()
		                                   .OrderByDescending(orderedVc => orderedVc.ViewedContentIsComplete) // placing any true in the first position
		                                   .FirstOrDefaultAsync(vc => vc.LinkId == link.LinkId); // getting first true value or any value if no true value

        if (vcRecord == null)
        {
            return ViewedContentStatus.NotStarted;
        }

        return vcRecord.ViewedContentIsComplete ? ViewedContentStatus.Completed : ViewedContentStatus.InProgress;
    }

    /// <summary>
    /// Classifies a category from its visible direct child links, meaning links whose LinkParentId
    /// is the category id and that are not hidden. A lone visible link whose content blocks
    /// tracking yields TrackingDisabled. Otherwise links are split into complete, incomplete and
    /// never-viewed by their ViewedContent rows from any user. Links whose content blocks tracking
    /// are left out of the last two groups.
    /// </summary>
    public async Task<ViewedContentStatus> GetCategoryViewedStatus(Category category)
    {
        var dbConnecion = await _contentDatabaseAccessService.GetAsyncConnection();

		int count = await dbConnecion.ExecuteScalarAsync<int>(@"SELECT COUNT(*) FROM Link WHERE LinkParentId = ? AND LinkIsHidden = 0", category.CategoryId);
        
		if (count == 1) // a single visible link, check whether its content blocks viewed tracking
        {
            string trackingQuery = @"
                SELECT 1
                FROM Link l
                LEFT JOIN ContentLink cl ON cl.LinkId = l.LinkId
                LEFT JOIN Content c ON c.ContentId = cl.ContentId
                WHERE l.LinkParentId = ? AND l.LinkIsHidden = 0 AND c.ContentBlockViewedTracking = 1
                LIMIT 1";

            // A query that finds no row gives null, which GetValueOrDefault reads as 0, so only a
            // found blocking content row returns TrackingDisabled.
            int? blocked = await dbConnecion.ExecuteScalarAsync<int?>(trackingQuery, category.CategoryId);

            if (blocked.GetValueOrDefault() == 1)
            {
                return ViewedContentStatus.TrackingDisabled;
            }
        }

        // The outer join yields one result row per link and ViewedContent pair. A link with
        // several rows can therefore appear in more than one list, or more than once in one list.
        string baseQuery = "SELECT l.* FROM Link l LEFT OUTER JOIN ViewedContent vc ON l.LinkId = vc.LinkId "
        + "WHERE l.LinkParentId = ? AND l.LinkIsHidden = 0";

        var completedLinks = await dbConnecion.QueryAsync<Link>(baseQuery + " AND vc.ViewedContentId IS NOT NULL AND vc.ViewedContentIsComplete = 1", category.CategoryId);

        var inCompleteLinks = await dbConnecion.QueryAsync<Link>(baseQuery + " AND vc.ViewedContentId IS NOT NULL AND vc.ViewedContentIsComplete = 0", category.CategoryId);

        // IS NULL keeps only links that have no ViewedContent row at all.
        var notViewedLinks = await dbConnecion.QueryAsync<Link>(baseQuery + " AND vc.ViewedContentId IS NULL", category.CategoryId);

        // A link with both a complete and an incomplete row counts as complete: its id is removed
        // from the incomplete set below.
        var completedHash = new HashSet<Guid>(completedLinks.Select(x => x.LinkId));
        var filteredIncomplete = new List<Link>();

        foreach (var link in inCompleteLinks)
        {
            if (!completedHash.Contains(link.LinkId))
            {
                var myContent = await _contentService.GetContentByLinkIdAsync(link.LinkId);
                // The two checks are exclusive. A link is kept when it has no content, or when its
                // content does not block tracking; only blocking content drops it.
                if (myContent == null)
                {
                    filteredIncomplete.Add(link);
                }
                if (myContent != null && !myContent.ContentBlockViewedTracking)
                {
                    filteredIncomplete.Add(link);
                }
            }
        }

        var filteredNotViewed = new List<Link>();
        foreach (var link in notViewedLinks)
        {            
            // Same content filter as the incomplete loop, applied to links with no rows.
            var myContent = await _contentService.GetContentByLinkIdAsync(link.LinkId);
            if (myContent == null)
            {
                filteredNotViewed.Add(link);
            }
            if (myContent != null && !myContent.ContentBlockViewedTracking)
            {
                filteredNotViewed.Add(link);
            }
        }

        // Example: three visible links. One is complete, one has no rows and blocking content, and
        // one has no rows and no content. The third lands in filteredNotViewed, so the result is
        // not Completed. completedLinks is non-empty, so the result is InProgress.
        if (filteredIncomplete.Count == 0 && filteredNotViewed.Count == 0)
        {
            return ViewedContentStatus.Completed;
        }
        else if (filteredIncomplete.Count > 0 || completedLinks.Count > 0)
        {
            return ViewedContentStatus.InProgress;
        }

        else
        {
            return ViewedContentStatus.NotStarted;
        }
    }

    public async Task<ViewedContentStatus> GetContentViewedStatus(Content content)
    {
        // Same rule as GetLinkViewedStatus but keyed on ContentId: a complete row from any user
        // wins, and no row means NotStarted.
        var vcRecord = await _contentDatabaseAccessService.GetAsyncConnection().Result.Table<ViewedContent>()
                                                      .OrderByDescending(orderedVc => orderedVc.ViewedContentIsComplete)
                                                      .FirstOrDefaultAsync(vc => vc.ContentId == content.ContentId);

        if (vcRecord == null)
        {
            return ViewedContentStatus.NotStarted;
        }

        return vcRecord.ViewedContentIsComplete ? ViewedContentStatus.Completed : ViewedContentStatus.InProgress;
    }

    public async Task<bool> ClearAllByCategoryAsync(Guid categoryId)
    {
        int result = 0;

		var connection = await _contentDatabaseAccessService.GetAsyncConnection();

		if (connection is null)
		{
			return false;
		}

		// Rows for the category from every user are removed, one delete per row.
		var queryRecords = await connection.Table<ViewedContent>()
		.Where(vc => vc.CategoryId == categoryId).ToListAsync();

        foreach (var queryRecord in queryRecords)
        {
			result += await connection.DeleteAsync(queryRecord);
		}

		// Counts are summed, so true means at least one row was deleted, and false also covers an
		// empty match.
		return result > 0;
	}

    public async Task<bool> ClearAllAsync()
    {
        // Removes every row for every user; false when the table was already empty.
        var result = await _contentDatabaseAccessService.GetAsyncConnection().Result.DeleteAllAsync<ViewedContent>();

        return result > 0;
    }

    /// <summary>
    /// Runs the correctness check on each link returned by GetLinksByParentIdAsync for this link.
    /// That check recurses through the same lookup, so deeper links are reached too.
    /// </summary>
    public async Task BubbleCheckLinkForCompletionAsync(Link link)
    {
        var childLinks = await _linkService.GetLinksByParentIdAsync(link.LinkId);
        foreach (var childLink in childLinks)
        {
            await CheckLinkForCorrectCompletionAsync(childLink);
        }
    }

    /// <summary>
    /// Recomputes one link's completion without regard to user. The link is complete only when
    /// every link from GetRootLinksAsync has a matching complete row. The result is written to the
    /// link's row, creating one if needed, and the method then recurses downward. With no root
    /// links, complete stays true.
    /// </summary>
    public async Task CheckLinkForCorrectCompletionAsync(Link link)
    {
        // if all of the children are complete and this parent link has not been checked already, then we should mark this one complete 
        bool complete = true;

        var rootLinks = await _linkService.GetRootLinksAsync(link);

        foreach (var rootLink in rootLinks)
        {
            var checkContent = await _contentService.GetContentsByLinkIdQueryAsync(rootLink.LinkId);
            if (checkContent != null)
            {
                // Only the first content item of each root link is consulted. A blocking one ends
                // the whole call: nothing is written and no children are visited.
                if (checkContent[0].ContentBlockViewedTracking)
                {
                    return;
                }
            }
            var viewedLink = await GetMatchingViewedContentAsync(new ViewedContent { LinkId = rootLink.LinkId });
            // A missing row and an incomplete row are treated alike here, because null is not
            // equal to true.
            if (viewedLink?.ViewedContentIsComplete != true)
            {
                complete = false;
                break;
            }
        }

        var distinctCheck = await GetMatchingViewedContentAsync(new ViewedContent { LinkId = link.LinkId });

        if (distinctCheck != null)
        {
            distinctCheck.ViewedContentIsComplete = complete;
            // The flag can move from true back to false here. DateCompleted is left unchanged on
            // this path.
            await UpdateViewedContentAsync(distinctCheck);

        }
        else
        {
            // DateCompleted is stamped whether or not complete is true. AddViewedContentAsync
            // keeps the id as given.
            ViewedContent newViewedContent = new()
            {
                LinkId = link.LinkId,
                ViewedContentIsComplete = complete,
                DateCompleted = DateTime.UtcNow
            };

            await AddViewedContentAsync(newViewedContent);
        }

        // Runs after the parent's row is written, so the tree is processed top-down, one child
        // subtree at a time.
        List<Link> childLinks = await _linkService.GetLinksByParentIdAsync(link.LinkId);

        // if there are children links then start to update them
        if (childLinks != null && childLinks.Count > 0)
        {
            foreach (var childLink in childLinks)
            {
                await CheckLinkForCorrectCompletionAsync(childLink);
            }
        }
    }

    /// <summary>
    /// Both overloads pass Guid.Empty for the missing ids. The existence checks then match rows
    /// whose UserId is literally the empty Guid.
    /// </summary>
    public async Task CheckLinkForCompletionAsync(Link link)
    {
        await CheckLinkForCompletionAsync(link, Guid.Empty, Guid.Empty);
    }

    public async Task CheckLinkForCompletionAsync(Link link, Guid userId)
    {
        await CheckLinkForCompletionAsync(link, userId, Guid.Empty);
    }

    /// <summary>
    /// Per-user, bottom-up marking. It returns at once if the user already has any row for the
    /// link. Root links whose first content blocks tracking are skipped rather than ending the
    /// call. Any other root link without a row for the user leaves the link incomplete.
    /// </summary>
    public async Task CheckLinkForCompletionAsync(Link link, Guid userId, Guid categoryId)
    {
        // if this link already has viewed content with the current userID then do nothing
        if (await ViewedContentExistsForUserIdWithLinkIdAsync(link.LinkId, userId))
        {
            return;
        }

        // if all of the children are complete and this parent link has not been checked already, then we should mark this one complete    
        bool complete = true;

        var childLinks = await _linkService.GetRootLinksAsync(link);

        foreach (var childLink in childLinks)
        {
            var checkContent = await _contentService.GetContentsByLinkIdQueryAsync(childLink.LinkId);
            if (checkContent != null)
            {
                if (checkContent[0].ContentBlockViewedTracking)
                {
                    continue;
                }
            }
            if (await ViewedContentExistsForUserIdWithLinkIdAsync(childLink.LinkId, userId) == false)
            {
                complete = false;
                break;
            }
        }

        // If zero children exist, it will be considered complete
        // determine if content contained within a link needs to be marked viewed or not.
        // if no content or content doesn't need to be marked it as complete
        var content = await _contentService.GetContentsByLinkIdQueryAsync(link.LinkId);
        // The method already returned if the user had a row for this link. Any content attached to
        // the link therefore sets complete to false here, so only links without content get marked
        // by this method.
        foreach (var child in content)
        {
            if (!await ViewedContentExistsForUserIdWithLinkIdAsync(link.LinkId, userId))
            {
                complete = false;
                break;
            }
        }

        if (complete)
        {
            // ViewedContentIsComplete keeps its model default, since existence alone is what the
            // checks above read. The time is local (DateTime.Now), unlike the UtcNow used by the
            // other writers.
            ViewedContent newViewedContent = new()
            {
                LinkId = link.LinkId,
                UserId = userId,
                CategoryId = categoryId,
                DateCompleted = DateTime.Now
            };

            await AddViewedContentAsync(newViewedContent);

            // Check to see if this Link has a parent and recursively mark it
            var linkParents = await _linkService.GetParentLinksAsync(link);

            if (linkParents.Count > 0)
            {
                // recursion point
                foreach (var linkParent in linkParents)
                {
                    await CheckLinkForCompletionAsync(linkParent, userId, categoryId);
                }
            }
            else
            {
                // No Link Parent found: mark Category if there is no category parent.
                var category = await _categoryService.GetByCategoryIdAsync(categoryId);
                // Without link parents, marking moves on to the category given by categoryId for
                // the same user.
                await CheckCategoryForCompletionAsync(category, userId);
            }
        }
    }

    /// <summary>
    /// Marks a link complete from the questionnaire whose name equals the link's text. Returns true
    /// only when it adds a row or flips an incomplete row to complete.
    /// </summary>
    public async Task<bool> UpdateLinkForCompletionAsync(Link link)
    {
        var viewedLink = await GetMatchingViewedContentAsync(new ViewedContent { LinkId = link.LinkId });

        // Rejects a row matched through a field other than LinkId, so only the link's own row is
        // ever changed.
        if (viewedLink != null && viewedLink.LinkId != link.LinkId)
        {
            return false;
        }

        var qsContent = await _questionnaireService.GetQuestionnaireByNameAsync(link.LinkText);
        if (qsContent == null)
        {
            return false;
        }

        // Takes the score with the highest DisplayScore, but compares its Score against the
        // passing score. Example: with scores of DisplayScore 90 and Score 70, and DisplayScore 80
        // and Score 85, and a passing score of 75, the first is chosen. Since 70 < 75, the method
        // returns false.
        var qsScore = (await _questionnaireScoreService.GetAllScoresForQuestionnaireAsync(qsContent.QuestionnaireId))
            .OrderByDescending(qs => qs.DisplayScore)
            .FirstOrDefault();
        if (qsScore != null && qsScore.Score >= qsContent.QuestionnairePassingScore)
        {
            ViewedContent newViewedContent = new()
            {
                LinkId = link.LinkId,
                ViewedContentIsComplete = true,
                DateCompleted = DateTime.UtcNow
            };

            if (viewedLink == null)
            {
                await AddViewedContentAsync(newViewedContent);
            }
            else
            {
                // Flipping an existing row sets only the flag; DateCompleted is left as stored. An
                // already complete row returns false, as nothing changed.
                if (!viewedLink.ViewedContentIsComplete)
                {
                    viewedLink.ViewedContentIsComplete = true;
                    await UpdateViewedContentAsync(viewedLink);
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }

    public async Task CheckAllCategoriesForCompletionAsync()
    {
        var categories = await _categoryService.GetAsync();

        foreach (Category category in categories)
        {
            // Each category is checked for the empty-Guid user only.
            await CheckCategoryForCompletionAsync(category, Guid.Empty);
        }
    }

    /// <summary>
    /// Computes and stores one user's completion for a category. It stops at once if that user's
    /// row is already complete. Rows are written only when something was started. Example: root
    /// links A (viewed) then B (not viewed), with no root content, set started at A, then break at
    /// B. An incomplete row is written with DateCompleted null. If B came first, nothing is
    /// written.
    /// </summary>
    public async Task CheckCategoryForCompletionAsync(Category category, Guid userId)
    {
        bool complete = true;
        bool started = false;

        var viewedContent = await GetViewedContentByUserIdAndCategoryIdAsync(userId, category.CategoryId);

        if (viewedContent != null && viewedContent.ViewedContentIsComplete)
        {
            return;
        }
        var rootLinks = await _categoryService.GetRootLinksAsync(category);

        foreach (var childLink in rootLinks)
        {
            // Only the first content item of each root link is consulted, and a blocking one skips
            // that link.
            var checkContent = await _contentService.GetContentsByLinkIdQueryAsync(childLink.LinkId);
            if (checkContent != null)
            {
                if (checkContent[0].ContentBlockViewedTracking)
                {
                    continue;
                }
            }
            // Any row for the user counts as viewed, complete or not. The first unviewed link
            // stops the loop before started is set for it.
            if (!(await ViewedContentExistsForUserIdWithLinkIdAsync(childLink.LinkId, userId)))
            {
                complete = false;
                break;
            }
            started = true;
        }

        var rootContents = await _categoryService.GetRootContentAsync(category);
        // Runs even after the link loop found the category incomplete, so root content can still
        // mark it started.
        foreach (var childContent in rootContents)
        {
            // Content that blocks tracking never makes the category incomplete. Even unviewed, it
            // still sets started.
            if (!(await ViewedContentExistsForUserIdWithContentIdAsync(childContent.ContentId, userId)) && !childContent.ContentBlockViewedTracking)
            {
                complete = false;
                break;
            }
            started = true;
        }

        // With no root links or content, or with the very first item unviewed, started stays false
        // and no row is written or changed.
        if (started)
        {
            if (viewedContent == null)
            {
                // DateCompleted is set only when complete and cleared otherwise, on both the add
                // and the update paths.
                viewedContent = new ViewedContent
                {
                    CategoryId = category.CategoryId,
                    ViewedContentIsComplete = complete,
                    UserId = userId,
                };
                if (complete)
                {
                    viewedContent.DateCompleted = DateTime.UtcNow;
                }
                else
                {
                    viewedContent.DateCompleted = null;
                }
                await AddViewedContentAsync(viewedContent);
            }
            else
            {
                viewedContent.ViewedContentIsComplete = complete;
                if (complete)
                {
                    viewedContent.DateCompleted = DateTime.UtcNow;
                }
                else
                {
                    viewedContent.DateCompleted = null;
                }
                await UpdateViewedContentAsync(viewedContent);
            }
        }
    }

    public async Task MarkQuestionnaireViewed(Guid questionnaireId)
    {
        // Resolves the questionnaire to a link by taking the first content whose TargetId is the
        // questionnaire id, then the first ContentLink for that content. The method stops silently
        // when either lookup finds nothing.
        var findTargetId = await _contentDatabaseAccessService.GetAsyncConnection().Result.Table<Content>().FirstOrDefaultAsync(c => c.TargetId == questionnaireId);
        if (findTargetId != null)
        {
            var findLink = await _contentDatabaseAccessService.GetAsyncConnection().Result.Table<ContentLink>().FirstOrDefaultAsync(cl => cl.ContentId == findTargetId.ContentId);
            if (findLink != null)
            {
                await _linkService.GetLinkAsync(findLink.LinkId);
            }
        }
    }

    /// <summary>
    /// Resets the table so that everything reads as complete. Every category and every link, hidden
    /// ones included, gets one complete row with a fresh id and no user. Each questionnaire also
    /// gets one added score row.
    /// </summary>
    public async Task MarkAllLinksAsViewedAsync()
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();

		if (connection is null)
		{
			return;
		}

		// The wipe comes first, so the reseeded rows do not stack on top of old ones.
		await connection.DeleteAllAsync<ViewedContent>();

        var categories = await connection.Table<Category>().ToListAsync();

        foreach (var category in categories)
        {
            await connection.InsertAsync(new ViewedContent
            {
                CategoryId = category.CategoryId,
                DateCompleted = DateTime.Now,
                ViewedContentId = Guid.NewGuid(),
                ViewedContentIsComplete = true,
            });
        }

        var links = await connection.Table<Link>().ToListAsync();

        foreach (var link in links)
        {
            await connection.InsertAsync(new ViewedContent
            {
                DateCompleted = DateTime.Now,
                LinkId = link.LinkId,
                ViewedContentId = Guid.NewGuid(),
                ViewedContentIsComplete = true,
            });
        }

        // Random.Next excludes its upper bound, so each score falls from the passing score, cast
        // to int, up to 99. Example: a passing score of 70 gives 70 to 99. A passing score above
        // 100 makes Random.Next throw.
        var random = new Random();

        var questionnaires = await connection.Table<Questionnaire>().ToListAsync();

        foreach (var questionnaire in questionnaires)
        {
            // The score's CategoryId is null when the content service finds nothing for the
            // questionnaire.
            var content = await _contentService.GetCategoryByTargetIdAsync(questionnaire.QuestionnaireId);

            await connection.InsertAsync(new QuestionnaireScore
            {
                QuestionnaireScoreId = Guid.NewGuid(),
                QuestionnaireId = questionnaire.QuestionnaireId,
                QuestionnaireName = questionnaire.QuestionnaireName,
                IsPreTest = questionnaire.QuestionnaireIsPreTest,
                IsPostTest = questionnaire.QuestionnaireIsPostTest,
                Score = random.Next((int)questionnaire.QuestionnairePassingScore, 100),
                ScoreSent = true,
                CategoryId = content?.CategoryId,
            });
        }
    }

    public async Task DeleteDuplicateRecordsAsync()
    {
        // Removes each incomplete row whose link, with a non-empty LinkId, also has a complete
        // row. The join needs t2's flag above t1's, and t1's is 0, so t2 must be complete. Users
        // are not compared.
        string query = @"DELETE FROM ViewedContent WHERE ViewedContentId IN (SELECT t1.ViewedContentId FROM ViewedContent t1 JOIN ViewedContent t2 ON t2.LinkId = t1.LinkId
                                    AND t2.ViewedContentIsComplete > t1.ViewedContentIsComplete AND t1.LinkID <> '00000000-0000-0000-0000-000000000000' AND t1.ViewedContentIsComplete = 0)";

        await _contentDatabaseAccessService.GetAsyncConnection().Result.ExecuteAsync(query);

        // Same pruning for category rows: an incomplete category row goes when a complete row
        // exists for the same category.
        string query2 = @"DELETE FROM ViewedContent WHERE ViewedContentId IN (SELECT t1.ViewedContentId FROM ViewedContent t1 JOIN ViewedContent t2 ON t2.CategoryId = t1.CategoryId
                                    AND t2.ViewedContentIsComplete > t1.ViewedContentIsComplete AND t1.CategoryId <> '00000000-0000-0000-0000-000000000000' AND t1.ViewedContentIsComplete = 0)";

        // The deletions run before query3, so they see the flags as stored before any row is
        // promoted.
        await _contentDatabaseAccessService.GetAsyncConnection().Result.ExecuteAsync(query2);

        // Promotes incomplete rows that already have a DateCompleted, unless the row's link
        // matches any exclusion. A link is excluded when its content is a page or video not marked
        // viewed on open. It is excluded when it is the parent of a link with no row or an
        // incomplete row. It is excluded when its questionnaire has no score, or any score below
        // passing. It is also excluded when its question content has an incomplete row.
        string query3 = @"UPDATE ViewedContent SET ViewedContentIsComplete = 1 WHERE DateCompleted IS NOT NULL AND ViewedContentIsComplete = 0 AND LinkId NOT IN (Select DISTINCT Link.LinkId FROM Link INNER JOIN ContentLink ON ContentLink.LinkId = Link.LinkId INNER JOIN Content ON Content.ContentId = ContentLink.ContentId INNER JOIN Page ON Page.PageId = Content.TargetId WHERE Page.PageMarkViewedOnOpen = 0 UNION SELECT DISTINCT Link.LinkId FROM Link INNER JOIN ContentLink ON ContentLink.LinkId = Link.LinkId INNER JOIN Content ON Content.ContentId = ContentLink.ContentId INNER JOIN Video ON Video.VideoId = Content.TargetId WHERE Video.VideoMarkViewedOnOpen = 0) AND LinkId NOT IN (Select DISTINCT LinkParentId FROM Link LEFT OUTER JOIN ViewedContent ON Link.LinkId = ViewedContent.LinkId WHERE ViewedContent.ViewedContentId IS NULL OR ViewedContentIsComplete = 0) AND LinkId NOT IN (Select DISTINCT Link.LinkId FROM Link INNER JOIN ContentLink ON ContentLink.LinkId = Link.LinkId INNER JOIN Content ON Content.ContentId = ContentLink.ContentId INNER JOIN Questionnaire ON Questionnaire.QuestionnaireId = Content.TargetId LEFT OUTER JOIN QuestionnaireScore ON Questionnaire.QuestionnaireId = QuestionnaireScore.QuestionnaireId WHERE QuestionnaireScore.QuestionnaireScoreId IS NULL OR QuestionnaireScore.Score < Questionnaire.QuestionnairePassingScore) AND LinkId NOT IN (select ContentLink.LinkId from Question INNER JOIN Content ON Question.QuestionId = Content.TargetId INNER JOIN ContentLink ON Content.ContentId = ContentLink.ContentId INNER JOIN ViewedContent ON ContentLink.LinkId = ViewedContent.LinkId WHERE ViewedContent.ViewedContentIsComplete = 0)";

        await _contentDatabaseAccessService.GetAsyncConnection().Result.ExecuteAsync(query3);
    }
}
