// Stand-in for Android.Webkit.MimeTypeMap (Mono.Android, no Android workload here): the MIME types of common file extensions.
namespace Android.Webkit;

/// <summary>
/// Only the extensions listed here are known; Android's map holds many more, so others give null
/// here but a type on Android.
/// </summary>
public class MimeTypeMap : Java.Lang.Object
{
    static readonly Dictionary<string, string> types = new(StringComparer.OrdinalIgnoreCase)
    {
        ["pdf"] = "application/pdf",
        ["zip"] = "application/zip",
        ["xml"] = "text/xml",
        ["html"] = "text/html",
        ["htm"] = "text/html",
        ["txt"] = "text/plain",
        ["csv"] = "text/comma-separated-values",
        ["png"] = "image/png",
        ["jpg"] = "image/jpeg",
        ["jpeg"] = "image/jpeg",
        ["gif"] = "image/gif",
        ["mp4"] = "video/mp4",
        ["mp3"] = "audio/mpeg"
    };

    public static MimeTypeMap Singleton { get; } = new();

    public static string GetFileExtensionFromUrl(string url)
    {
        var path = (url ?? string.Empty).Split('?', '#')[0];
        var dot = path.LastIndexOf('.');
        return dot >= 0 && dot > path.LastIndexOf('/') ? path[(dot + 1)..] : string.Empty;
    }

    public string GetMimeTypeFromExtension(string extension) => extension != null && types.TryGetValue(extension, out var type) ? type : null;
}
