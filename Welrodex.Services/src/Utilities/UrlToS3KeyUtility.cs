namespace Welrodex.Utilities;

/// <summary>
/// Converts a content system url to the file key of its object.
/// </summary>
public static class UrlToS3KeyUtility
{
    private const string EmcmsProtocol = "emcms://";

    /// <summary>
    /// Host - emcms://&lt;hostname&gt;/path/to/location/to/asset.pdf becomes path/to/location/to/asset.pdf.
    /// Any other url has no file key and gives an empty string.
    /// </summary>
    public static string UrlToS3Key(string url)
    {
        if (string.IsNullOrEmpty(url) || !url.StartsWith(EmcmsProtocol, StringComparison.OrdinalIgnoreCase))
        {
            return string.Empty;
        }

        var hostAndPath = url.Substring(EmcmsProtocol.Length);
        var pathIndex = hostAndPath.IndexOf('/');
        var path = pathIndex >= 0 ? hostAndPath.Substring(pathIndex + 1) : hostAndPath;

        return Uri.UnescapeDataString(path).TrimStart('/');
    }
}
