/*
 * Credential access: nullable records by integer id or by Guid, lists per integer Moc, and a Link
 * and favorite status by Guid, plus ProcessDataFile.
 */
using System.Web;
using Welrodex.Constants;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Models.TeldeNor;
using Welrodex.Models.TeldeNor.Credential;
using Welrodex.Services.ContentDatabase;
using Welrodex.Utilities;
using Welrodex.Controls.ContentWebView;

namespace Welrodex.TeldeNor.Services;

public interface ICredentialService
{
    /// <summary>
    /// Credentials can be looked up by two keys, an integer id here and a Guid in
    /// GetByCredentialId, and either lookup may return null.
    /// </summary>
    public Task<Credential?> GetById(int target);
    public Task<Credential?> GetByCredentialId(Guid target);
    public Task<List<Credential>> GetCredentialsByMoc(int target);
    public Task<global::Welrodex.Models.ContentDatabase.Link> GetLink(Guid target);
    public Task<bool> CheckFavoriteStatus(Guid target);
    public Task ProcessDataFile();
}
