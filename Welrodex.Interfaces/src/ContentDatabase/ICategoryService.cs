/*
 * Declares asynchronous reads of Category records, and of the links and content at a category's
 * root. It also declares an add-or-update write and a parent viewed-status update that receives
 * the viewed-content service as an argument.
 */
using Welrodex.Models.ContentDatabase;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.ContentDatabase
{
    /// <summary>
    /// Obtain reference information about named application elements.
    /// </summary>
    public interface ICategoryService
    {
        Task<List<Category>> GetAsync();
        Task<Category> GetByCategoryIdAsync(Guid id);
        Task<List<Link>> GetRootLinksAsync(Category category);
        Task<List<Content>> GetRootContentAsync(Category category);

        Task AddUpdateAsync(Category category, bool tryUpdate = true);

        Task UpdateViewedStatusForParentCategoryAsync(Category parentCategory, IViewedContentService viewedContentService);
    }
}
