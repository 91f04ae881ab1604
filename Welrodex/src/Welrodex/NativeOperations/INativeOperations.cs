/*
 * Platform hooks for storage availability, free space, a store id, backup exclusion for a path,
 * and background execution.
 */
namespace Welrodex.NativeOperations;

public interface INativeOperations
{
    bool ExternalStorageAvailable { get; }
    string GetStoreId();
    long GetAvailableStorageSpace();
    Task SetSkipBackupAttribute(string path, bool skipBackup);
    Task DoActionInBackground(Func<Task> action);
}
