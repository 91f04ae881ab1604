/*
 * Sets the hosting activity's action bar title to "Back" each time the instructions page draws,
 * and does nothing when the activity has no action bar.
 */
using Android.Content;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace WELRODEX.Droid.Renderers
{
    public class InstructionsPageRenderer : PageRenderer
    {
        public InstructionsPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnDraw(Android.Graphics.Canvas canvas)
        {
            base.OnDraw(canvas);
            // The cast throws unless the element is an InstructionsPage; the variable is not read.
            var page = (Forms.Pages.InstructionsPage)Element;;

            var currentActivity = (Android.App.Activity)Context;
            var actionbar = currentActivity.ActionBar;

            if(actionbar != null)
                actionbar.Title = "Back";
        }
    }
}
