/*
 * Sets up and checks the TeldeNor part of the content database. InitializeTeldeNorTables writes a
 * fixed set of categories and links through the category and link services in three build steps,
 * and sets TeldeNorSettings.StructureReady only after all of them finish. VerifyDatafileImport
 * treats a non-empty Moc table as proof that imported data exists, and otherwise purges
 * TeldeNorSettings and reports false. The three InsertAll methods are bulk writers that
 * MscService.ProcessDataFile calls. That method compares the row counts they return with its own
 * expected totals to decide whether to retry.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.TeldeNor.Settings;
using Microsoft.Extensions.Logging;
using SQLite;

namespace Welrodex.TeldeNor.Services;

/// <summary>
/// Services for handling TeldeNor Database Interactions
/// </summary>
public class TeldeNorDatabaseService : ITeldeNorDatabaseService
{
    /// <summary>
    ///     Private instance of the content database access service object
    /// </summary>
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService;

    /// <summary>
    ///     Private instance of the category service object
    /// </summary>
    private readonly ICategoryService _categoryService;

    /// <summary>
    ///     Private instance of the link service object
    /// </summary>
    private readonly ILinkService _linkService;

    /// <summary>
    ///     Logger Instance
    /// </summary>
    private readonly ILogger<TeldeNorDatabaseService> _logger;


    /// <summary>
    ///     Public Constructor for the TeldeNor Database Service
    /// </summary>
    /// <param name="contentDatabaseAccessService">
    ///     Instance of the content database access service object
    /// </param>
    /// <param name="categoryService">
    ///     Instance of the category service object
    /// </param>
    /// <param name="linkService">
    ///     Instance of the link service object
    /// </param>
    /// <param name="logger">
    ///     Instance of the <see cref="ILogger{TCategoryName}" /> object
    /// </param>
    public TeldeNorDatabaseService(IContentDatabaseAccessService contentDatabaseAccessService,
        ICategoryService categoryService, ILinkService linkService, ILogger<TeldeNorDatabaseService> logger)
    {
        // The services are only stored here. No database work happens until a method is called, so
        // building this service does not need a live connection.
        _contentDatabaseAccessService = contentDatabaseAccessService;
        _categoryService = categoryService;
        _linkService = linkService;
        _logger = logger;
    }

    /// <summary>
    ///     Initialize the required tables
    /// </summary>
    /// <returns>
    ///     Async Task
    /// </returns>
    public async Task InitializeTeldeNorTables()
    {
        // Both catch blocks below log only the message and rethrow with a bare throw, so callers
        // still receive the original exception with its stack trace.
        try
        {
            // The connection is not used again in this method, because the build steps go through
            // the category and link services. Fetching it first means a null connection stops the
            // method before any category or link is written.
            var connection = await _contentDatabaseAccessService.GetAsyncConnection();
            // This NullReferenceException is caught by the general Exception handler below, logged
            // and rethrown to the caller.
            if (connection is null)
                throw new NullReferenceException("AppConfiguration database connection returned null");

            // The three build steps do not depend on each other's output. The hidden structure
            // matters beyond this class, though: it creates the Military link that MscService
            // later uses as the parent of every imported MSC link.
            await BuildHiddenCategoryStructure();
            await BuildOptionalSearchStructure();
            await BuildRelatedSiteStructure();

            // This flag is set only after all three build steps return. If any of them throws,
            // control jumps to a catch block and the flag is left unchanged.
            TeldeNorSettings.StructureReady = true;
        }
        catch (SQLiteException ex)
        {
            // SQLiteException derives from Exception, so it has to be caught first to reach this
            // handler. Its handling here is the same as in the general handler.
            _logger.LogError("Exception: {message}", ex.Message);
            throw;
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
            throw;
        }
    }

    /// <summary>
    ///     Verify TeldeNor data from the data file has been successfully imported
    /// </summary>
    /// <returns>
    ///     Boolean indicator
    /// </returns>
    public async Task<bool> VerifyDatafileImport()
    {
        // This method uses the same connection check and the same log-and-rethrow structure as
        // InitializeTeldeNorTables.
        try
        {
            var connection = await _contentDatabaseAccessService.GetAsyncConnection();
            if (connection is null)
                throw new NullReferenceException("AppConfiguration database connection returned null");

            // The whole Moc table is loaded only to test whether it has any rows. A non-empty
            // table is taken to mean the data file import succeeded.
            var moc = await connection.Table<global::Welrodex.Models.TeldeNor.Moc>().ToListAsync();
            // A null result and an empty list both fall through to the purge below.
            if (moc is not null && moc.Count > 0)
                return true;

            // With no Moc rows, the stored TeldeNor settings are purged before false is returned,
            // so the caller sees both a false result and cleared settings.
            TeldeNorSettings.Purge();
            return false;
        }
        catch (SQLiteException ex)
        {
            // The only difference from the general handler below is the SQLiteException prefix in
            // the log message.
            _logger.LogError("SQLiteException: {message}", ex.Message);
            throw;
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
            throw;
        }
    }

    /// <summary>
    ///     Insert all <see cref="Content" /> objects asynchronously
    /// </summary>
    /// <param name="objectList">
    ///     List of <see cref="Content" /> objects to be inserted
    /// </param>
    /// <returns>
    ///     Completed task
    /// </returns>
    public async Task<int> InsertAllContentAsync(IEnumerable<Content> objectList)
    {
        // A null connection gives 0 instead of an exception. MscService treats any count that
        // differs from its expected total as a failed build and reprocesses while its retry
        // counter is above zero.
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return 0;

        // With true, sqlite-net's InsertAllAsync runs the whole batch in one transaction and
        // returns the number of rows inserted. A failure partway through rolls the batch back and
        // throws instead of leaving partial rows. For example, 120 unique MSC records passed in
        // should return 120.
        return await connection.InsertAllAsync(objectList, true);
    }

    /// <summary>
    ///     Insert all <see cref="ContentLink" /> objects asynchronously
    /// </summary>
    /// <param name="objectList">
    ///     List of <see cref="ContentLink" /> objects to be inserted
    /// </param>
    /// <returns>
    ///     Completed task
    /// </returns>
    public async Task<int> InsertAllContentLinkAsync(IEnumerable<ContentLink> objectList)
    {
        // This follows the same pattern as InsertAllContentAsync: a null connection returns 0,
        // which MscService reads as a count mismatch.
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return 0;

        // The whole batch runs in one transaction, and the inserted row count is the result.
        // MscService checks it against its number of unique MSC codes.
        return await connection.InsertAllAsync(objectList, true);
    }

    /// <summary>
    ///     Insert all <see cref="Link" /> objects asynchronously
    /// </summary>
    /// <param name="objectList">
    ///     List of <see cref="Link" /> objects to be inserted
    /// </param>
    /// <returns>
    ///     Completed task
    /// </returns>
    public async Task<int> InsertAllLinkAsync(IEnumerable<Link> objectList)
    {
        // This follows the same null-connection rule as the other InsertAll methods.
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
            return 0;

        // Links inserted here by MscService carry LinkParentId set to the Military link that
        // BuildHiddenCategoryStructure creates. Their count is compared against the unique MSC
        // total.
        return await connection.InsertAllAsync(objectList, true);
    }

    /// <summary>
    ///     Build the default structure of hidden <see cref="Category" /> objects
    /// </summary>
    /// <returns>
    ///     Completed task
    /// </returns>
    private async Task BuildHiddenCategoryStructure()
    {
        // Hidden categories use CategoryOrder 50 through 57, after the visible Optional Searches
        // (1) and Related Sites (2) categories. Each hidden category sets both
        // CategoryHideGlobally and CategoryAutoLaunch.
        await _categoryService.AddUpdateAsync(new Category
        {
            CategoryId = Constants.TeldeNorConstants.BibliographyCategoryId,
            CategoryTitle = "Advancement Exam Bibliography",
            CategoryImageUrl = "html/images/category_icons/bib.png",
            CategoryAutoLaunch = true,
            CategoryHideGlobally = true,
            CategoryOrder = 50
        }, true);
        // This category is written before the three links that name it as LinkParentId, so each of
        // those links is added after its parent category.
        await _categoryService.AddUpdateAsync(new Category
        {
            CategoryId = Constants.TeldeNorConstants.CivilianRelatedOccupationCategoryId,
            CategoryTitle = "Civilian Related Occupations",
            CategoryImageUrl = "html/images/category_icons/mynextmove.png",
            CategoryAutoLaunch = true,
            CategoryHideGlobally = true,
            CategoryOrder = 51
        }, true);
        // Civilian, Federal and Military take LinkOrder 0, 1 and 2 under the civilian related
        // occupations category. All three disable favorites and are excluded from search results.
        await _linkService.AddUpdateLinkAsync(new Link
        {
            LinkId = Constants.TeldeNorConstants.CivilianId,
            LinkText = "Civilian",
            LinkDisableFavorites = true,
            LinkExcludeFromSearchResults = true,
            LinkParentId = Constants.TeldeNorConstants.CivilianRelatedOccupationCategoryId,
            LinkActionIconImage = "html/images/civilian_icon.png",
            LinkOrder = 0
        }, tryUpdate: true);
        await _linkService.AddUpdateLinkAsync(new Link
        {
            LinkId = Constants.TeldeNorConstants.FederalId,
            LinkText = "Federal",
            LinkDisableFavorites = true,
            LinkExcludeFromSearchResults = true,
            LinkParentId = Constants.TeldeNorConstants.CivilianRelatedOccupationCategoryId,
            LinkActionIconImage = "html/images/federal_icon.png",
            LinkOrder = 1
        }, tryUpdate: true);
        // MilitaryId is also the LinkParentId that MscService.ProcessDataFile gives every imported
        // MSC link, so the MSC entries hang beneath this link. It uses the same msc_icon.png image
        // that those entries use as their secondary icon.
        await _linkService.AddUpdateLinkAsync(new Link
        {
            LinkId = Constants.TeldeNorConstants.MilitaryId,
            LinkText = "Military",
            LinkDisableFavorites = true,
            LinkExcludeFromSearchResults = true,
            LinkParentId = Constants.TeldeNorConstants.CivilianRelatedOccupationCategoryId,
            LinkActionIconImage = "html/images/msc_icon.png",
            LinkOrder = 2
        }, tryUpdate: true);
        // Credentials, JST, Rating Information Card, LaDR/OaRS, Mocs and USMAP continue the hidden
        // sequence at orders 52 to 57. No links are attached to them in this method.
        await _categoryService.AddUpdateAsync(new Category
        {
            CategoryId = Constants.TeldeNorConstants.CredentialCategoryId,
            CategoryTitle = "Credentials",
            CategoryImageUrl = "html/images/category_icons/credentials.png",
            CategoryAutoLaunch = true,
            CategoryHideGlobally = true,
            CategoryOrder = 52
        }, true);
        await _categoryService.AddUpdateAsync(new Category
        {
            CategoryId = Constants.TeldeNorConstants.JstCategoryId,
            CategoryTitle = "JST",
            CategoryImageUrl = "html/images/category_icons/jst.png",
            CategoryAutoLaunch = true,
            CategoryHideGlobally = true,
            CategoryOrder = 53
        }, true);
        await _categoryService.AddUpdateAsync(new Category
        {
            CategoryId = Constants.TeldeNorConstants.RatingInfoCategoryId,
            CategoryTitle = "Rating Information Card",
            CategoryImageUrl = "html/images/category_icons/ratinginformationcard.png",
            CategoryAutoLaunch = true,
            CategoryHideGlobally = true,
            CategoryOrder = 54
        }, true);
        await _categoryService.AddUpdateAsync(new Category
        {
            CategoryId = Constants.TeldeNorConstants.LadrCategoryId,
            CategoryTitle = "LaDR/OaRS",
            CategoryImageUrl = "html/images/category_icons/ladr.png",
            CategoryAutoLaunch = true,
            CategoryHideGlobally = true,
            CategoryOrder = 55
        }, true);
        // Unlike the other hidden categories, Mocs sets no CategoryImageUrl.
        await _categoryService.AddUpdateAsync(new Category
        {
            CategoryId = Constants.TeldeNorConstants.MocCategoryId,
            CategoryTitle = "Mocs",
            CategoryAutoLaunch = true,
            CategoryHideGlobally = true,
            CategoryOrder = 56
        }, true);
        // At CategoryOrder 57, USMAP is the last of the hidden categories.
        await _categoryService.AddUpdateAsync(new Category
        {
            CategoryId = Constants.TeldeNorConstants.UsmapCategoryId,
            CategoryTitle = "USMAP",
            CategoryImageUrl = "html/images/category_icons/usmap.png",
            CategoryAutoLaunch = true,
            CategoryHideGlobally = true,
            CategoryOrder = 57
        }, true);
    }

    /// <summary>
    ///     Build the optional searches category and populate the default structure with <see cref="Link" /> objects
    /// </summary>
    /// <returns>
    ///     Completed task
    /// </returns>
    private async Task BuildOptionalSearchStructure()
    {
        // Optional Searches is expandable but, unlike Related Sites, does not set
        // CategoryAutoLaunch. Its four links take LinkOrder 0 to 3 beneath it.
        await _categoryService.AddUpdateAsync(new Category
        {
            CategoryId = Constants.TeldeNorConstants.OptionalSearchesCategoryId,
            CategoryTitle = "Optional Searches",
            CategoryImageUrl = "html/images/category_icons/optional_search.png",
            CategoryIsExpandable = true,
            CategoryOrder = 1
        }, true);
        // These links set no favorite, search or hidden flags, so those properties keep whatever
        // defaults Link gives them.
        await _linkService.AddUpdateLinkAsync(new Link
        {
            LinkId = Constants.TeldeNorConstants.NavyCareerAreaOfficerLinkId,
            LinkParentId = Constants.TeldeNorConstants.OptionalSearchesCategoryId,
            LinkText = "Navy Career Area - Officer",
            LinkOrder = 0
        }, tryUpdate: true);
        await _linkService.AddUpdateLinkAsync(new Link
        {
            LinkId = Constants.TeldeNorConstants.NavyCareerAreaEnlistedLinkId,
            LinkParentId = Constants.TeldeNorConstants.OptionalSearchesCategoryId,
            LinkText = "Navy Career Area - Enlisted",
            LinkOrder = 1
        }, tryUpdate: true);
        // Here LinkText is assigned before LinkParentId. The order of assignments in an object
        // initializer does not change the link that gets stored.
        await _linkService.AddUpdateLinkAsync(new Link
        {
            LinkId = Constants.TeldeNorConstants.InDemandByCareerOfficerLinkId,
            LinkText = "In Demand By Career Area - Officer",
            LinkParentId = Constants.TeldeNorConstants.OptionalSearchesCategoryId,
            LinkOrder = 2
        }, tryUpdate: true);
        await _linkService.AddUpdateLinkAsync(new Link
        {
            LinkId = Constants.TeldeNorConstants.InDemandByCareerEnlistedLinkId,
            LinkText = "In Demand By Career Area - Enlisted",
            LinkParentId = Constants.TeldeNorConstants.OptionalSearchesCategoryId,
            LinkOrder = 3
        }, tryUpdate: true);
    }

    /// <summary>
    ///     Build the related sites category and populate the default structure with <see cref="Link" /> objects
    /// </summary>
    /// <returns>
    ///     Completed task
    /// </returns>
    private async Task BuildRelatedSiteStructure()
    {
        // Related Sites is created before the eight links that name it as parent, which take
        // LinkOrder 0 to 7.
        await _categoryService.AddUpdateAsync(new Category
        {
            CategoryId = Constants.TeldeNorConstants.RelatedSitesCategoryId,
            CategoryTitle = "Related Sites",
            CategoryImageUrl = "html/images/category_icons/related_sites.png",
            CategoryAutoLaunch = true,
            CategoryIsExpandable = true,
            CategoryOrder = 2
        }, true);
        // This is the only link in this method that sets LinkIsHidden, and it also disables
        // favorites and search. The remaining related site links set both of those flags to false
        // explicitly.
        await _linkService.AddUpdateLinkAsync(new Link
        {
            LinkId = Constants.TeldeNorConstants.DeiAndAntiExtremismLinkId,
            LinkText = "Diversity, Equity and Inclusion, and Anti-Extremism",
            LinkDisableFavorites = true,
            LinkExcludeFromSearchResults = true,
            LinkIsHidden = true,
            LinkParentId = Constants.TeldeNorConstants.RelatedSitesCategoryId,
            LinkOrder = 0
        }, tryUpdate: true);
        // Setting the two flags to false explicitly means AddUpdateLinkAsync receives the same
        // values for every visible related site link.
        await _linkService.AddUpdateLinkAsync(new Link
        {
            LinkId = Constants.TeldeNorConstants.EducationResourcesLinkId,
            LinkText = "Education Resources",
            LinkDisableFavorites = false,
            LinkExcludeFromSearchResults = false,
            LinkParentId = Constants.TeldeNorConstants.RelatedSitesCategoryId,
            LinkOrder = 1
        }, tryUpdate: true);
        await _linkService.AddUpdateLinkAsync(new Link
        {
            LinkId = Constants.TeldeNorConstants.GeneralCareerAndCredentialingInformationLinkId,
            LinkText = "General Career and Credentialing Information",
            LinkDisableFavorites = false,
            LinkExcludeFromSearchResults = false,
            LinkParentId = Constants.TeldeNorConstants.RelatedSitesCategoryId,
            LinkOrder = 2
        }, tryUpdate: true);
        await _linkService.AddUpdateLinkAsync(new Link
        {
            LinkId = Constants.TeldeNorConstants.ResourceSitesForVeteransLinkId,
            LinkText = "Resource Sites for Veterans",
            LinkDisableFavorites = false,
            LinkExcludeFromSearchResults = false,
            LinkParentId = Constants.TeldeNorConstants.RelatedSitesCategoryId,
            LinkOrder = 3
        }, tryUpdate: true);
        await _linkService.AddUpdateLinkAsync(new Link
        {
            LinkId = Constants.TeldeNorConstants.ResourcesForCredentialingCostsLinkId,
            LinkText = "Resources for Credentialing Costs",
            LinkDisableFavorites = false,
            LinkExcludeFromSearchResults = false,
            LinkParentId = Constants.TeldeNorConstants.RelatedSitesCategoryId,
            LinkOrder = 4
        }, tryUpdate: true);
        await _linkService.AddUpdateLinkAsync(new Link
        {
            LinkId = Constants.TeldeNorConstants.TestVendorsLinkId,
            LinkText = "Test Vendors",
            LinkDisableFavorites = false,
            LinkExcludeFromSearchResults = false,
            LinkParentId = Constants.TeldeNorConstants.RelatedSitesCategoryId,
            LinkOrder = 5
        }, tryUpdate: true);
        await _linkService.AddUpdateLinkAsync(new Link
        {
            LinkId = Constants.TeldeNorConstants.TranslatingNavyKnowledgeToTheCivilianWorldLinkId,
            LinkText = "Translating Navy Knowledge to the Civilian World",
            LinkDisableFavorites = false,
            LinkExcludeFromSearchResults = false,
            LinkParentId = Constants.TeldeNorConstants.RelatedSitesCategoryId,
            LinkOrder = 6
        }, tryUpdate: true);
        // LinkOrder 7 is the highest order value among the Related Sites links set up here.
        await _linkService.AddUpdateLinkAsync(new Link
        {
            LinkId = Constants.TeldeNorConstants.UsNavyRecruitingAndTransitionLinkId,
            LinkText = "U.S. Navy Recruiting and Transition",
            LinkDisableFavorites = false,
            LinkExcludeFromSearchResults = false,
            LinkParentId = Constants.TeldeNorConstants.RelatedSitesCategoryId,
            LinkOrder = 7
        }, tryUpdate: true);
    }
}
