// Stand-in for Android.Text's Html, spans and text enums (Mono.Android, no Android workload here): HTML becomes plain text (line breaks for blocks), and tags Android leaves to the app (lists) go to its tag handler as Android sends them.
using System.Text;
using System.Text.RegularExpressions;

namespace Android.Text;

/// <summary>
/// FromHtml returns plain text with no style, link or image spans, unlike Android, which marks
/// bold, italic, links and images with spans. Tags that neither Android nor this stub handles still
/// reach the tag handler, but with a null XML reader, where Android passes its parser.
/// </summary>
public interface ISpanned : Java.Lang.ICharSequence
{
}

public interface IEditable : ISpanned
{
    IEditable Append(string text);
}

public class SpannableStringBuilder : Java.Lang.Object, IEditable
{
    readonly StringBuilder text;

    public SpannableStringBuilder()
    {
        text = new StringBuilder();
    }

    public SpannableStringBuilder(Java.Lang.ICharSequence text)
    {
        this.text = new StringBuilder(text?.ToString() ?? string.Empty);
    }

    public int Length() => text.Length;

    public char CharAt(int index) => text[index];

    public IEditable Append(string value)
    {
        text.Append(value);
        return this;
    }

    public SpannableStringBuilder Delete(int start, int end)
    {
        start = Math.Max(0, start);
        text.Remove(start, Math.Max(0, Math.Min(end, text.Length) - start));
        return this;
    }

    public override string ToString() => text.ToString();
}

public enum FromHtmlOptions
{
    ModeLegacy = 0,
    ModeCompact = 63
}

[Flags]
public enum InputTypes
{
    Null = 0,
    ClassText = 1,
    ClassNumber = 2
}

public static class TextUtils
{
    public enum TruncateAt
    {
        Start,
        Middle,
        End,
        Marquee
    }
}

public static class Html
{
    static readonly Regex Tokens = new(@"<(/?)([a-zA-Z][a-zA-Z0-9]*)[^>]*?(/?)>|<!--.*?-->|([^<]+)", RegexOptions.Singleline);
    static readonly HashSet<string> Blocks = new(StringComparer.OrdinalIgnoreCase) { "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "blockquote" };
    static readonly HashSet<string> Handled = new(StringComparer.OrdinalIgnoreCase) { "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "blockquote", "br", "b", "strong", "i", "em", "u", "a", "span", "font", "big", "small", "sub", "sup", "img", "tt", "strike", "del", "s" };

    public interface ITagHandler
    {
        void HandleTag(bool opening, string tag, IEditable output, Org.Xml.Sax.IXMLReader xmlReader);
    }

    public interface IImageGetter
    {
    }

    public static ISpanned FromHtml(string source, IImageGetter imageGetter, ITagHandler tagHandler) => FromHtml(source, FromHtmlOptions.ModeLegacy, imageGetter, tagHandler);

    public static ISpanned FromHtml(string source, FromHtmlOptions flags, IImageGetter imageGetter, ITagHandler tagHandler)
    {
        var output = new SpannableStringBuilder();
        foreach (Match token in Tokens.Matches(source ?? string.Empty))
        {
            if (token.Groups[4].Success)
            {
                output.Append(System.Net.WebUtility.HtmlDecode(Regex.Replace(token.Groups[4].Value, @"\s+", " ")));
                continue;
            }
            var tag = token.Groups[2].Value.ToLowerInvariant();
            if (tag.Length == 0)
                continue;
            var opening = token.Groups[1].Value.Length == 0;
            if (tag == "br")
                output.Append("\n");
            else if (Blocks.Contains(tag))
                output.Append(flags == FromHtmlOptions.ModeCompact ? "\n" : "\n\n");
            else if (!Handled.Contains(tag))
            {
                tagHandler?.HandleTag(opening, tag, output, null);
                if (opening && token.Groups[3].Value == "/")
                    tagHandler?.HandleTag(false, tag, output, null);
            }
        }
        return output;
    }
}
