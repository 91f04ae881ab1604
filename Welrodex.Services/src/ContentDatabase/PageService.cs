/*
 * Looks up and writes Page rows in the content database, mixing synchronous queries (Exists,
 * PageSourceIsExternal) with async ones. A missing connection makes lookups return null or false
 * and makes the write do nothing. AddUpdatePageAsync calls Exists, which opens its own synchronous
 * connection, before choosing between insert and update.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Services.ContentDatabase
{
    public class PageService : ObservableObject, IPageService
    {
        private IContentDatabaseAccessService _contentDatabaseAccessService;
        public PageService(IContentDatabaseAccessService contentDatabaseAccessService)
        {
            _contentDatabaseAccessService = contentDatabaseAccessService;
        }
        public bool Exists(Guid id)
        {
            var connection = _contentDatabaseAccessService.GetConnection();
            return connection != null && connection.Table<Page>().Any(x => x.PageId == id);
        }
        public bool PageSourceIsExternal(Guid targetId)
        {
            var connection = _contentDatabaseAccessService.GetConnection();
            var page = connection?.Table<Page>().FirstOrDefault(page => page.PageId == targetId);
            // Only a non-null source starting with the case-sensitive prefix "http" counts as
            // external, which also covers "https". A missing page or connection gives false.
            return page?.PageSource != null && page.PageSource.StartsWith("http");
        }
        public async Task<Page> GetPage(Guid id)
        {
            var connection = await _contentDatabaseAccessService.GetAsyncConnection();
            if (connection == null) return null;

            return await connection.Table<Page>().FirstOrDefaultAsync(page => page.PageId == id);
        }
        public async Task AddUpdatePageAsync(Page page, bool tryUpdate = true)
        {
            var connection = await _contentDatabaseAccessService.GetAsyncConnection();
            if (connection == null) return;
            // Passing tryUpdate as false forces an insert even when a row with this PageId already
            // exists.
            if (!Exists(page.PageId) || !tryUpdate)
            {
                // An empty id is replaced only on the insert path, so the caller's page object
                // carries the generated id afterwards.
                if(page.PageId == Guid.Empty)
                {
                    page.PageId = Guid.NewGuid();
                }
                await connection.InsertAsync(page);
            }
            else
            {
                await connection.UpdateAsync(page);
            }
        }
        public async Task<Page> GetMatchingPageAsync(Page page)
        {
            var connection = await _contentDatabaseAccessService.GetAsyncConnection();
            if (connection == null) return null;

            // Matches on either the id or the source, returning whichever matching row the query
            // yields first.
            return await connection.Table<Page>().FirstOrDefaultAsync(x => x.PageId == page.PageId || x.PageSource == page.PageSource);
        }
        public async Task<Page> GetDataFilePage(string pageSource)
        {
            var connection = await _contentDatabaseAccessService.GetAsyncConnection();
            // A null, empty or whitespace source is rejected before any query runs.
            if (connection == null || string.IsNullOrWhiteSpace(pageSource)) return null;

            return await connection.Table<Page>().FirstOrDefaultAsync(x => x.PageSource == pageSource);
        }
    }
}
