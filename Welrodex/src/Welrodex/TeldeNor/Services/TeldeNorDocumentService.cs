using Welrodex.Constants;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.TeldeNor.Document;
using Welrodex.Models.Utilities.TeldeNor;
using Welrodex.TeldeNor.Settings;
using Microsoft.Extensions.Logging;
using Document = Welrodex.Models.TeldeNor.Document.Document;

namespace Welrodex.TeldeNor.Services;

/// <summary>
/// Service which handles processing document data, inserting into the database, and retrieving that data
/// </summary>
public class TeldeNorDocumentService :
    ITeldeNorDocumentService
{
    /// <summary>
    /// Instance of the access service to access ContentDatabase
    /// </summary>
    private readonly IContentDatabaseAccessService                   _contentDatabaseAccessService;
    private readonly IFavoriteService                                _favoriteService;
    /// <summary>
    /// Instance of the file access service
    /// </summary>
    private readonly IFileAccessService                              _fileAccessService;
    /// <summary>
    /// Instance of the logger
    /// </summary>
    private readonly ILogger<TeldeNorDocumentService>                _logger;
    /// <summary>
    /// Instance of the background service
    /// </summary>
    private readonly IBackgroundService                              _teldeNorBackgroundService;
    /// <summary>
    /// Instance of the database service
    /// </summary>
    private readonly ITeldeNorDatabaseService                        _teldeNorDatabaseService;
    /// <summary>
    /// Counter for retrying the file process
    /// </summary>
    private int _retryAttempts;
    /// <summary>
    /// Type lists of the current file still to be inserted whole; the data is ready when none is left
    /// </summary>
    private int _typeListsLeft;

    /// <summary>
    /// Standard Constructor
    /// </summary>
    /// <param name="contentDatabaseAccessService">inject the content access service</param>
    /// <param name="favoriteService">Inject the favorite service</param>
    /// <param name="fileAccessService">Inject the file access service</param>
    /// <param name="logger">Inject the logger</param>
    /// <param name="teldeNorBackgroundService">inject the TeldeNorBackgroundService</param>
    /// <param name="teldeNorDatabaseService">inject TeldeNorDatabaseService</param>
    public TeldeNorDocumentService(IContentDatabaseAccessService            contentDatabaseAccessService,
                                   IFavoriteService                         favoriteService,
                                   IFileAccessService                       fileAccessService,
                                   ILogger<TeldeNorDocumentService>         logger,
                                   IBackgroundService                       teldeNorBackgroundService,
                                   ITeldeNorDatabaseService                 teldeNorDatabaseService)
    {
        _contentDatabaseAccessService      = contentDatabaseAccessService;
        _favoriteService                   = favoriteService;
        _fileAccessService                 = fileAccessService;
        _logger                            = logger;
        _teldeNorBackgroundService         = teldeNorBackgroundService;
        _teldeNorDatabaseService           = teldeNorDatabaseService;
        _retryAttempts                     = 2;
    }
    
    /// <summary>
    /// Retrieves a list of documents associated with a given MOC identifier from the content database.
    /// </summary>
    /// <param name="target">The MOC identifier used to filter the documents.</param>
    /// <returns>A task representing the asynchronous operation, with a result of a list of Document objects associated with the specified MOC.</returns>
    /// <returns>An empty list if the database connection is invalid or no matching documents are found.</returns>
    public async Task<List<Document>> GetByMoc(int? target)
    {
        //  Get the database connection
        if (await _contentDatabaseAccessService.GetAsyncConnection() is not { } connection)
        {
            //  Return an empty list if the connection fails
            return [];
        }

        //  Declare the list to store Document objects
        var objectList = new List<Document>();

        //  Retrieve the DocumentMapping list associated with the target MOC
        var mapList = await connection.Table<DocumentMapping>().Where(x => x.Moc == target).ToListAsync();
        

        //  Iterate through each DocumentMapping and retrieve the corresponding Document
        foreach (var map in mapList)
        {
            if (await GetByDocumentId(map.Document) is { } document)
            {
                objectList.Add(document);
            }
        }
        
        //  Return the objectList sorted by document display name
        return objectList.OrderBy(x => x.DocumentDisplayName).ToList();
    }
    
    /// <summary>
    /// Retrieves a document associated with a given document ID from the content database.
    /// </summary>
    /// <param name="target">The document ID used to filter the documents.</param>
    /// <returns>A task representing the asynchronous operation, with a result of the Document matching the specified document ID.</returns>
    /// <returns>Null if the database connection is invalid or no matching document is found.</returns>
    private async Task<Document?> GetByDocumentId(Guid target)
    {
        //  Get the database connection
        if (await _contentDatabaseAccessService.GetAsyncConnection() is not { } connection)
        {
            //  Return null if the connection fails
            return null;
        }

        //  Retrieve the first Document that matches the target Document ID
        return await connection.Table<Document>().FirstOrDefaultAsync(x => x.DocumentId == target);
    }
    
    
    /// <summary>
    /// Retrieves the content by ID from the content database.
    /// </summary>
    /// <param name="target">The guid of the target entity</param>
    /// <returns>An instance of Link</returns>
    /// <returns>Null if the database connection is invalid or does not contain the requested document</returns> 
    public async Task<Link?> GetLink(Guid target)
    {
        //  Get the database connection
        if (await _contentDatabaseAccessService.GetAsyncConnection() is not { } connection)
        {
            //  Return null if the connection fails
            return null;
        }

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
    
    
    /// <summary>
    /// Method to Get Favorite for a target by ID from the content database.
    /// </summary>
    /// <param name="target">The guid of the target entity</param>
    /// <returns>True if a favorite exists for the target's link</returns>
    /// <returns>False if the database connection is invalid or the target has no link</returns>
    public async Task<bool> CheckFavoriteStatus(Guid target)
    {
        //  Get the database connection
        if (await _contentDatabaseAccessService.GetAsyncConnection() is not { } connection)
        {
            return false;
        }
        
        //  Retrieve the Link that belongs to the target
        var linkIdOrNull = await GetLink(target);

        if (linkIdOrNull is null)
        {
            return false;
        }

        return await _favoriteService.DoesFavoriteExistForLinkAsync(linkIdOrNull.LinkId);
    }
    
    /// <summary>
    /// Method to process the document data file
    /// </summary>
    public async Task ProcessDataFile()
    {
        //  If the document data ready,  return early
        if (TeldeNorSettings.DocumentDataReady)
        {
            _logger.LogInformation("COOL_Documents.dat has already been processed");
            return;
        }

        var path = _fileAccessService.CombinePaths
        (
            _fileAccessService.CurrentConfigAssetsLocation,
            "COOLData",
            @"COOL_Documents.dat"
        );
        if (!_fileAccessService.FileExists(path))
        {
            throw new FileNotFoundException($"File {path} not found");
        }
        
        //  Declare the list which will retain all the Document objects
        var objectList = new List<Document>();
        
        //  Read and Process the Data file
        await DataFileUtility.ReadAndProcessDataItems<Document>(path, x => objectList.Add(x));

        //  Filter out the objects of each type and order them by their name
        var rateInfoList = new List<Document>(objectList)
                          .Where(x => x.DocType == TeldeNorDocumentType.RatingInfo)
                          .OrderBy(x => x.DocumentDisplayName)
                          .ToList();
        for (var i = 0; i < rateInfoList.Count; i++)
        {
            rateInfoList[i].LinkOrder = i;
        }
        //  Process each subgroup list
        _typeListsLeft = 3;
        ProcessTypeList(rateInfoList, TeldeNorDocumentType.RatingInfo);
        
        var ladrList = new List<Document>(objectList)
                      .Where(x => x.DocType == TeldeNorDocumentType.Ladr)
                      .OrderBy(x => x.DocumentDisplayName)
                      .ToList();
        for (var i = 0; i < ladrList.Count; i++)
        {
            ladrList[i].LinkOrder = i;
        }
        ProcessTypeList(ladrList, TeldeNorDocumentType.Ladr);
        
        //  Process each subgroup list
        var jstList = new List<Document>(objectList)
                     .Where(x => x.DocType == TeldeNorDocumentType.Jst)
                     .OrderBy(x => x.DocumentDisplayName)
                     .ToList();
        for (var i = 0; i < jstList.Count; i++)
        {
            jstList[i].LinkOrder = i;
        }
        ProcessTypeList(jstList, TeldeNorDocumentType.Jst);
    }
    
    
    /// <summary>
    /// Method to process the type list into database entries and make them available
    /// </summary>
    /// <param name="typeList">The type of list to insert into the database</param>
    /// <param name="docType">The document type</param>
    private void ProcessTypeList(List<Document> typeList, TeldeNorDocumentType docType)
    {
        //  Log the number of objects to build
        _logger.LogInformation("{type} - {subType} objects to build: {count}", "Document", docType, typeList.Count);

        _teldeNorBackgroundService.BuildTasks.Enqueue(async () =>
        {
            //  Insert all gathered documents into the document database
            var documentCount = await InsertAllObjectsAsync(typeList.Select(x => new Document() 
                                                                      { 
                                                                          DocumentId          = x.DocumentId,
                                                                          DocType = x.DocType,
                                                                          DocumentDisplayName = x.DocumentDisplayName,
                                                                          DocumentLocation    = x.DocumentLocation
                                                                      }
                                                                 )
                                                            );

            //  Insert all gathered content into the db

            var contentCount = await _teldeNorDatabaseService.InsertAllContentAsync(
                typeList.GroupBy(x => new { x.ContentId, ParentId = x.DocumentId }).Select(
                    x =>
                        new Content
                        {
                            ContentId = x.Key.ContentId,
                            TargetId  = x.Key.ParentId,
                            ContentType = "DOCUMENT"
                        }));

            var contentLinkCount = await _teldeNorDatabaseService.InsertAllContentLinkAsync
            (
                typeList.GroupBy(x => new { x.ContentId, x.LinkId })
                        .Select(x =>
                             new ContentLink()
                             {
                                 ContentLinkId = Guid.NewGuid(),
                                 ContentId = x.Key.ContentId,
                                 LinkId    = x.Key.LinkId
                             }
                         )
            );

            var linkCount = await _teldeNorDatabaseService.InsertAllLinkAsync
            (
                 typeList.GroupBy(x => new { x.LinkId, x.DocType, x.DocumentDisplayName, x.LinkOrder })
                        .Select(x =>
                             new Link()
                             {
                                 LinkId                 = x.Key.LinkId,
                                 LinkParentId = x.Key.DocType switch
                                 {
                                     TeldeNorDocumentType.Ladr           => TeldeNorConstants.LadrCategoryId,
                                     TeldeNorDocumentType.RatingInfo     => TeldeNorConstants.RatingInfoCategoryId,
                                     TeldeNorDocumentType.Jst            => TeldeNorConstants.JstCategoryId,
                                     _                                   => Guid.Empty
                                 } ,
                                 LinkText               = x.Key.DocumentDisplayName,
                                 LinkOrder = x.Key.LinkOrder,
                                 LinkSecondaryIconImage = x.Key.DocType switch
                                 {
                                     TeldeNorDocumentType.Ladr       => "html/images/category_icons/ladr.png",
                                     TeldeNorDocumentType.RatingInfo => "html/images/category_icons/ratinginformationcard.png",
                                     TeldeNorDocumentType.Jst        => "html/images/category_icons/jst.png",
                                     _                               => null
                                 }
                             }
                         )
            );

            //  Insert all the mapping objects into the database

              var mappingCount = await InsertAllMappingObjectsAsync(typeList.GroupBy(x => new { x.DocumentId, MocId = x.MocId })
                                                          .Select(x =>
                                                                       new DocumentMapping()
                                                                       {
                                                                           MappingId = Guid.NewGuid(),
                                                                           Document  = x.Key.DocumentId,
                                                                           Moc       = x.Key.MocId
                                                                       }
                                                                  )
                                                         );

            //  Set the Database state once the inserts of all three type lists have completed with matching counts
            if (documentCount    == typeList.Count &&
                contentCount     == typeList.Count &&
                contentLinkCount == typeList.Count &&
                linkCount        == typeList.Count &&
                mappingCount     == typeList.Count &&
                --_typeListsLeft == 0)
            {
                TeldeNorSettings.DocumentDataReady = true;
            }

            //  If counts do not match and retry's are larger than 0, process the data file once more
            if (_retryAttempts > 0)
            {
                
                if (documentCount  != typeList.Count   || 
                    contentCount      != typeList.Count   ||
                    contentLinkCount  != typeList.Count   ||
                    linkCount         != typeList.Count   ||
                    mappingCount      != typeList.Count   )
                {
                    _retryAttempts--;
                    TeldeNorSettings.DocumentDataReady = false;
                    
                    _logger.LogInformation("COOL_Documents.dat failed to process; retrying...");
                    await ProcessDataFile();
                }
            }
        }
    );
    }
    
    /// <summary>
    /// Method to insert a collection of Document objects into the database
    /// </summary>
    /// <param name="objectList">The list of Document objects to insert</param>
    /// <returns>A count of objects inserted</returns>
    /// <returns>0 if the database is unable to be authenticated</returns>
    private async Task<int> InsertAllObjectsAsync(IEnumerable<Document> objectList)
    {
        //  Get the database connection
        if (await _contentDatabaseAccessService.GetAsyncConnection() is not { } connection)
        {
            //  Return 0 if the connection fails
            return 0;
        }

        return await connection.InsertAllAsync(objectList);
    }
    
    /// <summary>
    /// Method to insert a collection of DocumentMapping objects into the database
    /// </summary>
    /// <param name="objectList">The list of DocumentMapping objects to insert</param>
    /// <returns>A count of objects inserted</returns>
    /// <returns>0 if the database is unable to be authenticated</returns>
    private async Task<int> InsertAllMappingObjectsAsync(IEnumerable<DocumentMapping> objectList)
    {
        //  Get the database connection
        if (await _contentDatabaseAccessService.GetAsyncConnection() is not { } connection)
        {
            //  Return 0 if the connection fails
            return 0;
        }

        return await connection.InsertAllAsync(objectList);
    }
}
