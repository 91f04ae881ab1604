using SQLite;
using System.Collections.Generic;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.Generic
{
    /// <summary>
    /// An interface for accessing local file system locations.
    /// </summary>
    public interface IFileAccessService
    {
        /// <summary>
        /// Gets the local file path for the global background image.
        /// </summary>
        string BackgroundImageSource { get; }

        /// <summary>
        /// Gets the local file path for the completions clone
        /// </summary>        
        public string CompletionsLocation { get; }

        /// <summary>
        /// Gets the local file path for the current configuration assets directory
        /// </summary>        
        string CurrentConfigAssetsLocation { get; }

        /// <summary>
        /// Gets the local file path for the app configurations asset direcotry
        /// </summary>        
        string Assets { get; }

        /// <summary>
        /// Gets the local file path for app configurations directory
        /// </summary>        
        string RootPath { get; }

        /// <summary>
        /// Gets the local file path for the current configuration database directory
        /// </summary>        
        string CurrentConfigDatabaseLocation { get; }

        /// <summary>
        /// Gets the local file path for the global database
        /// </summary>        
        string GlobalDatabaseLocation { get; }

        /// <summary>
        /// Gets the local file path for the emergency user data location
        /// </summary>        
        string StorageLocation { get; }

        /// <summary>
        /// Gets the local file path for the temporary files stored at the beginning and end of navigation.
        /// </summary>
        string TempLocation { get; }

        /// <summary>
        /// Gets the local file path for the external nonvolatile storage directory
        /// </summary>
        string AttemptStorage { get; }

        /// <summary>
        /// Combines an array of path strings into a path.
        /// </summary>
        /// <param name="paths">The array of paths to combine.</param>
        /// <returns></returns>
        string CombinePaths(params string[] paths);

        /// <summary>
        /// Creates a copy of an existing file to the destination path.
        /// </summary>
        /// <param name="sourcePath">The path to the source file for the copy.</param>
        /// <param name="destinationPath">The path where the copied file will be created.</param>
        void CopyFile(string sourcePath, string destinationPath);

        /// <summary>
        /// Creates a directory.
        /// </summary>
        /// <param name="path">The path of the directory to be created.</param>
        void CreateDirectory(string path);

        /// <summary>
        /// Creates a file at the target file path.
        /// </summary>
        /// <param name="path">The path of the file to be created.</param>
        /// <param name="contents">The contents of the file to be created.</param>
        void CreateFile(string path, string contents);

        /// <summary>
        /// Determines whether a given path refers to an existing directory on the disk.
        /// </summary>
        /// <param name="directory">The full path to the directory to be validated.</param>
        /// <returns></returns>
        bool DirectoryExists(string directory);

        /// <summary>
        /// Gets the files of a given directory by path and groups them by file directory.
        /// </summary>
        /// <param name="path">The path of the directory to be enumerated.</param>
        /// <returns></returns>
        IEnumerable<IGrouping<string, string>> EnumerateAndGroupFiles(string path);

        /// <summary>
        /// Deletes an empty directory or a directory and all its contents, depending on the recursive parameter.
        /// </summary>
        /// <param name="path">The path to the directory to be deleted.</param>
        /// <param name="recursive">A boolean indicating if the delete should be recursive. If set to true, all files will be deleted in addition to the directory.</param>
        void DeleteDirectory(string path, bool recursive);

        /// <summary>
        /// Deletes a file from the file system.
        /// </summary>
        /// <param name="path">The path to the file to be deleted.</param>
        void DeleteFile(string path);

        /// <summary>
        /// Determines whether a file exists at the target path.
        /// </summary>
        /// <param name="path">The path to the target file.</param>
        /// <returns></returns>
        bool FileExists(string path);

        /// <summary>
        /// Initializes the assets location for the action configuration workflow state
        /// </summary>
        /// <returns></returns>
        string GetCurrentConfigAssetsLocation();

        /// <summary>
        /// Initializes the databases location for the action configuration workflow state
        /// </summary>
        /// <returns></returns>
        string GetCurrentConfigDatabasesLocation();

        /// <summary>
        /// Gets the extension of a file with the period included in the string (ie. ".txt").
        /// </summary>
        /// <param name="file">The file string.</param>
        /// <returns></returns>
        string GetFileExtension(string file);

        /// <summary>
        /// Gets the name of the file without its associated path.
        /// </summary>
        /// <param name="file">The file string.</param>
        /// <returns></returns>
        string GetFileName(string file);

        /// <summary>
        /// Gets the filename of a given file (file name without any extension type).
        /// </summary>
        /// <param name="file">The file string.</param>
        /// <returns></returns>
        string GetFileWithoutExtension(string file);

        /// <summary>
        /// Gets the paths of the files in a directory.
        /// </summary>
        /// <param name="directory">The path of the directory.</param>
        /// <returns>Returns the file paths in the directory.</returns>
        string[] GetFiles(string directory);

        /// <summary>
        /// Picks a random file from the backgrounds directory.
        /// </summary>
        /// <param name="backgroundsDirectory">The path of the backgrounds directory.</param>
        /// <returns>Returns the path of the picked file.</returns>
        string GetRandomFile(string backgroundsDirectory);

        /// <summary>
        /// Gets a path refering to a temporary directory on the disk.
        /// </summary>
        /// <returns>Returns a temporary directory path</returns>
        string GetTempLocation();

        /// <summary>
        /// Gets the name of the enclosing directory from the input filename
        /// </summary>
        /// <param name="filename">The file string.</param>
        string GetDirectoryNameFromRoot(string filename);

        /// <summary>
        /// Moves a file to a new location
        /// </summary>
        /// <param name="source">The input filepath</param>
        /// <param name="target">The output filepath</param>
        void MoveFile(string source, string target);

        /// <summary>
        /// Moves a directory to a new location
        /// </summary>
        /// <param name="source">The input directory path</param>
        /// <param name="target">The output directory path</param>
        void MoveDirectory(string source, string target);

        /// <summary>
        /// Reads bytes contents from a file located on the disk.
        /// </summary>
        /// <param name="file">The path to the target file.</param>
        /// <returns>Returns bytes from a target file on the disk.</returns>
        byte[] ReadAllBytes(string file);

        /// <summary>
        /// Reads text content from a file located on the disk.
        /// </summary>
        /// <param name="filename">The path to the target file to be read.</param>
        /// <returns>Returns text read from a target file on the disk.</returns>
        string ReadAllText(string filename);

        /// <summary>
        /// Gets the path of a file on disk without the extension.
        /// </summary>
        /// <param name="fileKey">Path to the file.</param>
        /// <returns>Returns path to the file on the disk withough the extension.</returns>
        string GetFilePathWithoutExtension(string fileKey);

        /// <summary>
        /// Builds the local path for an existing app configuration database, given the file key.
        /// </summary>
        /// <param name="fileKey">The file key for an app configuration.</param>
        /// <param name="useTempFolder">Indicates if the database path should point to the correct directory on the disk
        /// or if the temp folder should be used. The temp folder is used during the download process, otherwise the 
        /// live directory is used.</param>
        /// <returns>Returns the final database path.</returns>
        Task<string> GetAppConfigurationDatabasePath(string fileKey, bool useTempFolder = false);

        /// <summary>
        /// Gets the location of the temporary asset directory used at the beginning and end of navigation.
        /// </summary>
        /// <returns></returns>
        string GetTempAssetLocation();

        /// <summary>
        /// Writes text content to a path on the disk. If a file exists at the path beller prior to writing,
        /// the contents of the file will be overwritten.
        /// </summary>
        /// <param name="path">The path where the contents will be written.</param>
        /// <param name="contents">The content to be written to the path.</param>
        void WriteAllText(string path, string contents);

        /// <summary>
        /// Writes bytes contents to a path on the disk. If a file exists at the path beller prior to writing,
        /// the contents of the file will be overwritten.
        /// </summary>
        /// <param name="file">The path where the contents will be written.</param>
        /// <param name="contents">The content to be written to the path.</param>
        void WriteAllBytes(string file, byte[] contents);

        /// <summary>
        /// Writes text contents asynchronously to a path on the disk. If a file exists at the path beller prior to writing,
        /// the contents of the file will be overwritten.
        /// </summary>
        /// <param name="path">The path where the contents will be written.</param>
        /// <param name="contents">The contents to be written</param>
        /// <returns></returns>
        Task CreateFileAsync(string path, string contents);

        /// <summary>
        /// Creates a new file at a given file path and returns a writable, disposable FileSystemStream. If a file 
        /// already exists, the content of the file will be overwritten.
        /// </summary>
        /// <param name="fileName">The path where the file will be created.</param>
        /// <returns>Returns a FileSystemStream</returns>
        FileSystemStream CreateAndReplaceFile(string fileName);

        /// <summary>
        /// Copies raw files from this app's bundled Resources/Raw asset folder to a directory on the disk.
        /// </summary>
        /// <param name="requestedFile">The file path of the file requested from the raw assets folders</param>
        /// <param name="copiedFileDestination">The directory where the raw asset will be copied to.</param>
        /// <param name="copiedFileName">The name of the copied file at the target destination.</param>
        /// <returns></returns>
        Task CopyRawAssetAsync(string requestedFile, string copiedFileDestination, string copiedFileName = null);

        /// <summary>
        /// Reads bytes contents asynchronously from a file located on the disk.
        /// </summary>
        /// <param name="file">The path to the target file.</param>
        /// <returns>Returns bytes from a target file on the disk.</returns>
        Task<byte[]> ReadAllBytesAsync(string file);

        /// <summary>
        /// Reads text content asynchronously from a file located on the disk.
        /// </summary>
        /// <param name="filename">The path to the target file to be read.</param>
        /// <returns>Returns text read from a target file on the disk.</returns>
        Task<string> ReadAllTextAsync(string filename);

        /// <summary>
        /// Writes text contents asynchronously to a path on the disk. If a file exists at the path beller prior to writing,
        /// the contents of the file will be overwritten.
        /// </summary>
        /// <param name="path">The path where the contents will be written.</param>
        /// <param name="contents">The content to be written to the path.</param>
        /// <returns></returns>
        Task WriteAllTextAsync(string path, string contents);
    }
}
