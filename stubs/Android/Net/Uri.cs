// Stand-in for Android.Net.Uri (no Android workload here): a URI kept as its string, with the parts, builder and file URIs the apps use.
namespace Android.Net;

public sealed class Uri : Java.Lang.Object, Android.OS.IParcelable
{
    readonly string uriString;

    Uri(string uriString)
    {
        this.uriString = uriString;
    }

    public static Uri Parse(string uriString) => new(uriString);

    public static Uri FromFile(Java.IO.File file) => new(new System.Uri(file.AbsolutePath).AbsoluteUri);

    public string Scheme => Split().Scheme;

    /// <summary>
    /// Authority, Path, PathSegments and Query return the raw, still percent-escaped text, while
    /// Android's getters return decoded values.
    /// </summary>
    public string Authority => Split().Authority;

    /// <summary>The path without the query, e.g. "/events/12" of "content://com.android.calendar/events/12?x=1".</summary>
    public string Path => Split().Path;

    public IList<string> PathSegments => Path.Split('/', StringSplitOptions.RemoveEmptyEntries);

    public string LastPathSegment => PathSegments.LastOrDefault();

    public string Query => Split().Query;

    /// <summary>
    /// A '+' in the value stays '+' here, while Android's getQueryParameter turns it into a space.
    /// </summary>
    public string GetQueryParameter(string key) => (Query ?? string.Empty).Split('&', StringSplitOptions.RemoveEmptyEntries)
        .Select(p => p.Split('=', 2)).Where(p => System.Uri.UnescapeDataString(p[0]) == key)
        .Select(p => p.Length > 1 ? System.Uri.UnescapeDataString(p[1]) : string.Empty).FirstOrDefault();

    public Builder BuildUpon() => new(uriString);

    public override string ToString() => uriString;

    (string Scheme, string Authority, string Path, string Query) Split()
    {
        var text = uriString;
        var hash = text.IndexOf('#');
        if (hash >= 0)
            text = text[..hash];
        var colon = text.IndexOf(':');
        var scheme = colon > 0 ? text[..colon] : null;
        var rest = colon > 0 ? text[(colon + 1)..] : text;
        var question = rest.IndexOf('?');
        var query = question >= 0 ? rest[(question + 1)..] : null;
        if (question >= 0)
            rest = rest[..question];
        string authority = null;
        if (rest.StartsWith("//"))
        {
            var slash = rest.IndexOf('/', 2);
            authority = slash >= 0 ? rest[2..slash] : rest[2..];
            rest = slash >= 0 ? rest[slash..] : string.Empty;
        }
        return (scheme, authority, rest, query);
    }

    public sealed class Builder
    {
        string uri;

        internal Builder(string uri)
        {
            this.uri = uri;
        }

        public Builder AppendPath(string newSegment)
        {
            var question = uri.IndexOf('?');
            var head = question >= 0 ? uri[..question] : uri;
            var tail = question >= 0 ? uri[question..] : string.Empty;
            uri = head.TrimEnd('/') + "/" + System.Uri.EscapeDataString(newSegment) + tail;
            return this;
        }

        public Builder AppendQueryParameter(string key, string value)
        {
            uri += (uri.Contains('?') ? "&" : "?") + System.Uri.EscapeDataString(key) + "=" + System.Uri.EscapeDataString(value ?? string.Empty);
            return this;
        }

        public Uri Build() => new(uri);
    }
}
