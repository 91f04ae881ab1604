// Stand-in for Android.Content.Intent (Mono.Android, no Android workload here): an action with its data, type, extras and, for the app's own activities and services, the class to start.
using Android.OS;

namespace Android.Content;

/// <summary>
/// The stub keeps the given flags. It does not act on them.
/// </summary>
[Flags]
public enum ActivityFlags
{
    GrantReadUriPermission = 0x1,
    ReorderToFront = 0x20000,
    ClearTop = 0x4000000,
    NewTask = 0x10000000,
    SingleTop = 0x20000000,
    NoHistory = 0x40000000
}

public class Intent : Java.Lang.Object, IParcelable
{
    public const string ActionMain = "android.intent.action.MAIN";
    public const string ActionView = "android.intent.action.VIEW";
    public const string ActionSend = "android.intent.action.SEND";
    public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
    public const string ActionSendto = "android.intent.action.SENDTO";
    public const string ActionDial = "android.intent.action.DIAL";
    public const string ActionCall = "android.intent.action.CALL";
    public const string ActionInsert = "android.intent.action.INSERT";
    public const string ActionEdit = "android.intent.action.EDIT";
    public const string ActionChooser = "android.intent.action.CHOOSER";
    public const string ExtraEmail = "android.intent.extra.EMAIL";
    public const string ExtraCc = "android.intent.extra.CC";
    public const string ExtraSubject = "android.intent.extra.SUBJECT";
    public const string ExtraText = "android.intent.extra.TEXT";
    public const string ExtraStream = "android.intent.extra.STREAM";
    public const string ExtraTitle = "android.intent.extra.TITLE";
    public const string ExtraIntent = "android.intent.extra.INTENT";

    public Intent()
    {
    }

    public Intent(string action)
    {
        Action = action;
    }

    public Intent(string action, Android.Net.Uri uri)
    {
        Action = action;
        Data = uri;
    }

    /// <summary>An intent for one of this app's activities or services.</summary>
    public Intent(Context packageContext, Type type)
    {
        // The stub ignores packageContext and keeps only the class, while Android takes the
        // target's package from that context.
        ActivityType = type;
    }

    public string Action { get; private set; }

    public Android.Net.Uri Data { get; private set; }

    public string Type { get; private set; }

    public ActivityFlags Flags { get; private set; }

    /// <summary>
    /// Extras is always a bundle here, even when no extra was put, while Android's Extras is null
    /// until the first extra is put.
    /// </summary>
    public Bundle Extras { get; } = new();

    /// <summary>The class of this app that the intent starts, or null for an intent to other apps.</summary>
    public Type ActivityType { get; }

    public Intent SetAction(string action)
    {
        Action = action;
        return this;
    }

    public Intent SetData(Android.Net.Uri data)
    {
        // On Android, setData also clears any type set before it, and setType clears the data.
        // Here SetData and SetType each leave the other value as it was.
        Data = data;
        return this;
    }

    public Intent SetType(string type)
    {
        Type = type;
        return this;
    }

    public Intent SetDataAndType(Android.Net.Uri data, string type)
    {
        Data = data;
        Type = type;
        return this;
    }

    public Intent AddFlags(ActivityFlags flags)
    {
        Flags |= flags;
        return this;
    }

    public Intent SetFlags(ActivityFlags flags)
    {
        Flags = flags;
        return this;
    }

    public Intent PutExtra(string name, string value) => Put(name, value);

    public Intent PutExtra(string name, string[] value) => Put(name, value);

    public Intent PutExtra(string name, bool value) => Put(name, value);

    public Intent PutExtra(string name, int value) => Put(name, value);

    public Intent PutExtra(string name, long value) => Put(name, value);

    public Intent PutExtra(string name, double value) => Put(name, value);

    public Intent PutExtra(string name, IParcelable value) => Put(name, value);

    public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value) => Put(name, value);

    public string GetStringExtra(string name) => Extras.Get(name) as string;

    public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);

    Intent Put(string name, object value)
    {
        Extras.Put(name, value);
        return this;
    }

    /// <summary>The intent as one line: its action, data, type and extras.</summary>
    public override string ToString()
    {
        var parts = new List<string> { (Action ?? ActivityType?.FullName ?? "intent").Replace("android.intent.action.", string.Empty).ToLowerInvariant() };
        if (Data != null)
            parts.Add(Data.ToString());
        if (Type != null)
            parts.Add("(" + Type + ")");
        foreach (var key in Extras.KeySet())
            parts.Add(key.Replace("android.intent.extra.", string.Empty).ToLowerInvariant() + "=" + Format(Extras.Get(key)));
        return string.Join(" ", parts);
    }

    static string Format(object value) => value switch
    {
        null => string.Empty,
        Intent intent => "[" + intent + "]",
        string text => text,
        System.Collections.IEnumerable list => string.Join(",", list.Cast<object>().Select(Format)),
        _ => value.ToString()
    };
}
