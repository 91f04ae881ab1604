/*
 * Loads civilian-equivalent occupations from a data file into the content database and answers
 * lookups over them. Lookups resolve a CivEquiv by id or by code, list the civilian equivalents
 * mapped to a Moc, and follow Content to ContentLink to Link for a CivEquivId. They also check
 * whether that link is a favorite. ProcessDataFile reads and sorts the file by title, numbers
 * LinkOrder and deduplicates by Code. It then enqueues a background task that inserts records,
 * content, content links, links and Code-to-Moc mappings, sets the shared CivEquivDataReady flag,
 * and reruns on a count mismatch while retries remain.
 */
using System;
using Microsoft.Extensions.Logging;
using SQLite;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.TeldeNor;
using Welrodex.Models.TeldeNor.CivEquiv;
using Welrodex.Models.Utilities.TeldeNor;
using static Welrodex.TeldeNor.Settings.TeldeNorSettings;
using static Welrodex.Constants.TeldeNorConstants;

namespace Welrodex.TeldeNor.Services;

public class CivEquivService : ICivEquivService
{
    private IContentDatabaseAccessService _contentDatabaseAccessService;
    private IFavoriteService _favoriteService;
    private IFileAccessService _fileAccessService;
    private ILogger<CivEquivService> _logger;
    private IBackgroundService _teldeNorBackgroundService;
    private ITeldeNorDatabaseService _teldeNorDatabaseService;

    /// <summary>
    /// Reruns left after a count mismatch; it starts at 2 and is decremented before each rerun.
    /// </summary>
    private int _retryAttempts;
        
    public CivEquivService(IContentDatabaseAccessService contentDatabaseAccessService, IFavoriteService favoriteService, IFileAccessService fileAccessService, ILogger<CivEquivService> logger, IBackgroundService teldeNorBackgroundService, ITeldeNorDatabaseService teldeNorDatabaseService)
    {
        _contentDatabaseAccessService = contentDatabaseAccessService;
        _favoriteService = favoriteService;
        _fileAccessService = fileAccessService;
        _logger = logger;
        _teldeNorBackgroundService = teldeNorBackgroundService;
        _teldeNorDatabaseService = teldeNorDatabaseService;
        _retryAttempts = 2;
    }

    // Target is CivEquivId
    public async Task<CivEquiv?> GetByCivEquivId(Guid target)
    {
        // Each lookup method gets its own connection and returns null, an empty list or false when
        // none is available.
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null) return null;

        return await connection.Table<CivEquiv>().FirstOrDefaultAsync(x => x.CivEquivId == target);
    }

    // Target is Moc Id, returns a list of Civ Equivalents from this Moc
    public async Task<List<Occupation>> GetByMoc(int target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null) return new List<Occupation>();

        var civEquivs = new List<Occupation>();
        // Mappings store the CivEquiv Code, not its id, so each one is resolved through GetById. A
        // mapping with a null code, or a code matching no record, is skipped.
        var mappings = await connection.Table<CivEquivMapping>().Where(x => x.Moc == target).ToListAsync();
        foreach (var mapping in mappings)
        {
            if (mapping.CivEquiv is not null)
            {
                // This runs one query per mapping, in mapping order.
                var civEquiv = await GetById(mapping.CivEquiv);
                if (civEquiv is not null)
                {
                    civEquivs.Add(new Occupation
                    {
                        Title = civEquiv.Title,
                        OccupationId = civEquiv.CivEquivId,
                        OccupationType = OccupationType.CivEquiv
                    });
                }
            }
        }
            
        // Results come back sorted by title, whatever order the mappings were in.
        return civEquivs.OrderBy(x => x.Title).ToList();
    }

    // Target is Code
    private async Task<CivEquiv?> GetById(string target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null) return null;

        // Matches on Code rather than CivEquivId; if codes repeat, the first match is returned.
        return await connection.Table<CivEquiv>().FirstOrDefaultAsync(x => x.Code == target);
    }
        
    // Target is CivEquivId
    public async Task<Link?> GetLink(Guid target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null) return null;
        
        // Lookup Content
        var content = await connection.Table<Content>().FirstOrDefaultAsync(x => x.TargetId == target);
        // Only the first Content with this TargetId is followed, and a missing row at any of the
        // three steps ends the chain with null.
        if (content is null) return null;

        // Lookup ContentLink
        var contentLink = await connection.Table<ContentLink>().FirstOrDefaultAsync(x => x.ContentId == content.ContentId);
        if (contentLink is null) return null;

        // Lookup Link
        return await connection.Table<Link>().FirstOrDefaultAsync(x => x.LinkId == contentLink.LinkId);
    }
        
    // Target is CivEquivId
    public async Task<bool> CheckFavoriteStatus(Guid target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null) return false;
            
        // A CivEquiv without a full link chain counts as not favorited; otherwise the favorite
        // service decides by the link's LinkId.
        var link = await GetLink(target);
        if (link is null) return false;
        return await _favoriteService.DoesFavoriteExistForLinkAsync(link.LinkId);
    }
        
    public async Task ProcessDataFile()
    {
        // CivEquivDataReady is shared, so once any build has set it, later calls return without
        // touching the file.
        if (CivEquivDataReady)
        {
            _logger.LogInformation("COOL_CivEquiv.dat has already been processed");
            return;
        }

        var targetPath = _fileAccessService.CombinePaths(_fileAccessService.CurrentConfigAssetsLocation, "COOLData", "COOL_CivEquiv.dat");

        if (!_fileAccessService.FileExists(targetPath))
        {
            throw new FileNotFoundException($"File {targetPath} not found");
        }

        var objectList = new List<CivEquiv>();
        await DataFileUtility.ReadAndProcessDataItems<CivEquiv>(targetPath, objectList.Add);
        
        // Sorting by title before numbering makes LinkOrder alphabetical; titles C, A, B end up as
        // A, B, C with LinkOrder 0, 1, 2.
        objectList = new List<CivEquiv>(objectList).OrderBy(x => x.Title).ToList();
        for (var i = 0; i < objectList.Count; i++)
        {
            objectList[i].LinkOrder = i;
        }
        
        // DistinctBy keeps the first record per Code in title order, with its LinkOrder. Rows
        // sharing that Code stay in objectList for the mappings. A code listed with MocIds 11 and
        // 22 gives one unique record but two mappings.
        var uniqueObjectList = objectList
            .DistinctBy(x => x.Code)
            .ToList();

        _logger.LogInformation("{type} objects to build: {count}", nameof(CivEquiv), uniqueObjectList.Count);
        _logger.LogInformation("{type} objects to build: {count}", nameof(CivEquivMapping), objectList.Count);

        // The inserts run later on the background queue; this method returns as soon as the task
        // is enqueued.
        _teldeNorBackgroundService.BuildTasks.Enqueue(async () =>
        {
            // One record is inserted per Code, the same set as uniqueObjectList.
            var civEquivCount = await InsertAllObjectsAsync(objectList.DistinctBy(x => x.Code));
            var contentCount = await _teldeNorDatabaseService.InsertAllContentAsync(uniqueObjectList
                .GroupBy(x => new {x.ContentId, x.CivEquivId})
                .Select(x => new Content
                {
                    ContentId = x.Key.ContentId,
                    TargetId = x.Key.CivEquivId,
                    ContentType = "CIVEQUIV"
                })    
            );
            var contentLinkCount = await _teldeNorDatabaseService.InsertAllContentLinkAsync(uniqueObjectList
                .GroupBy(x => new {x.ContentId, x.LinkId})
                .Select(x => new ContentLink
                {
                    ContentLinkId = Guid.NewGuid(),
                    ContentId = x.Key.ContentId,
                    LinkId = x.Key.LinkId
                })    
            );
            // Links sit under the civilian parent, use the title as text, keep the alphabetical
            // LinkOrder and carry the civilian icon as their secondary image.
            var linkCount = await _teldeNorDatabaseService.InsertAllLinkAsync(uniqueObjectList
                .GroupBy(x => new {x.LinkId, x.Title, x.LinkOrder})
                .Select(x => new Link
                {
                    LinkId = x.Key.LinkId,
                    LinkParentId = Constants.TeldeNorConstants.CivilianId,
                    LinkText = x.Key.Title,
                    LinkOrder = x.Key.LinkOrder,
                    LinkSecondaryIconImage = "html/images/civilian_icon.png"
                })    
            );
            // There is one mapping per distinct Code and MocId pair, so a code listed for several
            // Mocs yields several mappings.
            var mappingCount = await InsertAllMappingObjectsAsync(objectList
                .GroupBy(x => new { x.Code, x.MocId })
                .Select(x => new CivEquivMapping
                {
                    MappingId = Guid.NewGuid(),
                    CivEquiv = x.Key.Code,
                    Moc = x.Key.MocId
                })
            );
            
            // The flag is set before the check so that it stays set when counts match or no
            // retries remain; it is cleared only when a rerun follows.
            CivEquivDataReady = true;

            if (_retryAttempts > 0)
            {
                // The mapping count is checked against the number of distinct Code/MocId pairs,
                // and the other counts against the number of distinct codes. Any mismatch while
                // retries remain rereads the file and enqueues a new task.
                if(civEquivCount != uniqueObjectList.Count || contentCount != uniqueObjectList.Count || contentLinkCount != uniqueObjectList.Count || linkCount != uniqueObjectList.Count || mappingCount != objectList.DistinctBy(x => new { x.Code, x.MocId }).Count())
                {
                    _retryAttempts--;
                    CivEquivDataReady = false;
                    _logger.LogInformation("COOL_CivEquiv.dat failed to process; retrying...");
                    await ProcessDataFile();
                }
            }
        });
    }

    private async Task<int> InsertAllObjectsAsync(IEnumerable<CivEquiv> objectList)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        // A null connection yields 0, which fails the count check whenever there are records to
        // insert.
        return connection is null ? 0 : await connection.InsertAllAsync(objectList);
    }
    
    private async Task<int> InsertAllMappingObjectsAsync(IEnumerable<CivEquivMapping> objectList)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        return connection is null ? 0 : await connection.InsertAllAsync(objectList);
    }
}
