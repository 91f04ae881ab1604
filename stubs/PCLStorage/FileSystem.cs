// Stand-in for PCLStorage (not served here): the file system over System.IO; local storage lies under WELRODEX_DATA (or LocalApplicationData/WELRODEX).
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
        Task<IFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default(CancellationToken));
        Task<IFolder> GetFolderFromPathAsync(string path, CancellationToken cancellationToken = default(CancellationToken));
    }

    public static class FileSystem
    {
        static readonly Lazy<IFileSystem> current = new Lazy<IFileSystem>(() => new FileSystemFileSystem());

        public static IFileSystem Current => current.Value;

        /// <summary>The data directory of the app: WELRODEX_DATA when set, else LocalApplicationData/WELRODEX.</summary>
        internal static string DataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("WELRODEX_DATA");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WELRODEX") : dir;
            }
        }
    }

    class FileSystemFileSystem : IFileSystem
    {
        public IFolder LocalStorage
        {
            get
            {
                var dir = Path.Combine(FileSystem.DataDirectory, "LocalStorage");
                // Unlike PCLStorage, where local storage is a fixed app folder of the platform,
                // the stub puts it under DataDirectory and creates the folder whenever the
                // property is read.
                Directory.CreateDirectory(dir);
                return new FileSystemFolder(dir);
            }
        }

        public Task<IFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult<IFile>(File.Exists(path) ? new FileSystemFile(path) : null);
        }

        public Task<IFolder> GetFolderFromPathAsync(string path, CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult<IFolder>(Directory.Exists(path) ? new FileSystemFolder(path) : null);
        }
    }
}
