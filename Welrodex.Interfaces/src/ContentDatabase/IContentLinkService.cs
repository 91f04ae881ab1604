/*
 * Declares existence checks, lookups and an add-or-update write for ContentLink records keyed by
 * Guid. It includes mapping a content id to a link id and finding the ContentLink for a Link and
 * Content pair.
 */
using System;
using System.Threading.Tasks;
using Welrodex.Models.ContentDatabase;


namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IContentLinkService
    {
        bool Exists(Guid id);

        Task AddUpdateContentLinkAsync(ContentLink contentLink, bool tryUpdate = true);
        
        Task<ContentLink> GetMatchingContentLinkAsync(ContentLink contentLink);

        Task<bool> IsLinkQuestionnaire(Guid linkId);
        Task<Guid> GetLinkIdByContentIdAsync(Guid contentId);
        Task<ContentLink> GetDataFileContentLink(Link link, Content content);
    }
}
