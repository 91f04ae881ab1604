/*
 * Loads job records from a data file into the content database once, guarded by a shared ready
 * flag in the settings. ProcessDataFile reads every record, sorts them by title, numbers their
 * link order, and then queues a background task. That task inserts jobs, content, content links,
 * links and job-to-MOC mappings. If any insert count differs from what it expects, the task clears
 * the flag and calls ProcessDataFile again, limited by a retry counter on the instance. The helper
 * methods return zero when no connection is available, so a missing connection also triggers a
 * retry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Threading.Tasks;
using Welrodex;
using Welrodex.Constants;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.TeldeNor.Job;
using Welrodex.Models.Utilities.TeldeNor;
using Welrodex.TeldeNor.Settings;
using Microsoft.Extensions.Logging;

namespace Welrodex.TeldeNor.Services
{
    public class JobService : IJobService
    {
        private readonly IContentDatabaseAccessService contentDatabaseAccessService;
        private readonly IFileAccessService fileAccessService;
        private readonly ILogger<JobService> logger;
        private readonly IBackgroundService teldeNorBackgroundService;
        private readonly ITeldeNorDatabaseService teldeNorDatabaseService;
        /// <summary>
        /// Remaining reprocessing attempts, starting at 2. Recursive retries on the same instance
        /// share this counter, so at most two extra runs happen.
        /// </summary>
        private int _retryAttempts;

        public JobService(IContentDatabaseAccessService contentDatabaseAccessService, IFileAccessService fileAccessService, ILogger<JobService> logger, IBackgroundService teldeNorBackgroundService, ITeldeNorDatabaseService teldeNorDatabaseService)
        {
            this.contentDatabaseAccessService = contentDatabaseAccessService;
            this.fileAccessService = fileAccessService;
            this.logger = logger;
            this.teldeNorBackgroundService = teldeNorBackgroundService;
            this.teldeNorDatabaseService = teldeNorDatabaseService;

            _retryAttempts = 2;
        }

        /// <summary>
        /// The returned Task completes once the work is queued. Database inserts happen later, when
        /// the background service runs the queued delegate.
        /// </summary>
        public async Task ProcessDataFile()
        {
            // already processed
            if (TeldeNorSettings.JobDataReady)
            {
                logger.LogInformation("COOL_Jobs.dat has already been processed");
                return;
            }

            string jobsFilePath = fileAccessService.CombinePaths(fileAccessService.CurrentConfigAssetsLocation,
                "COOLData", "COOL_Jobs.dat");

            if (!fileAccessService.FileExists(jobsFilePath))
            {
                throw new FileNotFoundException($"File {jobsFilePath} not found");
            }

            List<Job> objectList = new();

            await DataFileUtility.ReadAndProcessDataItems<Job>(jobsFilePath, x =>
            {
                objectList.Add(x);
            });

            // Sorting before numbering makes LinkOrder follow title order. For example, titles B,
            // A, C get orders 1, 0, 2. OrderBy is stable, so equal titles keep their file order.
            objectList = new List<Job>(objectList)
                        .OrderBy(x => x.Title)
                        .ToList();

            for (int i = 0; i < objectList.Count; i++)
            {
                objectList[i].LinkOrder = i;
            }

            // For each Code, the first record is kept, which is the one with the lowest LinkOrder.
            // objectList still holds every row, because the mappings below need every Code and
            // MocId pair.
            List<Job> uniqueObjectList = objectList
                .DistinctBy(x => x.Code)
                .ToList();

            logger.LogInformation("{type} objects to build: {count}", nameof(Job), uniqueObjectList.Count);
            logger.LogInformation("{type} objects to build: {count}", nameof(JobMapping), objectList.Count);

            teldeNorBackgroundService.BuildTasks.Enqueue(async () =>
            {
                // This yields the same records as uniqueObjectList, so the result is compared
                // against uniqueObjectList.Count.
                int jobCount = await InsertAllObjectsAsync(objectList.DistinctBy(x => x.Code));

                // The check below expects one Content row per unique job, so each grouping key
                // here is expected to be distinct per job.
                int contentCount = await teldeNorDatabaseService.InsertAllContentAsync(
                    uniqueObjectList
                        .GroupBy(x => new { x.ContentId, x.JobId })
                        .Select(x => new Content()
                        {
                            ContentId = x.Key.ContentId,
                            TargetId = x.Key.JobId,
                            ContentType = "JOB"
                        })
                );

                int contentLinkCount = await teldeNorDatabaseService.InsertAllContentLinkAsync(
                    uniqueObjectList
                        .GroupBy(x => new { x.ContentId, x.LinkId })
                        .Select(x => new ContentLink()
                        {
                            ContentLinkId = Guid.NewGuid(),
                            ContentId = x.Key.ContentId,
                            LinkId = x.Key.LinkId
                        })
                );

                // Each link reuses the job's JobId as its LinkId and sits under the fixed jobs
                // category. The sorted position supplies its order.
                int linkCount = await teldeNorDatabaseService.InsertAllLinkAsync(
                    uniqueObjectList
                        .GroupBy(x => new { x.JobId, x.Title, x.LinkOrder })
                        .Select(x => new Link()
                        {
                            LinkId = x.Key.JobId,
                            LinkParentId = TeldeNorConstants.JobsCategoryId,
                            LinkText = x.Key.Title,
                            LinkOrder = x.Key.LinkOrder,
                        })
                );

                // only insert each record once
                int c = await InsertAllMappingObjectsAsync(
                    objectList
                        .GroupBy(x => new { x.Code, x.MocId })
                        .Select(x => new JobMapping()
                        {
                            MappingId = Guid.NewGuid(),
                            Job = x.Key.Code,
                            Moc = x.Key.MocId
                        })
                );

                // The flag is set before the count check, so a matching run stays marked as done.
                // It is also set when retries are used up, even if the counts still differ.
                TeldeNorSettings.JobDataReady = true;

                if (_retryAttempts > 0)
                {
                    // The expected mapping count is the number of distinct (Code, MocId) pairs.
                    // With rows (A,1), (A,1) and (A,2), it expects 2.
                    if (jobCount != uniqueObjectList.Count || contentCount != uniqueObjectList.Count || contentLinkCount != uniqueObjectList.Count || linkCount != uniqueObjectList.Count || c != objectList.GroupBy(x => new { x.Code, x.MocId }).Count())
                    {
                        _retryAttempts--;
                        // The flag must be cleared first, or the recursive call would return at
                        // the already-processed check. The retry rereads the file and queues a new
                        // task.
                        TeldeNorSettings.JobDataReady = false;
                        logger.LogInformation("COOL_Jobs.dat failed to process; retrying...");
                        await ProcessDataFile();
                    }
                }
            });
        }

        private async Task<int> InsertAllObjectsAsync(IEnumerable<Job> objectList)
        {
            // A null connection makes the method return 0 instead of throwing, and the caller's
            // count comparison treats that as a failure.
            var connection = await contentDatabaseAccessService.GetAsyncConnection(null);
            if (connection is null)
            {
                return 0;
            }

            // runInTransaction wraps the whole batch in one transaction, and the method returns
            // the number of rows inserted.
            return await connection.InsertAllAsync(objectList, runInTransaction: true);
        }

        private async Task<int> InsertAllMappingObjectsAsync(IEnumerable<JobMapping> objectList)
        {
            // Same connection handling as InsertAllObjectsAsync, used here for JobMapping rows.
            var connection = await contentDatabaseAccessService.GetAsyncConnection(null);
            if (connection is null)
            {
                return 0;
            }

            return await connection.InsertAllAsync(objectList, runInTransaction: true);
        }
    }
}
