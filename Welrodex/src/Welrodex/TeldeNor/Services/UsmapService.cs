/*
 * Loads usmap records from a data file into a SQLite content database and answers lookups over
 * that data. ProcessDataFile reads the file once, guarded by a settings flag. It orders the
 * records by title to assign link order, then queues a background task that inserts usmap,
 * content, content link, link and moc mapping rows. The flag is set only when every insert count
 * matches its expected count; otherwise the whole pass runs again while retries remain. GetLink
 * follows Content to ContentLink to Link, and CheckFavoriteStatus passes that link to the favorite
 * service.
 */
using Welrodex.Constants;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.TeldeNor.Usmap;
using Welrodex.Models.Utilities.TeldeNor;
using Welrodex.TeldeNor.Settings;
using Microsoft.Extensions.Logging;
using SQLite;

namespace Welrodex.TeldeNor.Services;

public class UsmapService : IUsmapService
{
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService;
    private readonly IFavoriteService _favoriteService;
    private readonly IFileAccessService _fileAccessService;
    private readonly ILogger<UsmapService> _logger;

    private readonly IBackgroundService _teldeNorBackgroundService;
    private readonly ITeldeNorDatabaseService _teldeNorDatabaseService;
    /// <summary>
    /// Retry budget shared by every ProcessDataFile call on this instance. It starts at 2 and drops
    /// by one per failed pass and is never reset, so a failing load gets at most two re-runs in
    /// this instance's lifetime.
    /// </summary>
    private int _retryAttempts;

    public UsmapService(IContentDatabaseAccessService contentDatabaseAccessService,
        IFavoriteService favoriteService,
        IFileAccessService fileAccessService,
        ILogger<UsmapService> logger,
        IBackgroundService teldeNorBackgroundService,
        ITeldeNorDatabaseService teldeNorDatabaseService)
    {
        _contentDatabaseAccessService = contentDatabaseAccessService;
        _favoriteService = favoriteService;
        _fileAccessService = fileAccessService;
        _logger = logger;
        _teldeNorBackgroundService = teldeNorBackgroundService;
        _teldeNorDatabaseService = teldeNorDatabaseService;
        _retryAttempts = 2;
    }

    public async Task<Usmap> GetByUsmapId(Guid target)
    {
        SQLiteAsyncConnection? connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
        {
            return null;
        }

        return await connection.Table<Usmap>().FirstOrDefaultAsync(x => x.UsmapId == target);
    }

    public async Task<List<Usmap>> GetUsmapListByMoc(int target)
    {
        SQLiteAsyncConnection? connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
        {
            return [];
        }

        List<Usmap> objectList = [];
        
        // Each mapping pairs a moc number with a usmap code, and each code costs a separate query.
        // Codes with no matching Usmap are skipped, and duplicate mappings for one code add that
        // usmap twice.
        List<UsmapMapping> usmapMappingResults = await connection.Table<UsmapMapping>().Where(x => x.Moc == target).ToListAsync();
        foreach (UsmapMapping usmapMapping in usmapMappingResults)
        {
            if (usmapMapping.Usmap is null)
            {
                continue;
            }

            Usmap? usmap = await GetByCode(usmapMapping.Usmap);
            if (usmap is not null)
            {
                objectList.Add(usmap);
            }
        }
        
        return objectList.OrderBy(x => x.Title).ToList();
    }

    private async Task<Usmap?> GetByCode(string target)
    {
        SQLiteAsyncConnection? connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
        {
            return null;
        }

        return await connection.Table<Usmap>().FirstOrDefaultAsync(x => x.Code == target);
    }

    public async Task<Link?> GetLink(Guid target)
    {
        SQLiteAsyncConnection? connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
        {
            return null;
        }

        // Only the first match is used at each step, so if several content rows share a target id,
        // the link comes from whichever row the query returns first.
        var content = await connection.Table<Content>().FirstOrDefaultAsync(x => x.TargetId == target);
        if (content is null)
        {
            return null;
        }

        var contentLink = await connection.Table<ContentLink>().FirstOrDefaultAsync(x => x.ContentId == content.ContentId);
        if (contentLink is null)
        {
            return null;
        }

        return await connection.Table<Link>().FirstOrDefaultAsync(x => x.LinkId == contentLink.LinkId);
    }

    public async Task<bool> CheckFavoriteStatus(Guid target)
    {
        // This check is separate from GetLink's own connection check; either one failing yields
        // false rather than an exception.
        SQLiteAsyncConnection? connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
        {
            return false;
        }

        var link = await GetLink(target);
        
        if (link is null)
        {
            return false;
        }
        
        return await _favoriteService.DoesFavoriteExistForLinkAsync(link.LinkId);
    }

    public async Task ProcessDataFile()
    {
        // The flag survives across calls, so once a pass has fully succeeded, later calls do
        // nothing.
        if (TeldeNorSettings.UsmapDataReady)
        {
            _logger.LogInformation("COOL_USMAP.dat has already been processed");
            return;
        }

        var dataFilePath = _fileAccessService.CombinePaths(_fileAccessService.CurrentConfigAssetsLocation, "COOLData",
            "COOL_USMAP.dat");

        if (!_fileAccessService.FileExists(dataFilePath))
        {
            throw new FileNotFoundException($"File {dataFilePath} not found");
        }

        List<Usmap> objectList = [];

        await DataFileUtility.ReadAndProcessDataItems<Usmap>(dataFilePath,
            onItemRead: x => { objectList.Add(x); });

        // LinkOrder comes from title order. For titles B, A, C, A gets 0, B gets 1 and C gets 2.
        // Repeated codes each get their own order, and the DistinctBy below keeps the first,
        // lowest-ordered copy.
        objectList = new List<Usmap>(objectList.OrderBy(x => x.Title).ToList());
        for (int i = 0; i < objectList.Count; i++)
        {
            objectList[i].LinkOrder = i;
        }

        //Ensure unique object IDs before any processing
        List<Usmap> uniqueObjectList = objectList.DistinctBy(x => x.Code).ToList();

        _logger.LogInformation("{type} objects to build: {count}", "Usmap", uniqueObjectList.Count);
        // This logs the raw record count, while the inserted mappings are one per distinct code
        // and moc pair.
        _logger.LogInformation("{type} objects to build: {count}", "UsmapMapping", objectList.Count);

        // Only the work is queued, so this method returns before any row is written. The lambda
        // captures both lists, and any insert failure surfaces in the background service, not
        // here.
        _teldeNorBackgroundService.BuildTasks.Enqueue(async () =>
        {
            int usmapCount = await InsertAllUsmapAsync(objectList.DistinctBy(x => x.Code));
            // Grouping yields one row per distinct ContentId and UsmapId pair. If two codes share
            // a pair, fewer rows are inserted than uniqueObjectList.Count, and the success check
            // below fails.
            int contentCount = await _teldeNorDatabaseService.InsertAllContentAsync(uniqueObjectList
                .GroupBy(x => new { x.ContentId, x.UsmapId }).Select(x => new Content
                {
                    ContentId = x.Key.ContentId,
                    TargetId = x.Key.UsmapId,
                    ContentType = "USMAP"
                }));
            int contentLinkCount = await _teldeNorDatabaseService.InsertAllContentLinkAsync(uniqueObjectList
                .GroupBy(x => new { x.ContentId, x.LinkId }).Select(x => new ContentLink()
                {
                    ContentLinkId = Guid.NewGuid(),
                    ContentId = x.Key.ContentId,
                    LinkId = x.Key.LinkId
                }));
            // Grouping includes LinkOrder, so two codes sharing a LinkId but with different orders
            // produce two link rows.
            int linkCount = await _teldeNorDatabaseService.InsertAllLinkAsync(uniqueObjectList
                .GroupBy(x => new { x.LinkId, x.Title, x.LinkOrder }).Select(x => new Link
                {
                    LinkId = x.Key.LinkId,
                    LinkParentId = TeldeNorConstants.UsmapCategoryId,
                    LinkText = x.Key.Title,
                    LinkOrder = x.Key.LinkOrder,
                }));

            // Built from the full list, so a usmap listed under several mocs gets one mapping per
            // moc.
            int mappingCount = await InsertAllMocMappingUsmapAsync(objectList
                .GroupBy(x => new { x.Code, x.MocId })
                .Select(x => new UsmapMapping()
                {
                    MappingId = Guid.NewGuid(),
                    Usmap = x.Key.Code,
                    Moc = x.Key.MocId
                }));

            // Example: 10 records with 8 distinct codes and 9 distinct code and moc pairs need 8
            // usmap, content, content link and link rows and 9 mappings. A missing connection
            // returns 0 from the inserts and fails this check.
            if (usmapCount == uniqueObjectList.Count && contentCount == uniqueObjectList.Count &&
                contentLinkCount == uniqueObjectList.Count && linkCount == uniqueObjectList.Count &&
                mappingCount == objectList.DistinctBy(x => new { x.Code, x.MocId }).Count())
            {
                TeldeNorSettings.UsmapDataReady = true;
            }
            else if (_retryAttempts > 0)
            {
                _retryAttempts--;
                TeldeNorSettings.UsmapDataReady = false;
                _logger.LogInformation("COOL_USMAP.dat failed to process; retrying...");
                // The retry re-reads the file and queues a fresh task, while rows from the failed
                // pass stay in the database. When retries run out, nothing is logged and the flag
                // is left as it was.
                await ProcessDataFile();
            }
        });
    }

    private async Task<int> InsertAllUsmapAsync(IEnumerable<Usmap> objectList)
    {
        SQLiteAsyncConnection? connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
        {
            return 0;
        }

        // With true as the second argument, sqlite-net runs the whole insert in one transaction.
        // It returns the number of rows inserted, and the caller compares that number with its
        // expected count.
        return await connection.InsertAllAsync(objectList, true);
    }

    private async Task<int> InsertAllMocMappingUsmapAsync(IEnumerable<UsmapMapping> objectList)
    {
        SQLiteAsyncConnection? connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
        {
            return 0;
        }

        return await connection.InsertAllAsync(objectList, true);
    }
}
