using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.TeldeNor;
using Welrodex.Models.TeldeNor.Msc;
using Welrodex.Models.Utilities.TeldeNor;
using Welrodex.TeldeNor.Settings;
using Microsoft.Extensions.Logging;
using Link = Welrodex.Models.ContentDatabase.Link;

namespace Welrodex.TeldeNor.Services;

/// <summary>
/// Services for handling MSC data
/// </summary>
public class MscService : IMscService
{
    /// <summary>
    ///     Private instance of the content database access service object
    /// </summary>
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService;

    /// <summary>
    ///     Private instance of the favorite service object
    /// </summary>
    private readonly IFavoriteService _favoriteService;

    /// <summary>
    ///     Private instance of the file access service object
    /// </summary>
    private readonly IFileAccessService _fileAccessService;

    /// <summary>
    ///     Logger Instance
    /// </summary>
    private readonly ILogger<MscService> _logger;

    /// <summary>
    ///     Private instance of the teldenor background service object
    /// </summary>
    private readonly IBackgroundService _teldeNorBackgroundService;

    /// <summary>
    ///     Private instance of the teldenor database service object
    /// </summary>
    private readonly ITeldeNorDatabaseService _teldeNorDatabaseService;

    /// <summary>
    ///     Private counter used for decrementing in the event a list of objects is misaligned
    /// </summary>
    private int _retryAttempts;

    /// <summary>
    ///     Public Constructor for the Msc Service
    /// </summary>
    /// <param name="contentDatabaseAccessService">
    ///     Instance of the content database access service object
    /// </param>
    /// <param name="favoriteService">
    ///     Instance of the favorite service object
    /// </param>
    /// <param name="fileAccessService">
    ///     Instance of the file access service object
    /// </param>
    /// <param name="logger">
    ///     Instance of the <see cref="ILogger{TCategoryName}" /> object
    /// </param>
    /// <param name="teldeNorBackgroundService">
    ///     Instance of the teldenor background service object
    /// </param>
    /// <param name="teldeNorDatabaseService">
    ///     Instance of the teldenor database service object
    /// </param>
    public MscService(IContentDatabaseAccessService contentDatabaseAccessService, IFavoriteService favoriteService,
        IFileAccessService fileAccessService, ILogger<MscService> logger,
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

    /// <summary>
    ///     Returns the record asynchronously based on the MSC identification number
    /// </summary>
    /// <param name="target">
    ///     Target MSC identification number
    /// </param>
    /// <returns>
    ///     The <see cref="Msc" /> object associated with the target
    /// </returns>
    public async Task<Msc?> GetByMscId(Guid target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return null;

        var items = await connection.Table<Msc>()
            .FirstOrDefaultAsync(x => x.MscId == target);

        return items;
    }

    /// <summary>
    ///     Returns all Mscs associated with a particular MOC, ordered by title
    /// </summary>
    /// <param name="target">
    ///     Target MOC identification code
    /// </param>
    /// <returns>
    ///     List of <see cref="Occupation" /> objects associated with the MOC
    /// </returns>
    public async Task<List<Occupation>> GetByMoc(int target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return [];

        var objectList = new List<Occupation>();
        var mscMapping = await connection.Table<MscMapping>().Where(x => x.Moc == target).ToListAsync();
        foreach (var entry in mscMapping)
        {
            if (entry.Msc is not null)
            {
                var msc = await GetById(entry.Msc);
                if (msc is not null)
                    objectList.Add(new Occupation
                    {
                        Title = msc.Title, OccupationId = msc.MscId, OccupationType = OccupationType.Msc
                    });
            }
        }

        return objectList.OrderBy(x => x.Title).ToList();
    }

    private async Task<Msc?> GetById(string target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return null;

        var items = await connection.Table<Msc>()
            .FirstOrDefaultAsync(x => x.Code == target);

        return items;
    }

    /// <summary>
    ///     Returns the link content for the desired teldenor item
    /// </summary>
    /// <param name="target">
    ///     Identification of the teldenor item
    /// </param>
    /// <returns>
    ///     Content within an <see cref="Link" /> object containing the desired HTML
    /// </returns>
    public async Task<Link?> GetLink(Guid target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return null;

        var content = await connection.Table<Content>()
            .FirstOrDefaultAsync(x => x.TargetId == target);
        if (content is null)
            return null;

        var contentLink = await connection.Table<ContentLink>()
            .FirstOrDefaultAsync(x => x.ContentId == content.ContentId);
        if (contentLink is null)
            return null;

        var link = await connection.Table<Link>()
            .FirstOrDefaultAsync(x => x.LinkId == contentLink.LinkId);

        return link;
    }

    /// <summary>
    ///     Check to see if the link linked to the target item is a favorite
    /// </summary>
    /// <param name="target">
    ///     Identification number of the target item
    /// </param>
    /// <returns>
    ///     Boolean indicator if the link is a a favorite
    /// </returns>
    public async Task<bool> CheckFavoriteStatus(Guid target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return false;

        var link = await GetLink(target);
        if (link is null)
            return false;

        return await _favoriteService.DoesFavoriteExistForLinkAsync(link.LinkId);
    }

    /// <summary>
    ///     Process the COOL_MSC.dat file
    /// </summary>
    /// <returns>
    ///     Completed task
    /// </returns>
    /// <exception cref="FileNotFoundException">
    ///     Thrown when the COOL_MSC.dat file provided does not exist
    /// </exception>
    /// <exception cref="Exception">
    ///     Thrown when an error occurs
    /// </exception>
    public async Task ProcessDataFile()
    {
        if (TeldeNorSettings.MscDataReady)
        {
            _logger.LogInformation("COOL_MSC.dat has already been processed");
            return;
        }

        var filePath = _fileAccessService.CombinePaths(_fileAccessService.CurrentConfigAssetsLocation,
            "COOLData",
            "COOL_MSC.dat");
        if (!_fileAccessService.FileExists(filePath))
            throw new FileNotFoundException($"File {filePath} not found");

        var objectList = new List<Msc>();
        await DataFileUtility.ReadAndProcessDataItems<Msc>(filePath,
            delegate(Msc item) { objectList.Add(item); });

        objectList = new List<Msc>(objectList).OrderBy(x => x.Title).ToList();

        for (var i = 0; i < objectList.Count; i++)
            objectList[i].LinkOrder = i;

        var uniqueObjectList = objectList.DistinctBy(x => x.Code).ToList();

        _logger.LogInformation("{type} objects to build: {count}", "Msc", uniqueObjectList.Count);
        _logger.LogInformation("{type} objects to build: {count}", "MscMapping", objectList.Count);

        _teldeNorBackgroundService.BuildTasks.Enqueue(async () =>
        {
            TeldeNorSettings.MscDataReady = true;
            try
            {

            var mscCount = await InsertAllObjectsAsync(objectList.DistinctBy(x => x.Code));

            var contentCount = await _teldeNorDatabaseService.InsertAllContentAsync(uniqueObjectList
                .GroupBy(x => new { x.ContentId, x.MscId })
                .Select(x => new Content
                {
                    ContentId = x.Key.ContentId, TargetId = x.Key.MscId, ContentType = "MSC"
                }));
            var contentLinkCount = await _teldeNorDatabaseService.InsertAllContentLinkAsync(uniqueObjectList
                .GroupBy(x => new { x.ContentId, x.LinkId })
                .Select(x => new ContentLink
                {
                    ContentLinkId = Guid.NewGuid(), ContentId = x.Key.ContentId, LinkId = x.Key.LinkId
                }));
            var linkCount = await _teldeNorDatabaseService.InsertAllLinkAsync(uniqueObjectList
                .GroupBy(x => new { x.LinkId, x.Title, x.LinkOrder })
                .Select(x => new Link
                {
                    LinkId = x.Key.LinkId,
                    LinkParentId = Constants.TeldeNorConstants.MilitaryId,
                    LinkText = x.Key.Title,
                    LinkOrder = x.Key.LinkOrder,
                    LinkSecondaryIconImage = "html/images/msc_icon.png"
                }));

            var mscMappingCount = await InsertAllMappingObjectsAsync(objectList
                .GroupBy(x => new { x.Code, x.MocId })
                .Select(x => new MscMapping { MappingId = Guid.NewGuid(), Msc = x.Key.Code, Moc = x.Key.MocId }));

            if (_retryAttempts > 0)
                if (mscCount != uniqueObjectList.Count || contentCount != uniqueObjectList.Count ||
                    contentLinkCount != uniqueObjectList.Count || linkCount != uniqueObjectList.Count ||
                    mscMappingCount != objectList.DistinctBy(x => new { x.Code, x.MocId }).Count())
                {
                    _retryAttempts--;
                    TeldeNorSettings.MscDataReady = false;
                    _logger.LogInformation("COOL_MSC.dat failed to process; retrying...");
                    await ProcessDataFile();
                }
            }
            catch
            {
                TeldeNorSettings.MscDataReady = false;
                throw;
            }
        });
    }

    /// <summary>
    ///     Insert all <see cref="Msc" /> objects asynchronously
    /// </summary>
    /// <param name="objectList">
    ///     Mapping list of <see cref="Msc" /> objects to be inserted
    /// </param>
    /// <returns>
    ///     Completed task
    /// </returns>
    private async Task<int> InsertAllObjectsAsync(IEnumerable<Msc> objectList)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return 0;

        return await connection.InsertAllAsync(objectList, true);
    }

    /// <summary>
    ///     Insert all <see cref="MscMapping" /> objects asynchronously
    /// </summary>
    /// <param name="objectList">
    ///     Mapping list of <see cref="MscMapping" /> objects to be inserted
    /// </param>
    /// <returns>
    ///     Completed task
    /// </returns>
    private async Task<int> InsertAllMappingObjectsAsync(IEnumerable<MscMapping> objectList)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return 0;

        return await connection.InsertAllAsync(objectList, true);
    }
}
