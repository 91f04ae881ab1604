/*
 * Shows the PlaceholderEditor's Placeholder text and PlaceholderColor as the native field's hint
 * and hint color when an element is attached.
 */
using System.ComponentModel;
using Android.Content;
using Android.Text;
using WELRODEX.Forms.Components;
using Xamarin.Forms.Platform.Android;

namespace WELRODEX.Droid.Renderers
{
    public class PlaceholderEditorRenderer : EditorRenderer
    {
        public PlaceholderEditorRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Editor> e)
        {
            base.OnElementChanged(e);

            if (Element == null) return;

            // The cast is unconditional, so an Editor that is not a PlaceholderEditor throws here.
            var view = (PlaceholderEditor)Element;

            Control.Hint = view.Placeholder;
            Control.SetHintTextColor(view.PlaceholderColor.ToAndroid());
        }
    }
}
