// Stand-in for PCLStorage (not served here): a file, and the text helpers the callers use on it.
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
    /// <summary>
    /// Unlike PCLStorage's IFile, this interface declares no RenameAsync, so code written against
    /// it can only move a file to a new path.
    /// </summary>
    public interface IFile
    {
        string Name { get; }
        string Path { get; }
        Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default(CancellationToken));
        Task DeleteAsync(CancellationToken cancellationToken = default(CancellationToken));
        Task MoveAsync(string newPath, NameCollisionOption collisionOption = NameCollisionOption.ReplaceExisting, CancellationToken cancellationToken = default(CancellationToken));
    }

    public static class FileExtensions
    {
        public static async Task<string> ReadAllTextAsync(this IFile file)
        {
            using (var reader = new StreamReader(await file.OpenAsync(FileAccess.Read).ConfigureAwait(false)))
                return await reader.ReadToEndAsync().ConfigureAwait(false);
        }

        public static async Task WriteAllTextAsync(this IFile file, string contents)
        {
            using (var stream = await file.OpenAsync(FileAccess.ReadAndWrite).ConfigureAwait(false))
            {
                stream.SetLength(0);
                using (var writer = new StreamWriter(stream))
                    await writer.WriteAsync(contents).ConfigureAwait(false);
            }
        }
    }
}
