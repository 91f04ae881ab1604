using WELRODEX.Data.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace WELRODEX.Data.Lib
{
    public static class PageLib
    {
        /// <summary>
        /// Finds a page from local cache. This method blocks the ui.
        /// </summary>
        /// <returns>The page.</returns>
        /// <param name="id">Unique Page ID</param>
        public static Page GetPage(Guid id)
        {
            lock(DataAccess.Instance.locker)
            {
                return DataAccess.Instance.Table<Page>().FirstOrDefault(x => x.PageId == id);
            }
        }

        /// <summary>
        /// Finds a page from local db.
        /// Uses async version to prevent the main thread from blocking.
        /// </summary>
        /// <returns>The page async.</returns>
        /// <param name="id">Unique Page ID</param>
        public static async Task<Page> GetPageAsync(Guid id)
        {
            return await DataAccessAsync.Instance.Table<Page>().Where(x => x.PageId == id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Gets a page if it exists already and its "PageId" or "page source" match the parameter "matched page".
        /// </summary>
        /// <returns>The matching page async.</returns>
        /// <param name="page">Matched page.</param>
        public static async Task<Page> GetMatchingPageAsync(Page page)
        {
            return await DataAccessAsync.Instance.Table<Page>().Where(x => x.PageId == page.PageId || x.PageSource == page.PageSource).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Adds a page to the database.
        /// </summary>
        /// <returns>The page async.</returns>
        /// <param name="page">Page.</param>
        /// <param name="tryUpdate">If set to <c>true</c> try update if already exists.</param>
        public static async Task<Guid> AddPageAsync(Page page, bool tryUpdate = true)
        {
            if (!tryUpdate)
            {
                await DataAccessAsync.Instance.InsertAsync(page);
            }
            else
            {
                if (page.PageId.Equals(Guid.Empty))
                {
                    page.PageId = Guid.NewGuid();
                    await DataAccessAsync.Instance.InsertAsync(page);
                }
                else
                {
                    await DataAccessAsync.Instance.UpdateAsync(page);
                }
            }

            return page.PageId;
        }
    }
}
