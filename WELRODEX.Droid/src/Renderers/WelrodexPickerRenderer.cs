/*
 * Picker renderer that copies the element's text color to the native control. For WelrodexPicker
 * elements it also applies padding and horizontal text alignment.
 */
using System.Reflection;
using Android.Content;
using Android.Views;
using Android.Widget;
using WELRODEX.Forms.Components;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

namespace WELRODEX.Droid.Renderers
{
    public class WelrodexPickerRenderer : Xamarin.Forms.Platform.Android.AppCompat.PickerRenderer
    {
        public WelrodexPickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // Applied when an element attaches, together with the WelrodexPicker settings
                // below.
                Control.SetTextColor(e.NewElement.TextColor.ToAndroid());

                if (typeof(WelrodexPicker).GetTypeInfo().IsAssignableFrom(e.NewElement.GetType().GetTypeInfo()))
                {
                    var page = e.NewElement as WelrodexPicker;
                    // Padding values are truncated to int, so 12.7 becomes 12. They are passed to
                    // SetPadding, which takes pixels, with no density conversion here.
                    Control.SetPadding(
                        (int)page.Padding.Left,
                        (int)page.Padding.Top,
                        (int)page.Padding.Right,
                        (int)page.Padding.Bottom);

                    // Center gravity centers the text both horizontally and vertically. Start and
                    // End set only the horizontal side.
                    switch (page.HorizontalTextAlignment)
                    {
                        case Xamarin.Forms.TextAlignment.Center:
                            Control.Gravity = GravityFlags.Center;
                            break;

                        case Xamarin.Forms.TextAlignment.Start:
                            Control.Gravity = GravityFlags.Start;
                            break;

                        case Xamarin.Forms.TextAlignment.End:
                            Control.Gravity = GravityFlags.End;
                            break;
                    }
                }
            }
        }
    }
}
