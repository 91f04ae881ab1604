/*
 * Loads career areas and their MOC mappings from two data files into the content database, and
 * answers lookups of career areas and of the MOCs mapped to one. ProcessDataFile reads both files,
 * sorts and numbers the career areas, then queues a delegate on the background service that
 * inserts the career areas, builds navigation links for level 1 and level 2 areas, and inserts the
 * mappings. The queued work compares the insert counts with the list sizes and, while retries
 * remain, clears the ready flag in TeldeNorSettings and calls ProcessDataFile again. The read
 * methods each open their own connection and return an empty list or null when none is available.
 */
using Welrodex.Constants;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.TeldeNor;
using Welrodex.Models.TeldeNor.CareerArea;
using Welrodex.Models.Utilities.TeldeNor;
using Welrodex.TeldeNor.Services;
using Welrodex.TeldeNor.Settings;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Welrodex.TeldeNor.Services
{
    public class CareerAreaService : ICareerAreaService
    {
        #region Fields
        private IContentDatabaseAccessService _contentDatabaseAccessService;
        private IFileAccessService _fileAccessService;
        private ILogger<CareerAreaService> _logger;
        private IBackgroundService _backgroundService;
        private IMocService _mocService;
        private ITeldeNorDatabaseService _teldeNorDatabaseService;
        /// <summary>
        /// Re-runs of ProcessDataFile still allowed after an incomplete insert. It is set to 2 here
        /// and only ever decremented, so the service instance allows at most two retries in total,
        /// shared by every call.
        /// </summary>
        private int _retryAttempts;
        #endregion

        #region Constructor
        public CareerAreaService(IContentDatabaseAccessService contentDatabaseAccessService,
                                 IFileAccessService fileAccessService,
                                 ILogger<CareerAreaService> logger,
                                 IBackgroundService teldeNorBackgroundService,
                                 IMocService mocService,
                                 ITeldeNorDatabaseService teldeNorDatabaseService)
        {
            _contentDatabaseAccessService = contentDatabaseAccessService;
            _fileAccessService = fileAccessService;
            _logger = logger;
            _backgroundService = teldeNorBackgroundService;
            _mocService = mocService;
            _teldeNorDatabaseService = teldeNorDatabaseService;
            _retryAttempts = 2;

        }
        #endregion

        #region Methods
        public async Task<List<CareerArea>> GetCareerAreaList(CareerAreaCategory category)
        {
            var conn = await _contentDatabaseAccessService.GetAsyncConnection();
            if (conn == null)
            {
                // With no connection the caller gets an empty list rather than null, so the result
                // can be enumerated directly.
                return new List<CareerArea>();
            }
            return await conn.Table<CareerArea>().Where(x => x.Category == category).ToListAsync();
        }


        public async Task<CareerArea> GetCareerArea(int target)
        {
            var conn = await _contentDatabaseAccessService.GetAsyncConnection();
            if (conn == null)
            {
                return null;
            }
            // Returns null both when no connection is available and when no row has this Id.
            return await conn.Table<CareerArea>().FirstOrDefaultAsync(x => x.Id == target);
        }


        public async Task<List<Moc>> GetMocListByCareerArea(int careerAreaId)
        {
            var conn = await _contentDatabaseAccessService.GetAsyncConnection();
            if (conn == null)
            {
                return new List<Moc>();
            }
            // Mapping rows link a career area id to MOC ids; every row for this career area is
            // loaded before any MOC is resolved.
            var links = await conn.Table<CareerAreaMapping>().Where(x => x.CareerArea == careerAreaId).ToListAsync();
            var objList = new List<Moc>();
            foreach (var item in links)
            {
                // Each MOC is fetched separately through the MOC service. A mapping whose MOC
                // resolves to null is skipped instead of failing the whole list.
                var moc = await _mocService.GetById(item.Moc);
                if (moc != null)
                {
                    objList.Add(moc);
                }
            }
            // Sorted by title here because the mapping rows come back in no particular order.
            return objList.OrderBy(x => x.Title).ToList();
        }


        public async Task ProcessDataFile()
        {
            // The flag is only set inside the queued task, so a second call made before that task
            // runs passes this check and reads the files again.
            if (TeldeNorSettings.CareerAreaDataReady)
            {
                _logger.LogInformation("COOL_CareerAreas.dat has already been processed");
                _logger.LogInformation("COOL_CareerAreaMOCs.dat has already been processed");
                return;
            }

            var coolCareerAreasFile = _fileAccessService.CombinePaths(_fileAccessService.CurrentConfigAssetsLocation, "COOLData", "COOL_CareerAreas.dat");
            // Both files are checked before either is read, so a missing file throws
            // FileNotFoundException with nothing read, queued or inserted.
            if (!_fileAccessService.FileExists(coolCareerAreasFile))
            {
                throw new FileNotFoundException($"File {coolCareerAreasFile} not found");
            }

            var mocDataFile = _fileAccessService.CombinePaths(_fileAccessService.CurrentConfigAssetsLocation, "COOLData", "COOL_CareerAreaMOCs.dat");
            if (!_fileAccessService.FileExists(mocDataFile))
            {
                throw new FileNotFoundException($"File {mocDataFile} not found");
            }

            var careerAreaList = new List<CareerArea>();
            var mappingsList = new List<CareerAreaMapping>();


            // Read in our files, building our lists of career areas and mappings
            await DataFileUtility.ReadAndProcessDataItems<CareerArea>(coolCareerAreasFile, x => careerAreaList.Add(x));

            // Each parsed item is appended through the callback, so both lists hold items in file
            // order until they are sorted below.
            await DataFileUtility.ReadAndProcessDataItems<CareerAreaMapping>(mocDataFile, x => mappingsList.Add(x));

            // Reorder our career area list by Title
            careerAreaList = new List<CareerArea>(careerAreaList).OrderBy(x => x.Title).ToList();

            // Set their link orders based on the order within the BO list
            for (int i = 0; i < careerAreaList.Count; i++)
            {
                // LinkOrder is the position after the title sort. For example, titles C, A, B
                // become A, B, C with LinkOrder 0, 1, 2, so every entry gets a distinct value.
                careerAreaList[i].LinkOrder = i;
            }

            // Order the mappings by Career Area
            mappingsList = new List<CareerAreaMapping>(mappingsList).OrderBy(x => x.CareerArea).ToList();

            // Everything after these log lines runs inside a delegate on the BuildTasks queue, so
            // this method returns once the task is enqueued, not once the inserts finish.
            _logger.LogInformation("{type} objects to build: {count}", nameof(CareerArea), careerAreaList.Count);
            _logger.LogInformation("{type} objects to build: {count}", nameof(CareerAreaMapping), mappingsList.Count);

            // Add our instance method to the build task queue
            _backgroundService.BuildTasks.Enqueue(async () =>
            {
                // Insert BOs
                var filteredList = new List<CareerArea>(careerAreaList);
                // Only these six fields are copied into the inserted objects; LinkOrder is not
                // among them.
                filteredList = careerAreaList.Select(x => new CareerArea()
                {
                    CareerAreaId = x.CareerAreaId,
                    Id = x.Id,
                    Category = x.Category,
                    Level = x.Level,
                    ParentId = x.ParentId,
                    Title = x.Title
                }).ToList();

                // The returned count is kept for the completeness check at the end of the task.
                var objInsert = await InsertAllObjectsAsync(filteredList);



                // Insert the links for root BO nodes
                var SQLiteLinkResult = await _teldeNorDatabaseService.InsertAllLinkAsync(careerAreaList.Where(x => x.Level == 1)
                    .GroupBy(x => new { x.LinkId, x.Category, x.Title, x.LinkOrder })
                    .Select(x =>
                    {
                        Guid categoryLinkParentId;
                        // A root link hangs under a parent link chosen by category: Enlisted and
                        // Officer have fixed link ids, and any other category falls under the
                        // optional searches category.
                        switch (x.Key.Category)
                        {
                            case CareerAreaCategory.Enlisted:
                                categoryLinkParentId = TeldeNorConstants.NavyCareerAreaEnlistedLinkId;
                                break;

                            case CareerAreaCategory.Officer:
                                categoryLinkParentId = TeldeNorConstants.NavyCareerAreaOfficerLinkId;
                                break;

                            default:
                                categoryLinkParentId = TeldeNorConstants.OptionalSearchesCategoryId;
                                break;
                        }

                        // The group key includes LinkOrder, which is distinct for each entry, so
                        // each level 1 career area yields exactly one link.
                        return new global::Welrodex.Models.ContentDatabase.Link()
                        {
                            LinkId = x.Key.LinkId,
                            LinkParentId = categoryLinkParentId,
                            LinkText = x.Key.Title,
                            LinkOrder = x.Key.LinkOrder
                        };
                    }));

                // Save our second level links
                var secondLevelLinkSave = await _teldeNorDatabaseService.InsertAllLinkAsync(careerAreaList.Where(x => x.Level == 2)
                        .GroupBy(x => new { x.LinkId, x.Title, x.LinkOrder, x.ParentId })
                        .Select(x => new global::Welrodex.Models.ContentDatabase.Link()
                        {
                            LinkId = x.Key.LinkId,
                            LinkParentId = GetCareerAreaById(x.Key.ParentId),
                            LinkText = x.Key.Title,
                            LinkOrder = x.Key.LinkOrder
                        }));

                // Save our MOCs
                var filteredMOCs = new List<CareerAreaMapping>(mappingsList);
                // Mappings are copied with only MappingId, CareerArea and Moc before insertion.
                filteredMOCs = filteredMOCs.Select(x => new CareerAreaMapping()
                {
                    MappingId = x.MappingId,
                    CareerArea = x.CareerArea,
                    Moc = x.Moc
                }).ToList();

                var mocInsert = await InsertAllMappingObjectsAsync(filteredMOCs);

                // The flag is set before the check so a complete run leaves it true. When retries
                // are exhausted it also stays true even if the counts differ.
                TeldeNorSettings.CareerAreaDataReady = true;

                // Fail-safe to catch incomplete inserts
                if (_retryAttempts > 0 && ( objInsert != careerAreaList.Count || 
                                            SQLiteLinkResult + secondLevelLinkSave != careerAreaList.Count || 
                                            mocInsert != mappingsList.Count
                    ) )
                {
                    _retryAttempts--;

                    // Clearing the flag stops the recursive call below from returning at its first
                    // check.
                    TeldeNorSettings.CareerAreaDataReady = false;
                    if (objInsert != careerAreaList.Count || SQLiteLinkResult + secondLevelLinkSave != careerAreaList.Count)
                    {
                        _logger.LogInformation("COOL_CareerAreas.dat failed to process; retrying...");
                    }
                    if (mocInsert != mappingsList.Count)
                    {
                        _logger.LogInformation("COOL_CareerAreaMOCs.dat failed to process; retrying...");
                    }

                    // The recursive call rereads both files and enqueues a fresh task rather than
                    // retrying the inserts in place.
                    await ProcessDataFile();
                }
            });
        }

        private Guid GetCareerAreaById(int targetId)
        {
            var conn = _contentDatabaseAccessService.GetConnection();
            // Returns the LinkId of the stored career area with this Id. It falls back to the
            // optional searches category id when there is no connection or no such row.
            return conn?.Table<CareerArea>().FirstOrDefault(x => x.Id == targetId)?.LinkId ?? TeldeNorConstants.OptionalSearchesCategoryId;
        }

        private async Task<int> InsertAllObjectsAsync(IEnumerable<CareerArea> objectList)
        {
            var conn = await _contentDatabaseAccessService.GetAsyncConnection();
            if (conn == null)
            {
                // A zero count against a non-empty list fails the completeness check in the queued
                // task, which triggers a retry if any remain.
                return 0;
            }
            return await conn.InsertAllAsync(objectList);
        }

        private async Task<int> InsertAllMappingObjectsAsync(IEnumerable<CareerAreaMapping> objectList)
        {
            var conn = await _contentDatabaseAccessService.GetAsyncConnection();
            if (conn == null)
            {
                // As with the career area insert, zero here fails the mapping count check whenever
                // the mapping list is non-empty.
                return 0;
            }
            return await conn.InsertAllAsync(objectList);
        }
        #endregion
    }
}
