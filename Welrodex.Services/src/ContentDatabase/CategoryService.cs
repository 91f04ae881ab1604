using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using SQLite;

namespace Welrodex.Services.ContentDatabase;

public sealed class CategoryService : ICategoryService
{
    #region Injected Dependencies

    /// <summary>
    /// The Application Settings Service.
    /// </summary>
    private IAppSettingsService _appSettingsService;
    /// <summary>
    /// The Database Access Service.
    /// </summary>
    private IContentDatabaseAccessService _contentDatabaseAccessService;
    /// <summary>
    /// The Content Service.
    /// </summary>
    private IContentService _contentService;
    /// <summary>
    /// The File Access Service.
    /// </summary>
    private IFileAccessService _fileAccessService;
    /// <summary>
    /// The Link Service.
    /// </summary>
    private ILinkService _linkService;
    /// <summary>
    /// The Page Service.
    /// </summary>
    private IPageService _pageService;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="appSettingsService">The Application Settings Service.</param>
    /// <param name="contentDatabaseAccessService">The Database Access Service.</param>
    /// <param name="contentService">The Content Service.</param>
    /// <param name="fileAccessService">The File Access Service.</param>
    /// <param name="linkService">The Link Service.</param>
    /// <param name="pageService">The Page Service.</param>
    public CategoryService(IAppSettingsService appSettingsService,
        IContentDatabaseAccessService contentDatabaseAccessService,
        IContentService contentService,
        IFileAccessService fileAccessService,
        ILinkService linkService,
        IPageService pageService)
    {
        _appSettingsService = appSettingsService;
        _contentDatabaseAccessService = contentDatabaseAccessService;
        _contentService = contentService;
        _fileAccessService = fileAccessService;
        _linkService = linkService;
        _pageService = pageService;
    }

    #endregion

    /// <summary>
    /// Get all categories.
    /// </summary>
    /// <returns>Categories.</returns>
    public async Task<List<Models.ContentDatabase.Category>> GetAsync()
    {
        // refresh app config cache because the menu needs pointers in sync
        _appSettingsService.ResetCache();

        // connect to db
        var db = await _contentDatabaseAccessService.GetAsyncConnection();

        // return empty if null
        if (db is null)
        {
            return [];
        }

        // get categories
        var categories = await db.QueryAsync<Models.ContentDatabase.Category>("SELECT * FROM Category WHERE (Category.CategoryHideGlobally IS NULL OR Category.CategoryHideGlobally = 0) ORDER BY Category.CategoryOrder ASC");
        if (categories is null || categories.Count <= 0)
        {
            return [];
        }

        // add paths, root links, and images to the categories
        foreach (var category in categories)
        {
            await ProcessCategories(category);
        }

        return categories;
    }
    public async Task<Models.ContentDatabase.Category?> GetByCategoryIdAsync(Guid categoryId)
    {
        // get connection
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
        {
            return null;
        }

        // select
        var requestedCategory = await connection.Table<Models.ContentDatabase.Category>()
            .FirstOrDefaultAsync(x => x.CategoryId == categoryId);

        await ProcessCategories(requestedCategory);
        return requestedCategory;
    }
    private async Task ProcessCategories(Models.ContentDatabase.Category? category)
    {
        // exit if category null
        if (category is null)
        {
            return;
        }

        // set category URL
        if (!string.IsNullOrWhiteSpace(category.CategoryImageUrl))
        {
            category.CategoryImageUrl = _fileAccessService.CombinePaths(_fileAccessService.CurrentConfigAssetsLocation, category.CategoryImageUrl.Trim('/'));
        }

        // get root links
        category.RootLinks = await _linkService.GetLinksByParentIdAsync(category.CategoryId);

        // if a single root link, action icon is based on its content; otherwise link collapsed image
        if (category.RootLinks?.Count == 1)
        {
            var content = await _contentService.GetContentByLinkIdAsync(category.RootLinks[0].LinkId);

            // determine icon based off of content type
            category.CategoryActionIconImage = content?.ContentType switch
            {
                "COMMAND" => Models.Generic.IconSet.CommandIconImage,
                "DOCUMENT" => Models.Generic.IconSet.DocumentIconImage,
                "EMAIL" => Models.Generic.IconSet.EmailIconImage,
                "FORM" => Models.Generic.IconSet.FormIconImage,
                "GLOSSARY" => Models.Generic.IconSet.GlossaryIconImage,
                "IMAGE" => Models.Generic.IconSet.ImageIconImage,
                "INTERFACE" => Models.Generic.IconSet.InterfaceIconImage,
                "PHONE" => Models.Generic.IconSet.PhoneIconImage,
                "PAGE" => _pageService.PageSourceIsExternal(content.TargetId) ? Models.Generic.IconSet.ExternalPageIconImage : Models.Generic.IconSet.InternalPageIconImage,
                "QUESTION" => Models.Generic.IconSet.QuestionIconImage,
                "QUESTIONNAIRE" => Models.Generic.IconSet.QuestionnaireIconImage,
                "ROLE" => Models.Generic.IconSet.RoleIconImage,
                "RSSFEED" => Models.Generic.IconSet.RssFeedIconImage,
                "VIDEO" => Models.Generic.IconSet.VideoIconImage,
                _ => Models.Generic.IconSet.LinkIconImage,
            };
        }
        else
        {
            category.CategoryIsExpandable = true;
            category.CategoryActionIconImage = category.CategoryIsExpandable ? Models.Generic.IconSet.LinkCollapsedIconImage : Models.Generic.IconSet.LinkIconImage;
        }
    }
    public async Task<List<Models.ContentDatabase.Link>> GetRootLinksAsync(Models.ContentDatabase.Category category)
    {
        // connect to db
        var db = await _contentDatabaseAccessService.GetAsyncConnection();

        // return empty if null
        if (db is null)
        {
            return [];
        }

        // query
        return await db.Table<Models.ContentDatabase.Link>()
            .Where(l => l.LinkParentId == category.CategoryId && l.LinkIsHidden == false)
            .OrderBy(l => l.LinkOrder)
            .ToListAsync();
    }
    public async Task<List<Models.ContentDatabase.Content>> GetRootContentAsync(Models.ContentDatabase.Category category)
    {
        return await Task.FromResult(new List<Models.ContentDatabase.Content>());
    }
    public async Task AddUpdateAsync(Models.ContentDatabase.Category category, bool tryUpdate = true)
    {
        // query
        var db = await _contentDatabaseAccessService.GetAsyncConnection();
        if (db is null)
        {
            return;
        }

        // check if record exists
        if (Exists(category.CategoryId) && tryUpdate)
        {
            await db.UpdateAsync(category);
        }
        else
        {
            if (category.CategoryId == Guid.Empty)
            {
                category.CategoryId = Guid.NewGuid();
            }
            await db.InsertAsync(category);
        }
    }
    private bool Exists(Guid target)
    {
        var db = _contentDatabaseAccessService.GetConnection();
        return db is not null && db.Table<Models.ContentDatabase.Category>().Any(x => x.CategoryId == target);
    }

    /// <summary>
    /// Cascades a view through a parent category.
    /// </summary>
    /// <param name="parentCategory">A parent category.</param>
    /// <param name="viewedContentService">The Viewed Content Service.</param>
    /// <returns></returns>
    public async Task UpdateViewedStatusForParentCategoryAsync(Models.ContentDatabase.Category parentCategory, IViewedContentService viewedContentService)
    {
        // Get the parent category's root links
        var links = await GetRootLinksAsync(parentCategory);

        // Get the viewed status of each link so we know what to mark the parent category as
        var siblingViewedStatusesOfCategoryParent = new List<Models.Enums.ViewedContentStatus>();
        foreach (var link in links)
        {
            siblingViewedStatusesOfCategoryParent.Add(await viewedContentService.GetLinkViewedStatus(link));
        }

        // If all links are completed, then this category is complete
        if (siblingViewedStatusesOfCategoryParent.All(viewedStatus => viewedStatus == Models.Enums.ViewedContentStatus.Completed))
        {
            await viewedContentService.AddOrUpdateViewedContentAsync(new Models.ContentDatabase.ViewedContent
            {
                CategoryId = parentCategory.CategoryId,
                DateCompleted = DateTime.UtcNow,
                ViewedContentIsComplete = true,
            });
        }
        // If any of the links are not untouched, then this category is in progress
        else if (siblingViewedStatusesOfCategoryParent.Any(viewedStatus => viewedStatus != Models.Enums.ViewedContentStatus.Untouched))
        {
            await viewedContentService.AddOrUpdateViewedContentAsync(new Models.ContentDatabase.ViewedContent
            {
                CategoryId = parentCategory.CategoryId,
                DateCompleted = DateTime.UtcNow,
            });
        }
    }
}
