/*
 * The app's native operations on this platform: free space of the drive holding the app's data,
 * the store id (the package name), background work run as a task, and no backup flag to set (as on
 * Android). There is no removable external storage here.
 */
namespace Welrodex.NativeOperations;

public sealed class NativeOperations : INativeOperations
{
    public bool ExternalStorageAvailable => false;

    public string GetStoreId()
    {
        return AppInfo.PackageName;
    }

    public long GetAvailableStorageSpace()
    {
        return new DriveInfo(Path.GetFullPath(FileSystem.Current.AppDataDirectory)).AvailableFreeSpace;
    }

    public Task SetSkipBackupAttribute(string path, bool skipBackup)
    {
        return Task.CompletedTask;
    }

    public Task DoActionInBackground(Func<Task> action)
    {
        return Task.Run(action);
    }
}
