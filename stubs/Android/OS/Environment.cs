// Stand-in for Android.OS.Environment and StatFs (Mono.Android, no Android workload here): the phone's storage lies under WELRODEX_DATA ("data" inside, "external" the shared storage); free space is the real file system's.
namespace Android.OS;

public static class Environment
{
    public const string MediaMounted = "mounted";

    public static string DirectoryDownloads => "Download";

    /// <summary>The phone's storage root: WELRODEX_DATA, else LocalApplicationData/WELRODEX.</summary>
    internal static string Root
    {
        get
        {
            var dir = System.Environment.GetEnvironmentVariable("WELRODEX_DATA");
            return string.IsNullOrEmpty(dir) ? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "WELRODEX") : dir;
        }
    }

    public static Java.IO.File DataDirectory => Folder("data");

    public static Java.IO.File ExternalStorageDirectory => Folder("external");

    public static string ExternalStorageState => MediaMounted;

    public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new(Path.Combine(ExternalStorageDirectory.Path, type));

    static Java.IO.File Folder(string name)
    {
        var path = Path.Combine(Root, name);
        Directory.CreateDirectory(path);
        return new Java.IO.File(path);
    }
}

public class StatFs : Java.Lang.Object
{
    readonly DriveInfo drive;

    public StatFs(string path)
    {
        drive = new DriveInfo(path);
    }

    public long AvailableBytes => drive.AvailableFreeSpace;

    public long FreeBytes => drive.TotalFreeSpace;

    public long TotalBytes => drive.TotalSize;
}
