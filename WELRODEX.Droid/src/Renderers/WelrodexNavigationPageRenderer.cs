/*
 * Base navigation page renderer that applies DynamicStyles to the Android toolbar. It sets the
 * title font and color when the title view first appears, and picks the navigation icon from stack
 * depth on pushes and pops. Icons are looked up by file name among the generated drawable resource
 * fields via reflection. They are applied repeatedly on the UI thread at fixed intervals.
 * Subclasses can skip the icon logic through PlainOnPushAsync and set icons themselves with the
 * protected SetBackButton overloads.
 */
using Android.Views;
using Java.Lang;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Android.Support.V7.Widget;
using Android.App;
using Android.Content;
using WELRODEX.Dynamic;
using AToolbar = Android.Support.V7.Widget.Toolbar;
using WELRODEX.Forms.Pages;
using System;
using Android.Graphics;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using static Xamarin.Forms.NavigationPage;
using Android.Graphics.Drawables;

namespace WELRODEX.Droid.Renderers
{
    public class WelrodexNavigationPageRenderer : NavigationPageRenderer
    {
        public AToolbar ToolBar => FindViewById<AToolbar>(Resource.Id.action_bar);

        public WelrodexNavigationPageRenderer(Context context) : base(context)
        {
            // The translucent navigation flag is added only when the styles are initialized and
            // the nav bar color's alpha is 0. The context is treated as an Activity.
            if (!DynamicStyles.HasInitialized || DynamicStyles.NavBarBackgroundColor.A > 0)
                return;
            
            var activity = context as Android.App.Activity;
            activity.Window.AddFlags(WindowManagerFlags.TranslucentNavigation);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
        {
            base.OnElementChanged(e);
        }
        
        public override void OnViewAdded(Android.Views.View child)
        {
            base.OnViewAdded(child);                

            // The type check is exact. The title-styling handler is attached only to toolbar
            // children.
            if (child.GetType() != typeof(AToolbar))
                return;

            ((AToolbar) child).ChildViewAdded += Toolbar_ChildViewAdded;
        }

        void Toolbar_ChildViewAdded(object sender, ViewGroup.ChildViewAddedEventArgs e)
        {
            // Only a text view child, the title, is styled. Other children leave the handler
            // subscribed until a text view arrives.
            if (e.Child.GetType() != typeof(AppCompatTextView))
                return;

            var view = (AppCompatTextView) e.Child;

            #region Hex Overrides

            if (DynamicStyles.HasInitialized)
            {
                try
                {
                    // The font name is an asset path. A missing or unreadable font is swallowed,
                    // leaving the default typeface, but the color is still applied.
                    var font = Typeface.CreateFromAsset(Context.ApplicationContext.Assets,
                        DynamicStyles.NavBarFontFamily);
                    
                    view.Typeface = font;
                }
                catch (System.Exception ex)
                { }

                view.SetTextColor(DynamicStyles.NavBarTintColor.ToAndroid());
            }
            #endregion

            // Unsubscribe since this doesnt need to happen ever again... 
            ToolBar.ChildViewAdded -= Toolbar_ChildViewAdded;
        }

        protected override async Task<bool> OnPushAsync(Page view, bool animated)
        {
            // Pages with the back button hidden have the navigation icon removed before the base
            // push.
            if (!GetHasBackButton(view))
            {
                SetDefaultBackButton();
                return await base.OnPushAsync(view, animated);
            }

            // StackCount is read before the base push, so it is the depth without the new page.
            // The icon is applied 8 times, 50 ms apart.
            OverrideBackButtonImageWithRepeat(false, this.StackCount, 8, 50);

            return await base.OnPushAsync(view, animated);
        }

        protected async Task<bool> PlainOnPushAsync(Page view, bool animated)
        {
            return await base.OnPushAsync(view, animated);
        }

        protected override async Task<bool> OnPopViewAsync(Page page, bool animated)
        {
            // Media on interface pages is paused, and the method yields once before the pop
            // continues.
            if (typeof(GenericInterfacePage).GetTypeInfo().IsAssignableFrom(page.GetType().GetTypeInfo()))
            {
                ((GenericInterfacePage)page).PauseAllMedia();

                await Task.Yield();
            }

            if (!GetHasBackButton(page))
            {
                SetDefaultBackButton();
                return await base.OnPopViewAsync(page, animated);
            }

            // Counted before the pop, which is why the popping flag raises the threshold in
            // OverrideBackButtonImage.
            OverrideBackButtonImageWithRepeat(true, this.StackCount, 8, 50);

            return await base.OnPopViewAsync(page, animated);
        }

        int StackCount => new List<Page>(((INavigationPageController)Element).Pages).Count;

        /// <summary>
        /// Pushing with stackCount 2 gives 2 &gt; 1, so the back image is used. Pushing with 1
        /// gives the main icon. Popping with 3 gives 3 &gt; 2, so the back image is used. Popping
        /// with 2 gives the main icon. When the styles are not initialized the name stays empty and
        /// SetBackButton does nothing.
        /// </summary>
        void OverrideBackButtonImage(bool popping, int stackCount)
        {
            var imageFilename = string.Empty;

            if (stackCount > (popping ? 2 : 1))
            {
                imageFilename = DynamicStyles.HasInitialized ? DynamicStyles.MainNavBarBackButtonImage : imageFilename;
                SetBackButton(imageFilename);
                return;
            }

            imageFilename = DynamicStyles.HasInitialized ? DynamicStyles.MainNavigationPageIconImage : imageFilename;
            SetBackButton(imageFilename);
        }

        void OverrideBackButtonImageWithRepeat(bool popping, int stackCount, int repeats, int interval = 100)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                for (var i = 0; i < repeats; i++)
                {
                    OverrideBackButtonImage(popping, stackCount);

                    await Task.Delay(interval);
                }
            });
        }

        void SetDefaultBackButton()
        {
            ToolBar.NavigationIcon = null;
        }
        
        protected void SetBackButton()
        {
            this.SetBackButton(null, null);
        }

        protected void SetBackButton(string imageFile)
            => this.SetBackButton(imageFile, string.Empty);
        
        /// <summary>
        /// Returns early when both arguments are empty. ".jpg" and ".png" are removed from the
        /// name, so "icon.png" looks up the Resource.Drawable field "icon". Unknown names are
        /// ignored, and exceptions from the toolbar are swallowed.
        /// </summary>
        protected void SetBackButton(string imageFile, string title)
        {
            if (string.IsNullOrEmpty(imageFile) && string.IsNullOrEmpty(title))
                return;

            if (!string.IsNullOrEmpty(imageFile))
            {
                imageFile = imageFile.Replace(".jpg", string.Empty).Replace(".png", string.Empty);

                // Images are referenced in the Generic Drawable references, which are automatically built.
                var imgRsc = typeof(Resource.Drawable).GetField(imageFile);
                if (imgRsc != null)
                {
                    var imgRef = (int)imgRsc.GetValue(null);
                    try
                    {
                        ToolBar?.SetNavigationIcon(imgRef);
                    }
                    catch (System.Exception ex)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Runs on the main thread. With 4 repeats at 50 ms, the last attempt comes about 150 ms
        /// after the first.
        /// </summary>
        protected void SetBackButtonWithRepeat(string imageFile, string title, int repeats, int interval = 100)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                for (var i = 0; i < repeats; i++)
                {
                    SetBackButton(imageFile, title);

                    await Task.Delay(interval);
                }
            });
        }
    }
}
