/*
 * Moc access: lookups by integer id or nullable Guid, description text, the full list and the
 * children of an id, presence checks, and a Link and favorite status, plus ProcessDataFile.
 */
using System.Web;
using Welrodex.Constants;
using Welrodex.Helpers;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Models.TeldeNor;
using Welrodex.Services.ContentDatabase;
using Welrodex.Utilities;
using Link = Welrodex.Models.ContentDatabase.Link;

using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Controls.ContentWebView;
using Welrodex.Models.TeldeNor.Credential;

namespace Welrodex.TeldeNor.Services;

public interface IMocService
{
    public Task<Moc?> GetById(int target);
    /// <summary>
    /// The Guid parameter is nullable, so callers may pass null, and the result may be null as
    /// well.
    /// </summary>
    public Task<Moc?> GetByMocId(Guid? target);
    public Task<string> GetMocDescription(Moc moc);
    public Task<List<Moc>> GetMocList();
    public Task<List<Moc>> GetMocChildrenList(int target);

    /// <summary>
    /// These presence checks return plain bool synchronously, unlike the async members.
    /// MocHasDocuments alone accepts a nullable id.
    /// </summary>
    public bool MocHasCredentials(int target);
    public bool MocHasOccupations(int target);
    public bool MocHasApprenticeships(int target);
    public bool MocHasDocuments(int? target);
    /// <summary>
    /// Link here resolves through the file's using alias to Welrodex.Models.ContentDatabase.Link.
    /// </summary>
    public Task<Link> GetLink(Guid target);
    public Task<bool> CheckFavoriteStatus(Guid target);
    public Task ProcessDataFile();
}
