using System.Net;

namespace Welrodex.Utilities;

/// <summary>
/// Decodes url-encoded text (e.g. values sent by a web view: "a%20b" or "a+b" becomes "a b").
/// </summary>
public static class UrlDecodeUtility
{
    public static string Decode(string value)
    {
        return WebUtility.UrlDecode(value);
    }
}
