using Welrodex.Models.Enums;
using Welrodex.Models.ContentDatabase;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static Welrodex.Models.Enums.ViewedContentStatus;

namespace Welrodex.Interfaces.ContentDatabase
{
    /// <summary>
    /// Obtain reference information about named application elements.
    /// </summary>
    public interface IViewedContentService
    {
        Task<bool> AddOrUpdateViewedContentAsync(ViewedContent viewedContent);

        /// <summary>
        /// Adds a Viewed Content record to the database. 
        /// Note: This CAN and WILL throw an exception if the action cannot be performed.
        /// </summary>
        /// <returns></returns>
        Task<bool> AddViewedContentAsync(ViewedContent viewedContent);

        /// <summary>
        /// Updates a Viewed Content record to the database. 
        /// </summary>
        /// <returns></returns>
        Task<bool> UpdateViewedContentAsync(ViewedContent viewedContent);
        Task<bool> DeleteViewedContentByIdAsync(Guid viewedContentId);
        Task<bool> DeleteViewedContentAsync(ViewedContent viewedContent);
        Task<bool> ViewedContentExistsAsync(ViewedContent viewedContent);
        Task<bool> ViewedContentExistsForUserIdWithContentIdAsync(Guid contentId, Guid userId);
        Task<bool> ViewedContentExistsForUserIdWithLinkIdAsync(Guid linkId, Guid userId);
        Task<ViewedContent> GetMatchingViewedContentAsync(ViewedContent viewedContent);
        Task<List<Content>> GetViewedContentByUserIdAsync(Guid userId);
        Task<List<ViewedContent>> GetAllViewedContentAsync();
        Task<ViewedContent> GetViewedContentForCategory(Category category);
        
        Task<ViewedContent> GetViewedContentForLink(Link link);

        /// <summary>
        /// Returns a ViewedContent item that matches the provided category Id & User Id.
        /// </summary>
        /// <param name="userId">Target user</param>
        /// <param name="categoryId">Targeted category id</param>
        /// <returns></returns>
        Task<ViewedContent> GetViewedContentByUserIdAndCategoryIdAsync(Guid userId, Guid categoryId);

        Task<List<Link>> GetViewedLinksByUserIdAsync(Guid userId);
        Task<List<Category>> GetViewedCategoriesByUserIdAsync(Guid userId);

        /// <summary>
        /// Checks to see if a category is 'completed' (content in it was viewed).
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        Task<bool> CategoryIsCompleteAsync(Category category);

        Task<ViewedContentStatus> GetLinkViewedStatus(Link link);
        Task<ViewedContentStatus> GetCategoryViewedStatus(Category category);
        Task<ViewedContentStatus> GetContentViewedStatus(Content content);
        /// <summary>
        /// Clears all the users viewed records form a given category
        /// </summary>
        /// <param name="categoryId">Target category ID to clear viewing on</param>
        /// <returns></returns>
        Task<bool> ClearAllByCategoryAsync(Guid categoryId);

        /// <summary>
        /// Clears viewed status on all tracked Viewed Content entries.
        /// </summary>
        /// <returns>A boolean indicating success, true if successful, false if failed</returns>
        Task<bool> ClearAllAsync();

        Task BubbleCheckLinkForCompletionAsync(Link link);

        /// <summary>
        /// Checks to see if viewed status for link is marked
        /// </summary>
        /// <returns></returns>
        Task CheckLinkForCorrectCompletionAsync(Link link);
        Task CheckLinkForCompletionAsync(Link link);
        Task CheckLinkForCompletionAsync(Link link, Guid userId);
        Task CheckLinkForCompletionAsync(Link link, Guid userId, Guid categoryId);

        /// <summary>
        /// Examines a particular link for viewing completion.
        /// </summary>
        /// <param name="link">The target link to update Viewed Status</param>
        /// <returns></returns>
        Task<bool> UpdateLinkForCompletionAsync(Link link);

        Task CheckAllCategoriesForCompletionAsync();
        Task CheckCategoryForCompletionAsync(Category category, Guid userId);

        /// <summary>
        /// Marks a questionnaire as viewed by the user.
        /// </summary>
        /// <param name="questionnaireId"></param>
        /// <returns></returns>
        Task MarkQuestionnaireViewed(Guid questionnaireId);

        /// <summary>
        /// Marks all Links in available in a set of categories as viewed.
        /// 
        /// WARNING: THIS ACTION CAN BE SLOW
        /// </summary>
        /// <returns></returns>
        Task MarkAllLinksAsViewedAsync();

        /// <summary>
        /// Any user that has duplicate ViewedContent for the same Link or Category will be
        /// squashed to one record per user. 
        /// 
        /// WARNING: THIS ACTION CAN BE SLOW
        /// </summary>
        /// <returns></returns>
        Task DeleteDuplicateRecordsAsync();
    }
}
