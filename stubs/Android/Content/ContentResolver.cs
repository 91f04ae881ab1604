// Stand-in for Android.Content.ContentResolver (Mono.Android, no Android workload here): hands each call to the content provider of the URI's authority (the phone has the calendar provider); an unknown provider gives null or 0 as on Android.
using Android.Database;

namespace Android.Content;

public class ContentResolver : Java.Lang.Object
{
    internal static readonly ContentResolver Instance = new();

    readonly Dictionary<string, ContentProvider> providers = new() { [Android.Provider.CalendarContract.Authority] = new Android.Provider.CalendarProvider() };

    public Android.Net.Uri Insert(Android.Net.Uri url, ContentValues values) => Provider(url)?.Insert(url, values);

    public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) =>
        Provider(uri)?.Query(uri, projection, selection, selectionArgs, sortOrder);

    public int Update(Android.Net.Uri uri, ContentValues values, string where, string[] selectionArgs) => Provider(uri)?.Update(uri, values, where, selectionArgs) ?? 0;

    public int Delete(Android.Net.Uri url, string where, string[] selectionArgs) => Provider(url)?.Delete(url, where, selectionArgs) ?? 0;

    ContentProvider Provider(Android.Net.Uri uri) => uri?.Authority != null && providers.TryGetValue(uri.Authority, out var provider) ? provider : null;
}

public abstract class ContentProvider : Java.Lang.Object
{
    public abstract Android.Net.Uri Insert(Android.Net.Uri uri, ContentValues values);

    public abstract ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder);

    public abstract int Update(Android.Net.Uri uri, ContentValues values, string selection, string[] selectionArgs);

    public abstract int Delete(Android.Net.Uri uri, string selection, string[] selectionArgs);
}
