/*
 * Implements IContentGenerator with nothing to show: every list method returns null, every string
 * property null and every flag false. A view bound to it gets no links, no content, no search bar
 * and no buttons.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using WELRODEX.Data.Models;
using WELRODEX.Data.Lib;

namespace WELRODEX.WebViews.RazorViews.Models
{
    public class EmptyCategory : IContentGenerator
    {
        public EmptyCategory()
        {
        }

        public List<Link> GetRootLinks()
        {
            return null;
        }

        /// <summary>
        /// Returns no Task at all rather than a completed one, so callers must check the result for
        /// null before awaiting it.
        /// </summary>
        public Task<List<Link>> GetRootLinksAsync()
        {
            return null;
        }

        public List<Content> GetRootContent()
        {
            return null;
        }

        /// <summary>
        /// As with the links method, a null Task comes back, so it has to be checked before it is
        /// awaited.
        /// </summary>
        public Task<List<Content>> GetRootContentAsync()
        {
            return null;
        }

        public string SearchString
        {
            get { return null; }
        }

        public bool ShowSearchBar
        {
            get { return false; }
        }

        public bool ShowFavoritesButton
        {
            get { return false; }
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
            get { return false; }
        }

        public bool SequentialLock
        {
            get { return false; }
        }

        public string GroupTitle
        {
            get { return null; }
        }

        public string GroupId
        {
            get { return null; }
        }

        public ContentGeneratorSettingsOverride SettingsOverride
        {
            get
            {
                return null;
            }

            // The setter discards the value, so SettingsOverride still reads null after any
            // assignment.
            set
            {

            }
        }
    }
}
