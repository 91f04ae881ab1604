/*
 * Navigation renderer for learning course pages. After every push and pop it forces the nav bar
 * icon to the main navigation icon. While a page is attached, it sends the activity's navigation
 * menu button to that page's OnMenuItemClicked handler.
 */
using Android.Content;
using Android.Support.V7.Widget;
using WELRODEX.Dynamic;
using WELRODEX.Forms.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AToolbar = Android.Support.V7.Widget.Toolbar;
using ATextView = Android.Support.V7.Widget.AppCompatTextView;

namespace WELRODEX.Droid.Renderers
{
    public class LearningCourseNavigationPageRenderer : WelrodexNavigationPageRenderer
    {
        public LearningCourseNavigationPageRenderer(Context context) : base(context)
        {
        }

        LearningCourseNavigationPage XfNavPage { get; set; }

        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                this.XfNavPage = e.NewElement as LearningCourseNavigationPage;

                // The handler returns false after invoking the page's action. It is cleared again
                // when the element is detached.
                MainActivity.Instance.OnNavigationMenuButtonClicked = () => {
                    ((WelrodexNavigationPage)this.XfNavPage).OnMenuItemClicked?.Invoke();
                    return false;
                };
            }
            else
            {
                MainActivity.Instance.OnNavigationMenuButtonClicked = null;
            }
        }
       
        protected override async Task<bool> OnPushAsync(Page view, bool animated)
        {
            SetBackButton(DynamicStyles.MainNavigationPageIconImage);

            // Pushes without animation and bypasses the base class's stack-depth icon selection.
            var ret = await PlainOnPushAsync(view, false);
            
            // After the yield and short delay, the icon is applied again four times, 50 ms apart,
            // so it is reasserted over roughly 150 ms after the push.
            await Task.Yield();

            // This will flash onscreen and help the UI update a bit quicker
            await Task.Delay(5);

            // Specifically for StackCount, this is delayed. Meaning the Backbutton is out of sync
            SetBackButtonWithRepeat(DynamicStyles.MainNavigationPageIconImage, "", 4, 50);
            return ret;
        }

        protected override Task<bool> OnPopViewAsync(Page page, bool animated)
        {
            // Must explicitly call this here for the stupid UI to finally get what it needs.
            var ret = base.OnPopViewAsync(page, false);

            // The pop always runs unanimated. The icon is reset after the pop has started but
            // before the returned task completes.
            SetBackButton(DynamicStyles.MainNavigationPageIconImage);
            return ret;
        }
    }
}
