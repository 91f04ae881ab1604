// Stand-in for Android.Content.ContentValues and ContentUris (Mono.Android, no Android workload here): the column values of a row handed to a content provider.
namespace Android.Content;

public class ContentValues : Java.Lang.Object
{
    internal readonly Dictionary<string, object> Values = new();

    public void Put(string key, string value) => Values[key] = value;

    public void Put(string key, bool value) => Values[key] = value ? 1 : 0;

    public void Put(string key, int value) => Values[key] = value;

    public void Put(string key, long value) => Values[key] = value;

    public void Put(string key, double value) => Values[key] = value;

    public object Get(string key) => Values.TryGetValue(key, out var value) ? value : null;

    public int Size() => Values.Count;
}

public static class ContentUris
{
    public static Android.Net.Uri WithAppendedId(Android.Net.Uri contentUri, long id) => contentUri.BuildUpon().AppendPath(id.ToString()).Build();

    public static long ParseId(Android.Net.Uri contentUri) => long.TryParse(contentUri.LastPathSegment, out var id) ? id : -1;
}
