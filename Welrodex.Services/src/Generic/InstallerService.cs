/*
 * Installs a downloaded configuration package into app storage. InstallAsync stages the new
 * content in the temp folder: it copies the assembly's embedded RequiredAssets resources there,
 * sending DownloadProgress messages through the messenger, and extracts the package. It then
 * carries favorites and, when enabled, viewed progress across, shuts the content database down,
 * swaps the temp folder into the configuration's folder and marks the assets folder with .nomedia.
 * A default.zip that is not the initialization-selection configuration skips the required assets,
 * and when an old default configuration exists DefaultUpdater takes over, moving the user's other
 * configurations and their records to the new location. Embedded resources are found by name under
 * EmbeddedResourcePrefix, and the dot-separated parts of a name become folders on disk.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using System.Reflection;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Utilities;
using Microsoft.Extensions.Logging;
using Welrodex.Settings;
using Microsoft.Maui.ApplicationModel;

namespace Welrodex.Services.Generic;

public sealed partial class InstallerService : ObservableObject, IInstallerService
{
    private readonly IAppConfigurationService _appConfigurationService;
    private readonly IAppSettingsService _appSettingsService;
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService;
    private readonly IFileAccessService _fileAccessService;
    private readonly ILogger<InstallerService> _logger;
    private readonly IMessenger _messenger;
    private readonly IZipExtractorService _zipExtractorService;
    
    /// <summary>
    /// The generated Configurations property raises change notifications when DefaultUpdater
    /// replaces the list.
    /// </summary>
    [ObservableProperty]
    private List<AppConfiguration> _configurations;

    // Consts
    private const string EmbeddedResourcePrefix = "WELRODEX."; // Based purely on the project name for output. May not work if WELRODEX updates its assembly name.
    /// <summary>
    /// The assembly containing this type; its manifest resources are the embedded assets copied
    /// below.
    /// </summary>
    private static readonly Assembly Assembly = typeof(InstallerService).GetTypeInfo().Assembly;

    public InstallerService(IAppConfigurationService appConfigurationService,
        IAppSettingsService appSettingsService,
        IContentDatabaseAccessService contentDatabaseAccessService,
        IFavoriteService favoriteService,
        IFileAccessService fileAccessService,
        ILogger<InstallerService> logger,
        IMessenger messenger,
        IZipExtractorService zipExtractorService)
    {
        _appConfigurationService = appConfigurationService;
        _appSettingsService = appSettingsService;
        _contentDatabaseAccessService = contentDatabaseAccessService;
        _fileAccessService = fileAccessService;
        _logger = logger;
        _messenger = messenger;
        _zipExtractorService = zipExtractorService;
        _configurations = [];
    }

    /// <summary>
    /// Expects the package to be already downloaded at TempLocation/FileName, since that is the
    /// path handed to the extractor. Everything is staged in TempLocation, so the old configuration
    /// folder stays in place until the database is shut down and the swap begins. Exceptions are
    /// logged and rethrown, and the finally block still runs on failure or cancellation.
    /// </summary>
    public async Task InstallAsync(AppConfiguration appConfiguration, CancellationToken cancellationToken)
    {
        // Prepare Folders and Project Location
        string downloadFileLocation = _fileAccessService.TempLocation + "/" + appConfiguration.FileName;

        // For FileKey "app/cfg/pack.zip" and FileName "pack.zip", downloadLocation is
        // StorageLocation/app/cfg and finalLocation is StorageLocation/app/cfg/pack.
        string downloadLocation = _fileAccessService.GetDirectoryNameFromRoot(appConfiguration.FileKey);
        string fileName = _fileAccessService.GetFileWithoutExtension(appConfiguration.FileName);
        string finalLocation = _fileAccessService.CombinePaths(downloadLocation, fileName);

        // Required assets and unzipping the project file.
        
        // Define handling configurations.
        int totalFiles = appConfiguration.FileKey.EndsWith("default.zip") ? 0 : GetNumberOfRequiredAssetFiles();
        // A default.zip adds no asset files to the count. When the path passed to
        // GetNumberOfFilesInZip names no existing file that call returns 0, and Math.Max keeps
        // totalFiles at least 1, so the progress division never divides by zero.
        totalFiles += Math.Max(GetNumberOfFilesInZip(downloadLocation), 1);
        
        int filesInstalled = 0;
       
        // default.zip is the initial configuration, it needs to be downloaded if present since it has other files.
        if (!appConfiguration.FileKey.EndsWith("default.zip") || appConfiguration.IsInitializationSelectionConfiguration)
        {
            // Copies over the core configuration required for projects to be loaded successfully.
            await CopyRequiredAssetsToFolder(_fileAccessService.TempLocation, () =>
            {
                // The percentage is taken before the increment and capped at 99. With totalFiles
                // 4, successive calls report 0, 25, 50 and 75, and 100% is never sent from here.
                int progress = Math.Clamp(filesInstalled * 100 / totalFiles, 0, 99);
                ++filesInstalled;
                _messenger.Send(new DownloadProgress(progress, $"Downloading: {progress}%"));
                // Cancellation is checked once per copied asset, after that asset's progress
                // message.
                cancellationToken.ThrowIfCancellationRequested();
            });
        }
        // Copies the old additional configurations to the new default. No audio, DB, or required assets are copied. 
        else
        {
            // When an old default exists, DefaultUpdater does the whole install and this method
            // returns, skipping the extraction below. Otherwise the configuration is flagged as
            // the initialization-selection one and saved before the install continues.
            bool doesOldConfigExist = await _appConfigurationService.DoesOldDefaultConfigurationExistAsync();

            if (doesOldConfigExist)
            {
                await DefaultUpdater(appConfiguration);
                return;
            }
            appConfiguration.IsInitializationSelectionConfiguration = true;
            await _appConfigurationService.AddUpdateAsync(appConfiguration);
        }
        
        try
        {
            // Extracts into TempLocation, next to any required assets already copied there.
            _zipExtractorService.ExtractFile(downloadFileLocation, _fileAccessService.TempLocation, finalLocation, false);
            
            // Copy over favorite items and progress to the temp location for InitializationSelection if it isn't a TeldeNor update.
            if (AppInfo.PackageName != "com.gallaro.teldenor")
            {
                await _appConfigurationService.CopyFavoritesToTempFolders(appConfiguration);

                // Before the first install no content database is open, so there is no progress (nor setting) to read.
                if (_contentDatabaseAccessService.GetConnection() != null && _appSettingsService.RetainViewedProgressOnConfigurationUpdate)
                {
                    await _appConfigurationService.CopyProgressToTempFolders(appConfiguration);
                }
            }

            await _appConfigurationService.AddUpdateAsync(appConfiguration);
            
            // Disconnect from our database now we've extracted an updated one.
            await _contentDatabaseAccessService.CleanupAndShutdownAsync();

            // The database was shut down in the step above because its Databases folder lies
            // inside finalLocation, which is deleted here before the temp folder is moved into its
            // place.
            if (_fileAccessService.DirectoryExists(finalLocation))
            {
                _fileAccessService.DeleteDirectory(finalLocation, true);
            }
            
            // The delays use CancellationToken.None, so they always run the full 500 ms.
            // Cancellation is honoured only after the move has completed, which leaves the new
            // folder in place.
            await Task.Delay(500, CancellationToken.None);
            _zipExtractorService.MoveDirectory(_fileAccessService.TempLocation, finalLocation);
            await Task.Delay(500, CancellationToken.None);
            cancellationToken.ThrowIfCancellationRequested();
            
            string audioLocation = _fileAccessService.GetCurrentConfigAssetsLocation();
            // Before the first configuration is set there is no current assets folder to mark.
            if (_fileAccessService.DirectoryExists(audioLocation))
            {
                // The path is already absolute, so CreateAndReplaceFile does not re-root it under
                // StorageLocation. Android's media scanner skips folders that contain .nomedia.
                _fileAccessService.CreateAndReplaceFile(_fileAccessService.CombinePaths(audioLocation, ".nomedia"));
            }
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
            throw;
        }
        finally
        {
            // The package sat in TempLocation, so the move carries it into finalLocation/FileName;
            // it is removed here whether the install succeeded, failed or was cancelled.
            _fileAccessService.DeleteFile(_fileAccessService.CombinePaths(finalLocation, appConfiguration.FileName));
            await Task.Delay(500, CancellationToken.None);
        }
    }

    /// <summary>
    /// Replaces an old default configuration with the new default.zip. After extracting into
    /// TempLocation it requires temp/Databases/dbPointer.txt, copies favorites and progress from
    /// the old configuration, and moves every non-default sibling folder from the old location to
    /// the new one. It then merges or removes configuration records and swaps the temp folder into
    /// finalLocation. Exceptions are logged and rethrown; unlike InstallAsync, there is no progress
    /// reporting or cancellation here.
    /// </summary>
    private async Task DefaultUpdater(AppConfiguration appConfiguration)
    {
        try
        {
            // Grab the file locations and unzip the download.
            string tempLocation = _fileAccessService.TempLocation;
            string downloadLocation = _fileAccessService.GetDirectoryNameFromRoot(appConfiguration.FileKey);
            string fileName = _fileAccessService.GetFileWithoutExtension(appConfiguration.FileName);
            string finalLocation = _fileAccessService.CombinePaths(downloadLocation, fileName);

            string zippedFile = _fileAccessService.CombinePaths(tempLocation, appConfiguration.FileName);

            _zipExtractorService.ExtractFile(zippedFile, _fileAccessService.TempLocation, finalLocation, false);
            _appConfigurationService.Set(appConfiguration);
            
            // Set the new config and locate the old default configuration.
            AppConfiguration oldConfig = await _appConfigurationService.GetOldDefaultConfigurationAsync();
            string oldDownloadLocation = _fileAccessService.GetDirectoryNameFromRoot(oldConfig.FileKey);
            string oldFinalLocation = _fileAccessService.CombinePaths(oldDownloadLocation, _fileAccessService.GetFileWithoutExtension(oldConfig.FileName));

            string oldFileKey = oldConfig.FileKey;
            // The old app id is the FileKey up to its first '/': "app1/cfg/default.zip" gives
            // "app1", and a key without '/' is used whole.
            int appIdEndIndex = oldFileKey.IndexOf('/');
            string oldAppId = appIdEndIndex >= 0 ? oldFileKey.Substring(0, appIdEndIndex) : oldFileKey;

            string tempConfigFolder = _fileAccessService.CombinePaths(tempLocation, "Databases");
            string pointerTxt = _fileAccessService.CombinePaths(tempConfigFolder, "dbPointer.txt");
            
            // Checked before any favorites, progress or folders are moved, so a package without a
            // database pointer fails while the old configuration's folders are still untouched.
            if (!_fileAccessService.FileExists(pointerTxt))
            {
                throw new FileNotFoundException("Database pointer file not found.", pointerTxt);
            }

            await _appConfigurationService.CopyFavoritesToTempFolders(appConfiguration, oldConfig);
            await _appConfigurationService.CopyProgressToTempFolders(appConfiguration, oldConfig);
            
            // Set to ensure InitializationSelection works.
            appConfiguration.IsInitializationSelectionConfiguration = true;
            await _appConfigurationService.AddUpdateAsync(appConfiguration);
            _appConfigurationService.Set(appConfiguration);

            // Move every configuration except default from the old location to the new one.
            foreach (string directory in Directory.GetDirectories(oldDownloadLocation))
            {
                string dirName = _fileAccessService.GetFileName(directory);
                
                // A folder named default, in any case, is left behind; every other folder moves
                // into downloadLocation under the same name.
                if (string.Equals(dirName, "default", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                
                string dirPath = _fileAccessService.CombinePaths(downloadLocation, dirName);
                _zipExtractorService.MoveDirectory(directory, dirPath);
            }

            // Update User's Configurations so that entries of the old default are carried over or removed.
            List<AppConfiguration> configurations = await _appConfigurationService.GetAsync();
            // A null result becomes an empty list.
            Configurations = configurations ?? [];

            // A match for a record is another record with the same FileName, whose FileName lacks
            // "default" and whose FileKey lacks the old app id, which makes it the same package
            // under another key. If a match exists and this record has an installed version, the
            // version, ETag and label move to the match, the match is saved and this record is
            // deleted. Otherwise a record whose key contains the old app id is deleted, installed
            // or not.
            foreach (AppConfiguration appConfigurationSearch in Configurations)
            {
                AppConfiguration? foundConfig = Configurations.FirstOrDefault(x =>
                    x != appConfigurationSearch &&
                    x.FileName == appConfigurationSearch.FileName &&
                    !x.FileName.Contains("default", StringComparison.OrdinalIgnoreCase) &&
                    !x.FileKey.Contains(oldAppId));

                if (foundConfig != null && appConfigurationSearch.CurrentlyInstalledVersion != null)
                {
                    foundConfig.CurrentlyInstalledVersion = appConfigurationSearch.CurrentlyInstalledVersion;
                    foundConfig.ETag = appConfigurationSearch.ETag;
                    foundConfig.CurrentlyInstalledVersionLabel = appConfigurationSearch.CurrentlyInstalledVersionLabel;
                    foundConfig.Version = appConfigurationSearch.Version;
                    
                    await _appConfigurationService.AddUpdateAsync(foundConfig);
                    await _appConfigurationService.DeleteAsync(appConfigurationSearch);
                }
                else if (appConfigurationSearch.FileKey.Contains(oldAppId))
                {
                    await _appConfigurationService.DeleteAsync(appConfigurationSearch);
                }
            }
            
            // Delete the Project, and the zip file (incase it still exists in the downloads folder somehow).
            if (_fileAccessService.DirectoryExists(oldFinalLocation))
            {
                // The old and new final folders are both cleared before the temp folder is moved
                // into finalLocation.
                _fileAccessService.DeleteDirectory(oldFinalLocation, true);
            }

            if (_fileAccessService.DirectoryExists(finalLocation))
            {
                _fileAccessService.DeleteDirectory(finalLocation, true);
            }

            _zipExtractorService.MoveDirectory(tempLocation, finalLocation);

            string audioLocation = _fileAccessService.GetCurrentConfigAssetsLocation();
            _fileAccessService.CreateAndReplaceFile(_fileAccessService.CombinePaths(audioLocation, ".nomedia"));
            
            // The package was at TempLocation/FileName, so the move brought it into the new
            // folder; it is deleted here.
            string defaultAssetPath = _fileAccessService.CombinePaths(finalLocation, appConfiguration.FileName);
            _fileAccessService.DeleteFile(defaultAssetPath);
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
            throw;
        }
    }
    
    /// <summary>
    /// Counts manifest resources whose names start with the prefix followed by RequiredAssets;
    /// InstallAsync adds this to the progress total.
    /// </summary>
    private static int GetNumberOfRequiredAssetFiles()
    {
        return Assembly.GetManifestResourceNames().Count(x => x.StartsWith($"{EmbeddedResourcePrefix}RequiredAssets", StringComparison.CurrentCulture));
    }
    
    /// <summary>
    /// Returns a work count for the progress total. A missing file gives 0, and a file not ending
    /// in .dpk gives its size in bytes. A .dpk is opened as a zip and gives its entry count, unless
    /// every entry's uncompressed length is 0, in which case its byte size is used; for example, 12
    /// entries holding 3 MB give 12.
    /// </summary>
    private int GetNumberOfFilesInZip(string zippedFilePath)
    {
        if (!_fileAccessService.FileExists(zippedFilePath))
        {
            return 0;
        }
            
        FileInfo file = new FileInfo(zippedFilePath);

        if (!zippedFilePath.EndsWith(".dpk", StringComparison.OrdinalIgnoreCase))
        {
            return (int)file.Length;
        }

        using ZipArchive archive = ZipFile.OpenRead(zippedFilePath);
        int countedEntries = archive.Entries.Count;

        // Quick and dirty solution: if size of all entries is 0, DPK files numbers being funky.
        return archive.Entries.Sum(entry => entry.Length) == 0 ? (int) file.Length : countedEntries;
    }

    private async Task CopyRequiredAssetsToFolder(string folder, Action onFileInstall)
    {
        await CopyAssetGroupToFolder("RequiredAssets", folder, onFileInstall);
    }
    
    /// <summary>
    /// Copies each embedded resource under EmbeddedResourcePrefix, then assetGroup and a dot, into
    /// folder, overwriting existing files and calling onFileInstall after each one. Names use dots
    /// as folder separators: the last dot-part is the extension, the part before it is the file
    /// name, and any earlier parts become subfolders. A file name that itself contains dots is
    /// therefore split into folders as well.
    /// </summary>
    private async Task CopyAssetGroupToFolder(string assetGroup, string folder, Action onFileInstall)
    {
        string streamingAssetTopFolder = assetGroup + ".";
        
        string rootEmbeddedPrefix = EmbeddedResourcePrefix + streamingAssetTopFolder;
        string[] copiedFiles = Assembly.GetManifestResourceNames();

        foreach (string file in copiedFiles)
        {
            if (!file.StartsWith(rootEmbeddedPrefix, StringComparison.CurrentCulture))
            {
                continue;
            }

            string pointerFolderFile = file[rootEmbeddedPrefix.Length..];
            string pointerFileName = pointerFolderFile;

            int index;
            
            // As some assets have two levels of directories, it is necessary to split the filename into two parts.
            string fileExtension = string.Empty;
            // With folder "T", the resource "WELRODEX.RequiredAssets.Pages.Sub.file.json" gives
            // pointerFolderFile "Pages.Sub.file.json", extension ".json", resourceName "file" and
            // finalLocation "T/Pages/Sub", so the target is "T/Pages/Sub/file.json".
            // "WELRODEX.RequiredAssets.file.json" has no dot left once the extension is cut, so it
            // goes to "T/file.json". A name with no dot at all gets no extension.
            index = pointerFileName.LastIndexOf(".", StringComparison.CurrentCulture);
            if (index >= 0)
            {
                fileExtension = pointerFileName[index..];
                pointerFileName = pointerFileName[..index];
            }
            
            index = pointerFileName.LastIndexOf(".", StringComparison.CurrentCulture);
            string resourceName;
            string finalLocation;
            if (index >= 0)
            {
                resourceName = pointerFileName[(pointerFileName.LastIndexOf(".", StringComparison.CurrentCulture) + 1)..];
                pointerFileName = pointerFileName[..pointerFileName.LastIndexOf(".", StringComparison.CurrentCulture)];
                finalLocation = _fileAccessService.CombinePaths(folder, pointerFileName.Replace(".", "/"));
            }
            else
            {
                resourceName = pointerFileName;
                finalLocation = folder;
            }
            

            string destinationFilePath = finalLocation + "/" + resourceName + fileExtension;
            // readFile drops EmbeddedResourcePrefix; CopyFileToLocation adds it back to form the
            // full manifest resource name.
            string readFile = streamingAssetTopFolder + pointerFolderFile;

            await CopyFileToLocation(readFile, destinationFilePath, true);
            // Runs only after a copy succeeds; a failing copy throws out of the loop, so later
            // resources are not copied.
            onFileInstall?.Invoke();
        }
    }

    private async Task CopyFileToLocation(string strFileName, string strDestinationFilePath, bool overwrite)
    {
        await CopyFileToLocation(strFileName, string.Empty, strDestinationFilePath, overwrite);
    }

    /// <summary>
    /// Copies the embedded resource named EmbeddedResourcePrefix + pointerFolder + fileName to
    /// destination. With overwrite false, an existing destination is kept. The target is opened
    /// with FileMode.Create, which truncates any existing content, and it is left empty if the
    /// resource stream is null. On failure, the file at destination is deleted and the exception
    /// rethrown.
    /// </summary>
    private async Task CopyFileToLocation(string fileName, string pointerFolder, string destination, bool overwrite)
    {
        // If a file (such as pages) already exists in that folder, do not overwrite it.
        if (_fileAccessService.FileExists(destination) && !overwrite)
        {
            return;
        }

        // Resolve destination paths, internal storage vs MAUI.
        if (destination.StartsWith(_fileAccessService.StorageLocation, StringComparison.CurrentCulture))
        {
            // Every occurrence of StorageLocation is removed, so an absolute path under app
            // storage becomes the remainder after it; that remainder is what the directory check
            // and the FileStream below receive.
            destination = destination.Replace(_fileAccessService.StorageLocation, string.Empty);
        }
            
        string dir = Path.GetDirectoryName(destination);

        if (!string.IsNullOrEmpty(dir) && !_fileAccessService.DirectoryExists(dir))
        {
            _fileAccessService.CreateDirectory(dir);
        }

        try
        {
            // The resource is resolved before the destination is opened, so a lookup that throws
            // creates no new file.
            await using Stream readStream = GetSharedFileStreamForFile(EmbeddedResourcePrefix + pointerFolder + fileName);
            await using FileStream writeStream = new FileStream(destination, FileMode.Create, FileAccess.Write, FileShare.None);
            if (readStream != null)
            {
                await readStream.CopyToAsync(writeStream);
            }
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);

            if (_fileAccessService.FileExists(destination))
            {
                _fileAccessService.DeleteFile(destination);
            }

            throw;
        }
    }

    // Get References for the file from Resources.
    private static Stream GetSharedFileStreamForFile(string filePath)
    {
        // Tries the exact manifest name first and falls back to a suffix search only when that
        // returns null.
        return Assembly.GetManifestResourceStream(filePath) ?? GetEmbeddedResourceStream(filePath);
    }

    /// <summary>
    /// Counts the manifest names that end with resourceFileName, then collects them into an array
    /// of exactly that size. More than one match throws with the full list, and exactly one is
    /// opened and returned. Matching is a plain suffix test, so "file.json" also matches
    /// "Otherfile.json".
    /// </summary>
    private static Stream GetEmbeddedResourceStream(string resourceFileName)
    {
        string[] resourceFilesSearch = [];
        string[] resourceFiles = Assembly.GetManifestResourceNames();
        
        int count = 0;
        
        foreach (var resource in resourceFiles)
        {
            if (resource is not string embeddedPart || embeddedPart.EndsWith(resourceFileName, StringComparison.CurrentCulture))
            {
                ++count;
            }
        }

        Stream returnStream;

        // In this branch resourceFilesSearch is still the empty array, so the switch always takes
        // case 0 and throws a not-found exception.
        if (count <= 0)
        {
            switch (resourceFilesSearch.Length)
            {
                case > 1:
                    throw new Exception($"Multiple resources ending with {resourceFileName} found: {Environment.NewLine}{string.Join(Environment.NewLine, resourceFilesSearch)}");
                case 0:
                    throw new Exception($"Resource ending with {resourceFileName} not found.");
                default:
                    returnStream = Assembly.GetManifestResourceStream(resourceFilesSearch[0]);
                    break;
            }

            return returnStream;
        }
        
        int resourceFilesSearchIndex = 0;
        resourceFilesSearch = new string[count];

        for (int i = 0; i < resourceFiles.Length; i++)
        {
            if (resourceFiles.GetValue(i) is not string embeddedPart ||
                !embeddedPart.EndsWith(resourceFileName, StringComparison.CurrentCulture))
            {
                continue;
            }

            resourceFilesSearch[resourceFilesSearchIndex] = embeddedPart;
            ++resourceFilesSearchIndex;
        }

        switch (resourceFilesSearch.Length)
        {
            case > 1:
                throw new Exception($"Multiple resources ending with {resourceFileName} found: {Environment.NewLine}{string.Join(Environment.NewLine, resourceFilesSearch)}");
            case 0:
                throw new Exception($"Resource ending with {resourceFileName} not found.");
            default:
                returnStream = Assembly.GetManifestResourceStream(resourceFilesSearch[0]);
                break;
        }

        return returnStream;
    }
}
