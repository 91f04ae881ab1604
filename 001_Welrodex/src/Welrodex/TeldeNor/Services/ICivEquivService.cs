using System.Web;
using Welrodex.Constants;
using Welrodex.Resources.Translations.TeldeNor;
using Welrodex.Helpers;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Models.TeldeNor.CivEquiv;
using Welrodex.TeldeNor.Interfaces.AbstractData;
using Welrodex.Services.ContentDatabase;
using Welrodex.Services.TeldeNor;
using Welrodex.Utilities;
using Welrodex.Controls.ContentWebView;

namespace Welrodex.TeldeNor.Services;

public interface ICivEquivService
{
    public Task<Models.TeldeNor.CivEquiv.CivEquiv?> GetByCivEquivId(Guid target);
    public Task<List<Models.TeldeNor.Occupation>> GetByMoc(int target);
    public Task<Models.ContentDatabase.Link> GetLink(Guid target);
    public Task<bool> CheckFavoriteStatus(Guid target);
    public Task ProcessDataFile();
}
