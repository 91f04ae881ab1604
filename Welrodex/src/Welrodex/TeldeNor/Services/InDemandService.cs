/*
 * Loads in-demand certification and mariner licence records from two data files into the content
 * database, and lists the credentials they point to by career area. ProcessDataFile checks that
 * both files exist, reads and sorts them, and queues one build task that fills both tables.
 * TeldeNorSettings.InDemandDataReady keeps the load from repeating. On a count shortfall the task
 * empties both tables and calls ProcessDataFile again, up to the retry budget. The list methods
 * resolve each row's Credential through the credential service. GetLink and CheckFavoriteStatus
 * follow Content, ContentLink and Link to ask the favorite service.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.TeldeNor.Settings;
using Microsoft.Extensions.Logging;
using SQLite;
using System.Linq.Expressions;
using Content = Welrodex.Models.ContentDatabase.Content;
using ContentLink = Welrodex.Models.ContentDatabase.ContentLink;
using Credential = Welrodex.Models.TeldeNor.Credential.Credential;
using ILogger = Microsoft.Extensions.Logging.ILogger;
using InDemandCert = Welrodex.Models.TeldeNor.InDemand.InDemandCert;
using InDemandMarinerLic = Welrodex.Models.TeldeNor.InDemand.InDemandMarinerLic;
using Link = Welrodex.Models.ContentDatabase.Link;
using TeldeNorDataFileUtility = Welrodex.Models.Utilities.TeldeNor.DataFileUtility;

namespace Welrodex.TeldeNor.Services;

public class InDemandService : IInDemandService
{
    #region Member Variables
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService;
    private readonly ICredentialService _credentialService;
    private readonly IFavoriteService _favoriteService;
    private readonly IFileAccessService _fileAccessService;
    private readonly ILogger<InDemandService> _logger;
    private readonly IBackgroundService _teldeNorBackgroundService;
    /// <summary>
    /// Re-runs left after a short insert. It starts at 2, so a load that keeps failing runs three
    /// times in all.
    /// </summary>
    private int _retryAttempts;
    #endregion

    #region Constructors
    public InDemandService(IContentDatabaseAccessService contentDatabaseAccessService, ICredentialService credentialService, IFavoriteService favoriteService, IFileAccessService fileAccessService, ILogger<InDemandService> logger, IBackgroundService teldeNorBackgroundService)
    {
        _contentDatabaseAccessService = contentDatabaseAccessService;
        _credentialService = credentialService;
        _favoriteService = favoriteService;
        _fileAccessService = fileAccessService;
        _logger = logger;
        _teldeNorBackgroundService = teldeNorBackgroundService;
        _retryAttempts = 2;
    }
    #endregion
    
    #region Methods
    /// <summary>
    /// Collects InDemandCert rows for the career area and resolves each Credential value through
    /// the credential service. Nulls are dropped and the rest are sorted by title. A credential
    /// named by several rows appears once per row.
    /// </summary>
    public async Task<List<Credential>> GetInDemandListByCareerArea(int target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();

        if (connection == null)
            return [];

        var list = await connection.Table<InDemandCert>().Where(x => x.CareerArea == target).ToListAsync();
        var credentialList = new List<Credential>();

        foreach (var i in list)
        {
            var credential = await _credentialService.GetById(i.Credential);

            if (credential == null)
                continue;

            credentialList.Add(credential);
        }

        return [.. credentialList.OrderBy(x => x.Title)];
    }
    
    /// <summary>
    /// Same steps over InDemandMarinerLic rows. MarinerSubGroup and MarinerOrder play no part here,
    /// since the result is sorted by title only.
    /// </summary>
    public async Task<List<Credential>> GetInDemandMarinerLicListByCareerArea(int target)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();

        if (connection == null)
            return [];

        var list = await connection.Table<InDemandMarinerLic>().Where(x => x.CareerArea == target).ToListAsync();
        var credentialList = new List<Credential>();

        foreach (var i in list)
        {
            var credential = await _credentialService.GetById(i.Credential);

            if (credential == null)
                continue;

            credentialList.Add(credential);
        }

        return [.. credentialList.OrderBy(x => x.Title)];
    }
    
    /// <summary>
    /// Takes the first match at each step of Content (by TargetId), then ContentLink (by
    /// ContentId), then Link (by LinkId). It returns null when any step finds nothing.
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
    /// Returns false without a connection or a link; otherwise returns the favorite service's
    /// answer for that link's id.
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
    /// The ready flag covers both files at once, so they are always loaded and retried together.
    /// </summary>
    public async Task ProcessDataFile()
    {
        if (TeldeNorSettings.InDemandDataReady)
        {
            _logger.LogInformation("COOL_IndemandCerts.dat has already been processed");
            _logger.LogInformation("COOL_IndemandMarinerLic.dat has already been processed");
            return;
        }

        var filePath = _fileAccessService.CombinePaths(_fileAccessService.CurrentConfigAssetsLocation, "COOLData", "COOL_IndemandCerts.dat");

        if (!_fileAccessService.FileExists(filePath))
            throw new FileNotFoundException($"File {filePath} not found");

        // Both files are checked before either is read, so a missing licence file throws before
        // any certification data is parsed or queued.
        var inDemandLicDataFile = _fileAccessService.CombinePaths(_fileAccessService.CurrentConfigAssetsLocation, "COOLData", "COOL_IndemandMarinerLic.dat");

        if (!_fileAccessService.FileExists(inDemandLicDataFile))
            throw new FileNotFoundException($"File {inDemandLicDataFile} not found");

        var certList = new List<InDemandCert>();
        var marinerLicList = new List<InDemandMarinerLic>();

        await TeldeNorDataFileUtility.ReadAndProcessDataItems<InDemandCert>(filePath, x =>
        {
            certList.Add(x);
        });

        await TeldeNorDataFileUtility.ReadAndProcessDataItems<InDemandMarinerLic>(inDemandLicDataFile, x =>
        {
            marinerLicList.Add(x);
        });

        // Sorting by career area sets the insert order. The list counts are also the targets the
        // build task checks against.
        certList = new List<InDemandCert>(certList).OrderBy(x => x.CareerArea).ToList();
        marinerLicList = new List<InDemandMarinerLic>(marinerLicList).OrderBy(x => x.CareerArea).ToList();

        _logger.LogInformation("{type} objects to build: {count}", "InDemandCert", certList.Count);
        _logger.LogInformation("{type} objects to build: {count}", "InDemandMarinerLic", marinerLicList.Count);

        _teldeNorBackgroundService.BuildTasks.Enqueue(async () =>
        {
            // Copies only the listed fields into new objects, so any other property of a parsed
            // row is left at its default in the inserted copy.
            var inDemandCertCount = await InsertAllInDemandCertObjectsAsync(certList.Select(x => new InDemandCert
            {
                InDemandCertId = x.InDemandCertId,
                CareerArea = x.CareerArea,
                Credential = x.Credential
            }));
            var count = await InsertAllInDemandMarinerLicObjectsAsync(marinerLicList.Select(x => new InDemandMarinerLic
            {
                InDemandMarinerLicId = x.InDemandMarinerLicId,
                CareerArea = x.CareerArea,
                MarinerSubGroup = x.MarinerSubGroup,
                MarinerOrder = x.MarinerOrder,
                Credential = x.Credential
            }));

            // Set before the count check, so a load that has used up its retries still ends marked
            // ready.
            TeldeNorSettings.InDemandDataReady = true;

            if (_retryAttempts <= 0)
                return;

            // Both tables must report as many inserted rows as were parsed. No connection gives 0,
            // which counts as a shortfall unless that list was empty.
            if (inDemandCertCount == certList.Count && count == marinerLicList.Count)
                return;

            _retryAttempts--;
            TeldeNorSettings.InDemandDataReady = false;

            // Both tables are emptied before the retry so the next attempt starts from empty
            // tables. Without a connection the delete is skipped.
            var connection = await _contentDatabaseAccessService.GetAsyncConnection();

            if (connection != null)
            {
                await connection.DeleteAllAsync<InDemandCert>();
                await connection.DeleteAllAsync<InDemandMarinerLic>();
            }

            // Logs only the file or files whose count fell short, though both are reloaded.
            if (inDemandCertCount != certList.Count)
                _logger.LogInformation("COOL_IndemandCerts.dat failed to process; retrying...");

            if (count != marinerLicList.Count)
                _logger.LogInformation("COOL_IndemandMarinerLic.dat failed to process; retrying...");

            // Clears no flag itself; InDemandDataReady was reset above, so this call re-reads both
            // files and queues a new task.
            await ProcessDataFile();
        });
    }
    #endregion
    
    #region Helpers
    /// <summary>
    /// Returns InsertAllAsync's inserted-row count, or 0 when no connection is available.
    /// </summary>
    private async Task<int> InsertAllInDemandCertObjectsAsync(IEnumerable<InDemandCert> objectList)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();

        if (connection == null)
            return 0;

        return await connection.InsertAllAsync(objectList);
    }

    private async Task<int> InsertAllInDemandMarinerLicObjectsAsync(IEnumerable<InDemandMarinerLic> objectList)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();

        if (connection == null)
            return 0;

        return await connection.InsertAllAsync(objectList);
    }
    #endregion
}
