/*
 * Styles progress bars drawn by this renderer: from API 21 the bar is tinted with the dynamic
 * theme's progress colour, and on every version it is stretched ten times vertically.
 */
using Android.Content;
using WELRODEX.Dynamic;
using WELRODEX.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Material.Android;
using Xamarin.Forms.Platform.Android;
using Color = Xamarin.Forms.Color;

namespace WELRODEX.Droid.Renderers
{
    public class InstallProgressBarRenderer : MaterialProgressBarRenderer
    {
        public InstallProgressBarRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<ProgressBar> e)
        {
            base.OnElementChanged(e);
            
            // ProgressTintList exists only from API 21, hence the version guard.
            if (WelrodexShared.AndroidApi >= 21)
                Control.ProgressTintList = Android.Content.Res.ColorStateList.ValueOf(DynamicStyles.ProgressBarColor.ToAndroid());
            Control.ScaleY = 10;
        }
    }
}
