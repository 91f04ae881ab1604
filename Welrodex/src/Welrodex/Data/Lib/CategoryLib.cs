/*
 * Reads and writes Category rows and the Link rows under them. Each operation has a synchronous
 * form that locks the shared connection's locker and an async form on the async connection.
 * Listing queries apply role filtering only when it is enabled, not skipped, and a non-empty role
 * other than Guid.Empty is selected; rows are then joined to RolePermission on that role. Listings
 * exclude globally hidden categories and hidden links and sort by their order column. Saving a
 * category inserts it with a new id when its id is Guid.Empty and updates it otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WELRODEX.Data.Models;
using WELRODEX.Settings;
using WELRODEX.Utilities;

namespace WELRODEX.Data.Lib
{
    public static class CategoryLib
    {

        /// <summary>
        /// Gets the categories.
        /// </summary>
        /// <returns>The categories.</returns>
        public static List<Category> GetCategories()
        {
            lock (DataAccess.Instance.locker)
            {
                // The selected role id is a bound parameter. DISTINCT collapses duplicates when
                // several RolePermission rows for that role target the same category.
                if (ApplicationSettings.FilterContentByRoles &&
                   !WelrodexShared.SkipRoleFilteringForContent &&
                   !string.IsNullOrEmpty(UserSettings.CurrentlySelectedRoleId) && UserSettings.CurrentlySelectedRoleId != Guid.Empty.ToString())
                    return DataAccess.Instance.Query<Category>("SELECT DISTINCT c.* FROM Category c JOIN RolePermission rp ON c.CategoryId = rp.TargetId WHERE rp.RoleId = ? AND (c.CategoryHideGlobally IS NULL OR c.CategoryHideGlobally = 0) ORDER BY c.CategoryOrder ASC", UserSettings.CurrentlySelectedRoleId);

                // Even without role filtering, categories whose CategoryHideGlobally is 1 are
                // hidden; a NULL flag counts as visible.
                return DataAccess.Instance.Query<Category>("SELECT DISTINCT c.* FROM Category c WHERE (c.CategoryHideGlobally IS NULL OR c.CategoryHideGlobally = 0) ORDER BY c.CategoryOrder ASC");
            }
        }

        /// <summary>
        /// Returns all Categories
        /// </summary>
        /// <returns></returns>
        public static async Task<List<Category>> GetCategoriesAsync(){
            // Makes the same branch choice as GetCategories, but runs without taking the locker.
            if (ApplicationSettings.FilterContentByRoles && !WelrodexShared.SkipRoleFilteringForContent && 
                !string.IsNullOrEmpty(UserSettings.CurrentlySelectedRoleId) &&
                UserSettings.CurrentlySelectedRoleId != Guid.Empty.ToString())
                return await DataAccessAsync.Instance.QueryAsync<Category>("SELECT DISTINCT c.* FROM Category c JOIN RolePermission rp ON c.CategoryId = rp.TargetId WHERE rp.RoleId = ? AND (c.CategoryHideGlobally IS NULL OR c.CategoryHideGlobally = 0) ORDER BY c.CategoryOrder ASC", UserSettings.CurrentlySelectedRoleId);

            return await DataAccessAsync.Instance.QueryAsync<Category>("SELECT DISTINCT c.* FROM Category c WHERE (c.CategoryHideGlobally IS NULL OR c.CategoryHideGlobally = 0) ORDER BY c.CategoryOrder ASC");
        }

        /// <summary>
        /// Gets the category.
        /// </summary>
        /// <returns>The category.</returns>
        /// <param name="id">Identifier.</param>
        public static Category GetCategory(Guid id)
        {
            lock (DataAccess.Instance.locker)
            {
                // No hidden-flag or role check is made here, so a hidden or unpermitted category
                // is still found by its id.
                return DataAccess.Instance.Table<Category>().FirstOrDefault(x => x.CategoryId == id);
            }
        }

        /// <summary>
        /// Gets the category asynchronously.
        /// </summary>
        /// <returns>The category.</returns>
        /// <param name="id">Identifier.</param>
        public static async Task<Category> GetCategoryAsync(Guid id)
        {
            return await DataAccessAsync.Instance.Table<Category>().Where(x => x.CategoryId == id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Gets the category by category title.
        /// </summary>
        /// <returns>The category by category title.</returns>
        /// <param name="categoryTitle">Category title.</param>
        public static Category GetCategoryByCategoryTitle(string categoryTitle)
        {
            lock (DataAccess.Instance.locker)
            {
                // Returns null when no category has this title. If several share it, no ordering
                // decides which one comes back.
                return DataAccess.Instance.Table<Category>().FirstOrDefault(x => x.CategoryTitle == categoryTitle);
            }
        }

        /// <summary>
        /// Gets the category by category title asynchronous.
        /// </summary>
        /// <returns>The category by category title asynchronous.</returns>
        /// <param name="categoryTitle">Category title.</param>
        public static async Task<Category> GetCategoryByCategoryTitleAsync(string categoryTitle)
        {
            return await DataAccessAsync.Instance.Table<Category>().Where(x => x.CategoryTitle == categoryTitle).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Checks whether the emergency category exists.
        /// </summary>
        /// <returns><c>true</c>, if the emergency category exists, <c>false</c> otherwise.</returns>
        public static bool EmergencyCategoryExists()
        {
            // Depends on a category titled exactly "Emergency", looked up through the synchronous
            // path.
            return GetCategoryByCategoryTitle("Emergency") != null;
        }

        /// <summary>
        /// Adds the category.
        /// </summary>
        /// <returns>Category Id</returns>
        /// <param name="category">Category.</param>
        public static Guid AddCategory(Category category)
        {
            lock (DataAccess.Instance.locker)
            {
                var id = category.CategoryId;
                // Guid.Empty marks a new category, which gets a fresh id and is inserted. Any
                // other id goes through Update, not Insert, even if no row with that id is stored
                // yet.
                if (id.Equals(Guid.Empty))
                {
                    category.CategoryId = Guid.NewGuid();
                    DataAccess.Instance.Insert(category);
                }
                else
                {
                    DataAccess.Instance.Update(category);
                }

                return category.CategoryId;
            }
        }

        /// <summary>
        /// Adds the category.
        /// </summary>
        /// <returns>Category Id</returns>
        /// <param name="category">Category.</param>
        public static async Task<Guid> AddCategoryAsync(Category category, bool tryUpdate = true)
        {
            // When tryUpdate is false the category is inserted as given, keeping whatever id it
            // carries, including Guid.Empty. This bypasses the rule that sends non-empty ids to
            // Update.
            if (!tryUpdate)
            {
                await DataAccessAsync.Instance.InsertAsync(category);
            }
            else if (category.CategoryId.Equals(Guid.Empty))
            {
                category.CategoryId = Guid.NewGuid();
                await DataAccessAsync.Instance.InsertAsync(category);
            }
            else
            {
                await DataAccessAsync.Instance.UpdateAsync(category);
            }

            // Returns the id after any assignment above, so a new category reports its generated
            // id.
            return category.CategoryId;
        }

        /// <summary>
        /// Gets the root links.
        /// </summary>
        /// <returns>The root links.</returns>
        /// <param name="category">Category.</param>
        public static List<Link> GetRootLinks(Category category)
        {
            // The category must not be null, because both branches read its id.
            lock (DataAccess.Instance.locker)
            {
                List<Link> links = null;
                if (ApplicationSettings.FilterContentByRoles
                    && !WelrodexShared.SkipRoleFilteringForContent &&
                    !string.IsNullOrEmpty(UserSettings.CurrentlySelectedRoleId) &&
                    UserSettings.CurrentlySelectedRoleId != Guid.Empty.ToString())
                {
                    // The category's Guid is written into the SQL text in quotes in its default
                    // string form, while the role id is bound as a parameter. Matching therefore
                    // depends on LinkParentId holding that same text.
                    links = DataAccess.Instance.Query<Link>(string.Concat("SELECT DISTINCT l.* FROM Link l JOIN RolePermission rp ON l.LinkId = rp.TargetId WHERE l.LinkParentId = '",
                                category.CategoryId,
                                "' AND l.LinkIsHidden = 0 AND rp.RoleId = ? ORDER BY l.LinkOrder ASC"),
                                UserSettings.CurrentlySelectedRoleId);
                }
                else
                {
                    // Loads every Link row with ToList, then filters and sorts in memory, so the
                    // work grows with the whole Link table rather than with one category.
                    links =
                        DataAccess.Instance.Table<Link>()
                        .ToList()
                        .Where(
                            l => l.LinkParentId == category.CategoryId && !l.LinkIsHidden)
                        .OrderBy(l => l.LinkOrder)
                        .ToList();
                }
                // Both branches yield an empty list, not null, when the category has no visible
                // links.
                return links;
            }
        }

        /// <summary>
        /// Asynchronously gets the root links.
        /// </summary>
        /// <returns>The root links.</returns>
        /// <param name="category">Category.</param>
        public static async Task<List<Link>> GetRootLinksAsync(Category category)
        {
            // Takes the same branches as GetRootLinks, without the locker; a null category throws
            // here too.
            if (ApplicationSettings.FilterContentByRoles
                && !WelrodexShared.SkipRoleFilteringForContent &&
                !string.IsNullOrEmpty(UserSettings.CurrentlySelectedRoleId) && UserSettings.CurrentlySelectedRoleId != Guid.Empty.ToString())
            {
                return await DataAccessAsync.Instance.QueryAsync<Link>(string.Concat("SELECT DISTINCT l.* FROM Link l JOIN RolePermission rp ON l.LinkId = rp.TargetId WHERE l.LinkParentId = '",
                            category.CategoryId,
                            "' AND l.LinkIsHidden = 0 AND rp.RoleId = ? ORDER BY l.LinkOrder ASC"),
                            UserSettings.CurrentlySelectedRoleId);
            }

            // Awaits the whole Link table before filtering and sorting in memory, as the
            // synchronous version does.
            return
                (await DataAccessAsync.Instance.Table<Link>().ToListAsync())
                .Where(
                    l => l.LinkParentId == category.CategoryId && !l.LinkIsHidden)
                .OrderBy(l => l.LinkOrder)
                .ToList();
        }
    }
}
