/*
 * Loads career records from a data file into the content database as a background job.
 * ProcessDataFile reads the file and sorts the records by title. It numbers them for link
 * ordering, merges records that share a title and MocId, and then enqueues one build task on the
 * shared background queue. That task writes careers, content, content links, links and
 * career-to-Moc mappings in turn, then sets the shared CareerDataReady flag. If any insert count
 * differs from the merged record count, it clears the flag and reruns ProcessDataFile, up to twice
 * per service instance.
 */
using System;
using Microsoft.Extensions.Logging;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.TeldeNor.Career;
using Welrodex.Models.Utilities.TeldeNor;
using static Welrodex.TeldeNor.Settings.TeldeNorSettings;

namespace Welrodex.TeldeNor.Services;

public class CareerService : ICareerService
{
    private IContentDatabaseAccessService _contentDatabaseAccessService;
    private IFileAccessService _fileAccessService;
    private ILogger<CareerService> _logger;
    private IBackgroundService _teldeNorBackgroundService;
    private ITeldeNorDatabaseService _teldeNorDatabaseService;
    
    /// <summary>
    /// Reruns still allowed after a count mismatch; it starts at 2 and is decremented before each
    /// rerun, so the build runs at most three times in all.
    /// </summary>
    private int _retryAttempts;
    
    public CareerService(IContentDatabaseAccessService contentDatabaseAccessService, IFileAccessService fileAccessService, ILogger<CareerService> logger, IBackgroundService teldeNorBackgroundService, ITeldeNorDatabaseService teldeNorDatabaseService)
    {
        _contentDatabaseAccessService = contentDatabaseAccessService;
        _fileAccessService = fileAccessService;
        _logger = logger;
        _teldeNorBackgroundService = teldeNorBackgroundService;
        _teldeNorDatabaseService = teldeNorDatabaseService;
        _retryAttempts = 2;
    }
    
    public async Task ProcessDataFile()
    {
        // CareerDataReady is a shared setting, so once any build has set it, later calls return
        // without reading the file or enqueueing work.
        if (CareerDataReady)
        {
            _logger.LogInformation("COOL_Career.dat has already been processed");
            return;
        }
        
        var targetPath = _fileAccessService.CombinePaths(_fileAccessService.CurrentConfigAssetsLocation, "COOLData", "COOL_Career.dat");

        // A missing file throws here, before anything is read or queued.
        if (!_fileAccessService.FileExists(targetPath))
        {
            throw new FileNotFoundException($"File {targetPath} not found");
        }

        var objectList = new List<Career>();
        await DataFileUtility.ReadAndProcessDataItems<Career>(targetPath, objectList.Add);
        
        // Sorting by title before numbering makes LinkOrder follow alphabetical order; titles C,
        // A, B sort to A, B, C and get LinkOrder 0, 1, 2.
        objectList = new List<Career>(objectList).OrderBy(x => x.Title).ToList();
        for (var i = 0; i < objectList.Count; i++)
        {
            objectList[i].LinkOrder = i;
        }

        // Records with equal Title and MocId collapse into one Career. Its Description joins the
        // group's descriptions with spaces, and it keeps the LinkOrder of the group's first
        // record; two rows with descriptions "x" and "y" become one with "x y".
        var uniqueObjectList = objectList
            .GroupBy(x => new {x.Title, x.MocId})
            .Select(x => new Career
            {
                MocId = x.Key.MocId,
                Title = x.Key.Title,
                Description = string.Join(" ", x.Select(y => y.Description)),
                LinkOrder = x.First().LinkOrder
            })
            .OrderBy(x => x.Title)
            .ToList();

        _logger.LogInformation("{type} objects to build: {count}", nameof(Career), uniqueObjectList.Count);
        _logger.LogInformation("{type} objects to build: {count}", nameof(CareerMapping), objectList.Count);
        
        // The inserts run later on the background queue; this method returns once the task is
        // enqueued, not when the database work finishes.
        _teldeNorBackgroundService.BuildTasks.Enqueue(async () =>
        {
            // The careers inserted here are rebuilt from objectList with the same grouping as
            // uniqueObjectList, but without LinkOrder.
            var careerCount = await InsertAllObjectsAsync(objectList
                .GroupBy(x => new {x.Title, x.MocId})
                .Select(x => new Career
                {
                    MocId = x.Key.MocId,
                    Title = x.Key.Title,
                    Description = string.Join(" ", x.Select(y => y.Description))
                })
                .OrderBy(x => x.Title)
            );
            var contentCount = await _teldeNorDatabaseService.InsertAllContentAsync(uniqueObjectList
                .GroupBy(x => new {x.ContentId, x.CareerId})
                .Select(x => new Content
                {
                    ContentId = x.Key.ContentId,
                    TargetId = x.Key.CareerId,
                    ContentType = "CAREER"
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
            // Each link hangs under the career category parent, with the title as its text and the
            // alphabetical LinkOrder.
            var linkCount = await _teldeNorDatabaseService.InsertAllLinkAsync(uniqueObjectList
                .GroupBy(x => new {x.LinkId, x.Title, x.LinkOrder})
                .Select(x => new Link
                {
                    LinkId = x.Key.LinkId,
                    LinkParentId = Constants.TeldeNorConstants.CareerCategoryId,
                    LinkText = x.Key.Title,
                    LinkOrder = x.Key.LinkOrder
                })    
            );
            var mappingCount = await InsertAllMappingObjectsAsync(objectList
                .GroupBy(x => new { x.Title, x.MocId })
                .Select(x => new CareerMapping
                {
                    MappingId = Guid.NewGuid(),
                    Career = x.Key.Title,
                    Moc = x.Key.MocId
                })
            );
            
            // The flag is set before the check so that it stays set when counts match or no
            // retries remain; it is cleared only when a rerun follows.
            CareerDataReady = true;

            if (_retryAttempts > 0)
            {
                // Each insert count is compared with the merged record count. Any difference
                // triggers a rerun, which reads the file again and enqueues a new task.
                if(careerCount != uniqueObjectList.Count || contentCount != uniqueObjectList.Count || contentLinkCount != uniqueObjectList.Count || linkCount != uniqueObjectList.Count || mappingCount != uniqueObjectList.Count)
                {
                    _retryAttempts--;
                    CareerDataReady = false;
                    _logger.LogInformation("COOL_Career.dat failed to process; retrying...");
                    await ProcessDataFile();
                }
            }
        });
    }
        
    private async Task<int> InsertAllObjectsAsync(IEnumerable<Career> objectList)
    {
        // A null connection yields 0, which fails the count check whenever there are records to
        // insert.
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        return connection is null ? 0 : await connection.InsertAllAsync(objectList);
    }

    private async Task<int> InsertAllMappingObjectsAsync(IEnumerable<CareerMapping> objectList)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        return connection is null ? 0 : await connection.InsertAllAsync(objectList);
    }
}
