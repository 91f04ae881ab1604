using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;

namespace Welrodex.Utilities;

/// <summary>
/// Turns the titles and comments that the content system stores into display text.
/// </summary>
public static class EmcmsTitleUtility
{
    /// <summary>
    /// Title-cases a text, e.g. "intro course" becomes "Intro Course".
    /// </summary>
    public static string TitleCaseConverter(string text)
    {
        return string.IsNullOrEmpty(text) ? string.Empty : CultureInfo.CurrentCulture.TextInfo.ToTitleCase(text);
    }

    /// <summary>
    /// Turns the escaped characters of a content system text ("\u00e9", "&amp;", "&#233;") into the characters themselves.
    /// </summary>
    public static string WelrodexUnicodeCharacterConverter(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        var unescaped = Regex.Replace(text, @"\\u([0-9A-Fa-f]{4})", match => ((char)Convert.ToInt32(match.Groups[1].Value, 16)).ToString());
        return WebUtility.HtmlDecode(unescaped);
    }
}
