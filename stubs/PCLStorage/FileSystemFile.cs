// Stand-in for PCLStorage (not served here): a file on disk.
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
    class FileSystemFile : IFile
    {
        public FileSystemFile(string path) { Path = path; }

        public string Name => System.IO.Path.GetFileName(Path);

        public string Path { get; private set; }

        /// <summary>
        /// Like the other methods here, the stub does the work at once on the caller's thread and
        /// returns a finished task, where PCLStorage first moves off the calling thread.
        /// </summary>
        public Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (!File.Exists(Path))
                throw new Exceptions.FileNotFoundException("File does not exist: " + Path);
            Stream stream = fileAccess == FileAccess.Read
                ? new FileStream(Path, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite)
                : new FileStream(Path, FileMode.Open, System.IO.FileAccess.ReadWrite, FileShare.Read);
            return Task.FromResult(stream);
        }

        public Task DeleteAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (!File.Exists(Path))
                throw new Exceptions.FileNotFoundException("File does not exist: " + Path);
            File.Delete(Path);
            return Task.FromResult(true);
        }

        public Task MoveAsync(string newPath, NameCollisionOption collisionOption = NameCollisionOption.ReplaceExisting, CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            var fullNewPath = System.IO.Path.GetFullPath(newPath);
            if (fullNewPath != System.IO.Path.GetFullPath(Path))
            {
                var dir = System.IO.Path.GetDirectoryName(fullNewPath);
                if (!string.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);
                if (File.Exists(fullNewPath))
                    File.Delete(fullNewPath);
                File.Move(Path, fullNewPath);
                Path = fullNewPath;
            }
            return Task.FromResult(true);
        }
    }
}
