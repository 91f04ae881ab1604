/*
 * Resolves the app's storage paths and wraps file and directory operations behind an injected
 * System.IO.Abstractions file system. MAUI supplies the app data directory, the package files, the
 * theme and the display orientation. Nearly every path is built by CombinePaths from
 * StorageLocation, and the per-configuration paths also insert
 * UserSettings.CurrentConfigRelativeFolder, which is read afresh on each call. The path properties
 * are computed on every access rather than cached, so they follow the current configuration as it
 * changes, and reading CompletionsLocation creates its folder. Exceptions from the wrapped calls
 * reach the caller, except in CopyRawAssetAsync, which logs them and carries on.
 */
using System.IO.Abstractions;
using Welrodex.Interfaces.Generic;
using Welrodex.Settings;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Devices;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using IFileSystem = System.IO.Abstractions.IFileSystem;
using FileSystem = Microsoft.Maui.Storage.FileSystem;

namespace Welrodex.Services.Generic;

public sealed class FileAccessService : IFileAccessService
{
    /// <summary>
    /// Backs nearly every file and path call here, but GetRandomFile lists its directory and
    /// GetFilePathWithoutExtension takes its directory name through the static System.IO types.
    /// </summary>
    private readonly IFileSystem _fileSystem;
    private readonly ILogger<FileAccessService> _logger;
    
    public FileAccessService(IFileSystem fileSystem, ILogger<FileAccessService> logger)
    {
        _fileSystem = fileSystem;
        _logger = logger;
    }

    /// <summary>
    /// Each of these properties rebuilds its path on every read, so a change of
    /// UserSettings.CurrentConfigRelativeFolder shows up at once. BackgroundImageSource can return
    /// a different random file on each read.
    /// </summary>
    public string BackgroundImageSource => GetBackgroundImage();
    public string CompletionsLocation => GetCompletionsLocation();
    public string CurrentConfigAssetsLocation => GetCurrentConfigAssetsLocation();
    public string Assets => CurrentConfigAssetsLocation;
    public string RootPath => GetCurrentConfigRootLocation();
    public string CurrentConfigDatabaseLocation => GetCurrentConfigDatabasesLocation();
    public string GlobalDatabaseLocation => GetGlobalDatabaseLocation();

    /// <summary>
    /// MAUI's private per-app data directory; every other location in this class is built beneath
    /// it.
    /// </summary>
    public string StorageLocation => FileSystem.Current.AppDataDirectory;

    public string TempLocation => GetTempLocation();
    public string AttemptStorage => CombinePaths(StorageLocation, "QuestionnaireAttemptStorage");

    /// <summary>
    /// Returns a background image path, or an empty string when there is none. For one specific
    /// package name only, landscape.png or portrait.png in the backgrounds folder wins when it
    /// matches the main display's orientation and exists; any other orientation, or a missing file,
    /// falls through. Next, in dark theme with a backgrounds-dark folder, a random file from that
    /// folder is returned, which is an empty string when the folder has no files. Otherwise a
    /// random file comes from backgrounds, and the result is empty when that folder is absent or
    /// has no files.
    /// </summary>
    private string GetBackgroundImage()
    {
        string backgroundFolder = CombinePaths(CurrentConfigAssetsLocation, "backgrounds");
        string backgroundDarkFolder = CombinePaths(CurrentConfigAssetsLocation, "backgrounds-dark");

        if (AppInfo.PackageName == "com.gallaro.fmscalculator")
        {
            DisplayOrientation orientation =  DeviceDisplay.Current.MainDisplayInfo.Orientation;

            switch (orientation)
            {
                case DisplayOrientation.Landscape:
                    string landscapeImage = CombinePaths(backgroundFolder, "landscape.png");
                    if (FileExists(landscapeImage))
                    {
                        return landscapeImage;
                    }
                    break;
                case DisplayOrientation.Portrait:
                    string portraitImage = CombinePaths(backgroundFolder, "portrait.png");
                    if (FileExists(portraitImage))
                    {
                        return portraitImage;
                    }
                    break;
            }
        }
        if (AppInfo.RequestedTheme == AppTheme.Dark && DirectoryExists(backgroundDarkFolder))
        {
            return GetRandomFile(backgroundDarkFolder);
        }

        if (!DirectoryExists(backgroundFolder))
        {
            return string.Empty;
        }

        return GetRandomFile(backgroundFolder);
    }
    
    // File Path Methods.
    public string CombinePaths(params string[] paths)
    {
        // Path.Combine drops everything before a rooted argument, so combining StorageLocation
        // with a path that is already absolute yields that absolute path unchanged.
        return _fileSystem.Path.Combine(paths);
    }
    
    /// <summary>
    /// No overwrite flag is passed, so copying onto an existing destination throws.
    /// </summary>
    public void CopyFile(string sourcePath, string destinationPath)
    {
        _fileSystem.File.Copy(sourcePath, destinationPath);
    }
    
    public void CreateDirectory(string path)
    {
        _fileSystem.Directory.CreateDirectory(path);
    }
    
    public void CreateFile(string path, string contents)
    {
        _fileSystem.File.WriteAllText(path, contents);
    }
    
    public bool DirectoryExists(string path)
    {
        return _fileSystem.Directory.Exists(path);
    }

    /// <summary>
    /// Lists every file under path, subfolders included, and groups the full paths by their
    /// containing directory. The enumeration runs only when the result is iterated.
    /// </summary>
    public IEnumerable<IGrouping<string, string>> EnumerateAndGroupFiles(string path)
    {
        return _fileSystem.Directory
            .EnumerateFiles(path, "*", searchOption: SearchOption.AllDirectories)
            .GroupBy(s => _fileSystem.Path.GetDirectoryName(s));
    }
    
    public void DeleteDirectory(string path, bool recursive)
    {
        _fileSystem.Directory.Delete(path, recursive);
    }
    
    public void DeleteFile(string path)
    {
        _fileSystem.File.Delete(path);
    }
    
    public bool FileExists(string file)
    {
        return _fileSystem.File.Exists(file);
    }
    
    public string GetCurrentConfigAssetsLocation()
    {
        return CombinePaths(StorageLocation, UserSettings.CurrentConfigRelativeFolder, "Assets");
    }

    public string GetCurrentConfigDatabasesLocation()
    {
        return CombinePaths(StorageLocation, UserSettings.CurrentConfigRelativeFolder, "Databases");
    }

    public string GetCurrentConfigRootLocation()
    {
        return CombinePaths(StorageLocation, UserSettings.CurrentConfigRelativeFolder);
    }

    /// <summary>
    /// Finds a configuration's active database through a pointer file. For fileKey
    /// "app/cfg/pack.zip" the folder is StorageLocation/app/cfg/pack/Databases, or
    /// StorageLocation/temp/Databases when useTempFolder is set. The untrimmed text of
    /// dbPointer.txt in that folder is then combined onto it as a relative path. Returns null when
    /// the folder or the pointer file is missing.
    /// </summary>
    public async Task<string> GetAppConfigurationDatabasePath(string fileKey, bool useTempFolder = false)
    {
        // A key with no directory part gives an empty string here, which leaves just the
        // extensionless file name under StorageLocation.
        string appConfigurationPath = _fileSystem.Path.GetDirectoryName(fileKey) ?? string.Empty;

        string databasesDirectory = !useTempFolder
            ? CombinePaths(StorageLocation, CombinePaths(appConfigurationPath, GetFileWithoutExtension(fileKey)), "Databases")
            : CombinePaths(StorageLocation, "temp", "Databases");

        if (!DirectoryExists(databasesDirectory))
        {
            return null;
        }

        string dbPointerFile = CombinePaths(databasesDirectory, "dbPointer.txt");

        if (!FileExists(dbPointerFile))
        {
            return null;
        }

        string relativeDbPath = await ReadAllTextAsync(dbPointerFile);
        return CombinePaths(databasesDirectory, relativeDbPath);
    }

    /// <summary>
    /// Creates the Completions folder when it is missing, so callers can write into it at once.
    /// </summary>
    private string GetCompletionsLocation()
    {
        string location = CombinePaths(StorageLocation, "Completions");
        if (!DirectoryExists(location))
        {
            CreateDirectory(location);
        }

        return location;
    }

    public string GetFileExtension(string file)
    {
        return _fileSystem.Path.GetExtension(file);
    }
    
    public string GetFileName(string file)
    {
        return _fileSystem.Path.GetFileName(file);
    }
    
    public string GetFileWithoutExtension(string file)
    {
        return _fileSystem.Path.GetFileNameWithoutExtension(file);
    }

    /// <summary>
    /// Strips only the extension and keeps the directory: "a/b/c.txt" gives "a/b/c" and "c.txt"
    /// gives "c". When the directory name is null, as for a null or root path, the result is an
    /// empty string.
    /// </summary>
    public string GetFilePathWithoutExtension(string fileKey)
    {
        string fileNameWithoutExtension = _fileSystem.Path.GetFileNameWithoutExtension(fileKey);
        string? fullPath = Path.GetDirectoryName(fileKey);
        
        if (fullPath == null)
        {
            return string.Empty;
        }
        return _fileSystem.Path.Combine(fullPath, fileNameWithoutExtension);
    }
    
    public string[] GetFiles(string directory)
    {
        return _fileSystem.Directory.GetFiles(directory);
    }

    private string GetGlobalDatabaseLocation()
    {
        return CombinePaths(StorageLocation, "GlobalDataBase.db");
    }

    /// <summary>
    /// Chooses evenly among the files directly inside the directory, not those in subfolders.
    /// Returns an empty string when there are none, and throws if the directory does not exist.
    /// </summary>
    public string GetRandomFile(string backgroundsDirectory)
    {
        Random random = new ();
        string[] backgrounds = Directory.GetFiles(backgroundsDirectory);

        if (backgrounds.Length == 0)
        {
            return string.Empty;
        }

        return backgrounds[random.Next(backgrounds.Length)];
    }

    public string GetTempLocation()
    {
        return CombinePaths(StorageLocation, "temp");
    }
    
    public string GetTempAssetLocation()
    {
        return CombinePaths(StorageLocation, UserSettings.CurrentConfigRelativeFolder, "Temp", "Asset");
    }
    
    /// <summary>
    /// Maps a file key to its folder under app storage: "app/cfg/pack.zip" gives
    /// StorageLocation/app/cfg, and a key without a directory part gives StorageLocation itself.
    /// </summary>
    public string GetDirectoryNameFromRoot(string filekey)
    {
        return CombinePaths(StorageLocation, _fileSystem.Path.GetDirectoryName(filekey) ?? string.Empty);
    }
    
    public void MoveFile(string source, string target)
    {
        _fileSystem.File.Move(source, target);
    }

    public void MoveDirectory(string source, string target)
    {
        _fileSystem.Directory.Move(source, target);
    }
    
    public byte[] ReadAllBytes(string file)
    {
        return _fileSystem.File.ReadAllBytes(file);
    }
    
    public string ReadAllText(string filename)
    {
        return _fileSystem.File.ReadAllText(filename);
    }
    
    public void WriteAllText(string path, string contents)
    {
        _fileSystem.File.WriteAllText(path, contents);
    }
    
    public void WriteAllBytes(string file, byte[] contents)
    {
        _fileSystem.File.WriteAllBytes(file, contents);
    }

    // Asynchronous File Methods
    public async Task CreateFileAsync(string path, string contents)
    {
        await _fileSystem.File.WriteAllTextAsync(path, contents);
    }

    /// <summary>
    /// A relative fileName lands under StorageLocation, while an absolute path is used as it
    /// stands. An existing file is truncated. The caller receives the open stream.
    /// </summary>
    public FileSystemStream CreateAndReplaceFile(string fileName)
    {
        string fullPath = CombinePaths(StorageLocation, fileName);
        return _fileSystem.File.Create(fullPath);
    }
    
    /// <summary>
    /// Copies a file bundled in the app package to copiedFileDestination, naming it copiedFileName
    /// or, when that is null, the source's own file name. A missing package file returns without
    /// copying. Any exception is logged and not rethrown, so the returned task completes normally
    /// either way.
    /// </summary>
    public async Task CopyRawAssetAsync(string requestedFile, string copiedFileDestination, string copiedFileName = null)
    {
        try
        {
            string file = GetFileName(requestedFile);
            string fileDestination = CombinePaths(copiedFileDestination, copiedFileName ?? file);

            bool fileExists = await FileSystem.Current.AppPackageFileExistsAsync(requestedFile);
            if (!fileExists)
            {
                return;
            }

            await using Stream sourceStream = await FileSystem.Current.OpenAppPackageFileAsync(requestedFile);

            // Creating the destination folder first lets the copy go into a folder that does not
            // exist yet; CreateDirectory does nothing when the folder is already there.
            string destinationDirectory = _fileSystem.Path.GetDirectoryName(fileDestination);

            if (!string.IsNullOrEmpty(destinationDirectory))
            {
                CreateDirectory(destinationDirectory);
            }

            // Goes through CreateAndReplaceFile, so a relative destination resolves under
            // StorageLocation and an existing file is overwritten.
            await using FileSystemStream destinationStream = CreateAndReplaceFile(fileDestination);
            await sourceStream.CopyToAsync(destinationStream);
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
        }
    }

    public async Task<byte[]> ReadAllBytesAsync(string file)
    {
        return await _fileSystem.File.ReadAllBytesAsync(file);
    }

    public async Task<string> ReadAllTextAsync(string filename)
    {
        return await _fileSystem.File.ReadAllTextAsync(filename);
    }

    public async Task WriteAllTextAsync(string path, string contents)
    {
        await _fileSystem.File.WriteAllTextAsync(path, contents);
    }
}
