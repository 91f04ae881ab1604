/*
 * Contract for a source of root links and root content, each available synchronously and as a
 * Task. It also has read-only flags and labels for how the list is shown: search bar, favourites
 * and delete buttons, recursion, collapsing, sequential locking and grouping, plus a settable
 * settings override.
 */
using System;
using System.Collections.Generic;
using WELRODEX.Data.Models;

namespace WELRODEX.WebViews.RazorViews.Models
{
    public interface IContentGenerator
    {
        List<Link> GetRootLinks();

        System.Threading.Tasks.Task<List<Link>> GetRootLinksAsync();

        List<Content> GetRootContent();

        System.Threading.Tasks.Task<List<Content>> GetRootContentAsync();

        String SearchString { get; }

        Boolean ShowSearchBar { get; }

        Boolean ShowFavoritesButton { get; }

        Boolean ShowDeleteButton { get; }

        Boolean RecursiveContent { get; }

        Boolean CollapsableContent { get; }

        Boolean SequentialLock { get; }

        String GroupTitle { get; }

        String GroupId { get; }

        ContentGeneratorSettingsOverride SettingsOverride { get; set; }
    }
}
