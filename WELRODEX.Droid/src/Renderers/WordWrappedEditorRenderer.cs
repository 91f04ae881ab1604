/*
 * Material editor renderer whose element-change override only calls the base renderer, so it adds
 * no behavior of its own.
 */
using Android.Content;
using Android.Widget;
using WELRODEX.Forms.Components;
using Java.Lang;
using Xamarin.Forms;
using Xamarin.Forms.Material.Android;
using Xamarin.Forms.Platform.Android;
using EditText = Android.Widget.EditText;

namespace WELRODEX.Droid.Renderers
{
    public class WordWrappedEditorRenderer : MaterialEditorRenderer
    {
        public WordWrappedEditorRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
        }
    }
}
