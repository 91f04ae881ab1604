/*
 * Loads related-site entries from their data file into the content database as PAGE content.
 * ProcessDataFile sorts entries by title and numbers LinkOrder. It then queues a background task
 * that inserts a Page row per site with the URL as its source, then Content, ContentLink and Link
 * rows. Each Link is parented under the section link that GetSectionLinkId chooses.
 * TeldeNorSettings.RelatedSitesDataReady and _retryAttempts give the same skip and count-checked
 * retry as the other loaders.
 */
using Welrodex.Constants;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.TeldeNor;
using Welrodex.Models.Utilities.TeldeNor;
using Welrodex.TeldeNor.Settings;
using Microsoft.Extensions.Logging;
using Link = Welrodex.Models.ContentDatabase.Link;
using Page = Welrodex.Models.ContentDatabase.Page;

namespace Welrodex.TeldeNor.Services;

/// <summary>
/// Services for handling Related Site data: each site becomes a PAGE link under its section of the Related Sites category
/// </summary>
public class RelatedSiteService : IRelatedSiteService
{
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService;
    private readonly IFileAccessService _fileAccessService;
    private readonly ILogger<RelatedSiteService> _logger;
    private readonly IBackgroundService _teldeNorBackgroundService;
    private readonly ITeldeNorDatabaseService _teldeNorDatabaseService;
    /// <summary>
    /// Per-instance retry budget, starting at 2.
    /// </summary>
    private int _retryAttempts;

    public RelatedSiteService(IContentDatabaseAccessService contentDatabaseAccessService,
        IFileAccessService fileAccessService, ILogger<RelatedSiteService> logger,
        IBackgroundService teldeNorBackgroundService, ITeldeNorDatabaseService teldeNorDatabaseService)
    {
        _contentDatabaseAccessService = contentDatabaseAccessService;
        _fileAccessService = fileAccessService;
        _logger = logger;
        _teldeNorBackgroundService = teldeNorBackgroundService;
        _teldeNorDatabaseService = teldeNorDatabaseService;
        _retryAttempts = 2;
    }

    /// <summary>
    ///     Process the COOL_RelatedSites.dat file
    /// </summary>
    public async Task ProcessDataFile()
    {
        if (TeldeNorSettings.RelatedSitesDataReady)
        {
            _logger.LogInformation("{file} has already been processed", TeldeNorConstants.RelatedSitesFileName);
            return;
        }

        var filePath = _fileAccessService.CombinePaths(_fileAccessService.CurrentConfigAssetsLocation,
            TeldeNorConstants.DefaultDataFolder, TeldeNorConstants.RelatedSitesFileName);
        if (!_fileAccessService.FileExists(filePath))
            throw new FileNotFoundException($"File {filePath} not found");

        var objectList = new List<RelatedSite>();
        await DataFileUtility.ReadAndProcessDataItems<RelatedSite>(filePath, x => objectList.Add(x));

        // Entries are not deduplicated, so repeated entries each produce rows. LinkOrder is
        // numbered across all sections. For example, A in section 1, B in section 2 and C in
        // section 1 get 0, 1 and 2, so section 1 holds orders 0 and 2.
        objectList = objectList.OrderBy(x => x.Title).ToList();

        for (var i = 0; i < objectList.Count; i++)
            objectList[i].LinkOrder = i;

        _logger.LogInformation("{type} objects to build: {count}", "RelatedSite", objectList.Count);

        _teldeNorBackgroundService.BuildTasks.Enqueue(async () =>
        {
            // Each Page row stores the site URL, and the Content row below points to it through
            // TargetId.
            var pageCount = await InsertAllPagesAsync(objectList.Select(x => new Page
            {
                PageId = x.PageId,
                PageSource = x.Url
            }));
            var contentCount = await _teldeNorDatabaseService.InsertAllContentAsync(objectList.Select(x => new Content
            {
                ContentId = x.ContentId,
                TargetId = x.PageId,
                ContentType = "PAGE"
            }));
            var contentLinkCount = await _teldeNorDatabaseService.InsertAllContentLinkAsync(objectList.Select(x => new ContentLink
            {
                ContentLinkId = Guid.NewGuid(),
                ContentId = x.ContentId,
                LinkId = x.LinkId
            }));
            // Each link's parent depends on the site's section text.
            var linkCount = await _teldeNorDatabaseService.InsertAllLinkAsync(objectList.Select(x => new Link
            {
                LinkId = x.LinkId,
                LinkParentId = GetSectionLinkId(x.Section),
                LinkText = x.Title,
                LinkOrder = x.LinkOrder
            }));

            // The flag stays true if retries are exhausted, even after a short insert.
            TeldeNorSettings.RelatedSitesDataReady = true;

            if (_retryAttempts <= 0)
                return;

            // Every count must equal the number of sites, or the task retries.
            if (pageCount == objectList.Count && contentCount == objectList.Count &&
                contentLinkCount == objectList.Count && linkCount == objectList.Count)
                return;

            _retryAttempts--;
            TeldeNorSettings.RelatedSitesDataReady = false;
            _logger.LogInformation("{file} failed to process; retrying...", TeldeNorConstants.RelatedSitesFileName);
            // Clearing the flag first lets this call reread the file and queue a fresh build.
            await ProcessDataFile();
        });
    }

    /// <summary>
    ///     Returns the id of the Related Sites link whose text matches the section; sites of an unknown section go straight under the category
    /// </summary>
    private static Guid GetSectionLinkId(string section)
    {
        // Matching is on trimmed, exact-case text. A null section produces a null switch value,
        // which falls to the discard arm and so goes under the category root.
        return section?.Trim() switch
        {
            TeldeNorConstants.DeiAndAntiExtremismLinkText => TeldeNorConstants.DeiAndAntiExtremismLinkId,
            TeldeNorConstants.EducationResourcesLinkText => TeldeNorConstants.EducationResourcesLinkId,
            TeldeNorConstants.GeneralCareerAndCredentialingInformationLinkText => TeldeNorConstants.GeneralCareerAndCredentialingInformationLinkId,
            TeldeNorConstants.ResourceSitesForVeteransLinkText => TeldeNorConstants.ResourceSitesForVeteransLinkId,
            TeldeNorConstants.ResourcesForCredentialingCostsLinkText => TeldeNorConstants.ResourcesForCredentialingCostsLinkId,
            TeldeNorConstants.TestVendorsLinkText => TeldeNorConstants.TestVendorsLinkId,
            TeldeNorConstants.TranslatingNavyKnowledgeToTheCivilianWorldLinkText => TeldeNorConstants.TranslatingNavyKnowledgeToTheCivilianWorldLinkId,
            TeldeNorConstants.UsNavyRecruitingAndTransitionLinkText => TeldeNorConstants.UsNavyRecruitingAndTransitionLinkId,
            _ => TeldeNorConstants.RelatedSitesCategoryId
        };
    }

    /// <summary>
    /// Returns 0 without a connection, which fails the count check and triggers a retry.
    /// </summary>
    private async Task<int> InsertAllPagesAsync(IEnumerable<Page> objectList)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return 0;

        return await connection.InsertAllAsync(objectList, true);
    }
}
