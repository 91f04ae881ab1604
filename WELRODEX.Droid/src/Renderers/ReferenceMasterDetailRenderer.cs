/*
 * Master-detail page renderer whose element-change override only calls the AppCompat base
 * renderer, so pages are drawn exactly as the base draws them.
 */
using Android.Content;

using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Xamarin.Forms;

namespace WELRODEX.Droid.Renderers
{
    public class ReferenceMasterDetailRenderer : MasterDetailPageRenderer
    {
        public ReferenceMasterDetailRenderer(Context context) : base(context)
        { }

        protected override void OnElementChanged(VisualElement oldElement, VisualElement newElement)
        {
            base.OnElementChanged(oldElement, newElement);
        }
    }
}
