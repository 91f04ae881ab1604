/*
 * Has the same shape as ICivEquivService and IMscService: a nullable FedOcc by Guid, Occupation
 * lists by integer Moc, and a Link and favorite flag by Guid, plus ProcessDataFile.
 */
using Welrodex.Constants;
using Welrodex.Helpers;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Models.TeldeNor;
using Welrodex.Models.TeldeNor.FedOcc;
using Welrodex.TeldeNor.Interfaces;
using Welrodex.Services.ContentDatabase;
using Welrodex.Services.Generic;
using Welrodex.Utilities;
using Welrodex.Controls.ContentWebView;
using Welrodex.Services.GlobalDatabase;

namespace Welrodex.TeldeNor.Services;

public interface IFedOccService
{
    /// <summary>
    /// global:: starts name lookup at the root namespace, as in the sibling occupation services.
    /// </summary>
    public Task<global::Welrodex.Models.TeldeNor.FedOcc.FedOcc?> GetByFedOccId(Guid target);
    public Task<List<global::Welrodex.Models.TeldeNor.Occupation>> GetByMoc(int target);
    public Task<global::Welrodex.Models.ContentDatabase.Link> GetLink(Guid target);
    /// <summary>
    /// Takes the same Guid kind as GetLink, so a single id serves both the link and the favorite
    /// lookup.
    /// </summary>
    public Task<bool> CheckFavoriteStatus(Guid target);
    public Task ProcessDataFile();
}
