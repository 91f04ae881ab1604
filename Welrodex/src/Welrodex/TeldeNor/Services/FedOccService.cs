/*
 * Loads federal occupation records from a data file into the content database and answers lookups
 * against them. ProcessDataFile reads COOL_FedOcc.dat, sorts the rows by title and numbers them,
 * then queues a build task that inserts FedOcc, Content, ContentLink, Link and FedOccMapping rows.
 * TeldeNorSettings.FedOccDataReady stops the file from being loaded twice. Each lookup opens its
 * own connection and returns null, false or an empty list when no connection is available. GetLink
 * walks from Content to ContentLink to Link, and CheckFavoriteStatus passes that link's id to the
 * favorite service.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.TeldeNor.Settings;
using Microsoft.Extensions.Logging;
using SQLite;
using System.Linq.Expressions;
using TeldeNorConstants = Welrodex.Constants.TeldeNorConstants;
using Content = Welrodex.Models.ContentDatabase.Content;
using ContentLink = Welrodex.Models.ContentDatabase.ContentLink;
using FedOcc = Welrodex.Models.TeldeNor.FedOcc.FedOcc;
using FedOccMapping = Welrodex.Models.TeldeNor.FedOcc.FedOccMapping;
using Link = Welrodex.Models.ContentDatabase.Link;
using ILogger = Microsoft.Extensions.Logging.ILogger;
using TeldeNorDataFileUtility = Welrodex.Models.Utilities.TeldeNor.DataFileUtility;
using Occupation = Welrodex.Models.TeldeNor.Occupation;
using OccupationType = Welrodex.Models.Enums.TeldeNor.OccupationType;

namespace Welrodex.TeldeNor.Services;

public class FedOccService : IFedOccService
{
    #region Member Variables
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService;
    private readonly IFavoriteService _favoriteService;
    private readonly IFileAccessService _fileAccessService;
    private readonly ILogger<FedOccService> _logger;
    private readonly IBackgroundService _teldeNorBackgroundService;
    private readonly ITeldeNorDatabaseService _teldeNorDatabaseService;
    /// <summary>
    /// Re-runs left for ProcessDataFile when insert counts fall short. It starts at 2 and drops by
    /// one per retry, so a load that keeps failing runs three times in all before it is left marked
    /// ready.
    /// </summary>
    private int _retryAttempts;
    #endregion

    #region Constructors
    public FedOccService(IContentDatabaseAccessService contentDatabaseAccessService, IFavoriteService favoriteService, IFileAccessService fileAccessService, ILogger<FedOccService> logger, IBackgroundService teldeNorBackgroundService, ITeldeNorDatabaseService teldeNorDatabaseService)
    {
        _contentDatabaseAccessService = contentDatabaseAccessService;
        _favoriteService = favoriteService;
        _fileAccessService = fileAccessService;
        _logger = logger;
        _teldeNorBackgroundService = teldeNorBackgroundService;
        _teldeNorDatabaseService = teldeNorDatabaseService;
        _retryAttempts = 2;
    }
    #endregion
    
    #region Methods
    /// <summary>
    /// Returns the first FedOcc whose FedOccId matches, or null when there is no connection or no
    /// matching row.
    /// </summary>
    public async Task<FedOcc> GetByFedOccId(Guid target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();

        if (connection == null)
            return null;

        return await connection.Table<FedOcc>().FirstOrDefaultAsync(x => x.FedOccId == target);
    }
    
    /// <summary>
    /// Finds mapping rows for the given Moc and resolves each mapping's FedOcc code through
    /// GetById. It returns the matches as Occupation entries sorted by title. Mappings with a null
    /// or unknown code are skipped, so a Moc with no usable mappings yields an empty list.
    /// </summary>
    public async Task<List<Occupation>> GetByMoc(int target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();

        if (connection == null)
            return [];

        var occList = new List<Occupation>();
        var list = await connection.Table<FedOccMapping>().Where(x => x.Moc == target).ToListAsync();

        foreach (var i in list.Where(i => i.FedOcc is not null))
        {
            var fedOcc = await GetById(i.FedOcc);

            if (fedOcc == null)
                continue;

            occList.Add(new Occupation
            {
                Title = fedOcc.Title,
                OccupationId = fedOcc.FedOccId,
                OccupationType = OccupationType.FederalOccupation
            });
        }

        return [.. occList.OrderBy(x => x.Title)];
    }

    /// <summary>
    /// Matches on FedOcc.Code, not FedOccId, because the mapping rows that GetByMoc reads store
    /// codes.
    /// </summary>
    private async Task<FedOcc> GetById(string target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();

        if (connection == null)
            return null;

        return await connection.Table<FedOcc>().FirstOrDefaultAsync(x => x.Code == target);
    }

    /// <summary>
    /// Takes the first match at each step of Content (by TargetId), then ContentLink (by
    /// ContentId), then Link (by LinkId). It returns null as soon as any step finds nothing.
    /// </summary>
    public async Task<Link> GetLink(Guid target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();

        if (connection == null)
            return null;

        var content = await connection.Table<Content>().FirstOrDefaultAsync(x => x.TargetId == target);

        if (content == null)
            return null;

        var contentLink = await connection.Table<ContentLink>().FirstOrDefaultAsync(x => x.ContentId == content.ContentId);

        if (contentLink == null)
            return null;

        return await connection.Table<Link>().FirstOrDefaultAsync(x => x.LinkId == contentLink.LinkId);
    }
    
    /// <summary>
    /// Returns false when there is no connection or no link for the target; otherwise the favorite
    /// service decides for that link's id.
    /// </summary>
    public async Task<bool> CheckFavoriteStatus(Guid target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();

        if (connection == null)
            return false;

        var link = await GetLink(target);

        if (link == null)
            return false;

        return await _favoriteService.DoesFavoriteExistForLinkAsync(link.LinkId);
    }
    
    /// <summary>
    /// A missing file throws FileNotFoundException before anything is read or queued.
    /// </summary>
    public async Task ProcessDataFile()
    {
        if (TeldeNorSettings.FedOccDataReady)
        {
            _logger.LogInformation("COOL_FedOcc.dat has already been processed");
            return;
        }

        var filePath = _fileAccessService.CombinePaths(_fileAccessService.CurrentConfigAssetsLocation, "COOLData", "COOL_FedOcc.dat");

        if (!_fileAccessService.FileExists(filePath))
            throw new FileNotFoundException($"File {filePath} not found");

        var objectList = new List<FedOcc>();

        await TeldeNorDataFileUtility.ReadAndProcessDataItems<FedOcc>(filePath, x =>
        {
            objectList.Add(x);
        });

        // Sorting before numbering makes LinkOrder follow title order. Example: rows titled B, A,
        // A become A(0), A(1), B(2).
        objectList = new List<FedOcc>(objectList).OrderBy(x => x.Title).ToList();

        for (var i = 0; i < objectList.Count; i++)
            objectList[i].LinkOrder = i;

        // Keeps the first row per Code in title order, so the repeats of a code (one per MocId)
        // collapse to one row. LinkOrder can then skip values. Example: code X at 0 and 1 and code
        // Y at 2 leave orders 0 and 2.
        var uniqueObjectList = objectList.DistinctBy(x => x.Code).ToList();

        _logger.LogInformation("{type} objects to build: {count}", "FedOcc", uniqueObjectList.Count);
        // The full list is kept because each row pairs a code with a MocId, and the mapping insert
        // needs every pair.
        _logger.LogInformation("{type} objects to build: {count}", "FedOccMapping", objectList.Count);

        _teldeNorBackgroundService.BuildTasks.Enqueue(async () =>
        {
            var fedOccCount = await InsertAllObjectsAsync(objectList.DistinctBy(x => x.Code));
            // Content, ContentLink and Link rows are built from the unique list, grouped on their
            // key fields so that rows sharing a key produce one record.
            var contentCount = await _teldeNorDatabaseService.InsertAllContentAsync(uniqueObjectList.GroupBy(x => new
            {
                x.ContentId,
                x.FedOccId
            }).Select(x => new Content
            {
                ContentId = x.Key.ContentId,
                TargetId = x.Key.FedOccId,
                ContentType = "FEDOCC"
            }));
            var contentLinkCount = await _teldeNorDatabaseService.InsertAllContentLinkAsync(uniqueObjectList.GroupBy(x => new
            {
                x.ContentId,
                x.LinkId
            }).Select(x => new ContentLink
            {
                ContentLinkId = Guid.NewGuid(),
                ContentId = x.Key.ContentId,
                LinkId = x.Key.LinkId
            }));
            var linkCount = await _teldeNorDatabaseService.InsertAllLinkAsync(uniqueObjectList.GroupBy(x => new
            {
                x.LinkId,
                x.Title,
                x.LinkOrder
            }).Select(x => new Link
            {
                LinkId = x.Key.LinkId,
                LinkParentId = TeldeNorConstants.FederalId,
                LinkText = x.Key.Title,
                LinkOrder = x.Key.LinkOrder,
                LinkSecondaryIconImage = "html/images/federal_icon.png"
            }));
            // Mappings come from the full list, one per distinct (Code, MocId) pair, each with a
            // new MappingId.
            var count = await InsertAllMappingObjectsMocAsync(objectList.GroupBy(x => new
            {
                x.Code,
                x.MocId
            }).Select(x => new FedOccMapping
            {
                MappingId = Guid.NewGuid(),
                FedOcc = x.Key.Code,
                Moc = x.Key.MocId
            }));

            // The flag is set before the count check, so a run that has used up its retries still
            // ends marked ready. A retry clears the flag again so the recursive call does not
            // return early.
            TeldeNorSettings.FedOccDataReady = true;

            if (_retryAttempts <= 0)
                return;

            // Every insert count must match its target. The mapping count is compared with the
            // number of distinct (Code, MocId) pairs, the same grouping used to build the
            // mappings.
            if (fedOccCount == uniqueObjectList.Count && contentCount == uniqueObjectList.Count && contentLinkCount == uniqueObjectList.Count && linkCount == uniqueObjectList.Count && count == objectList.DistinctBy(x => new { x.Code, x.MocId }).Count())
                return;

            _retryAttempts--;
            TeldeNorSettings.FedOccDataReady = false;
            _logger.LogInformation("COOL_FedOcc.dat failed to process; retrying...");
            // Re-reads the file and queues a new build task that uses the lowered retry budget.
            await ProcessDataFile();
        });
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Returns the row count from InsertAllAsync, or 0 without a connection, which the retry check
    /// counts as a shortfall unless nothing was expected.
    /// </summary>
    private async Task<int> InsertAllObjectsAsync(IEnumerable<FedOcc> objectList)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();

        if (connection == null)
            return 0;

        return await connection.InsertAllAsync(objectList);
    }

    private async Task<int> InsertAllMappingObjectsMocAsync(IEnumerable<FedOccMapping> objectList)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();

        if (connection == null)
            return 0;

        return await connection.InsertAllAsync(objectList);
    }
    #endregion
}
