using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Services.Generic;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using SQLite;
using SQLitePCL;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Welrodex.Services.ContentDatabase;

public sealed class ContentDatabaseAccessService : IContentDatabaseAccessService
{
    #region Injected Dependencies

    /// <summary>
    /// The Database Support Service.
    /// </summary>
    private IDatabaseSupportService _databaseSupportService;
    /// <summary>
    /// The File Access Service.
    /// </summary>
    private IFileAccessService _fileAccessService;
    /// <summary>
    /// Logger Instance.
    /// </summary>
    private ILogger<ContentDatabaseAccessService> _logger;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="databaseSupportService">Database Support Service.</param>
    /// <param name="fileAccessService">The File Access Service.</param>
    /// <param name="logger">The Logger.</param>
    public ContentDatabaseAccessService(IDatabaseSupportService databaseSupportService,
        IFileAccessService fileAccessService,
        ILogger<ContentDatabaseAccessService> logger)
    {
        _databaseSupportService = databaseSupportService;
        _fileAccessService = fileAccessService;
        _logger = logger;
    }

    #endregion

    #region Class Variables

    /// <summary>
    /// Necessary flags for processing content databases; see here for more information: https://www.sqlite.org/c3ref/open.html
    /// </summary>
    private const SQLiteOpenFlags Flags = SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex | SQLiteOpenFlags.SharedCache;
    
    /// <summary>
    /// A collection of all known database model schemas; Welrodex uses code-first schemas exclusively.
    /// </summary>
    private static readonly Type[] DatabaseModelSchemas = 
    [
        typeof(Models.ContentDatabase.ApplicationSetting),
        typeof(Models.ContentDatabase.Category),
        typeof(Models.ContentDatabase.Command),
        typeof(Models.ContentDatabase.Content),
        typeof(Models.ContentDatabase.ContentLink),
        typeof(Models.ContentDatabase.CourseCompletionInfo),
        typeof(Models.ContentDatabase.Document),
        typeof(Models.ContentDatabase.Email),
        typeof(Models.ContentDatabase.Favorite),
        typeof(Models.ContentDatabase.Form),
        typeof(Models.ContentDatabase.Glossary),
        typeof(Models.ContentDatabase.GlossaryEntry),
        typeof(Models.ContentDatabase.Group),
        typeof(Models.ContentDatabase.Grouping),
        typeof(Models.ContentDatabase.Image),
        typeof(Models.ContentDatabase.Interface),
        typeof(Models.ContentDatabase.Link),
        typeof(Models.ContentDatabase.MatchingQuestionChoice),
        typeof(Models.ContentDatabase.MultipleChoiceQuestion),
        typeof(Models.ContentDatabase.Note),
        typeof(Models.ContentDatabase.Page),
        typeof(Models.ContentDatabase.Phone),
        typeof(Models.ContentDatabase.Question),
        typeof(Models.ContentDatabase.QuestionCategory),
        typeof(Models.ContentDatabase.Questionnaire),
        typeof(Models.ContentDatabase.QuestionnaireAttemptState),
        typeof(Models.ContentDatabase.QuestionnaireQuestionCategory),
        typeof(Models.ContentDatabase.QuestionnaireScore),
        typeof(Models.ContentDatabase.QuestionType),
        typeof(Models.ContentDatabase.RssFeed),
        typeof(Models.ContentDatabase.Tutorial),
        typeof(Models.ContentDatabase.Video),
        typeof(Models.ContentDatabase.ViewedContent),
    ];

    private static readonly Type[] TeldeNorDatabaseSchemas = 
    [
        typeof(Models.TeldeNor.Career.Career),
        typeof(Models.TeldeNor.Career.CareerMapping),
        typeof(Models.TeldeNor.CareerArea.CareerArea),
        typeof(Models.TeldeNor.CareerArea.CareerAreaMapping),
        typeof(Models.TeldeNor.CivEquiv.CivEquiv),
        typeof(Models.TeldeNor.CivEquiv.CivEquivMapping),
        typeof(Models.TeldeNor.Credential.Credential),
        typeof(Models.TeldeNor.Credential.CredentialMapping),
        typeof(Models.TeldeNor.Document.Document),
        typeof(Models.TeldeNor.Document.DocumentMapping),
        typeof(Models.TeldeNor.FedOcc.FedOcc),
        typeof(Models.TeldeNor.FedOcc.FedOccMapping),
        typeof(Models.TeldeNor.InDemand.InDemandCert),
        typeof(Models.TeldeNor.InDemand.InDemandMarinerLic),
        typeof(Models.TeldeNor.Job.Job),
        typeof(Models.TeldeNor.Job.JobMapping),
        typeof(Models.TeldeNor.Moc),
        typeof(Models.TeldeNor.Msc.Msc),
        typeof(Models.TeldeNor.Msc.MscMapping),
        typeof(Models.TeldeNor.Usmap.Usmap),
        typeof(Models.TeldeNor.Usmap.UsmapMapping),
    ];
    private SQLiteConnection? DatabaseConnection { get; set; }
    private SQLiteAsyncConnection? DatabaseAsyncConnection { get; set; }

    #endregion

    #region General Accessors

    /// <summary>
    /// Async check for a specific column.
    /// Useful for determining if a content database object supports a given feature.
    /// </summary>
    /// <param name="tableName">The table to look in.</param>
    /// <param name="columnName">The column to look for.</param>
    /// <returns>True if a column exists, otherwise false.</returns>
    public async Task<bool> DoesColumnExistAsync(string tableName, string columnName)
    {
        var query = $"PRAGMA table_info(\"{tableName?.Replace("\"", "\"\"")}\");";

        // query
        var connection = await GetAsyncConnection();

        // edge case where result is null
        if (connection is null)
        {
            return false;
        }

        // SQLiteConnection.ColumnInfo is currently ignored on this class so we have to do this manually
        var columns = await connection.QueryAsync<SQLiteConnection.ColumnInfo>(query);

        return columns.Any(c => c.Name == columnName);
    }

    #endregion

    #region Primary Functions

    public SQLiteConnection? GetConnection(string? path = null)
    {
        // return the existing database connection
        if (DatabaseConnection is not null)
        {
            return DatabaseConnection;
        }

        // get a db path if one wasn't provided at the call
        string? databasePath = path;
        if (databasePath is null)
        {
            databasePath = GetDatabasePath();

            // if db path is still null, return null
            if (databasePath is null)
            {
                return null;
            }
        }

        var connection = new SQLiteConnection(databasePath, Flags, storeDateTimeAsTicks: true);
        DatabaseConnection = connection;
        try
        {
            InitializeDatabase(connection);
        }
        catch
        {
            connection.Close();
            DatabaseConnection = null;
            throw;
        }
        _databaseSupportService.WaitForUnlock(databasePath);
        return DatabaseConnection;
    }
    public async Task<SQLiteAsyncConnection?> GetAsyncConnection(string? path = null)
    {
        // return the existing database connection
        if (DatabaseAsyncConnection is not null)
        {
            if (path is null || DatabaseAsyncConnection.DatabasePath == path)
            {
                return DatabaseAsyncConnection;
            }
            await DatabaseAsyncConnection.CloseAsync();
            DatabaseAsyncConnection = null;
        }

        // get a db path if one wasn't provided at the call
        var databasePath = path ?? GetDatabasePath();

        // if db path is still null, return null
        if (databasePath is null)
        {
            return null;
        }

        var connection = new SQLiteAsyncConnection(databasePath, Flags, storeDateTimeAsTicks: true);
        DatabaseAsyncConnection = connection;
        try
        {
            await InitializeDatabaseAsync(connection);
        }
        catch
        {
            await connection.CloseAsync();
            DatabaseAsyncConnection = null;
            throw;
        }
        await _databaseSupportService.WaitForUnlockAsync(databasePath);
        return DatabaseAsyncConnection;
    }
    private string? GetDatabasePath()
    {
        // read content database pointer file to determine which content db to load
        var dbPointerPath = _fileAccessService.CurrentConfigDatabaseLocation + "/dbPointer.txt";
        if (!_fileAccessService.FileExists(dbPointerPath))
        {
            return null;
        }
        var dbPointerContents = _fileAccessService.ReadAllText(dbPointerPath);

        // construct the path of the content database based off of the pointer contents
        var databasePath = _fileAccessService.CombinePaths(_fileAccessService.CurrentConfigDatabaseLocation, dbPointerContents);
        if (!_fileAccessService.FileExists(databasePath))
        {
            return null;
        }

        return databasePath;
    }
    private void InitializeDatabase(SQLiteConnection connection)
    {
        try
        {
            // rip if db doesn't exist
            if (!_fileAccessService.FileExists(connection.DatabasePath))
            {
                throw new FileNotFoundException("Database file not found.", connection.DatabasePath);
            }

            // create sqlite tables for the supplied model schemas
            connection.CreateTables(CreateFlags.ImplicitIndex, DatabaseModelSchemas);

            if (AppInfo.PackageName != "com.gallaro.teldenor")
            {
                return;
            }
            connection.CreateTables(CreateFlags.ImplicitIndex, TeldeNorDatabaseSchemas);
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
            throw;
        }
    }
    private async Task InitializeDatabaseAsync(SQLiteAsyncConnection connection)
    {
        try
        {
            if (!_fileAccessService.FileExists(connection.DatabasePath))
            {
                throw new FileNotFoundException("Database file not found.", connection.DatabasePath);
            }

            await connection.CreateTablesAsync(CreateFlags.ImplicitIndex, DatabaseModelSchemas);

            if (AppInfo.PackageName != "com.gallaro.teldenor")
            {
                return;
            }
            await connection.CreateTablesAsync(CreateFlags.ImplicitIndex, TeldeNorDatabaseSchemas);
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
            throw;
        }
    }
    private void ResetCourse()
    {
        var connection = GetConnection();
        if (connection == null)
        {
            throw new NullReferenceException("connection is null");
        }
        
        // clean out existing viewed content (questions, etc.)
        connection.DeleteAll<Models.ContentDatabase.CourseCompletionInfo>();
        connection.DeleteAll<Models.ContentDatabase.QuestionnaireScore>();
        connection.DeleteAll<Models.ContentDatabase.QuestionnaireAttemptState>();
        connection.DeleteAll<Models.ContentDatabase.ViewedContent>();
    }
    public async Task ResetCourseAsync()
    {
        var connection = await GetAsyncConnection();
        if (connection == null)
        {
            throw new NullReferenceException("connection is null");
        }

        // clean out existing viewed content (questions, etc.)
        await connection.DeleteAllAsync<Models.ContentDatabase.CourseCompletionInfo>();
        await connection.DeleteAllAsync<Models.ContentDatabase.QuestionnaireScore>();
        await connection.DeleteAllAsync<Models.ContentDatabase.QuestionnaireAttemptState>();
        await connection.DeleteAllAsync<Models.ContentDatabase.ViewedContent>();
    }
    public void CleanupAndShutdown()
    {
        // close and reset db connections
        Batteries_V2.Init();
        DatabaseConnection?.Close();
        DatabaseConnection = null;
        DatabaseAsyncConnection?.CloseAsync().GetAwaiter().GetResult();
        DatabaseAsyncConnection = null;
        SQLitePCL.raw.sqlite3_shutdown();

        // wait for everything to release
        Task.Delay(500).Wait();

        // clean up memory, wait
        GC.Collect();
        GC.WaitForPendingFinalizers();
        Task.Delay(500).Wait();
    }
    public async Task CleanupAndShutdownAsync()
    {
        // close and reset db connections
        Batteries_V2.Init();
        DatabaseConnection?.Close();
        DatabaseConnection = null;
        if (DatabaseAsyncConnection is not null)
        {
            await DatabaseAsyncConnection.CloseAsync();
        }
        DatabaseAsyncConnection = null;
        SQLitePCL.raw.sqlite3_shutdown();

        // wait for everything to release
        await Task.Delay(500);

        // clean up memory, wait
        GC.Collect();
        GC.WaitForPendingFinalizers();
        await Task.Delay(500);
    }

    /// <summary>
    /// Wrapper for inserting a batch of items into the async connection
    /// </summary>
    /// <typeparam name="T">An object</typeparam>
    /// <param name="items">A collection of T objects</param>
    /// <returns></returns>
    /// <exception cref="NullReferenceException"></exception>
    private async Task InsertAllAsync<T>(IEnumerable<T> items)
    {
        var connection = await GetAsyncConnection();
        if (connection == null)
        {
            throw new NullReferenceException("connection is null");
        }

        foreach (var item in items)
        {
            await connection.InsertAsync(item!);
        }
    }

    /// <summary>
    /// Given a source database and a destination database, create backups and move these backups to a temporary location.
    /// </summary>
    /// <param name="sourceDatabaseLocation"></param>
    /// <param name="tempDatabaseLocation"></param>
    /// <returns></returns>
    /// <exception cref="NullReferenceException"></exception>
    public async Task BackupCourseAsync(string sourceDatabaseLocation, string tempDatabaseLocation)
    {
        // connect to the source database
        var sourceConnection = await GetAsyncConnection(sourceDatabaseLocation);
        if (sourceConnection is null)
        {
            throw new NullReferenceException("sourceConnection is null");
        }

        // export important tables
        var viewedContent = await sourceConnection.Table<Models.ContentDatabase.ViewedContent>().ToListAsync();
        var questionnaireScores = await sourceConnection.Table<Models.ContentDatabase.QuestionnaireScore>().ToListAsync();
        var attemptStates = await sourceConnection.Table<Models.ContentDatabase.QuestionnaireAttemptState>().ToListAsync();
        var completionInfos = await sourceConnection.Table<Models.ContentDatabase.CourseCompletionInfo>().ToListAsync();

        // close connections and dump the memory
        await CleanupAndShutdownAsync();

        // connect to the destination database
        var destinationConnection = await GetAsyncConnection(tempDatabaseLocation);
        if (destinationConnection is null)
        {
            throw new NullReferenceException("destinationConnection is null");
        }

        // copy viewed content to destination
        await InsertAllAsync(viewedContent);

        // copy questionnaire scores to destination
        await InsertAllAsync(questionnaireScores);

        // copy questionnaire states to destination and move the saved state file to a temporary location
        foreach (var attemptState in attemptStates)
        {
            var statesDatabasePath = _fileAccessService.CombinePaths(_fileAccessService.GetCurrentConfigAssetsLocation(), _fileAccessService.GetFileName(attemptState.SavedStatePath));
            var statesJsonFilePath = _fileAccessService.GetFilePathWithoutExtension(statesDatabasePath);

            if (!string.IsNullOrEmpty(statesJsonFilePath))
            {
                var tempfilePath = _fileAccessService.CombinePaths(_fileAccessService.GetTempAssetLocation(), _fileAccessService.GetFileName(statesJsonFilePath));
                _fileAccessService.MoveFile(statesJsonFilePath, tempfilePath);
                await destinationConnection.InsertAsync(attemptState);
            }
        }

        // copy completion tickets to destination
        await InsertAllAsync(completionInfos);

        // close connections and dump the memory
        await CleanupAndShutdownAsync();
    }
    public async Task BackupFavoritesAsync(string sourceDatabasePath, string destinationDatabasePath)
    {
        // connect to source database
        var sourceConnection = await GetAsyncConnection(sourceDatabasePath);
        if (sourceConnection is null)
        {
            throw new NullReferenceException("sourceConnection is null");
        }

        // get favorites in source DB
        var existingFavoritesFromSource = await sourceConnection.Table<Models.ContentDatabase.Favorite>().ToListAsync();

        // close connections and dump the memory
        await CleanupAndShutdownAsync();

        // exit if nothing existing
        if (existingFavoritesFromSource is { Count: 0 })
        {
            return;
        }

        // clear user IDs for favorites
        foreach (var item in existingFavoritesFromSource)
        {
            if (item.UserId is not null)
            {
                item.UserId = null;
            }
        }

        // connect to destination database
        var destinationConnection = await GetAsyncConnection(destinationDatabasePath);
        if (destinationConnection is null)
        {
            throw new NullReferenceException("destinationConnection is null.");
        }

        // insert the backed up favorites into the destination connection
        await destinationConnection.InsertAllAsync(existingFavoritesFromSource);

        // close connections and dump the memory
        await CleanupAndShutdownAsync();
    }

    #endregion
}
