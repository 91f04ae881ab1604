/*
 * Exposes synchronous and asynchronous SQLite connections, each with an optional path that
 * defaults to null. It also declares course and favorites backups, a course reset, and paired
 * synchronous and asynchronous shutdown calls.
 */
using SQLite;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IContentDatabaseAccessService
    {
        SQLiteConnection GetConnection(string path = null);
        Task<SQLiteAsyncConnection> GetAsyncConnection(string path = null);
        Task BackupCourseAsync(string sourceDatabaseLocation, string tempDatabaseLocation);
        Task BackupFavoritesAsync(string sourceDatabaseLocation, string tempDatabaseLocation);
        Task ResetCourseAsync();
        void CleanupAndShutdown();
        Task CleanupAndShutdownAsync();
    }
}
