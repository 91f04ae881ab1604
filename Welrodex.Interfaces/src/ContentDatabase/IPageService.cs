using System;
using System.Threading.Tasks;
using Welrodex.Models.ContentDatabase;


namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IPageService
    {
        bool Exists(Guid id);
        bool PageSourceIsExternal(Guid targetId);

        Task<Page> GetPage(Guid id);

        // We won't delete. There will be too long of a timeframe for persistence.
        Task AddUpdatePageAsync(Page page, bool tryUpdate = true);

        Task<Page> GetMatchingPageAsync(Page page);

        /// <summary>
        /// Retrieves the Page associated with the specified data file source path.
        /// </summary>
        /// <param name="pageSource">The source path of data file source defining the page to retrieve. This parameter cannot be null or empty.</param>
        /// <returns>A task that returns a <see cref="Page"/> object representing the data file's page. The result is <see
        /// langword="null"/> if no page matches the specified path.</returns>
        Task<Page> GetDataFilePage(string pageSource);
    }
}
