using Microsoft.Extensions.Logging;

// ReSharper disable once CheckNamespace

namespace Welrodex.Services.GlobalDatabase;

public sealed class AppConfigurationService : Interfaces.GlobalDatabase.IAppConfigurationService
{
    /// <summary>
    ///     Service for handling alerts
    /// </summary>
    private readonly Interfaces.Generic.IAlertService _alertService;

    /// <summary>
    ///     Service for accessing the CONTENTDATABASE.db
    /// </summary>
    private readonly Interfaces.ContentDatabase.IContentDatabaseAccessService
        _contentDatabaseAccessService;

    /// <summary>
    ///     Service for writing/reading from/to files
    /// </summary>
    private readonly Interfaces.Generic.IFileAccessService _fileAccessService;

    /// <summary>
    ///     Service for accessing the GLOBALDATABASE.db
    /// </summary>
    private readonly Interfaces.GlobalDatabase.IGlobalDatabaseAccessService _globalDatabaseAccessService;

    /// <summary>
    ///     Service for logging
    /// </summary>
    private readonly ILogger<AppConfigurationService> _logger;


    public AppConfigurationService(
        Interfaces.Generic.IAlertService alertService,
        Interfaces.ContentDatabase.IContentDatabaseAccessService
            contentDatabaseAccessService, Interfaces.Generic.IFileAccessService fileAccessService,
        Interfaces.GlobalDatabase.IGlobalDatabaseAccessService globalDatabaseAccessService,
        ILogger<AppConfigurationService> logger)
    {
        _alertService = alertService;
        _contentDatabaseAccessService = contentDatabaseAccessService;
        _fileAccessService = fileAccessService;
        _globalDatabaseAccessService = globalDatabaseAccessService;
        _logger = logger;
    }

    /// <summary>
    ///     Method that retrieves all App Configurations from the GLOBALDATABASE.db
    /// </summary>
    /// <returns>A <see cref="List{AppConfiguration}" /> of all the Content Records</returns>
    /// <exception cref="NullReferenceException">
    ///     The list returned was null, cannot process the request.
    /// </exception>
    public async Task<List<Models.GlobalDatabase.AppConfiguration>> GetAsync()
    {
        var configurationList =
            await (await _globalDatabaseAccessService.GetAsyncConnection())
               .QueryAsync<Models.GlobalDatabase.AppConfiguration>(
                    "SELECT ac.* FROM AppConfiguration ac ORDER BY ac.Title COLLATE NOCASE")
            ?? throw new NullReferenceException();

        return ProcessAppConfigurations(configurationList);
    }

    /// <summary>
    ///		Determines whether an old default configuration still exists that should be replaced by the new one.
    /// </summary>
    /// <remarks>
    ///		This should be called before ensuring the default configuration to check if migration is needed.
    /// </remarks>
    public async Task<bool> DoesOldDefaultConfigurationExistAsync()
    {
        var oldDefault = await GetOldDefaultConfigurationAsync();
        var newExpectedFileKey = $"{Settings.BuildSettings.RestAppId}/{Settings.BuildSettings.EmcmsEnvironmentId}/{oldDefault.FileName}";
        return oldDefault.FileKey != newExpectedFileKey;
    }
    
    /// <summary>
    ///		Retrieves the old default configuration that needs replacement.
    /// </summary>
    /// <returns>The old default configuration</returns>
    public async Task<Models.GlobalDatabase.AppConfiguration> GetOldDefaultConfigurationAsync()
    {
        return await (await _globalDatabaseAccessService.GetAsyncConnection())
                       .QueryAsync<Models.GlobalDatabase.AppConfiguration>(
                            "SELECT ac.* FROM AppConfiguration ac WHERE (LOWER(ac.FileName) LIKE 'default%' OR ac.IsInitializationSelectionConfiguration = 1) ORDER BY ac.IsInitializationSelectionConfiguration DESC LIMIT 1")
                       .ContinueWith(t => t.Result.FirstOrDefault()) 
               ?? throw new NullReferenceException();
    }


    /// <summary>
    ///     Method that retrieves the only App Configuration in the GLOBALDATABASE.db
    /// </summary>
    /// <returns>A <see cref="Models.GlobalDatabase.AppConfiguration" />of the App Configuration</returns>
    /// <exception cref="NullReferenceException">
    ///     The list returned was null, cannot process the request.
    /// </exception>
    public Models.GlobalDatabase.AppConfiguration GetDefaultAppConfiguration()
    {
        // get app config that has in the FileKey the RestAppId/EmcmsEnvironmentId and the FileName starts with Default or the IsInitializationSelectionConfiguration is true
        var query = 
	        "SELECT ac.* " +
	        "FROM AppConfiguration ac WHERE (LOWER(ac.FileKey) LIKE ? " +
	        "AND LOWER(ac.FileName) LIKE 'default%') OR ac.IsInitializationSelectionConfiguration = 1 ORDER BY ac.IsInitializationSelectionConfiguration DESC LIMIT 1";
        var fileKeyPattern = $"%{Settings.BuildSettings.RestAppId}/{Settings.BuildSettings.EmcmsEnvironmentId}%";
        
        return ProcessAppConfiguration(_globalDatabaseAccessService.GetConnection()
                                                                   .Query<Models.GlobalDatabase.AppConfiguration>(
                                                                        query, fileKeyPattern)
                                                                  .FirstOrDefault()
                                       ?? throw new NullReferenceException());
    }

    /// <summary>
    ///     Method that retrieves the only App Configuration in the GLOBALDATABASE.db
    /// </summary>
    /// <returns>A <see cref="Models.GlobalDatabase.AppConfiguration" />of the App Configuration</returns>
    /// <exception cref="NullReferenceException">
    ///     The list returned was null, cannot process the request.
    /// </exception>
    public async Task<Models.GlobalDatabase.AppConfiguration> GetDefaultAppConfigurationAsync()
    {
        // get app config that has in the FileKey the RestAppId/EmcmsEnvironmentId and the FileName starts with Default or the IsInitializationSelectionConfiguration is true
        var query = 
	        "SELECT ac.* " +
	        "FROM AppConfiguration ac WHERE (LOWER(ac.FileKey) LIKE ? " +
	        "AND LOWER(ac.FileName) LIKE 'default%') OR ac.IsInitializationSelectionConfiguration = 1 ORDER BY ac.IsInitializationSelectionConfiguration DESC LIMIT 1";
        var fileKeyPattern = $"%{Settings.BuildSettings.RestAppId}/{Settings.BuildSettings.EmcmsEnvironmentId}%";
        return ProcessAppConfiguration(await (await _globalDatabaseAccessService
                                                     .GetAsyncConnection())
                                                     .QueryAsync<Models.GlobalDatabase.AppConfiguration>(query, fileKeyPattern)
                                                     .ContinueWith(t => t.Result.FirstOrDefault())
                                       ?? throw new NullReferenceException());
    }

    /// <summary>
    ///     Gets a single <see cref="Models.GlobalDatabase.AppConfiguration" /> from the Database that matches the provided
    ///     appConfigurationId
    /// </summary>
    /// <param name="appConfigurationId">The <see cref="Guid" /> that represents the appConfigurationId</param>
    /// <exception cref="NullReferenceException">
    ///     When the result returned by the DB is null and the query
    ///     failed
    /// </exception>
    /// <returns>A <see cref="Models.GlobalDatabase.AppConfiguration" /> object that matches the provided parameter</returns>
    public async Task<Models.GlobalDatabase.AppConfiguration> GetByAppConfigurationIdAsync(Guid appConfigurationId)
    {
        return ProcessAppConfiguration(await (await _globalDatabaseAccessService.GetAsyncConnection())
                                              .Table<Models.GlobalDatabase.AppConfiguration>()
                                              .FirstOrDefaultAsync(x => x.AppConfigurationId == appConfigurationId)
                                       ?? throw new NullReferenceException());
    }

    /// <summary>
    ///     Gets a single <see cref="Models.GlobalDatabase.AppConfiguration" /> from the Database that matches the provided
    ///     appConfigurationId
    /// </summary>
    /// <param name="appConfigurationId">The <see cref="Guid" /> that represents the appConfigurationId</param>
    /// <exception cref="NullReferenceException">
    ///     When the result returned by the DB is null and the query
    ///     failed
    /// </exception>
    /// <returns>A <see cref="Models.GlobalDatabase.AppConfiguration" /> object that matches the provided parameter</returns>
    public Models.GlobalDatabase.AppConfiguration GetByAppConfigurationId(Guid appConfigurationId)
    {
        return ProcessAppConfiguration(_globalDatabaseAccessService.GetConnection()
                                                                   .Table<Models.GlobalDatabase
                                                                        .AppConfiguration>()
                                                                  .FirstOrDefault(x =>
                                                                       x.AppConfigurationId ==
                                                                       appConfigurationId) ??
                                       throw new NullReferenceException());
    }


    /// <summary>
    ///     Gets a single <see cref="Models.GlobalDatabase.AppConfiguration" /> from the Database that matches the provided
    ///     fileKey
    /// </summary>
    /// <param name="fileKey">The <see cref="string" /> that represents the fileKey</param>
    /// <exception cref="NullReferenceException">
    ///     When the result returned by the DB is null and the query
    ///     failed
    /// </exception>
    /// <returns>A <see cref="Models.GlobalDatabase.AppConfiguration" /> object that matches the provided parameter</returns>
    public async Task<Models.GlobalDatabase.AppConfiguration> GetByFileKeyAsync(string fileKey)
    {
        return ProcessAppConfiguration(await (await _globalDatabaseAccessService.GetAsyncConnection())
                                              .Table<Models.GlobalDatabase.AppConfiguration>()
                                              .FirstOrDefaultAsync(x => x.FileKey == fileKey)
                                       ?? throw new NullReferenceException());
    }

    /// <summary>
    ///     Method that updates or adds an <see cref="Models.GlobalDatabase.AppConfiguration" /> to the
    ///     GLOBALDATABASE.db file.
    /// </summary>
    /// <param name="appConfiguration">The <see cref="Models.GlobalDatabase.AppConfiguration" /> object to be updated or added</param>
    public async Task AddUpdateAsync(Models.GlobalDatabase.AppConfiguration appConfiguration)
    {
        // Async-DB-Call
        var connection = await _globalDatabaseAccessService.GetAsyncConnection();

        // Check if this object exists in the GLOBALDATABASE.db
        if (await connection.Table<Models.GlobalDatabase.AppConfiguration>()
                            .FirstOrDefaultAsync(x => x.FileKey == appConfiguration.FileKey) == null)
        {
            // Insert it
            _logger.LogInformation("Inserting: {title}", appConfiguration.DisplayTitle);
            await connection.InsertAsync(appConfiguration);
        }
        else
        {
            // Update it
            _logger.LogInformation("Updating: {title}", appConfiguration.DisplayTitle);
            await connection.UpdateAsync(appConfiguration);
        }
    }


    /// <summary>
    ///     Sets the global app configuration based on the chosen configuration.
    /// </summary>
    /// <param name="appConfiguration">The chosen appconfiguration</param>
    public void Set(Models.GlobalDatabase.AppConfiguration appConfiguration)
    {
        _logger.LogInformation("Setting: {appConfiguration}",
                                   appConfiguration.DisplayTitle);

        // Since this configuration is now set, lets make sure that the App knows we have installed it
        Settings.UserSettings.AppIsInstalled = true;
        // Save the current appConfigurationId as a setting so we can boot while offline if possible
        Settings.UserSettings.LastBootedAppConfigurationId =
            appConfiguration.AppConfigurationId.ToString();
        // Set relative path for current config folder, TwoLetterISO code not appended, file key is stored relative now
        Settings.UserSettings.CurrentConfigRelativeFolder =
           _fileAccessService.CombinePaths(_fileAccessService.GetDirectoryNameFromRoot(appConfiguration.FileKey), 
                                           _fileAccessService.GetFileWithoutExtension(appConfiguration.FileName));
    }

    /// <summary>
    ///     Deletes a single <see cref="Models.GlobalDatabase.AppConfiguration" /> from the GLOBALDATABASE.db file
    /// </summary>
    /// <param name="appConfiguration">
    ///     The <see cref="Models.GlobalDatabase.AppConfiguration" /> object to be deleted from the
    ///     GLOBALDATABASE.db file
    /// </param>
    public async Task DeleteAsync(Models.GlobalDatabase.AppConfiguration appConfiguration)
    {
        _logger.LogInformation("Deleting: {appConfiguration}",
                                   appConfiguration.DisplayTitle);
        await (await _globalDatabaseAccessService.GetAsyncConnection()).DeleteAsync(appConfiguration);
    }

    /// <summary>
    ///     Updated the <see cref="Models.GlobalDatabase.AppConfiguration" /> in the Database or inserts it in there
    /// </summary>
    /// <param name="appConfiguration">
    ///     The <see cref="Models.GlobalDatabase.AppConfiguration" /> object to be updated / inserted
    ///     in the GLOBALDATABASE.db file
    /// </param>
    public async Task<Guid> AddUpdateAppConfigurationAsync(Models.GlobalDatabase.AppConfiguration appConfiguration)
    {
        try
        {
            // Async-DB-Call
            var connection = await _globalDatabaseAccessService.GetAsyncConnection();

            // Set a new appConfigurationId ourselves if none was provided.
            if (appConfiguration.AppConfigurationId.Equals(Guid.Empty))
            {
                appConfiguration.AppConfigurationId = Guid.NewGuid();
            }

            // Attempt to get the already existing appconfiguration object
            var existingConfiguration = await GetMatchingConfigurationAsync(appConfiguration);

            // If it's found, update it instead
            if (existingConfiguration != null)
            {
                appConfiguration.AppConfigurationId = existingConfiguration.AppConfigurationId;

                if (string.IsNullOrEmpty(appConfiguration.CurrentlyInstalledVersion))
                {
                    appConfiguration.CurrentlyInstalledVersion = existingConfiguration.CurrentlyInstalledVersion;
                    appConfiguration.CurrentlyInstalledVersionLabel = existingConfiguration.CurrentlyInstalledVersionLabel;
                    appConfiguration.UsingExternalStorage = existingConfiguration.UsingExternalStorage;
                }

                if (existingConfiguration.HasBooted)
                {
                    appConfiguration.HasBooted = true;
                }

                _logger.LogInformation("Updating: {title}",
                                           appConfiguration.DisplayTitle);
                await connection.UpdateAsync(appConfiguration);
                return appConfiguration.AppConfigurationId;
            }

            _logger.LogInformation("Inserting: {title}",
                                       appConfiguration.DisplayTitle);
            await connection.InsertAsync(appConfiguration);

            return appConfiguration.AppConfigurationId;
        }
        catch (Exception)
        {
            // Exit out on any failure
            return Guid.Empty;
        }
    }

    /// <summary>
    ///     Method that will take in an <see cref="Models.GlobalDatabase.AppConfiguration" /> and see if there's already
    ///     anything in our database that matches it. Returns null if nothing matching was found
    /// </summary>
    /// <param name="appConfiguration">The <see cref="Models.GlobalDatabase.AppConfiguration" /> object</param>
    /// <returns>An <see cref="Models.GlobalDatabase.AppConfiguration" /> object or null</returns>
    private async Task<Models.GlobalDatabase.AppConfiguration> GetMatchingConfigurationAsync(Models.GlobalDatabase.AppConfiguration appConfiguration)
    {
        try
        {
            var dbConnection = await _globalDatabaseAccessService.GetAsyncConnection();

            if (dbConnection == null)
            {
                throw new NullReferenceException("Global database connection is null");
            }

            return await dbConnection.Table<Models.GlobalDatabase.AppConfiguration>()
                                     .FirstOrDefaultAsync(x => x.FileKey == appConfiguration.FileKey);
        }
        catch (Exception e)
        {
            _logger.LogInformation("Exception in GetMatchingConfigurationAsync: [{e.Message}]",
                                       e.Message);
            throw;
        }
    }

    /// <summary>
    ///     Method that processes each record that is returned from the GLOBALDATABASE.db as a
    ///     <see cref="List{AppConfiguration}" />
    /// </summary>
    /// <param name="appConfigurations">A <see cref="List{AppConfiguration}" /> to be processed</param>
    /// <returns>A <see cref="List{AppConfiguration}" /> that has been processed</returns>
    private List<Models.GlobalDatabase.AppConfiguration>
        ProcessAppConfigurations(List<Models.GlobalDatabase.AppConfiguration> appConfigurations)
    {
        // Banish the Fricken nulls
        foreach (var appConfiguration in appConfigurations)
        {
            _logger.LogInformation("Processing {appConfiguration}",
                                       appConfiguration.DisplayTitle);
            ProcessAppConfiguration(appConfiguration);
        }

        return appConfigurations;
    }


    /// <summary>
    ///     Method that processes a record that is returned from the GLOBALDATABASE.db as an
    ///     <see cref="Models.GlobalDatabase.AppConfiguration" />
    /// </summary>
    /// <param name="appConfiguration">An <see cref="Models.GlobalDatabase.AppConfiguration" /> to be processed</param>
    /// <returns>An <see cref="Models.GlobalDatabase.AppConfiguration" /> that has been processed</returns>
    private static Models.GlobalDatabase.AppConfiguration ProcessAppConfiguration(
        Models.GlobalDatabase.AppConfiguration appConfiguration)
    {
        // Banish the Fricken nulls
        appConfiguration.DisplayTitle =
            !string.IsNullOrEmpty(appConfiguration.Title)
                ? Utilities.EmcmsTitleUtility.WelrodexUnicodeCharacterConverter(appConfiguration.Title)
                : Utilities.EmcmsTitleUtility.TitleCaseConverter(appConfiguration.FileName.Replace(".zip", string.Empty)
                                                                      .Replace('_', ' '));
        appConfiguration.DisplayComments =
            !string.IsNullOrEmpty(appConfiguration.Comments)
                ? Utilities.EmcmsTitleUtility.WelrodexUnicodeCharacterConverter(appConfiguration.Comments)
                : string.Empty;
       
        // Strip leading / from the configuration icon path
        appConfiguration.ConfigurationIconPath = appConfiguration.ConfigurationIconPath?.TrimStart('/');

        appConfiguration.CurrentlyInstalledVersionLabel =
            string.IsNullOrEmpty(appConfiguration.CurrentlyInstalledVersionLabel)
                ? appConfiguration.Version
                : appConfiguration.CurrentlyInstalledVersionLabel;
        appConfiguration.ConfigurationType =
            !string.IsNullOrEmpty(appConfiguration.FileName)
                ? Models.Generic.EmcmsObject.GetConfigurationType(Path.GetExtension(
                                                                      appConfiguration
                                                                         .FileName))
                : Models.Generic.EmcmsObject.ConfigurationType.Unknown;

        switch (appConfiguration.ConfigurationType)
        {
            case Models.Generic.EmcmsObject.ConfigurationType.Regular:
            case Models.Generic.EmcmsObject.ConfigurationType.InitializationSelection:
            case Models.Generic.EmcmsObject.ConfigurationType.CyberVac:
            case Models.Generic.EmcmsObject.ConfigurationType.WebView:
                appConfiguration.TotalDownloadSizeDisplay =
                    Utilities.BytesToStringUtility.BytesToString(appConfiguration.Size + 7487095);
                break;

            default:
                appConfiguration.TotalDownloadSizeDisplay =
                    Utilities.BytesToStringUtility.BytesToString(appConfiguration.Size);
                break;
        }

        appConfiguration.AppConfigurationGroup = appConfiguration.ConfigurationType switch
        {
            Models.Generic.EmcmsObject.ConfigurationType.Regular => "AppConfigurations",
            Models.Generic.EmcmsObject.ConfigurationType.InitializationSelection => "AppConfigurations",
            Models.Generic.EmcmsObject.ConfigurationType.Video => "Videos",
            Models.Generic.EmcmsObject.ConfigurationType.OfflineModeApp => "Uncategorized",
            Models.Generic.EmcmsObject.ConfigurationType.DevelopmentApp => "Uncategorized",
            Models.Generic.EmcmsObject.ConfigurationType.Document => "Documents",
            Models.Generic.EmcmsObject.ConfigurationType.IntuneType1 => "Uncategorized",
            Models.Generic.EmcmsObject.ConfigurationType.CyberVac => "AppConfigurations",
            Models.Generic.EmcmsObject.ConfigurationType.SafetyCulture => "Uncategorized",
            Models.Generic.EmcmsObject.ConfigurationType.LearningHubApp => "Uncategorized",
            Models.Generic.EmcmsObject.ConfigurationType.Npdm => "Uncategorized",
            Models.Generic.EmcmsObject.ConfigurationType.WebView => "AppConfigurations",
            Models.Generic.EmcmsObject.ConfigurationType.EmbeddedPlayer => "Uncategorized",
            Models.Generic.EmcmsObject.ConfigurationType.Unknown => "Uncategorized",
            _ when Enum.IsDefined(appConfiguration.ConfigurationType) => "Uncategorized",
            _ => throw new Exception()
        };

        return appConfiguration;
    }

    /// <summary>
    ///     Validates whether a given file key matches the AppId and EnvId
    /// </summary>
    /// <param name="fileKey">File key</param>
    public void ValidateFileKey(string fileKey)
    {
        var appId = Settings.BuildSettings.RestAppId;
        var envId = Settings.BuildSettings.EmcmsEnvironmentId;

        var fileKeyArray = fileKey.Split('/');
        var containsAppId = fileKeyArray[0].Equals(appId);
        var containsEnvId = fileKeyArray.Length > 1 && fileKeyArray[1].Contains(envId);

        if (containsAppId && containsEnvId)
        {
            return;
        }
        
        _logger.LogError("Validation of fileKey [{fileKey}] has failed containsAppId: [{containsAppId}] | Expected: [{appId}] containsEnvId: [{containsEnvId}] | Expected: [{envId}]",
                             fileKey, containsAppId, appId, containsEnvId, envId);
        throw new Exceptions.InvalidFileKeyException(
            $"Validation of FileKey \"{fileKey}\" has failed\n" +
            $"\tcontainsAppId: {containsAppId} | Expected: \"{appId}\"\n" +
            $"\tcontainsEnvId: {containsEnvId} | Expected: \"{envId}\"");
    }

    /// <summary>
    ///     Retrieves if the current AppConfiguration that the App tried to boot into still exist on the filesystem
    /// </summary>
    /// <param name="appConfiguration">The <see cref="Models.GlobalDatabase.AppConfiguration" /> to validate</param>
    public async Task<bool> ValidateCurrentInstallation(Models.GlobalDatabase.AppConfiguration appConfiguration, bool displayAlert = true)
    {
        // If the configuration is marked as having never been installed, just stop here and return true
        if (string.IsNullOrEmpty(appConfiguration.CurrentlyInstalledVersion))
        {
            return true;
        }
        
        var extension = _fileAccessService.GetFileExtension(appConfiguration.FileName);

        var isCompressedExtension = extension is ".zip" or ".dpk";

        bool exists;

        if(isCompressedExtension)
        {
            var relativeFolder = _fileAccessService.GetFilePathWithoutExtension(appConfiguration.FileKey);
            relativeFolder =
                _fileAccessService.CombinePaths(_fileAccessService.StorageLocation, relativeFolder);
            exists = _fileAccessService.DirectoryExists(relativeFolder);
        }
        else
        {
            var filePath = _fileAccessService.CombinePaths(_fileAccessService.StorageLocation, appConfiguration.FileKey);
            exists = _fileAccessService.FileExists(filePath);
        }

        if (exists)
        {
            return exists;
        }

        appConfiguration.CurrentlyInstalledVersion = string.Empty;
        await AddUpdateAsync(appConfiguration);
        if (displayAlert)
        {
            await _alertService.DisplayAlert("Error",
                                             "The selected file no longer exists. Please download it and try again.",
                                             "OK");
        }

        return exists;
    }
    
    /// <summary>
    ///     Deletes the provided configuration and its corresponding folder on the device
    /// </summary>
    /// <param name="appConfiguration">The <see cref="Models.GlobalDatabase.AppConfiguration" /> to delete</param>
    public async Task DeleteConfigurationAsync(Models.GlobalDatabase.AppConfiguration appConfiguration)
    {
        await DeleteAsync(appConfiguration);
        var relativePath = _fileAccessService.GetFilePathWithoutExtension(appConfiguration.FileKey);
        var folderPath = _fileAccessService.CombinePaths(_fileAccessService.StorageLocation, relativePath);
        if (!string.IsNullOrEmpty(folderPath))
        {
            _fileAccessService.DeleteDirectory(folderPath, true);
        }
    }

    /// <summary>
    ///     Verifies that the downloaded content isn't corrupted
    /// </summary>
    /// <param name="downloadFileLocation">The download path of the downloaded content</param>
    /// <param name="appConfiguration">AppConfiguration related to the downloaded content</param>
    public async Task VerifyDownloadedContent(string downloadFileLocation, Models.GlobalDatabase.AppConfiguration appConfiguration)
    {
        try
        {
            if (string.IsNullOrEmpty(downloadFileLocation) || string.IsNullOrEmpty(appConfiguration.ETag))
            {
                throw new ArgumentException("Parameters cannot be null or empty");
            }

            if (string.IsNullOrWhiteSpace(downloadFileLocation) || string.IsNullOrWhiteSpace(appConfiguration.ETag))
            {
                throw new ArgumentException("Parameters cannot be null or white space");
            }

            if (string.IsNullOrEmpty(downloadFileLocation))
            {
                throw new ArgumentException("File not found");
            }

            var checksum = await Md5FileChecksum(downloadFileLocation);
            _logger.LogInformation("File Checksum: [{downloadedFileChecksum}] S3 ETag:[{mD5Checksum}]", checksum,
                                       appConfiguration.ETag);
            if (!checksum.Equals(appConfiguration.ETag))
            {
                throw new Exceptions.Md5ChecksumException(checksum, appConfiguration.ETag);
            }

            _logger.LogInformation("Downloaded file on device is the same as on EMCMS.");
        }
        catch (ArgumentException ex)
        {
            _logger.LogError("ArgumentException: {message}", ex.Message);
            throw new Exceptions.EmcmsObjectValidationException(appConfiguration.FileName, downloadFileLocation);
        }
        catch (FileNotFoundException ex)
        {
            _logger.LogError("FileNotFoundException: {message}", ex.Message);
            throw new Exceptions.EmcmsObjectValidationException(appConfiguration.FileName, downloadFileLocation);
        }
        catch (Exceptions.Md5ChecksumException ex)
        {
            _logger.LogError("Md5ChecksumException: {message}", ex.Message);
            throw new Exceptions.EmcmsObjectValidationException(appConfiguration.FileName, downloadFileLocation);
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
            throw new Exceptions.EmcmsObjectValidationException(appConfiguration.FileName, downloadFileLocation);
        }
    }
    
    /// <summary>
    ///     Calculates the MD5 Hash of the specified file
    /// </summary>
    /// <param name="file">The path of the file</param>
    /// <returns>The MD5 hash string</returns>
    private static async Task<string> Md5FileChecksum(string file)
    {
        return Convert.ToHexString(await Md5Checksum(file)).ToLowerInvariant();
    }

    /// <summary>
    ///     Calculates the MD5 Hash of the specified file
    /// </summary>
    /// <param name="file">The path of the file</param>
    /// <returns>An array of MD5 bits representing the file</returns>
    private static async Task<byte[]> Md5Checksum(string file)
    {
        // ReSharper disable once JoinDeclarationAndInitializer
        using var md5 = System.Security.Cryptography.MD5.Create();
        await using var stream = File.OpenRead(file);
        return await md5.ComputeHashAsync(stream);
    }
    
    /// <summary>
    ///     Copies the favorites from a database file to the temp folders
    /// </summary>
    /// <param name="appConfiguration">Current app configuration that has been downloaded</param>
    public async Task CopyFavoritesToTempFolders(Models.GlobalDatabase.AppConfiguration appConfiguration)
    {
        try
        {
            var dbPath = await _fileAccessService.GetAppConfigurationDatabasePath(appConfiguration.FileKey, false);
            var tempDbPath = await _fileAccessService.GetAppConfigurationDatabasePath(appConfiguration.FileKey, true);
            
            if (string.IsNullOrEmpty(dbPath) || string.IsNullOrEmpty(tempDbPath)) return;
            
            // Copy favorites from existing database to temp database
            await _contentDatabaseAccessService.BackupFavoritesAsync(dbPath, tempDbPath);
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
        }
    }

    /// <summary>
    /// Copies the progress from a database file to the temp folders
    /// </summary>
    /// <param name="appConfiguration">Current app configuration that has been downloaded</param>
    public async Task CopyProgressToTempFolders(Models.GlobalDatabase.AppConfiguration appConfiguration)
    {
        try
        {
            var dbPath = await _fileAccessService.GetAppConfigurationDatabasePath(appConfiguration.FileKey, false);
            var tempDbPath = await _fileAccessService.GetAppConfigurationDatabasePath(appConfiguration.FileKey, true);

            if (string.IsNullOrEmpty(dbPath) || string.IsNullOrEmpty(tempDbPath)) return;

            // Copy progress from existing database to temp database
            await _contentDatabaseAccessService.BackupCourseAsync(dbPath, tempDbPath);
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
        }
    }

    /// <summary>
    /// Copies the favorites from the old default configuration to the new default temp folders
    /// </summary>
    /// <param name="newDefaultConfig">The new default configuration</param>
    /// <param name="oldDefaultConfig">The old default configuration</param>
    public async Task CopyFavoritesToTempFolders(Models.GlobalDatabase.AppConfiguration newDefaultConfig,
                                                Models.GlobalDatabase.AppConfiguration oldDefaultConfig)
    {
        try
        {
            var newTempDbRootFolder = _fileAccessService.CombinePaths(_fileAccessService.GetTempLocation(), "Databases");
            var newDbPath = await ResolveDatabasePathAsync(newTempDbRootFolder);

            var tempFolderRelative = _fileAccessService.CombinePaths(_fileAccessService.GetDirectoryNameFromRoot(oldDefaultConfig.FileKey),
                                                                     _fileAccessService.GetFileWithoutExtension(oldDefaultConfig.FileName), "Databases");
            var oldDbPath = await ResolveDatabasePathAsync(tempFolderRelative);

            if (!string.IsNullOrEmpty(newDbPath) && !string.IsNullOrEmpty(oldDbPath))
            {
                await _contentDatabaseAccessService.BackupFavoritesAsync(oldDbPath, newDbPath);
            }
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
        }
    }

    /// <summary>
    /// Copies the progress from the old default configuration to the new default temp folders
    /// </summary>
    /// <param name="newDefaultConfig">The new default configuration</param>
    /// <param name="oldDefaultConfig">The old default configuration</param>
    public async Task CopyProgressToTempFolders(Models.GlobalDatabase.AppConfiguration newDefaultConfig,
                                               Models.GlobalDatabase.AppConfiguration oldDefaultConfig)
    {
        try
        {
            var newTempDbRootFolder = _fileAccessService.CombinePaths(_fileAccessService.GetTempLocation(), "Databases");
            var newDbPath = await ResolveDatabasePathAsync(newTempDbRootFolder);

            var tempFolderRelative = _fileAccessService.CombinePaths(_fileAccessService.GetDirectoryNameFromRoot(oldDefaultConfig.FileKey),
                                                                     _fileAccessService.GetFileWithoutExtension(oldDefaultConfig.FileName), "Databases");
            var oldDbPath = await ResolveDatabasePathAsync(tempFolderRelative);

            if (!string.IsNullOrEmpty(newDbPath) && !string.IsNullOrEmpty(oldDbPath))
            {
                await _contentDatabaseAccessService.BackupCourseAsync(oldDbPath, newDbPath);
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error copying progress between configurations");
        }
    }

    /// <summary>
    /// Helper method to resolve the actual database path from pointer file
    /// </summary>
    /// <param name="dbRootPath">Root path where dbPointer.txt and databases are stored</param>
    /// <returns>Full path to database file or empty string if not found</returns>
    private async Task<string> ResolveDatabasePathAsync(string dbRootPath)
    {
        var pointerFile = _fileAccessService.CombinePaths(dbRootPath, "dbPointer.txt");
        if (!_fileAccessService.FileExists(pointerFile))
            return string.Empty;

        var dbFileName = await _fileAccessService.ReadAllTextAsync(pointerFile);
        return _fileAccessService.CombinePaths(dbRootPath, dbFileName);
    }

    /// <summary>
    ///     Application specific functionality.
    /// </summary>
    public List<Models.GlobalDatabase.AppConfiguration> GetAppConfigurationsByFileKeyMatch(
        List<Models.GlobalDatabase.AppConfiguration> confList,
        Models.ContentDatabase.Group group)
    {
        return confList.FindAll(
            x =>
            {
                var indexOf = x.FileKey.LastIndexOf("/", StringComparison.CurrentCulture);
                var indexOfGroup = group.GroupFileKey.LastIndexOf("/", StringComparison.CurrentCulture);

                //  Does this group already have a specified file? If so, we must do a full file key match.
                if (group.GroupFileKey.Substring(indexOfGroup + 1,
                                                 group.GroupFileKey.Length - (indexOfGroup + 1))
                         .Contains('.'))
                {
                    return x.FileKey.Equals(group.GroupFileKey);
                }

                // get the first part of the fileKey

                var fileKeyOnlyRoot = x.FileKey.Substring(0, indexOf);
                return group.GroupFileKey.Equals(fileKeyOnlyRoot); // continuing with the app config object

                // Here, we must ONLY get an exact match of folder values.
            });
    }

    public Models.GlobalDatabase.AppConfiguration GetLastBootedAppConfiguration()
    {
        try
        {
            if (Guid.TryParse(Settings.UserSettings.LastBootedAppConfigurationId, out var targetId))
            {
                var lastAppConfig = _globalDatabaseAccessService.GetConnection()
                                                      .Table<Models.GlobalDatabase.AppConfiguration>()
                                                      .FirstOrDefault(x => x.AppConfigurationId == targetId);

                if(lastAppConfig != null)
                {
                    return ProcessAppConfiguration(lastAppConfig);
                }
            }

            var defaultConfig = GetDefaultAppConfiguration();
            Set(defaultConfig);
            return defaultConfig;
        }
        catch (Exception ex)
        {
            if (Constants.BuildConditions.DebugBuild)
            {
                _alertService.DisplayAlert("Error", ex.Message, "OK");
            }
            _logger.LogError("Exception: {message}", ex.Message);
            throw;
        }
    }


}
