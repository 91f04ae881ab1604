/*
 * Adds list rendering to Android's Html parsing by writing a tab and then a bullet or a running
 * number before each list item. Html calls HandleTag for both opening and closing tags. The first
 * flag flips on every li call, so only every other li call, the opening one, writes a marker.
 * parent remembers the most recent ul or ol tag, and index counts the items of an ordered list.
 */
using Android.Text;
using Java.Lang;
using Org.Xml.Sax;


namespace WELRODEX.Droid
{
    public class ListTagHandler : Java.Lang.Object, Android.Text.Html.ITagHandler
    {
        private bool first = true;
        private string parent = null;
        /// <summary>
        /// Reset to 1 whenever an ol opens, so numbering restarts for each ordered list.
        /// </summary>
        private int index = 1;

        public void HandleTag(bool opening, string tag, IEditable output, IXMLReader xmlReader)
        {
            if (tag.Equals("ul"))
                parent = "ul";
            else if (tag.Equals("ol"))
            {
                parent = "ol";
                if (opening)
                    index = 1;
            }
            else if (tag.Equals("li"))
            {
                // When output is empty, lastChar stays '0', which is not a newline, so the marker
                // is written with a leading newline.
                char lastChar = '0';
                if (output.Length() > 0)
                    lastChar = output.CharAt(output.Length() - 1);

                // An li must come after a ul or ol tag, since parent is null until then; any
                // parent other than ul takes the numbered branch.
                if (parent.Equals("ul"))
                {
                    if (first)
                    {
                        if (lastChar == '\n')
                            output.Append("\t•  ");
                        else
                            output.Append("\n\t•  ");
                        first = false;
                    }
                    else
                    {
                        first = true;
                    }
                }
                else
                {
                    if (first)
                    {
                        if (lastChar == '\n')
                            output.Append("\t" + index.ToString() + ". ");
                        else
                            output.Append("\n\t" + index.ToString() + ". ");
                        first = false;
                        index++;
                    }
                    else
                    {
                        first = true;
                    }
                }
            }
        }
    }
}
