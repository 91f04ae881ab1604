/*
 * Reads and writes Content rows through two shared data-access singletons: DataAccess for
 * synchronous calls and DataAccessAsync for awaited ones. Each synchronous method holds
 * DataAccess.Instance.locker for its whole query and materializes results before releasing it,
 * while the async methods take no lock. Link lookups share one query builder, so both variants
 * apply the same role filtering and ordering. Saving treats an empty ContentId as a new row,
 * assigns a fresh Guid and inserts it; any other id is updated in place.
 */
using System;
using System.Collections.Generic;
using WELRODEX.Data.Models;
using System.Linq;
using System.Threading.Tasks;
using WELRODEX.Settings;
using WELRODEX.Utilities;



namespace WELRODEX.Data.Lib
{
    public static class ContentLib
    {
        #region Helper Methods
        /// <summary>
        /// ToList runs inside the lock, so the caller gets an in-memory list and never enumerates
        /// the table after the lock is released.
        /// </summary>
        public static IEnumerable<Content> GetAllContent()
        {
            lock (DataAccess.Instance.locker)
            {
                return DataAccess.Instance.Table<Content>().ToList().Select(i =>
                {
                    return i;
                }).ToList();
            }
        }
        public static async Task<List<Content>> GetAllContentAsync()
        {
            return await DataAccessAsync.Instance.Table<Content>().ToListAsync();
        }

        /// <summary>
        /// Returns null when no row has this ContentId.
        /// </summary>
        public static Content GetContent(Guid id)
        {
            lock (DataAccess.Instance.locker)
            {
                return DataAccess.Instance.Table<Content>().FirstOrDefault(x => x.ContentId == id);
            }
        }
        public static async Task<Content> GetContentAsync(Guid id)
        {
            return await DataAccessAsync.Instance.Table<Content>().Where(x => x.ContentId == id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns SQL for content attached to gdLinkId, sorted by ContentLinkOrder, and sets args
        /// to the values for its placeholders. The role join is used only when FilterContentByRoles
        /// is on, SkipRoleFilteringForContent is off, and a real role is selected. For example,
        /// with filtering on but the selected role equal to the empty-Guid string, the unfiltered
        /// query is returned with an empty args array.
        /// </summary>
        private static string GetGetContentByLinkIdQuery(Guid gdLinkId, out object[] args, string childFilterQuery = null)
        {
            args = new object[0];

            if (ApplicationSettings.FilterContentByRoles && !WelrodexShared.SkipRoleFilteringForContent)
            {
                if (!string.IsNullOrEmpty(UserSettings.CurrentlySelectedRoleId) && UserSettings.CurrentlySelectedRoleId != Guid.Empty.ToString())
                {
                    args = new object[] { UserSettings.CurrentlySelectedRoleId };
                    // The role id is bound to the single ? placeholder. DISTINCT collapses
                    // duplicate rows when one content has several matching RolePermission entries.
                    return "SELECT DISTINCT c.* FROM Content c JOIN ContentLink cl ON c.ContentId = cl.ContentId JOIN RolePermission rp ON (c.ContentId = rp.TargetId) WHERE cl.LinkId = '" + gdLinkId + "' AND rp.RoleId = ? ORDER BY cl.ContentLinkOrder ASC";
                }
            }

            return "SELECT DISTINCT c.* FROM Content c JOIN ContentLink cl ON c.ContentId = cl.ContentId WHERE cl.LinkId = '" + gdLinkId + "' ORDER BY cl.ContentLinkOrder ASC";
        }

        public static IEnumerable<Content> GetContentByLinkId(Guid gdLinkId, string childFilterQuery = null)
        {
            lock (DataAccess.Instance.locker)
            {
                object[] args;
                string query = GetGetContentByLinkIdQuery(gdLinkId, out args, childFilterQuery);
                return DataAccess.Instance.Query<Content>(query, args).ToList();
            }
        }
        public static async Task<List<Content>> GetContentByLinkIdAsync(Guid gdLinkId, string childFilterQuery = null)
        {
            object[] args;
            string query = GetGetContentByLinkIdQuery(gdLinkId, out args, childFilterQuery);
            return await DataAccessAsync.Instance.QueryAsync<Content>(query, args);
        }

        /// <summary>
        /// Matches on TargetId and ContentType only, ignoring ContentId. Yields null when no row
        /// matches.
        /// </summary>
        public static async Task<Content> GetMatchingContentAsync(Content content)
        {
            return await DataAccessAsync.Instance.Table<Content>().Where(x => x.TargetId == content.TargetId && x.ContentType == content.ContentType).FirstOrDefaultAsync();
        }
        #endregion

        #region CRUD
        /// <summary>
        /// Example: a Content with ContentId Guid.Empty gets a new Guid, is inserted, and that Guid
        /// is returned. A Content with an existing id is updated and its own id is returned.
        /// </summary>
        public static Guid AddContent(Content content)
        {
            lock (DataAccess.Instance.locker)
            {
                var contentId = content.ContentId;
                if (contentId.Equals(Guid.Empty))
                {
                    content.ContentId = Guid.NewGuid();
                    DataAccess.Instance.Insert(content);
                }
                else
                {
                    DataAccess.Instance.Update(content);
                }

                return content.ContentId;
            }
        }
        /// <summary>
        /// With tryUpdate false, the content is inserted with whatever ContentId it already
        /// carries, and that same value is returned.
        /// </summary>
        public static async Task<Guid> AddContentAsync(Content content, bool tryUpdate = true)
        {
            if (!tryUpdate)
            {
                await DataAccessAsync.Instance.InsertAsync(content);
            }
            else
            {
                if (content.ContentId.Equals(Guid.Empty))
                {
                    content.ContentId = Guid.NewGuid();
                    await DataAccessAsync.Instance.InsertAsync(content);
                }
                else
                {
                    await DataAccessAsync.Instance.UpdateAsync(content);
                }
            }

            return content.ContentId;
        }
        #endregion
    }
}
