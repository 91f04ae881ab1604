/*
 * Implements IContentGenerator for a text search. Links matching the query are fetched through
 * LinkLib on the first request and cached, and root content is an empty list. The search bar and
 * favorites button are shown, and whether content collapses follows ApplicationSettings.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WELRODEX.Data.Models;
using WELRODEX.Data.Lib;

namespace WELRODEX.WebViews.RazorViews.Models
{
    public class SearchResults : IContentGenerator
    {
        private string query;
        /// <summary>
        /// Stays null until GetRootLinks or GetRootLinksAsync runs, and both methods fill and reuse
        /// this same cache.
        /// </summary>
        private List<Link> rootLinks;
        private List<Content> rootContent;

        private ContentGeneratorSettingsOverride settingsOverride;

        public SearchResults(string query)
        {
            this.query = query;
            // Root content starts empty, and nothing in this class adds to it.
            rootContent = new List<Content>();
        }

        public List<Link> GetRootLinks()
        {
            // If the lookup itself returns null, the cache stays null and the next call queries
            // again.
            if(rootLinks == null) {
                rootLinks = LinkLib.GetLinksByTextQuery(query);
            }

            return rootLinks;
        }

        public async Task<List<Link>> GetRootLinksAsync()
        {
            if(rootLinks == null) {
                rootLinks = await LinkLib.GetLinksByTextQueryAsync(query);
            }

            return rootLinks;
        }

        public List<Content> GetRootContent()
        {
            return rootContent;
        }

        /// <summary>
        /// Marked async but awaits nothing, so it completes at once with the same list that
        /// GetRootContent returns.
        /// </summary>
        public async Task<List<Content>> GetRootContentAsync()
        {
            return rootContent;
        }

        public string SearchString
        {
            get { return query; }
        }

        public bool ShowSearchBar
        {
            get { return true; }
        }

        public bool ShowFavoritesButton
        {
            get { return true; }
        }

        public bool ShowDeleteButton
        {
            get { return false; }
        }

        public bool RecursiveContent
        {
            get { return false; }
        }

        public bool CollapsableContent
        {
            // Read from the setting on each access, so a change there shows up on the next read.
            get { return WELRODEX.Settings.ApplicationSettings.CollapsableContent; }
        }

        public string GroupTitle
        {
            get { return "Search Results"; }
        }

        public string GroupId
        {
            get { return "SearchResults"; }
        }

        public bool SequentialLock
        {
            get { return false; }
        }

        public ContentGeneratorSettingsOverride SettingsOverride
        {
            get
            {
                return settingsOverride;
            }

            set
            {
                settingsOverride = value;
            }
        }


    }
}
