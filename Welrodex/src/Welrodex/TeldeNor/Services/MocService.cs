/*
 * Loads MOC records from their data file into the content database and serves the MOC pages. It
 * provides lookups by Id or MocId, title-sorted lists and children, the General tab HTML,
 * mapping-table presence checks, and link and favorite resolution. ProcessDataFile removes
 * duplicate Ids, sorts by title and numbers LinkOrder. A queued background task then inserts Moc,
 * Content, ContentLink and Link rows, guarded by TeldeNorSettings.MocDataReady. While
 * _retryAttempts remains, it reprocesses when any insert count is short. The MocHas* checks run
 * synchronously on GetConnection and return plain bools.
 */
using System.Web;
using Welrodex.Constants;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.TeldeNor;
using Welrodex.Models.Utilities.TeldeNor;
using Welrodex.TeldeNor.Settings;
using Microsoft.Extensions.Logging;
using CivEquivMapping = Welrodex.Models.TeldeNor.CivEquiv.CivEquivMapping;
using CredentialMapping = Welrodex.Models.TeldeNor.Credential.CredentialMapping;
using DocumentMapping = Welrodex.Models.TeldeNor.Document.DocumentMapping;
using FedOccMapping = Welrodex.Models.TeldeNor.FedOcc.FedOccMapping;
using Link = Welrodex.Models.ContentDatabase.Link;
using MscMapping = Welrodex.Models.TeldeNor.Msc.MscMapping;
using UsmapMapping = Welrodex.Models.TeldeNor.Usmap.UsmapMapping;

namespace Welrodex.TeldeNor.Services;

/// <summary>
/// Services for handling MOC data
/// </summary>
public class MocService : IMocService
{
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService;
    private readonly IFavoriteService _favoriteService;
    private readonly IFileAccessService _fileAccessService;
    private readonly ILogger<MocService> _logger;
    private readonly IBackgroundService _teldeNorBackgroundService;
    private readonly ITeldeNorDatabaseService _teldeNorDatabaseService;
    /// <summary>
    /// Per-instance retry budget for the build task. It starts at 2 and is decremented once for
    /// each rerun.
    /// </summary>
    private int _retryAttempts;

    public MocService(IContentDatabaseAccessService contentDatabaseAccessService, IFavoriteService favoriteService,
        IFileAccessService fileAccessService, ILogger<MocService> logger,
        IBackgroundService teldeNorBackgroundService, ITeldeNorDatabaseService teldeNorDatabaseService)
    {
        _contentDatabaseAccessService = contentDatabaseAccessService;
        _favoriteService = favoriteService;
        _fileAccessService = fileAccessService;
        _logger = logger;
        _teldeNorBackgroundService = teldeNorBackgroundService;
        _teldeNorDatabaseService = teldeNorDatabaseService;
        _retryAttempts = 2;
    }

    // Target is the MOC's Id from the data file
    public async Task<Moc?> GetById(int target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return null;

        return await connection.Table<Moc>().FirstOrDefaultAsync(x => x.Id == target);
    }

    // Target is MocId
    public async Task<Moc?> GetByMocId(Guid? target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        // A null MocId returns null without querying.
        if (connection is null || target is null)
            return null;

        var mocId = target.Value;
        return await connection.Table<Moc>().FirstOrDefaultAsync(x => x.MocId == mocId);
    }

    /// <summary>
    ///     Builds the HTML shown on the General tab: the MOC's title, its description and a link to its TeldeNor page
    /// </summary>
    public Task<string> GetMocDescription(Moc moc)
    {
        // A relative Url is resolved against the site base following System.Uri rules, and an
        // absolute Url replaces the base entirely. An empty or whitespace Url falls back to the
        // base itself.
        var url = string.IsNullOrWhiteSpace(moc.Url)
            ? TeldeNorConstants.TeldeNorUrl
            : new Uri(new Uri(TeldeNorConstants.TeldeNorUrl), moc.Url).ToString();

        // Code and Title are HTML-encoded, while Description is inserted as-is so its own markup
        // renders.
        var html = "<html><head><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\" /></head><body>"
                   + $"<h2>{HttpUtility.HtmlEncode(moc.Code)} - {HttpUtility.HtmlEncode(moc.Title)}</h2>"
                   + $"<div>{moc.Description}</div>"
                   + $"<p>For more information, go to the <a href=\"{url}\">TeldeNor</a> website.</p>"
                   + "</body></html>";

        // The HTML is built synchronously and returned as a completed task to fit the async
        // signature.
        return Task.FromResult(html);
    }

    public async Task<List<Moc>> GetMocList()
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return [];

        var list = await connection.Table<Moc>().ToListAsync();

        // Sorting happens in memory after loading the whole table.
        return list.OrderBy(x => x.Title).ToList();
    }

    // Target is the parent MOC's Id
    public async Task<List<Moc>> GetMocChildrenList(int target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return [];

        // Only direct children match, meaning MocParentId equals target; grandchildren are not
        // included.
        var list = await connection.Table<Moc>().Where(x => x.MocParentId == target).ToListAsync();

        return list.OrderBy(x => x.Title).ToList();
    }

    public bool MocHasCredentials(int target)
    {
        var connection = _contentDatabaseAccessService.GetConnection();

        // With a null connection, the null-conditional yields a null int, and null > 0 evaluates
        // to false.
        return connection?.Table<CredentialMapping>().Where(x => x.Moc == target).Count() > 0;
    }

    public bool MocHasOccupations(int target)
    {
        var connection = _contentDatabaseAccessService.GetConnection();
        if (connection is null)
            return false;

        // The three mapping kinds all count as occupations. Evaluation short-circuits, so later
        // tables are not queried once one has a match.
        return connection.Table<CivEquivMapping>().Where(x => x.Moc == target).Count() > 0
               || connection.Table<FedOccMapping>().Where(x => x.Moc == target).Count() > 0
               || connection.Table<MscMapping>().Where(x => x.Moc == target).Count() > 0;
    }

    public bool MocHasApprenticeships(int target)
    {
        var connection = _contentDatabaseAccessService.GetConnection();

        // A null connection gives null > 0, which is false.
        return connection?.Table<UsmapMapping>().Where(x => x.Moc == target).Count() > 0;
    }

    public bool MocHasDocuments(int? target)
    {
        var connection = _contentDatabaseAccessService.GetConnection();
        // A null connection or null target returns false before any query.
        if (connection is null || target is null)
            return false;

        var mocId = target.Value;
        return connection.Table<DocumentMapping>().Where(x => x.Moc == mocId).Count() > 0;
    }

    // Target is MocId
    public async Task<Link?> GetLink(Guid target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return null;

        // Each step takes its first match, and a missing row at any step gives null.
        var content = await connection.Table<Content>().FirstOrDefaultAsync(x => x.TargetId == target);
        if (content is null)
            return null;

        var contentLink = await connection.Table<ContentLink>().FirstOrDefaultAsync(x => x.ContentId == content.ContentId);
        if (contentLink is null)
            return null;

        return await connection.Table<Link>().FirstOrDefaultAsync(x => x.LinkId == contentLink.LinkId);
    }

    // Target is MocId
    public async Task<bool> CheckFavoriteStatus(Guid target)
    {
        // This connection only serves as an availability check; GetLink opens its own.
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return false;

        var link = await GetLink(target);
        if (link is null)
            return false;

        // The favorite is keyed by link id, so a MOC without the full Content, ContentLink and
        // Link chain reports false.
        return await _favoriteService.DoesFavoriteExistForLinkAsync(link.LinkId);
    }

    /// <summary>
    ///     Process the COOL_MOC.dat file
    /// </summary>
    public async Task ProcessDataFile()
    {
        // The build task sets this flag. While it is true, the file is not read again.
        if (TeldeNorSettings.MocDataReady)
        {
            _logger.LogInformation("{file} has already been processed", TeldeNorConstants.MocFileName);
            return;
        }

        var filePath = _fileAccessService.CombinePaths(_fileAccessService.CurrentConfigAssetsLocation,
            TeldeNorConstants.DefaultDataFolder, TeldeNorConstants.MocFileName);
        if (!_fileAccessService.FileExists(filePath))
            throw new FileNotFoundException($"File {filePath} not found");

        var objectList = new List<Moc>();
        await DataFileUtility.ReadAndProcessDataItems<Moc>(filePath, x => objectList.Add(x));

        // The first row for each Id is kept, and LinkOrder then equals the index in title order,
        // starting at 0.
        objectList = objectList.DistinctBy(x => x.Id).OrderBy(x => x.Title).ToList();

        for (var i = 0; i < objectList.Count; i++)
            objectList[i].LinkOrder = i;

        _logger.LogInformation("{type} objects to build: {count}", "Moc", objectList.Count);

        // The caller resumes as soon as the task is queued, before any rows exist.
        _teldeNorBackgroundService.BuildTasks.Enqueue(async () =>
        {
            var mocCount = await InsertAllObjectsAsync(objectList);
            var contentCount = await _teldeNorDatabaseService.InsertAllContentAsync(objectList.Select(x => new Content
            {
                ContentId = x.ContentId,
                TargetId = x.MocId,
                ContentType = "MOC"
            }));
            var contentLinkCount = await _teldeNorDatabaseService.InsertAllContentLinkAsync(objectList.Select(x => new ContentLink
            {
                ContentLinkId = Guid.NewGuid(),
                ContentId = x.ContentId,
                LinkId = x.LinkId
            }));
            // These links carry no secondary icon, unlike the credential links.
            var linkCount = await _teldeNorDatabaseService.InsertAllLinkAsync(objectList.Select(x => new Link
            {
                LinkId = x.LinkId,
                LinkParentId = TeldeNorConstants.MocCategoryId,
                LinkText = x.Title,
                LinkOrder = x.LinkOrder
            }));

            // The flag is set before the count check. When retries are exhausted it stays true
            // even if counts were short.
            TeldeNorSettings.MocDataReady = true;

            if (_retryAttempts <= 0)
                return;

            // Every insert count must match objectList.Count, or the task retries.
            if (mocCount == objectList.Count && contentCount == objectList.Count &&
                contentLinkCount == objectList.Count && linkCount == objectList.Count)
                return;

            _retryAttempts--;
            TeldeNorSettings.MocDataReady = false;
            _logger.LogInformation("{file} failed to process; retrying...", TeldeNorConstants.MocFileName);
            // Clearing the flag first lets the recursive call reread the file and queue a new
            // task.
            await ProcessDataFile();
        });
    }

    /// <summary>
    /// Returns 0 when there is no connection, which fails the count check and triggers a retry.
    /// </summary>
    private async Task<int> InsertAllObjectsAsync(IEnumerable<Moc> objectList)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return 0;

        return await connection.InsertAllAsync(objectList, true);
    }
}
