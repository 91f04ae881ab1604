/*
 * CivEquiv access: a nullable record by Guid, Occupation lists by integer Moc, and a Link and
 * favorite status by Guid, plus ProcessDataFile.
 */
using System.Web;
using Welrodex.Constants;
using Welrodex.Helpers;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Models.TeldeNor.CivEquiv;
using Welrodex.Services.ContentDatabase;
using Welrodex.Utilities;
using Welrodex.Controls.ContentWebView;

namespace Welrodex.TeldeNor.Services;

public interface ICivEquivService
{
    /// <summary>
    /// The global:: prefix makes name lookup start at the root namespace, so the full path resolves
    /// the same way from inside Welrodex.TeldeNor.Services.
    /// </summary>
    public Task<global::Welrodex.Models.TeldeNor.CivEquiv.CivEquiv?> GetByCivEquivId(Guid target);
    public Task<List<global::Welrodex.Models.TeldeNor.Occupation>> GetByMoc(int target);
    public Task<global::Welrodex.Models.ContentDatabase.Link> GetLink(Guid target);
    public Task<bool> CheckFavoriteStatus(Guid target);
    public Task ProcessDataFile();
}
