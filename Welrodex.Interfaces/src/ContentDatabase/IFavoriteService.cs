using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Interfaces.ContentDatabase
{
    /// <summary>
    /// Describes an operational service that provides utilities,
    /// helper methods, and business logic guards specific to interacting with
    /// the Favorite table context.
    /// </summary>
    public interface IFavoriteService
    {

        /// <summary>
        /// Get all favorited links.
        /// This acts like an ordering 'query' that goes and find the delta addition/subtractions since 
        /// last open of the course.
        /// 
        /// This is done asynchronously as a requirement from the SQLite context.
        /// </summary>
        /// <returns></returns>
        Task<List<Link>> GetAllFavoriteLinksAsync();

        /// <summary>
        /// Checks to see if a Favorite exists matching the provided Link.
        /// </summary>
        /// <param name="linkId">Link UI context</param>
        /// <returns></returns>
        Task<bool> DoesFavoriteExistForLinkAsync(Guid linkId);

        /// <summary>
        /// Toggles the favorite state of a specific Link 'favorited' (is in the database)
        /// or 'unfavorited' (not in the database).
        /// 
        /// Returns true if the new state is favorited, false if the new state is unfavorited.
        /// </summary>
        /// <param name="linkId">Id of the Link of the targeted favorite item.</param>
        /// <returns></returns>
        Task<bool> ToggleFavoriteAsync(Guid linkId);
    }
}
