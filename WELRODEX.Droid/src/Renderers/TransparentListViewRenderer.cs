/*
 * Gives the native list the Forms ListView's background color, or a transparent background when
 * the new element is null.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

namespace WELRODEX.Droid.Renderers
{
    public class TransparentListViewRenderer : ListViewRenderer
    {
        public TransparentListViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);
            // A null NewElement means no element is attached, so no color is read and the list is
            // made transparent.
            if (e.NewElement == null)
            {
                Control.SetBackgroundColor(Color.Transparent);
                return;
            }

            Control.SetBackgroundColor(e.NewElement.BackgroundColor.ToAndroid());
        }
    }
}
