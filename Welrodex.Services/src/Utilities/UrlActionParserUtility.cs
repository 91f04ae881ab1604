/*
 * Parses an app url (e.g. "app://LoadSearchPage?Query=abc", "category://<guid>?Title=x",
 * "emcms://<host>/path/file.zip") and separates the url's component parts: the requested
 * protocol, the action between the protocol and the "?", and the parameters after it.
 */
namespace Welrodex.Utilities;

/// <summary>
/// Parses an app url and separates the url's component parts.
/// </summary>
public class UrlActionParserUtility
{
    /// <summary>
    /// The protocol before the first ":" (e.g. "app", "http", "mailto"); null when the url has none.
    /// </summary>
    public string RequestedProtocol { get; }

    /// <summary>
    /// The part between the protocol and the "?" (e.g. "BeginCourse" or a content id).
    /// </summary>
    public string Action { get; }

    /// <summary>
    /// The url as given.
    /// </summary>
    public string Url { get; }

    /// <summary>
    /// The url without its parameters, e.g. "emcms://host/path/file.zip".
    /// </summary>
    public string CleanUrl
    {
        get
        {
            if (string.IsNullOrEmpty(RequestedProtocol) || string.IsNullOrEmpty(Action))
            {
                return string.Empty;
            }

            return $"{RequestedProtocol}://{Action}";
        }
    }

    /// <summary>
    /// The parameters after the "?"; a repeated key keeps its last value, keys match case-sensitively.
    /// </summary>
    public Dictionary<string, string> Parameters { get; } = new();

    public UrlActionParserUtility(string url)
    {
        Url = url;

        if (string.IsNullOrEmpty(url))
        {
            return;
        }

        var protocolIndex = url.IndexOf(':');
        if (protocolIndex <= 0)
        {
            return;
        }

        RequestedProtocol = url.Substring(0, protocolIndex);

        // "app://Action" and "mailto:address" both leave the part after the protocol separator
        var urlParts = url.Substring(protocolIndex + 1);
        if (urlParts.StartsWith("//"))
        {
            urlParts = urlParts.Substring(2);
        }

        var parameterIndex = urlParts.IndexOf('?');
        Action = parameterIndex >= 0 ? urlParts.Substring(0, parameterIndex) : urlParts;

        if (parameterIndex < 0)
        {
            return;
        }

        foreach (var parameterPair in urlParts.Substring(parameterIndex + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            // "id=5" gives id and 5, "flag" or "flag=" gives an empty value.
            var parameterSplit = parameterPair.Split('=', 2);
            Parameters[parameterSplit[0]] = parameterSplit.Length > 1 ? parameterSplit[1] : string.Empty;
        }
    }

    /// <summary>
    /// Finds the url-decoded value of the specified parameter.
    /// </summary>
    /// <returns>The parameter's value if found, the default value otherwise.</returns>
    public string GetParameterValue(string parameter, string defaultValue = null)
    {
        if (string.IsNullOrEmpty(parameter) || !Parameters.TryGetValue(parameter, out var value))
        {
            return defaultValue;
        }

        return UrlDecodeUtility.Decode(value);
    }
}
