using System.Web;
using Welrodex.Constants;
using Welrodex.Resources.Translations.TeldeNor;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Models.TeldeNor;
using Welrodex.Models.TeldeNor.Credential;
using Welrodex.TeldeNor.Interfaces.AbstractData;
using Welrodex.Services.ContentDatabase;
using Welrodex.Services.TeldeNor;
using Welrodex.Utilities;
using Welrodex.Controls.ContentWebView;

namespace Welrodex.TeldeNor.Services;

public interface ICredentialService
{
    public Task<Credential?> GetById(int target);
    public Task<Credential?> GetByCredentialId(Guid target);
    public Task<List<Credential>> GetCredentialsByMoc(int target);
    public Task<Models.ContentDatabase.Link> GetLink(Guid target);
    public Task<bool> CheckFavoriteStatus(Guid target);
    public Task ProcessDataFile();
}
