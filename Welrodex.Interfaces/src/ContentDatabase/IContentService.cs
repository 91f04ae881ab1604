/*
 * Declares reads of Content records by content id, link id or target id, along with an existence
 * check, a match lookup and an add-or-update write. It also resolves the Category for a target id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Welrodex.Models.ContentDatabase;


namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IContentService
    {
        bool Exists(Guid id);

        Task<Content> GetContentByLinkIdAsync(Guid linkId);

        Task<List<Content>> GetAllContentAsync();

        Task<Content> GetContentAsync(Guid contentId);
        Task<Content> GetContentByTargetIdAsync(Guid targetId);

        Task<Content> GetMatchingContentAsync(Content content);
        Task AddUpdateContentAsync(Models.ContentDatabase.Content content, bool tryUpdate = true);

        Task<List<Content>> GetContentsByLinkIdQueryAsync(Guid linkId);

        Task<Category> GetCategoryByTargetIdAsync(Guid targetId);
    }
}
