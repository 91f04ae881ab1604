// Stand-in for Android.Content.Context (Mono.Android, no Android workload here): the app's environment; every context shares the one application's package, storage and content resolver.
using Android.App;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content;

public abstract class Context : Java.Lang.Object
{
    public const string LayoutInflaterService = "layout_inflater";
    public const string InputMethodService = "input_method";

    public virtual Context ApplicationContext => Application.Context;

    public virtual string PackageName => PackageManager.PackageName;

    public virtual PackageManager PackageManager => PackageManager.Instance;

    public virtual ContentResolver ContentResolver => ContentResolver.Instance;

    public virtual Resources Resources => Resources.System;

    public virtual AssetManager Assets => AssetManager.Instance;

    /// <summary>The app's private files: data/data/PACKAGE/files under the phone's storage.</summary>
    public virtual Java.IO.File FilesDir => AppFolder("files");

    public virtual Java.IO.File CacheDir => AppFolder("cache");

    /// <summary>The app's folder in shared storage: Android/data/PACKAGE/files[/type].</summary>
    public virtual Java.IO.File GetExternalFilesDir(string type)
    {
        var path = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, "Android", "data", PackageName, "files", type ?? string.Empty);
        Directory.CreateDirectory(path);
        return new Java.IO.File(path.TrimEnd('/'));
    }

    public virtual Java.Lang.Object GetSystemService(string name) => name switch
    {
        LayoutInflaterService => new Android.Views.LayoutInflater(this),
        InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
        _ => null
    };

    /// <summary>The phone grants every permission (as Plugin.Permissions' stand-in does).</summary>
    public virtual Permission CheckSelfPermission(string permission) => Permission.Granted;

    /// <summary>An activity of this app starts as Android starts it; any other intent goes to another app (Application.HandOff).</summary>
    public virtual void StartActivity(Intent intent)
    {
        if (intent.ActivityType != null)
            Activity.Start(intent, this as Activity, -1);
        else
            Application.HandOffIntent(intent);
    }

    public void StartActivity(Type type) => StartActivity(new Intent(this, type));

    /// <summary>Runs the intent's service as Android does: an IntentService handles it on a worker thread.</summary>
    public virtual ComponentName StartService(Intent service)
    {
        if (service.ActivityType == null || Activator.CreateInstance(service.ActivityType) is not Service instance)
            return null;
        instance.Start(service);
        return new ComponentName(this, service.ActivityType);
    }

    Java.IO.File AppFolder(string name)
    {
        var path = Path.Combine(Android.OS.Environment.DataDirectory.Path, "data", PackageName, name);
        Directory.CreateDirectory(path);
        return new Java.IO.File(path);
    }
}

public class ContextWrapper : Context
{
}

public class ComponentName : Java.Lang.Object
{
    public ComponentName(Context context, Type type)
    {
        PackageName = context.PackageName;
        ClassName = type.FullName;
    }

    public string PackageName { get; }

    public string ClassName { get; }
}

public class ActivityNotFoundException : Exception
{
    public ActivityNotFoundException(string message)
        : base(message)
    {
    }
}

public class DialogClickEventArgs : EventArgs
{
    public DialogClickEventArgs(int which)
    {
        Which = which;
    }

    public int Which { get; }
}
