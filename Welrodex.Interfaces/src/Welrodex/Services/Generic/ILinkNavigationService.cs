using System.Collections.Generic;
using System.Threading.Tasks;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Generic;

namespace Welrodex.Services.Generic;

/// <summary>
/// Service that contains all fairly complex lookup logic that is shared across view models and gets injected.
/// </summary>
public interface ILinkNavigationService
{
    /// <summary>
    /// Gets all siblings of the given link, regardless of visibility.
    /// </summary>
    /// <param name="link">The current link.</param>
    /// <returns>List of sibling links.</returns>
    Task<List<Link>> GetSiblings(Link link);

    /// <summary>
    /// Gets the older sibling (previous) of the given link.
    /// </summary>
    /// <param name="link">The current link.</param>
    /// <returns>The older sibling or null if none exists.</returns>
    Task<Link> GetOlderSibling(Link link);

    /// <summary>
    /// Gets the younger sibling (next) of the given link.
    /// </summary>
    /// <param name="link">The current link.</param>
    /// <returns>The younger sibling or null if none exists.</returns>
    Task<Link> GetYoungerSibling(Link link);

    /// <summary>
    /// Gets the younger sibling using a prebuilt context.
    /// </summary>
    /// <param name="context">The link context containing current link and related data.</param>
    /// <returns>The younger sibling or null.</returns>
    Task<Link> GetYoungerSiblingAsync(LinkContext context);

    Link GetFirstChildContentLink(Link link);
    Link GetLastChildContentLink(Link link);

    bool HasOlderSibling(Link link);

    bool HasYoungerSibling(Link link);

    /// <summary>
    /// Gets the entire group of a given link and wraps it, plus useful data, into a LinkContext object.
    /// If a linkId is null it returns an empty "dummy" context.
    /// </summary>
    /// <param name="link">Link the user is currently going to.</param>
    /// <param name="reviewSetLinks">Optional list of links for terminal review sets.</param>
    /// <param name="reviewSetParent">Optional parent link that corresponds with the review sets.</param>
    /// <returns>Returns a LinkContext a bundled button.</returns>
    Task<LinkContext> BuildLinkContextAsync(Link link, List<Link> reviewSetLinks = null, Link reviewSetParent = null);

    /// <summary>
    /// Returns the only non-decoratable child of the given link if it has exactly one,
    /// otherwise returns null.  At this point the base link should be evaluated by
    /// <see cref="IsDecoratable"/> to determine if the current link is a panel.
    /// </summary>
    Task<Link> GetImmediateSingleContentDescendantAsync(Link link);

    /// <summary>
    /// Retrieves the Category parent for a given link.
    /// </summary>
    Task<Category> GetParentCategoryAsync(Link link);

    /// <summary>
    /// Evaluates lock and timed lock status of the module or category view
    /// to determine if the current page can browse to another view sequentially.
    /// </summary>
    /// <param name="link">The view being evaluated.</param>
    /// <returns></returns>
    Task<bool> CanNavigateSequentiallyAsync(Link link);

    /// <summary>
    /// Gets the older sibling (previous) of the given link considering category navigation rules.
    /// </summary>
    /// <param name="link">The current link.</param>
    /// <returns>The older sibling or null if none exists.</returns>
    Task<Link> GetOlderSiblingConsideringCategories(Link link);

    /// <summary>
    /// Gets the younger sibling (next) of the given link considering category navigation rules.
    /// </summary>
    /// <param name="link">The current link.</param>
    /// <returns>The younger sibling or null if none exists.</returns>
    Task<Link> GetYoungerSiblingConsideringCategories(Link link);
}
