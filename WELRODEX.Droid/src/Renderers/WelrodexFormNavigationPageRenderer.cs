/*
 * Sets the action bar title to "Drafts" each time this navigation page draws, after the base
 * navigation renderer has drawn, and does nothing when the activity has no action bar.
 */
using Android.Content;

namespace WELRODEX.Droid.Renderers
{
    public class WelrodexFormNavigationPageRenderer : WelrodexNavigationPageRenderer
    {
        public WelrodexFormNavigationPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnDraw(Android.Graphics.Canvas canvas)
        {
            base.OnDraw(canvas);

            var currentActivity = (Android.App.Activity)Context;
            var actionbar = currentActivity.ActionBar;

            if (actionbar != null)
                actionbar.Title = "Drafts";
        }
    }
}
