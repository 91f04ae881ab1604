// Stand-in for Android.Content.PM (Mono.Android, no Android workload here): the app's package (WELRODEX_PACKAGE_NAME, else com.gallaro.welrodex, version 1.0.0 code 1) and the permission and configuration enums.
namespace Android.Content.PM;

public enum Permission
{
    Denied = -1,
    Granted = 0
}

[Flags]
public enum PackageInfoFlags
{
    Activities = 0x1
}

[Flags]
public enum ConfigChanges
{
    Orientation = 0x80,
    KeyboardHidden = 0x20,
    ScreenSize = 0x400,
    UiMode = 0x200
}

public enum ScreenOrientation
{
    Unspecified = -1,
    Landscape = 0,
    Portrait = 1,
    Sensor = 4
}

public class PackageInfo : Java.Lang.Object
{
    public string PackageName { get; internal set; }

    public string VersionName { get; internal set; }

    [Obsolete("use LongVersionCode")]
    public int VersionCode { get; internal set; }

    public long LongVersionCode { get; internal set; }
}

public class PackageManager : Java.Lang.Object
{
    internal static readonly PackageManager Instance = new();

    internal static string PackageName => System.Environment.GetEnvironmentVariable("WELRODEX_PACKAGE_NAME") ?? "com.gallaro.welrodex";

    public class NameNotFoundException : Exception
    {
        public NameNotFoundException(string name)
            : base(name)
        {
        }
    }

    public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
    {
        // Only this app's own package is known, so any other name throws, while Android looks up
        // any installed package. The flags are ignored, and the version is fixed at 1.0.0, code 1.
        if (packageName != PackageName)
            throw new NameNotFoundException(packageName);
#pragma warning disable 618
        return new PackageInfo { PackageName = packageName, VersionName = "1.0.0", VersionCode = 1, LongVersionCode = 1 };
#pragma warning restore 618
    }
}
