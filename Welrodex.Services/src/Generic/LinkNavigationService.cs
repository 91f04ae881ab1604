/*
 * Sibling and ancestor lookups that course navigation (Back/Forward) shares. Siblings are the
 * visible links with the same parent, in LinkOrder. "Considering categories" continues past the
 * first or last link of a category into the category before or after it, in menu order, so a
 * course reads as one sequence of content.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Models.Generic;

namespace Welrodex.Services.Generic;

/// <summary>
/// Reads go through either the async connection (GetSiblings) or the sync one (HasOlderSibling,
/// HasYoungerSibling, GetVisibleChildren, HasContent); a null connection yields empty, false or
/// null results.
/// </summary>
public class LinkNavigationService(
    IAppSettingsService appSettingsService,
    ICategoryNavigationService categoryNavigationService,
    ICategoryService categoryService,
    IContentDatabaseAccessService contentDatabaseAccessService,
    ILinkService linkService,
    IViewedContentService viewedContentService)
    : ILinkNavigationService
{
    /// <summary>
    /// Returns every link under the same parent, hidden ones and the link itself included, so
    /// callers drop hidden links themselves; a null connection or link gives an empty list.
    /// </summary>
    public async Task<List<Link>> GetSiblings(Link link)
    {
        var db = await contentDatabaseAccessService.GetAsyncConnection();
        if (db is null || link is null)
        {
            return [];
        }

        return await db.Table<Link>()
            .Where(l => l.LinkParentId == link.LinkParentId)
            .OrderBy(l => l.LinkOrder)
            .ToListAsync();
    }

    public async Task<Link> GetOlderSibling(Link link)
    {
        // Hidden links are dropped first, so a link that is itself hidden is not found (index -1)
        // and gets null.
        var siblings = (await GetSiblings(link)).Where(l => !l.LinkIsHidden).ToList();
        var index = siblings.FindIndex(l => l.LinkId == link.LinkId);
        // Index 0 and -1 both give null; e.g. visible siblings A, B, C with link B give A.
        return index > 0 ? siblings[index - 1] : null;
    }

    public async Task<Link> GetYoungerSibling(Link link)
    {
        var siblings = (await GetSiblings(link)).Where(l => !l.LinkIsHidden).ToList();
        var index = siblings.FindIndex(l => l.LinkId == link.LinkId);
        // The last visible sibling has none: for A, B, C the link C sits at index 2 = Count - 1
        // and gets null.
        return index >= 0 && index < siblings.Count - 1 ? siblings[index + 1] : null;
    }

    public async Task<Link> GetYoungerSiblingAsync(LinkContext context)
    {
        // A review set with a known index replaces the tree: the next entry of the set is
        // returned, and its last entry gets null even if tree siblings follow.
        if (context?.ReviewSetLinks is { Count: > 0 } reviewSetLinks && context.ReviewSetIndex is int reviewSetIndex)
        {
            return reviewSetIndex < reviewSetLinks.Count - 1 ? reviewSetLinks[reviewSetIndex + 1] : null;
        }

        return context?.Link is null ? null : await GetYoungerSibling(context.Link);
    }

    /// <summary>
    /// Depth-first in LinkOrder: a visible child with content is returned without looking below it,
    /// a child without content is searched recursively, and a subtree without content is passed
    /// over; the link itself is never checked.
    /// </summary>
    public Link GetFirstChildContentLink(Link link)
    {
        foreach (var child in GetVisibleChildren(link))
        {
            var contentLink = HasContent(child) ? child : GetFirstChildContentLink(child);
            if (contentLink is not null)
            {
                return contentLink;
            }
        }

        return null;
    }

    public Link GetLastChildContentLink(Link link)
    {
        // A child with content is taken before any of its own descendants, so the result is the
        // last content link at the shallowest level reached, not the deepest one.
        foreach (var child in Enumerable.Reverse(GetVisibleChildren(link)))
        {
            var contentLink = HasContent(child) ? child : GetLastChildContentLink(child);
            if (contentLink is not null)
            {
                return contentLink;
            }
        }

        return null;
    }

    public bool HasOlderSibling(Link link)
    {
        var db = contentDatabaseAccessService.GetConnection();
        // Counts in the query instead of loading the list; only a strictly smaller LinkOrder
        // counts, so a visible sibling with an equal LinkOrder is not older.
        return db is not null && db.Table<Link>()
            .Any(l => l.LinkParentId == link.LinkParentId && !l.LinkIsHidden && l.LinkOrder < link.LinkOrder);
    }

    public bool HasYoungerSibling(Link link)
    {
        var db = contentDatabaseAccessService.GetConnection();
        return db is not null && db.Table<Link>()
            .Any(l => l.LinkParentId == link.LinkParentId && !l.LinkIsHidden && l.LinkOrder > link.LinkOrder);
    }

    public async Task<LinkContext> BuildLinkContextAsync(Link link, List<Link> reviewSetLinks = null, Link reviewSetParent = null)
    {
        if (link is null)
        {
            return new LinkContext();
        }

        ViewedContentStatus viewedStatus;
        // BLOCKED when tracking is off everywhere, or in a DOMC app for a link that blocks
        // tracking; no viewed-content lookup runs then.
        if (!appSettingsService.EnableViewedContentTracking
            || (appSettingsService.AppType == ApplicationSetting.ApplicationType.DOMC && link.LinkBlockViewedTracking))
        {
            viewedStatus = ViewedContentStatus.BLOCKED;
        }
        else
        {
            viewedStatus = await viewedContentService.GetLinkViewedStatus(link);
        }

        // Null without a review set and -1 when the link is not in it; both become a null
        // ReviewSetIndex below, so GetYoungerSiblingAsync falls back to the tree.
        var reviewSetIndex = reviewSetLinks?.FindIndex(l => l.LinkId == link.LinkId);

        // The sibling flags come from the visible-sibling lists, not from HasOlderSibling or
        // HasYoungerSibling, so a hidden link gets false for both.
        return new LinkContext
        {
            Link = link,
            ViewedStatus = viewedStatus,
            HasOlderSibling = await GetOlderSibling(link) is not null,
            HasYoungerSibling = await GetYoungerSibling(link) is not null,
            RootContent = await linkService.GetChildrenContentAsync(link.LinkId),
            ParentLink = linkService.GetParentLink(link),
            ReviewSetLinks = reviewSetLinks,
            ReviewSetParent = reviewSetParent,
            ReviewSetIndex = reviewSetIndex >= 0 ? reviewSetIndex : null,
            BlocksViewedTracking = viewedStatus == ViewedContentStatus.BLOCKED
        };
    }

    public async Task<Link> GetImmediateSingleContentDescendantAsync(Link link)
    {
        return await linkService.GetImmediateSingleContentDescendantAsync(link);
    }

    public async Task<Category> GetParentCategoryAsync(Link link)
    {
        // Each LinkParentId is tried as a category id before it is tried as a link id, so the
        // nearest category above wins; once the link lookup gives null, the result is null.
        while (link is not null)
        {
            var category = await categoryService.GetByCategoryIdAsync(link.LinkParentId);
            if (category is not null)
            {
                return category;
            }

            link = await linkService.GetLinkAsync(link.LinkParentId);
        }

        return null;
    }

    public async Task<bool> CanNavigateSequentiallyAsync(Link link)
    {
        var category = await GetParentCategoryAsync(link);
        if (category is null)
        {
            // Links under no category are never held back.
            return true;
        }

        // Both the category's own rule and a waiting time of exactly zero hours are needed; the
        // hours are only fetched when the first check passes.
        return await categoryNavigationService.CanNavigateSequentiallyAsync(category)
               && await categoryNavigationService.GetHoursUntilNavigationIsAvailableAsync(category) == 0;
    }

    public async Task<Link> GetOlderSiblingConsideringCategories(Link link)
    {
        if (link is null)
        {
            return null;
        }

        var olderSibling = await GetOlderSibling(link);
        if (olderSibling is not null)
        {
            return olderSibling;
        }

        // the first link of a nested level goes on from its parent link
        var parentLink = await linkService.GetLinkAsync(link.LinkParentId);
        if (parentLink is not null)
        {
            // The parent's older sibling is returned, not the parent itself.
            return await GetOlderSiblingConsideringCategories(parentLink);
        }

        // the first link of a category goes on from the last link of the category before it
        var categories = await categoryService.GetAsync();
        // An unknown parent gives FindIndex -1, so i starts at -2 and the loop is skipped; empty
        // categories are passed over, e.g. from C2 with C1 empty the result is the last root link
        // of C0.
        for (var i = categories.FindIndex(c => c.CategoryId == link.LinkParentId) - 1; i >= 0; i--)
        {
            var rootLinks = await categoryService.GetRootLinksAsync(categories[i]);
            if (rootLinks.Count > 0)
            {
                return rootLinks[^1];
            }
        }

        return null;
    }

    public async Task<Link> GetYoungerSiblingConsideringCategories(Link link)
    {
        if (link is null)
        {
            return null;
        }

        var youngerSibling = await GetYoungerSibling(link);
        if (youngerSibling is not null)
        {
            return youngerSibling;
        }

        // the last link of a nested level goes on from its parent link
        var parentLink = await linkService.GetLinkAsync(link.LinkParentId);
        if (parentLink is not null)
        {
            return await GetYoungerSiblingConsideringCategories(parentLink);
        }

        // the last link of a category goes on from the first link of the category after it
        var categories = await categoryService.GetAsync();
        var index = categories.FindIndex(c => c.CategoryId == link.LinkParentId);
        if (index < 0)
        {
            // The parent is no known category, so there is no next category to move on to.
            return null;
        }

        for (var i = index + 1; i < categories.Count; i++)
        {
            var rootLinks = await categoryService.GetRootLinksAsync(categories[i]);
            if (rootLinks.Count > 0)
            {
                return rootLinks[0];
            }
        }

        return null;
    }

    /// <summary>
    /// The visible children of a link, in LinkOrder.
    /// </summary>
    private List<Link> GetVisibleChildren(Link link)
    {
        var db = contentDatabaseAccessService.GetConnection();
        if (db is null || link is null)
        {
            return [];
        }

        // Unlike GetSiblings, hidden links are filtered out in the query.
        return db.Table<Link>()
            .Where(l => l.LinkParentId == link.LinkId && !l.LinkIsHidden)
            .OrderBy(l => l.LinkOrder)
            .ToList();
    }

    private bool HasContent(Link link)
    {
        var db = contentDatabaseAccessService.GetConnection();
        // A link has content when at least one ContentLink row refers to it.
        return db is not null && db.Table<ContentLink>().Any(cl => cl.LinkId == link.LinkId);
    }
}
