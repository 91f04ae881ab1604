/*
 * Loads credential records and their MOC mappings from two data files into the content database,
 * and answers lookups against those tables. ProcessDataFile reads both files, removes duplicate
 * credential Ids, sorts by title and numbers LinkOrder by position. It then queues a background
 * build task that inserts the credentials, then matching Content, ContentLink and Link rows, then
 * the mappings. The static TeldeNorSettings.CredentialDataReady flag stops repeat processing. If
 * any insert count comes up short, the task clears the flag and calls ProcessDataFile again while
 * _retryAttempts allows. GetLink walks Content to ContentLink to Link, and CheckFavoriteStatus
 * relies on that chain.
 */
using Welrodex.Constants;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.TeldeNor.Credential;
using Welrodex.Models.Utilities.TeldeNor;
using Welrodex.TeldeNor.Settings;
using Microsoft.Extensions.Logging;
using Link = Welrodex.Models.ContentDatabase.Link;

namespace Welrodex.TeldeNor.Services;

/// <summary>
/// Services for handling Credential data
/// </summary>
public class CredentialService : ICredentialService
{
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService;
    private readonly IFavoriteService _favoriteService;
    private readonly IFileAccessService _fileAccessService;
    private readonly ILogger<CredentialService> _logger;
    private readonly IBackgroundService _teldeNorBackgroundService;
    private readonly ITeldeNorDatabaseService _teldeNorDatabaseService;
    /// <summary>
    /// Remaining reruns of ProcessDataFile after a build with short insert counts. It starts at 2
    /// and is only decremented, so one instance retries at most twice.
    /// </summary>
    private int _retryAttempts;

    public CredentialService(IContentDatabaseAccessService contentDatabaseAccessService, IFavoriteService favoriteService,
        IFileAccessService fileAccessService, ILogger<CredentialService> logger,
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

    // Target is the credential's Id from the data file
    public async Task<Credential?> GetById(int target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return null;

        // A missing Id gives null, the same result as an unavailable connection.
        return await connection.Table<Credential>().FirstOrDefaultAsync(x => x.Id == target);
    }

    // Target is CredentialId
    public async Task<Credential?> GetByCredentialId(Guid target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return null;

        return await connection.Table<Credential>().FirstOrDefaultAsync(x => x.CredentialId == target);
    }

    // Target is Moc Id, returns the credentials mapped to this Moc
    public async Task<List<Credential>> GetCredentialsByMoc(int target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return [];

        var credentialList = new List<Credential>();
        // Each mapping pairs a MOC with a credential's data-file Id and carries a NavyBucks value
        // for that pairing.
        var mappings = await connection.Table<CredentialMapping>().Where(x => x.Moc == target).ToListAsync();

        foreach (var mapping in mappings)
        {
            // This runs one query per mapping. Mappings whose credential row is absent are skipped
            // rather than failing the list.
            var credential = await GetById(mapping.Credential);
            if (credential is null)
                continue;

            // The funding value is copied from this MOC's mapping onto the loaded credential, so
            // the same credential can show different values under different MOCs.
            credential.NavyBucksFunded = mapping.NavyBucks;
            credentialList.Add(credential);
        }

        // The result is sorted by title after loading, so the order of the mappings has no effect.
        return credentialList.OrderBy(x => x.Title).ToList();
    }

    // Target is CredentialId
    public async Task<Link?> GetLink(Guid target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return null;

        // Each step of Content to ContentLink to Link takes the first match only. A missing row at
        // any step gives null.
        var content = await connection.Table<Content>().FirstOrDefaultAsync(x => x.TargetId == target);
        if (content is null)
            return null;

        var contentLink = await connection.Table<ContentLink>().FirstOrDefaultAsync(x => x.ContentId == content.ContentId);
        if (contentLink is null)
            return null;

        return await connection.Table<Link>().FirstOrDefaultAsync(x => x.LinkId == contentLink.LinkId);
    }

    // Target is CredentialId
    public async Task<bool> CheckFavoriteStatus(Guid target)
    {
        // This connection is only checked for availability; GetLink opens its own.
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return false;

        var link = await GetLink(target);
        if (link is null)
            return false;

        // The favorite is keyed by link id, so a credential without its Content, ContentLink and
        // Link rows reports false.
        return await _favoriteService.DoesFavoriteExistForLinkAsync(link.LinkId);
    }

    /// <summary>
    ///     Process the COOL_Credentials.dat and COOL_MOCCE.dat files
    /// </summary>
    public async Task ProcessDataFile()
    {
        // The build task sets this flag. Once it is true, later calls log both file names and
        // return without reading either file.
        if (TeldeNorSettings.CredentialDataReady)
        {
            _logger.LogInformation("{file} has already been processed", TeldeNorConstants.CredentialsFileName);
            _logger.LogInformation("{file} has already been processed", TeldeNorConstants.CredentialMappingFileName);
            return;
        }

        var filePath = _fileAccessService.CombinePaths(_fileAccessService.CurrentConfigAssetsLocation,
            TeldeNorConstants.DefaultDataFolder, TeldeNorConstants.CredentialsFileName);
        // Each file is checked before any parsing, so a missing mapping file also stops the
        // credentials from loading.
        if (!_fileAccessService.FileExists(filePath))
            throw new FileNotFoundException($"File {filePath} not found");

        var mappingFilePath = _fileAccessService.CombinePaths(_fileAccessService.CurrentConfigAssetsLocation,
            TeldeNorConstants.DefaultDataFolder, TeldeNorConstants.CredentialMappingFileName);
        if (!_fileAccessService.FileExists(mappingFilePath))
            throw new FileNotFoundException($"File {mappingFilePath} not found");

        var objectList = new List<Credential>();
        var mappingList = new List<CredentialMapping>();

        // Both files are read completely into memory before anything is queued.
        await DataFileUtility.ReadAndProcessDataItems<Credential>(filePath, x => objectList.Add(x));
        await DataFileUtility.ReadAndProcessDataItems<CredentialMapping>(mappingFilePath, x => mappingList.Add(x));

        // DistinctBy keeps the first occurrence of each Id, then LinkOrder follows the title
        // order. For example, Ids 1 "B", 2 "A", 1 "B" become [A(2), B(1)] with LinkOrder 0 and 1.
        objectList = objectList.DistinctBy(x => x.Id).OrderBy(x => x.Title).ToList();

        for (var i = 0; i < objectList.Count; i++)
            objectList[i].LinkOrder = i;

        // Mappings are not deduplicated, only ordered by MOC.
        mappingList = mappingList.OrderBy(x => x.Moc).ToList();

        _logger.LogInformation("{type} objects to build: {count}", "Credential", objectList.Count);
        _logger.LogInformation("{type} objects to build: {count}", "CredentialMapping", mappingList.Count);

        // ProcessDataFile returns once the task is queued, so the rows are not yet in the database
        // when the caller resumes. The closure captures both lists.
        _teldeNorBackgroundService.BuildTasks.Enqueue(async () =>
        {
            var credentialCount = await InsertAllObjectsAsync(objectList);
            // Content, ContentLink and Link all reuse each credential's own ContentId and LinkId,
            // which forms the chain that GetLink walks back.
            var contentCount = await _teldeNorDatabaseService.InsertAllContentAsync(objectList.Select(x => new Content
            {
                ContentId = x.ContentId,
                TargetId = x.CredentialId,
                ContentType = "CREDENTIAL"
            }));
            var contentLinkCount = await _teldeNorDatabaseService.InsertAllContentLinkAsync(objectList.Select(x => new ContentLink
            {
                ContentLinkId = Guid.NewGuid(),
                ContentId = x.ContentId,
                LinkId = x.LinkId
            }));
            var linkCount = await _teldeNorDatabaseService.InsertAllLinkAsync(objectList.Select(x => new Link
            {
                LinkId = x.LinkId,
                LinkParentId = TeldeNorConstants.CredentialCategoryId,
                LinkText = x.Title,
                LinkOrder = x.LinkOrder,
                LinkSecondaryIconImage = TeldeNorConstants.CredentialIcon
            }));
            var mappingCount = await InsertAllMappingObjectsAsync(mappingList);

            // The flag is set before the count check. Once retries run out it stays true even when
            // counts are short.
            TeldeNorSettings.CredentialDataReady = true;

            if (_retryAttempts <= 0)
                return;

            // Every count must equal its list size. For example, 300 credentials with linkCount
            // 298 trigger a retry.
            if (credentialCount == objectList.Count && contentCount == objectList.Count &&
                contentLinkCount == objectList.Count && linkCount == objectList.Count &&
                mappingCount == mappingList.Count)
                return;

            _retryAttempts--;
            TeldeNorSettings.CredentialDataReady = false;
            _logger.LogInformation("{file} failed to process; retrying...", TeldeNorConstants.CredentialsFileName);
            // Clearing the flag first lets the recursive call reread both files and queue a new
            // build task.
            await ProcessDataFile();
        });
    }

    /// <summary>
    /// Returns the count from InsertAllAsync, or 0 without a connection. A 0 fails the count check
    /// in the build task and triggers a retry.
    /// </summary>
    private async Task<int> InsertAllObjectsAsync(IEnumerable<Credential> objectList)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return 0;

        return await connection.InsertAllAsync(objectList, true);
    }

    private async Task<int> InsertAllMappingObjectsAsync(IEnumerable<CredentialMapping> objectList)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return 0;

        return await connection.InsertAllAsync(objectList, true);
    }
}
