/*
 * Returns Credential lists for an integer career-area id, with a separate MarinerLic list, and
 * provides a Link and favorite status by Guid and ProcessDataFile.
 */
using Welrodex.Helpers;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Models.TeldeNor;
using Welrodex.Models.TeldeNor.Credential;
using Welrodex.TeldeNor.Interfaces;
using Welrodex.Services.ContentDatabase;
using Welrodex.Services.Generic;
using Welrodex.Utilities;
using Welrodex.Controls.ContentWebView;

namespace Welrodex.TeldeNor.Services;

public interface IInDemandService
{
    public Task<List<Credential>> GetInDemandListByCareerArea(int target);
    /// <summary>
    /// This list has the same Credential element type as GetInDemandListByCareerArea and differs
    /// only in which method supplies it.
    /// </summary>
    public Task<List<Credential>> GetInDemandMarinerLicListByCareerArea(int target);
    public Task<global::Welrodex.Models.ContentDatabase.Link> GetLink(Guid target);
    public Task<bool> CheckFavoriteStatus(Guid target);
    public Task ProcessDataFile();
}
