/*
 * Extracts readable text from an HTML string by parsing it with HtmlAgilityPack and walking the
 * node tree depth-first, with ConvertTo and ConvertContentTo calling each other so every child is
 * visited in document order. Only text nodes produce output, plus a line break for each paragraph,
 * and no separators are added between neighbouring pieces of text.
 */
using System;
using System.IO;
using HtmlAgilityPack;

namespace WELRODEX.Utilities
{
    /// <summary> 
    /// Utility methods used to convert Html documents to text.
    /// </summary>
    public static class HtmlToText
    {
        public static string ConvertHtml(string html)
        {
            if (html == null)
            {
                return string.Empty;
            }

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);
            using (StringWriter sw = new StringWriter())
            {
                // An empty input string has no text nodes, so the writer stays empty and the
                // result is an empty string.
                ConvertTo(doc.DocumentNode, sw);
                sw.Flush();
                return sw.ToString();
            }
        }

        private static void ConvertContentTo(HtmlNode node, TextWriter outText)
        {
            foreach (HtmlNode subnode in node.ChildNodes)
            {
                ConvertTo(subnode, outText);
            }
        }

        /// <summary> 
        /// Converts the given HtmlNode to text and appends it to the provided TextWriter.
        /// </summary>
        public static void ConvertTo(HtmlNode node, TextWriter outText)
        {
            switch (node.NodeType)
            {
                case HtmlNodeType.Comment:
                    // don't output comments
                    break;

                case HtmlNodeType.Document:
                    ConvertContentTo(node, outText);
                    break;

                case HtmlNodeType.Text:
                    // script and style must not be output
                    string parentName = node.ParentNode.Name;
                    if ((parentName == "script") || (parentName == "style"))
                        break;

                    // get text
                    string html = ((HtmlTextNode)node).Text;

                    // is it in fact a special closing node output as text?
                    if (HtmlNode.IsOverlappedClosingElement(html))
                        break;

                    // check the text is meaningful and not a bunch of whitespaces
                    if (html.Trim().Length > 0)
                    {
                        // Text is written untrimmed after entity decoding, so "A &amp; B" gives "A
                        // & B", while whitespace-only nodes vanish entirely: "<b>a</b> <b>b</b>"
                        // becomes "ab".
                        outText.Write(HtmlEntity.DeEntitize(html));
                    }
                    break;

                case HtmlNodeType.Element:
                    // A paragraph's break is written before its content, so "<p>Hi</p><p>Yo</p>"
                    // gives "\r\nHi\r\nYo" with a leading break; other elements add nothing of
                    // their own.
                    switch (node.Name)
                    {
                        case "p":
                            // treat paragraphs as crlf
                            outText.Write("\r\n");
                            break;
                    }

                    if (node.HasChildNodes)
                    {
                        ConvertContentTo(node, outText);
                    }
                    break;
            }
        }
    }
}
