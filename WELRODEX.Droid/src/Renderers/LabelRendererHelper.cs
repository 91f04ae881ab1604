// The HTML HtmlLabelRenderer hands to Android's Html.FromHtml: the label's text in a block styled with the label's colour, font and alignment.
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace WELRODEX.Droid.Renderers
{
    /// <summary>
    /// Wraps one label and its text; the label's current properties are read only when ToString is
    /// called.
    /// </summary>
    public class LabelRendererHelper
    {
        private readonly Label _label;
        private readonly string _text;

        public LabelRendererHelper(Label label, string text)
        {
            _label = label;
            _text = text;
        }

        /// <summary>
        /// Each style is added only when the label sets it, and alignment is always written.
        /// Example: a bold, centred label of size 14 gives &lt;div
        /// style="font-size:14px;font-weight:bold;text-align:center"&gt;text&lt;/div&gt;, with
        /// color first when set.
        /// </summary>
        public override string ToString()
        {
            var styles = new List<string>();
            if (_label.TextColor != Color.Default)
                styles.Add("color:" + _label.TextColor.ToHex());
            if (_label.FontSize > 0)
                styles.Add(string.Format(CultureInfo.InvariantCulture, "font-size:{0}px", _label.FontSize));
            if (!string.IsNullOrEmpty(_label.FontFamily))
                styles.Add("font-family:'" + _label.FontFamily + "'");
            if (_label.FontAttributes.HasFlag(FontAttributes.Bold))
                styles.Add("font-weight:bold");
            if (_label.FontAttributes.HasFlag(FontAttributes.Italic))
                styles.Add("font-style:italic");
            // End maps to right; Start and every other value map to left.
            styles.Add("text-align:" + (_label.HorizontalTextAlignment == TextAlignment.Center ? "center" : _label.HorizontalTextAlignment == TextAlignment.End ? "right" : "left"));
            // The text goes in as it is, so any tags it holds become part of the HTML.
            return "<div style=\"" + string.Join(";", styles) + "\">" + _text + "</div>";
        }
    }
}
