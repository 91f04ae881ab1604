/*
 * Sets the hosting activity's action bar title to "Back" each time the role selection page draws.
 */
using Android.Content;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace WELRODEX.Droid.Renderers
{
    public class RoleSelectionPageRenderer : PageRenderer
    {
        public RoleSelectionPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnDraw(Android.Graphics.Canvas canvas)
        {
            base.OnDraw(canvas);
            // The cast throws unless the element is a RoleSelectionPage; the variable is not read.
            var page = (Forms.Pages.RoleSelectionPage)Element;;

            var currentActivity = (Android.App.Activity)Context;
            // ActionBar is used without a null check, so the activity is expected to have one.
            currentActivity.ActionBar.Title = "Back";
        }
    }
}
