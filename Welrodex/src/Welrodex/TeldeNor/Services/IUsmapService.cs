/*
 * Declares asynchronous Usmap, link and favorite lookups plus data-file processing.
 */
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.TeldeNor.Usmap;

namespace Welrodex.TeldeNor.Services;

public interface IUsmapService
{
    /// <summary>
    /// Unlike GetLink, the declared result type here is non-nullable.
    /// </summary>
    Task<Usmap> GetByUsmapId(Guid target);

    Task<List<Usmap>> GetUsmapListByMoc(int target);

    Task<Link?> GetLink(Guid target);

    Task<bool> CheckFavoriteStatus(Guid target);

    Task ProcessDataFile();
}
