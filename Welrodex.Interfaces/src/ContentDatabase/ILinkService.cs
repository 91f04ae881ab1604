using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Models.Generic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Welrodex.Models.Enums.ViewedContentStatus;

namespace Welrodex.Interfaces.ContentDatabase
{
    /// <summary>
    /// Gets information about links and gives access
    /// to their underlying relationship and subordinate/superior connections
    /// </summary>
    public interface ILinkService
    {
        bool LinkExists(Guid id);
        Task<Link> GetLinkAsync(Guid linkId);
        Task<List<Link>> GetLinksByParentIdAsync(Guid parentId);

        Task<List<LinkContext>> GetLinkContextsByParentIdAsync(Guid parentId, IViewedContentService viewedContentService);
        Task<List<Link>> GetAllLinksAsync();

        /// <summary>
        /// Gets a list of links that own the content passed in as a argument.
        /// </summary>
        Task<List<Link>> GetParentLinksOfContentAsync(Content content);
        Task AddUpdateLinkAsync(Link link, bool tryUpdate = true);
        /// <summary>
        /// Returns the course endpoint link
        /// </summary>
        Task<Link> GetCourseEndPointLinkAsync();

        /// <summary>
        /// Returns the link that indicates we're in the middle of an active learning course.
        /// </summary>
        Task<Link> GetLinkIsActiveLearningCourseContentAsync();

        /// <summary>
        /// Gets a list of Content from a linkId
        /// </summary>
        /// <param name="linkId"></param>
        /// <returns></returns>
        Task<List<Content>> GetChildrenContentAsync(Guid linkId);

        /// <summary>
        /// Gets a list of links that own the link argument passed in
        /// </summary>
        Task<List<Link>> GetParentLinksAsync(Link link);

        /// <summary>
        /// Gets the list of roots (links without a parent) for a specific link
        /// </summary>
        /// <param name="link">Link to get the root links of</param>
        /// <returns>List of root links for the link passed in as an argument</returns>
        Task<List<Link>> GetRootLinksAsync(Link link);

        /// <summary>
        /// Attempts to match a given hydrated link agains the Link Table primary key.
        /// </summary>
        /// <param name="link">Context of specific link you want to match.</param>
        /// <returns>A Link if found, NULL if not found</returns>
        Task<Link> GetMatchingLinkAsync(Link link);

        /// <summary>
        /// Returns the ParentLink of a single arbitrary link.
        /// </summary>
        /// <returns></returns>
        public Link GetParentLink(Link targetLink);

        Task<Link> GetLinkByTitleAsync(string title);
        Task<LinkContext> GetLinkContextByIdAsync(Guid? linkId, IViewedContentService viewedContentService);

        /// <summary>
        /// Gets links by a spcified search text
        /// </summary>
        /// <param name="searchText"></param>
        /// <returns></returns>
        Task<List<Link>> SearchAsync(string searchText);

        /// <summary>
        /// Get first unviewed sequential link based on Category IsModuleAll.
        /// Category constraint: Should return links from the categories that has both
        /// IsModuleAll=true and IsModuleSingleChoice=true Category settings.
        /// </summary>
        /// <param name="categoryService"></param>
        /// <param name="viewedContentService"></param>
        /// <returns></returns>
        Task<Link> GetFirstUnviewedSequentialLinkAsync(ICategoryService categoryService, IViewedContentService viewedContentService);

        /// <summary>
        /// Gets the first immediate child link with at least one immediate child of its own.
        /// The first child link with links will be returned. If none of the links with first
        /// level children exists, returns the link sent as param
        /// </summary>
        /// <param name="link"></param>
        /// <returns></returns>
        Task<Link> GetImmediateSingleContentDescendantAsync(Link link);

        Task<Link> GetLastSingleContentDescendantAsync(Link link);

        /// <summary>
        /// Gets the first immediate child link with link.StartPointability=false and IsRequired=true
        /// that is not viewed.
        /// If no such link exists, returns the link passed in param.
        /// </summary>
        /// <param name="link"></param>
        /// <param name="viewedContentService"></param>
        /// <returns></returns>
        Task<Link> GetFirstUnviewedChildAsync(Link link, IViewedContentService viewedContentService);

        Task<List<Link>> GetAllTrackedLinksAsync();

        /// <summary>
        /// Return the parent link of a content. 
        /// </summary>
        /// <param name="pageSource">The URI of a page, including relative data path</param>
        /// <returns>The the parent link of a given page, null if it's not found</returns>
        Task<Link> GetParentLinkOfContentAsync(string pageSource);

        Task UpdateViewedStatusForParentsAsync(
            Link link,
            IViewedContentService viewedContentService,
            ICategoryService categoryService);

        Task<List<Guid>> GetAllAncestorIds(Guid linkId, ICategoryService categoryService);

        Task UpdateActiveLearningCoursePointer(Link parametersOwnerLink);

        /// <summary>
        /// Retrieves the Link associated with the specified data file link text and parent link.
        /// </summary>
        /// <remarks>This method identifies the link to a data file within the context of a specified
        /// parent link. Use this method to locate the link that corresponds to a particular data file within a
        /// hierarchical structure.</remarks>
        /// <param name="linkText">The text of the link to retrieve, typically representing the file name or identifier within the data context.</param>
        /// <param name="linkParentId">The unique identifier of the parent link under which the data file link is located.</param>
        /// <returns>A task that returns the <see cref="Link"/> object corresponding to the data file. Returns <see langword="null"/> if no matching link is found.</returns>
        Task<Link> GetDataFileLink(string linkText, Guid linkParentId);
    }
}
