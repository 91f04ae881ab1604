// Stand-in for PCLStorage (not served here): a folder on disk; names given to it may also be full paths.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
    class FileSystemFolder : IFolder
    {
        public FileSystemFolder(string path) { Path = path; }

        public string Name => System.IO.Path.GetFileName(Path.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar));

        public string Path { get; }

        string Combine(string name) => System.IO.Path.Combine(Path, name);

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            var path = Combine(desiredName);
            var dir = System.IO.Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            if (option == CreationCollisionOption.ReplaceExisting || !File.Exists(path))
                using (File.Create(path)) { }
            return Task.FromResult<IFile>(new FileSystemFile(path));
        }

        public Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            var path = Combine(name);
            if (!File.Exists(path))
                throw new Exceptions.FileNotFoundException("File does not exist: " + path);
            return Task.FromResult<IFile>(new FileSystemFile(path));
        }

        public Task<IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            IList<IFile> files = Directory.GetFiles(Path).OrderBy(f => f).Select(f => (IFile)new FileSystemFile(f)).ToList();
            return Task.FromResult(files);
        }

        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            var path = Combine(desiredName);
            if (option == CreationCollisionOption.ReplaceExisting && Directory.Exists(path))
                Directory.Delete(path, true);
            Directory.CreateDirectory(path);
            return Task.FromResult<IFolder>(new FileSystemFolder(path));
        }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            var path = Combine(name);
            var result = File.Exists(path) ? ExistenceCheckResult.FileExists
                : Directory.Exists(path) ? ExistenceCheckResult.FolderExists
                : ExistenceCheckResult.NotFound;
            return Task.FromResult(result);
        }

        public Task DeleteAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            // Any folder can be deleted here, LocalStorage's included; PCLStorage refuses to
            // delete its root local storage folder and throws an IOException.
            if (!Directory.Exists(Path))
                throw new DirectoryNotFoundException("Folder does not exist: " + Path);
            Directory.Delete(Path, true);
            return Task.FromResult(true);
        }
    }
}
