/*
 * Declares one asynchronous lookup of an RssFeed record by its Guid.
 */
using System;
using System.Threading.Tasks;
using Welrodex.Models.ContentDatabase;


namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IRssFeedService
    {
        Task<RssFeed> GetRssFeedAsync(Guid targetRssFeedId);
    }
}
