/*
 * Static data access for Link records, with most operations in a synchronous form that holds
 * DataAccess.Instance.locker and an asynchronous form on DataAccessAsync.Instance. Text search
 * first rebuilds an fts4 table named linkQuery from vw_allContent joined to Link. It then matches
 * the search term against that table, stores the term on each result and drops near-duplicate
 * results. The search, child and parent query builders share one role rule: when role filtering is
 * on, not skipped and a non-empty role is selected, rows must also join RolePermission for that
 * role. Saving a link inserts it with a fresh Guid when its id is empty and updates it otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WELRODEX.Data.Models;

namespace WELRODEX.Data.Lib
{
    public static class LinkLib
    {
        /// <summary>
        /// Count 1 lets only one asynchronous text search run at a time, because each search drops
        /// and refills the single shared linkQuery table. It does not cover the synchronous search,
        /// which relies on DataAccess.Instance.locker instead.
        /// </summary>
        private static readonly SemaphoreSlim textQuerySemaphore = new SemaphoreSlim(1, 1);

        public static IEnumerable<Data.Models.Link> GetAllLinks()
        {
            lock (DataAccess.Instance.locker)
            {
                // The list is fully built inside the lock, so no database work happens after the
                // lock is released.
                return DataAccess.Instance.Table<Data.Models.Link>().ToList().Select(i =>
                {
                    return i;
                }).ToList();
            }
        }

        public async static Task<List<Link>> GetAllLinksAsync()
        {
            return await DataAccessAsync.Instance.Table<Data.Models.Link>().ToListAsync();
        }

        public static Data.Models.Link GetLink(Guid id)
        {
            lock (DataAccess.Instance.locker)
            {
                // Returns null when no row has this id.
                return DataAccess.Instance.Table<Data.Models.Link>().Where(x =>
                    x.LinkId == id).FirstOrDefault();
            }
        }
        public static async Task<Data.Models.Link> GetLinkAsync(Guid id)
        {
            return await DataAccessAsync.Instance.Table<Data.Models.Link>().Where(x =>
                x.LinkId == id).FirstOrDefaultAsync();
        }

        public static async Task<Data.Models.Link> GetLinkByTitleAsync(string title)
        {
            // Exact, case-as-stored comparison; when several links share a title the first row
            // returned wins, and null means no match.
            return await DataAccessAsync.Instance.Table<Data.Models.Link>().Where(x => x.LinkText == title).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns three statements in run order: drop, create, fill. insertArgs holds the
        /// parameters for the fill statement only.
        /// </summary>
        private static string[] GetTextQuerySetupQueries(out object[] insertArgs)
        {
            var dropQuery = "DROP TABLE IF EXISTS linkQuery";
            // Besides the link columns, the table carries DocumentDisplayName and PageText from
            // the view so a search can hit page content, not just link titles.
            var createQuery = "CREATE VIRTUAL TABLE linkQuery USING fts4(LinkId, LinkText, LinkOrder, LinkSecondaryIconImage, LinkSubtitle, LinkIsHidden, LinkDisableFavorites, LinkExcludeFromSearchResults, LinkActionIconImage, LinkSelectedBackgroundColor, LinkExtendedAccordionListStyle, DocumentDisplayName, PageText) ";
            string insertQuery = null;
            insertArgs = new object[0];

            if (Settings.ApplicationSettings.FilterContentByRoles && !Utilities.WelrodexShared.SkipRoleFilteringForContent && !string.IsNullOrEmpty(Settings.UserSettings.CurrentlySelectedRoleId) &&
                Settings.UserSettings.CurrentlySelectedRoleId != Guid.Empty.ToString())
            {
                // INSERT names no target columns, so this SELECT list must stay in the same order
                // as the CREATE column list. The single ? is bound to the selected role id.
                insertQuery = "INSERT INTO linkQuery SELECT l.LinkId, l.LinkText, l.LinkOrder, l.LinkSecondaryIconImage, l.LinkSubtitle, l.LinkIsHidden, l.LinkDisableFavorites, l.LinkExcludeFromSearchResults, l.LinkActionIconImage, l.LinkSelectedBackgroundColor, LinkExtendedAccordionListStyle, DocumentDisplayName, PageText From vw_allContent vwa JOIN Link l ON vwa.LinkId = l.LinkId JOIN RolePermission rp ON vwa.LinkId = rp.TargetId WHERE rp.RoleId = ? ";
                insertArgs = new object[] { Settings.UserSettings.CurrentlySelectedRoleId };
            }
            else
            {
                // No placeholders here, so insertArgs stays an empty array.
                insertQuery = "INSERT INTO linkQuery SELECT l.LinkId, l.LinkText, l.LinkOrder, l.LinkSecondaryIconImage, l.LinkSubtitle, l.LinkIsHidden, l.LinkDisableFavorites, l.LinkExcludeFromSearchResults, l.LinkActionIconImage, l.LinkSelectedBackgroundColor, LinkExtendedAccordionListStyle, DocumentDisplayName, PageText From vw_allContent vwa JOIN Link l ON vwa.LinkId = l.LinkId ";
            }

            return new string[] { dropQuery, createQuery, insertQuery };
        }

        public static List<Link> GetLinksByTextQuery(string query)
        {
            query = DataAccess.SanitizeStringQuery(query);

            object[] insertArgs;
            var setupQueries = GetTextQuerySetupQueries(out insertArgs);

            lock (DataAccess.Instance.locker)
            {
                // All three setup steps must run before the MATCH query, and they run under the
                // lock so another synchronous caller cannot drop the table between filling and
                // querying it.
                DataAccess.Instance.Execute(setupQueries[0]);
                DataAccess.Instance.Execute(setupQueries[1]);
                DataAccess.Instance.Execute(setupQueries[2], insertArgs);

                // The trailing star makes each term a prefix search, so "tax" also matches
                // "taxes".
                query += "*";

                // For "tax" this builds "LinkText:tax* OR DocumentDisplayName:tax* OR
                // PageText:tax* OR LinkSubtitle:tax*", bound as a parameter to both MATCH
                // placeholders.
                var whereClause = $"LinkText:{query} OR DocumentDisplayName:{query} OR PageText:{query} OR LinkSubtitle:{query}";

                // DISTINCT runs over link columns only, so a link that appears once per content
                // row in the view comes back once. Rows flagged LinkExcludeFromSearchResults = 1
                // are dropped, while NULL counts as not excluded.
                var result = DataAccess.Instance.Query<Data.Models.Link>(
                    @"
                    SELECT DISTINCT LinkId, LinkText, LinkOrder, LinkSecondaryIconImage, LinkSubtitle, LinkIsHidden, LinkDisableFavorites, LinkExcludeFromSearchResults, LinkActionIconImage, LinkSelectedBackgroundColor, LinkExtendedAccordionListStyle
                    FROM LinkQuery 
                    WHERE (LinkExcludeFromSearchResults = 0 OR LinkExcludeFromSearchResults IS NULL) AND (LinkText MATCH ? OR LinkSubtitle MATCH ?)", whereClause, whereClause);

                if (result != null)
                {
                    foreach (var l in result)
                    {
                        // The stored value includes the trailing star added above.
                        l.ChildFilterQuery = query;
                    }
                }

                // Removes links that share text, subtitle and secondary icon but differ in id or
                // other columns, which DISTINCT keeps.
                return FilterEquivalentLinks(result);
            }
        }

        public async static Task<List<Link>> GetLinksByTextQueryAsync(string query)
        {
            // Sanitizing and the star are applied before waiting on the semaphore, since they
            // touch no shared state.
            query = $"{DataAccess.SanitizeStringQuery(query)}*";

            object[] insertArgs;
            var setupQueries = GetTextQuerySetupQueries(out insertArgs);

            // Released in finally, so a failing statement cannot leave later searches waiting
            // forever.
            await textQuerySemaphore.WaitAsync();
            List<Link> result;
            try
            {
                await DataAccessAsync.Instance.ExecuteAsync(setupQueries[0]);
                await DataAccessAsync.Instance.ExecuteAsync(setupQueries[1]);
                await DataAccessAsync.Instance.ExecuteAsync(setupQueries[2], insertArgs);

                var whereClause = $"LinkText:{query} OR DocumentDisplayName:{query} OR PageText:{query} OR LinkSubtitle:{query}";

                result = await DataAccessAsync.Instance.QueryAsync<Data.Models.Link>(
                    @"
                    SELECT DISTINCT LinkId, LinkText, LinkOrder, LinkSecondaryIconImage, LinkSubtitle, LinkIsHidden, LinkDisableFavorites, LinkExcludeFromSearchResults, LinkActionIconImage, LinkSelectedBackgroundColor, LinkExtendedAccordionListStyle
                    FROM LinkQuery 
                    WHERE (LinkExcludeFromSearchResults = 0 OR LinkExcludeFromSearchResults IS NULL) AND (LinkText MATCH ? OR LinkSubtitle MATCH ?)", whereClause, whereClause);
            }
            finally
            {
                textQuerySemaphore.Release();
            }

            // Tagging happens after release because it only touches this call's own result list.
            if (result != null)
            {
                foreach (var l in result)
                {
                    l.ChildFilterQuery = query;
                }
            }

            return FilterEquivalentLinks(result);
        }

        /// <summary>
        /// Null or empty input is returned as the same object. Order is kept and the first of each
        /// equal group survives. For example, A("Tax", null, "x"), B("Tax", null, "x"), C("Tax",
        /// "Forms", "x") gives A, C. Each link is compared against all kept links, so cost grows
        /// with the square of the count.
        /// </summary>
        public static List<Link> FilterEquivalentLinks(List<Link> links)
        {
            if (links == null || links.Count <= 0)
                return links;

            List<Link> temp = new List<Link>();
            //Drop results whose text, subtitle and icon match an earlier result
            foreach (var link in links)
            {
                if (temp.FirstOrDefault(l => l.LinkText == link.LinkText &&
                l.LinkSubtitle == link.LinkSubtitle && l.LinkSecondaryIconImage == link.LinkSecondaryIconImage) == null)
                {
                    temp.Add(link);
                }
            }

            return temp;
        }

        public static List<Link> GetParentLinksOfContent(Content content)
        {
            lock (DataAccess.Instance.locker)
            {
                // Parents here come from the ContentLink table, not from LinkParentId. Hidden
                // links are excluded and no role filter is applied.
                string query =
                    @"SELECT l.* FROM Link l JOIN ContentLink cl ON l.LinkId = cl.LinkId " +
                    @"WHERE cl.ContentId = ?" +
                    @" AND l.LinkIsHidden = 0";
                // content is dereferenced, so a null argument throws NullReferenceException.
                var result = DataAccess.Instance.Query<Data.Models.Link>(query, content.ContentId);
                return result.ToList();
            }
        }

        public async static Task<List<Link>> GetParentLinksOfContentAsync(Content content)
        {
            string query =
                @"SELECT l.* FROM Link l JOIN ContentLink cl ON l.LinkId = cl.LinkId " +
                @"WHERE cl.ContentId = ?" +
                @" AND l.LinkIsHidden = 0";
            var result = await DataAccessAsync.Instance.QueryAsync<Data.Models.Link>(query, content.ContentId);
            return result;
        }

        /// <summary>
        /// An empty LinkId means a new link: it gets a new Guid and is inserted. Any other id is
        /// written as an update. The id in use afterwards is returned, and the passed object is
        /// changed when a Guid is assigned.
        /// </summary>
        public static Guid AddLink(Link link)
        {
            Guid result;
            lock (DataAccess.Instance.locker)
            {
                result = link.LinkId;
                if (result.Equals(Guid.Empty))
                {
                    link.LinkId = Guid.NewGuid();
                    DataAccess.Instance.Insert(link);
                }
                else
                {
                    DataAccess.Instance.Update(link);
                }
                result = link.LinkId;
            }
            return result;
        }

        public async static Task<Guid> AddLinkAsync(Link link, bool tryUpdate = true)
        {
            // With tryUpdate false the link is inserted as it is, with no Guid assigned, so an
            // empty id is stored as empty.
            if (!tryUpdate)
            {
                await DataAccessAsync.Instance.InsertAsync(link);
                return link.LinkId;
            }

            if (link.LinkId.Equals(Guid.Empty))
            {
                link.LinkId = Guid.NewGuid();
                await DataAccessAsync.Instance.InsertAsync(link);
            }
            else
            {
                await DataAccessAsync.Instance.UpdateAsync(link);
            }

            return link.LinkId;
        }

        /// <summary>
        /// Selects visible direct children by LinkParentId in ascending LinkOrder. In the role
        /// branch, DISTINCT collapses repeats when several permission rows for the role point at
        /// the same link.
        /// </summary>
        private static string GetGetChildrenLinksQuery(Link link, out object[] args, string childFilterQuery = null)
        {
            string query;
            if (Settings.ApplicationSettings.FilterContentByRoles &&
                    !Utilities.WelrodexShared.SkipRoleFilteringForContent
                    && !string.IsNullOrEmpty(Settings.UserSettings.CurrentlySelectedRoleId)
                    && Settings.UserSettings.CurrentlySelectedRoleId != Guid.Empty.ToString())
            {
                query = "SELECT DISTINCT l.* FROM Link l JOIN RolePermission rp ON l.LinkId = rp.TargetId WHERE l.LinkParentId = ? "
                        + "AND rp.RoleId = ? AND l.LinkIsHidden = 0 ORDER BY l.LinkOrder ASC";
                args = new object[] { link.LinkId, Settings.UserSettings.CurrentlySelectedRoleId };
            }
            else
            {
                query = "SELECT DISTINCT l.* FROM Link l WHERE l.LinkParentId = ? AND l.LinkIsHidden = 0 ORDER BY l.LinkOrder ASC";
                args = new object[] { link.LinkId };
            }

            return query;
        }

        public static IEnumerable<Link> GetChildrenLinks(Link link, string childFilterQuery = null)
        {
            lock (DataAccess.Instance.locker)
            {
                object[] args;
                string query = GetGetChildrenLinksQuery(link, out args, childFilterQuery);
                // The same builder feeds GetChildrenLinksAsync, so both forms apply identical role
                // and hidden rules.
                var result = DataAccess.Instance.Query<Data.Models.Link>(query, args);
                return result.ToList();
            }
        }

        public async static Task<List<Link>> GetChildrenLinksAsync(Link link, string childFilterQuery = null)
        {
            object[] args;
            string query = GetGetChildrenLinksQuery(link, out args, childFilterQuery);
            var result = await DataAccessAsync.Instance.QueryAsync<Data.Models.Link>(query, args);
            return result;
        }

        /// <summary>
        /// Looks up the row whose LinkId equals this link's LinkParentId, giving the visible direct
        /// parent, or an empty result for a hidden parent, a parent outside the role, or no parent.
        /// </summary>
        private static string GetGetParentLinksQuery(Link link, out object[] args)
        {
            string query;
            if (Settings.ApplicationSettings.FilterContentByRoles &&
                   !Utilities.WelrodexShared.SkipRoleFilteringForContent
                   && !string.IsNullOrEmpty(Settings.UserSettings.CurrentlySelectedRoleId)
                   && Settings.UserSettings.CurrentlySelectedRoleId != Guid.Empty.ToString())
            {
                query = "SELECT l.* FROM Link l JOIN RolePermission rp ON l.LinkId = rp.TargetId WHERE l.LinkId = ? AND l.LinkIsHidden = 0 "
                        + "AND rp.RoleId = ? ";
                args = new object[] { link.LinkParentId, Settings.UserSettings.CurrentlySelectedRoleId };
            }
            else
            {
                query = "SELECT l.* FROM Link l WHERE l.LinkId = ? AND l.LinkIsHidden = 0 ";
                args = new object[] { link.LinkParentId };
            }

            return query;
        }

        public async static Task<Link> GetMatchingLinkAsync(Link link)
        {
            // Matches on text and parent only, so for a link already stored this can return that
            // same row; null when nothing matches.
            var result = await DataAccessAsync.Instance.Table<Link>().Where(l => l.LinkText == link.LinkText && l.LinkParentId == link.LinkParentId).FirstOrDefaultAsync();

            return result;
        }

        public static IEnumerable<Link> GetParentLinks(Link link)
        {
            lock (DataAccess.Instance.locker)
            {
                string query;
                object[] args;
                query = GetGetParentLinksQuery(link, out args);
                // Shares its query and arguments with GetParentLinksAsync through
                // GetGetParentLinksQuery.
                var result = DataAccess.Instance.Query<Data.Models.Link>(query, args);
                return result.ToList();
            }
        }

        public async static Task<List<Link>> GetParentLinksAsync(Link link)
        {
            object[] args;
            string query = GetGetParentLinksQuery(link, out args);
            var result = await DataAccessAsync.Instance.QueryAsync<Data.Models.Link>(query, args);
            return result;
        }

        /// <summary>
        /// Walks down the content tree: the first category not Complete, then its first root link
        /// not Complete, then that link's first unviewed child. Returns null as soon as a level is
        /// empty or fully complete.
        /// </summary>
        public async static Task<Link> GetFirstUnviewedSequentialLinkAsync()
        {
            var parentCategories = await CategoryLib.GetCategoriesAsync();

            if (parentCategories == null || !parentCategories.Any())
                return null;

            // Order follows the list CategoryLib returns, so the first incomplete category in that
            // order is chosen.
            var firstCategory = parentCategories?.FirstOrDefault(x => x.ViewedStatus != ViewedContentStatus.Complete);

            if (firstCategory == null)
                return null;

            var rootLinks = await firstCategory.GetRootLinksAsync();

            if (rootLinks == null || !rootLinks.Any())
                return null;

            var firstRootLink = rootLinks?.FirstOrDefault(x => x.ViewedStatus != ViewedContentStatus.Complete);

            if (firstRootLink == null)
                return null;

            // The final lookup below the root link is left entirely to the link's own method.
            return await firstRootLink.GetFirstUnviewedChildAsync();
        }
    }
}
