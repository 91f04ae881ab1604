// The attached properties HtmlLabelRenderer reads from a label: whether its text is HTML, whether the tags are dropped, and the most lines shown.
using Xamarin.Forms;

namespace WELRODEX.Droid.Renderers
{
    /// <summary>
    /// These are attached properties, so any BindableObject can carry them. A label that never sets
    /// them reads the defaults: not HTML, tags kept, MaxLines 0.
    /// </summary>
    public static class HtmlLabel
    {
        public static readonly BindableProperty IsHtmlProperty = BindableProperty.CreateAttached("IsHtml", typeof(bool), typeof(HtmlLabel), false);
        public static readonly BindableProperty RemoveHtmlTagsProperty = BindableProperty.CreateAttached("RemoveHtmlTags", typeof(bool), typeof(HtmlLabel), false);
        public static readonly BindableProperty MaxLinesProperty = BindableProperty.CreateAttached("MaxLines", typeof(int), typeof(HtmlLabel), 0);

        /// <summary>
        /// Each getter casts the stored value back to the property's type and returns the default
        /// when the view never set it.
        /// </summary>
        public static bool GetIsHtml(BindableObject view) => (bool)view.GetValue(IsHtmlProperty);

        public static void SetIsHtml(BindableObject view, bool value) => view.SetValue(IsHtmlProperty, value);

        public static bool GetRemoveHtmlTags(BindableObject view) => (bool)view.GetValue(RemoveHtmlTagsProperty);

        public static void SetRemoveHtmlTags(BindableObject view, bool value) => view.SetValue(RemoveHtmlTagsProperty, value);

        public static int GetMaxLines(BindableObject view) => (int)view.GetValue(MaxLinesProperty);

        public static void SetMaxLines(BindableObject view, int value) => view.SetValue(MaxLinesProperty, value);
    }
}
